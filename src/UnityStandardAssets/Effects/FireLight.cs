/*
 * Flickers a light and jitters its position with Perlin noise while burning; Extinguish stops both
 * and switches the light off.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class FireLight : MonoBehaviour
    {
        private float m_Rnd;
        private Light m_Light;
        private bool m_Burning = true;

        private void Start()
        {
            // A random offset from 0 to 100 makes each fire sample a different part of the noise,
            // so separate fires do not flicker in step.
            m_Rnd = Random.value*100;
            m_Light = GetComponent<Light>();
        }


        private void Update()
        {
            if (m_Burning)
            {
                // Perlin output is about 0 to 1, so intensity runs roughly 0 to 2. The position
                // offsets are sampled twice as fast, and each stays near -0.5 to 0.5 around one
                // unit up.
                m_Light.intensity = 2*Mathf.PerlinNoise(m_Rnd + Time.time, m_Rnd + 1 + Time.time*1);
                float x = (Mathf.PerlinNoise(m_Rnd + Time.time*2, m_Rnd + 1 + Time.time*2) - 0.5f);
                float y = (Mathf.PerlinNoise(m_Rnd + 2 + Time.time*2, m_Rnd + 3 + Time.time*2) - 0.5f);
                float z = (Mathf.PerlinNoise(m_Rnd + 4 + Time.time*2, m_Rnd + 5 + Time.time*2) - 0.5f);
                transform.localPosition = Vector3.up + new Vector3(x, y, z)*1;
            }
        }

        public void Extinguish()
        {
            m_Burning = false;
            m_Light.enabled = false;
        }
    }
}
