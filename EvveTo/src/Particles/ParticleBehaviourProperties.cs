namespace EvveTo.Particles
{
    /// <summary>
    /// Properties that affect behaviour of the particle system are defined here.
    /// </summary>
    public class ParticleBehaviourProperties
    {
        /// <summary>
        /// Backing field for Enabled; as a bool field it starts false, so a new instance has the
        /// behaviour switched off until set.
        /// </summary>
        bool enabled;
        /// <summary>
        /// Default initialization is false
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Starts false like enabled, so rotation stays off unless set explicitly.
        /// </summary>
        bool allowRotate;
        /// <summary>
        /// Shoul we allow zparticles to rotate?
        /// </summary>
        public bool AllowRotate
        {
            get { return allowRotate; }
            set { allowRotate = value; }
        }
    }
}
