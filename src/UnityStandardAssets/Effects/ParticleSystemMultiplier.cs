namespace UnityStandardAssets.Effects
{
    using UnityEngine;

    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // a simple script to scale the size, speed and lifetime of a particle system
        public float multiplier = 1;


        private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (var system in systems)
            {
                system.startSize *= multiplier;
                system.startSpeed *= multiplier;
                // Lifetime scales only halfway toward the multiplier. Multiplier 3 gives a factor
                // of 2, and 0.5 gives 0.75.
                system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
                // Restarts the system so particles emitted with the old values are dropped.
                system.Clear();
                system.Play();
            }
        }
    }
}
