/*
 * Stores a single settable Boolean switch; it reads false until a caller sets Enabled.
 */
namespace EvveTo.Particles
{
    public class ParticleEmitterProperties
    {
        bool enabled;
        public bool Enabled { get => enabled; set => enabled = value; }

        public ParticleEmitterProperties()
        {
            
        }
    }
}
