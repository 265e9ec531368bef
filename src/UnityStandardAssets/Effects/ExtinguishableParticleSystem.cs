/*
 * Stops emission on this object's particle systems and its children's when Extinguish is called;
 * particles already alive play out.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExtinguishableParticleSystem : MonoBehaviour
    {
        private ParticleSystem[] m_Systems;
        public float multiplier = 1.0f;

        private void Start()
        {
            m_Systems = GetComponentsInChildren<ParticleSystem>();
        }


        /// <summary>
        /// Needs Start to have run first; before that m_Systems is null and the loop throws.
        /// </summary>
        public void Extinguish()
        {
            foreach (var system in m_Systems)
            {
                var emission = system.emission;
                emission.enabled = false;
            }
        }
    }
}
