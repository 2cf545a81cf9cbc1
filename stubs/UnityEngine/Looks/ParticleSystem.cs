// Stand-in for UnityEngine's ParticleSystem (the emission and force-over-lifetime values; no particles).
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        private MinMaxCurve rateOverTime = 10f;
        private MinMaxCurve forceX;
        private MinMaxCurve forceY;
        private MinMaxCurve forceZ;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public ForceOverLifetimeModule forceOverLifetime
        {
            get { return new ForceOverLifetimeModule(this); }
        }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMin = 0f;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        // Modules are views: they read and write the system they came from.
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return system.rateOverTime; }
                set { system.rateOverTime = value; }
            }
        }

        public struct ForceOverLifetimeModule
        {
            private readonly ParticleSystem system;

            internal ForceOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve x
            {
                get { return system.forceX; }
                set { system.forceX = value; }
            }

            public MinMaxCurve y
            {
                get { return system.forceY; }
                set { system.forceY = value; }
            }

            public MinMaxCurve z
            {
                get { return system.forceZ; }
                set { system.forceZ = value; }
            }
        }
    }
}
