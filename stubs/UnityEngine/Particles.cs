// Stand-in for the Unity engine (UnityEngine): ParticleSystem (holds playing state and emission rate, emits nothing).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        internal float rate = 10f;

        public bool isPlaying { get; private set; }
        public float startSpeed = 5f;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>A view on this system: setting rate on a copy reaches the system.</summary>
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rate
            {
                get { return new MinMaxCurve(system.rate); }
                set { system.rate = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }
}
