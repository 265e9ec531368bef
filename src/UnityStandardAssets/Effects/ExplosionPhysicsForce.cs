using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        public float explosionForce = 4;

        /// <summary>
        /// Runs as a coroutine so it can wait one frame, letting every other Start on this object
        /// run before the multiplier is read.
        /// </summary>
        private IEnumerator Start()
        {
            yield return null;

            // Needs a ParticleSystemMultiplier on the same object.
            var multiplier = GetComponent<ParticleSystemMultiplier>().multiplier;
            // The radius scales with the effect, e.g. multiplier 2 gives radius 20 and an upward
            // modifier of 2.
            var radius = 10*multiplier;

            // we build a list of all the rigidbodys
            var cols = Physics.OverlapSphere(this.transform.position, radius);
            List<Rigidbody> rigidbodies = new List<Rigidbody>();
            foreach (var col in cols)
            {
                if (col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody))
                {
                    rigidbodies.Add(col.attachedRigidbody);
                }
            }

            // and then apply the effect to them (so we don't apply twice to the same one)
            foreach (var r in rigidbodies)
            {
                r.AddExplosionForce(explosionForce*multiplier, this.transform.position, radius, 1.0f*multiplier, ForceMode.Impulse);
            }
        }
    }
}
