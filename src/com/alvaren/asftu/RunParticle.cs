/*
 * Serializable set of four particle systems for left/right step and end effects.
 */
using UnityEngine;

namespace com.alvaren.asftu
{
    [System.Serializable]
    public class RunParticle
    {
        public ParticleSystem stepLeft;
        public ParticleSystem stepRight;
        public ParticleSystem endLeft;
        public ParticleSystem endRight;
    }
}
