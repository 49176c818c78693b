/*
 * Holds one mutable on/off flag, which starts false because the empty constructor assigns nothing.
 */
namespace EvveTo.Particles
{
    public class ParticleColliderProperties
    {
        bool enabled;
        public bool Enabled { get => enabled; set => enabled = value; }

        public ParticleColliderProperties()
        {
            
        }
    }
}
