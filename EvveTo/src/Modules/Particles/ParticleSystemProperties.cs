/*
 * Holds the settings that decide how many particles a system has and which optional per-particle
 * attributes get buffers, and raises PropertyChanged whenever one of them actually changes value.
 * Each property follows the same pattern: compare with the current value, assign, then notify.
 */
using System;
using FeralTic.DX11.Resources;
using SharpDX;


namespace EvveTo.Modules.Particles
{
    public class ParticleSystemProperties
    {
        /// <summary>
        /// Backing field. The constructor starts it at 65536, and the setter keeps it at 1 or more.
        /// </summary>
        private int particleCount;
        [PropertyName("Count")]
        public int ParticleCount
        {
            get { return particleCount; }
            set
            {
                // The equality check comes first, so assigning the current value neither validates
                // nor notifies. Assigning 0 or a negative value throws ArgumentOutOfRangeException
                // and leaves the old count in place.
                if (particleCount != value)
                {
                    if (value < 1)
                    {
                        throw new ArgumentOutOfRangeException("ParticleCount", "Particle Count must be at least 1");
                    }

                    particleCount = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool enableColor;
        [PropertyName("Enable Colors")]
        public bool EnableColor
        {
            get { return enableColor; }
            set
            {
                // Only a real change raises PropertyChanged, so reassigning the same value reaches
                // no listener. The other flags below work the same way.
                if (enableColor != value)
                {
                    enableColor = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool enableAge;
        [PropertyName("Enable Age")]
        public bool EnableAge
        {
            get { return enableAge; }
            set
            {
                if (enableAge != value)
                {
                    enableAge = value;
                    RaisePropertyChanged();
                }
            }
        }


        private bool enableSize;
        [PropertyName("Enable Size")]
        public bool EnableSize
        {
            get { return enableSize; }
            set
            {
                if (enableSize != value)
                {
                    enableSize = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// When on, the data store allocates three buffers (rotation, rotation velocity and
        /// rotation force), and the simulation shader is built with ENABLE_ROTATION.
        /// </summary>
        private bool enableRotation;
        [PropertyName("Enable Rotation")]
        public bool EnableRotation
        {
            get { return enableRotation; }
            set
            {
                if (enableRotation != value)
                {
                    enableRotation = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool enableNormals;
        [PropertyName("Enable Normals")]
        public bool EnableNormals
        {
            get { return enableNormals; }
            set
            {
                if (enableNormals != value)
                {
                    enableNormals = value;
                    RaisePropertyChanged();
                }
            }
        }


        private bool enableEmitterID;
        [PropertyName("Enable EmitterID")]
        public bool EnableEmitterID
        {
            get { return enableEmitterID; }
            set
            {
                if (enableEmitterID != value)
                {
                    enableEmitterID = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool enableMisc;
        [PropertyName("Enable Misc")]
        public bool EnableMisc
        {
            get { return enableMisc; }
            set
            {
                if (enableMisc != value)
                {
                    enableMisc = value;
                    RaisePropertyChanged();
                }
            }
        }



        /// <summary>
        /// Writes the fields directly rather than through the setters, so construction raises no
        /// PropertyChanged. Flags not set here keep the bool default of false.
        /// </summary>
        public ParticleSystemProperties()
        {
            particleCount = 65536;
            enableAge = false;
            enableColor = false;
            enableNormals = false;
            enableRotation = false;
            enableSize = false;
        }

        public event EventHandler PropertyChanged;


        /// <summary>
        /// With no subscribers the event is null and nothing happens. Listeners receive plain
        /// EventArgs, so they cannot tell which property changed.
        /// </summary>
        private void RaisePropertyChanged()
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new EventArgs());
            }
        }
        
    }

    
}
