/*
 * Defines pluggable shader snippets. Each subclass names a code fragment to fetch by name, an
 * entry function, a category, compile-time macros and per-call parameter uploads by semantic. A
 * subclass constructor creates its property bag. Initialize then supplies the device and shader
 * manager, and it must run before BaseCode is read, because shaderManager is null until then. Bag
 * values that change the compiled code (mode, axis, sampler, plane) raise ModeChanged from their
 * setters; the subclass forwards that to WantRecompile so the owner can rebuild with fresh
 * Defines. Plain numeric values are only pushed in Apply and need no recompile.
 */
using System;
using System.Collections.Generic;
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using SharpDX.D3DCompiler;
using SharpDX.DXGI;
using SharpDX.Direct3D;




namespace EvveTo.Modules.SubShaders
{
    /// <summary>
    /// The new() constraint on T is what lets Initialize build a default bag for a subclass that
    /// did not create one in its constructor.
    /// </summary>
    public abstract class AbstractSubShader<T> : ISubShader<T> where T : new()
    {
        /// <summary>
        /// Set by Initialize and left for subclasses to use; nothing in this class reads it.
        /// </summary>
        protected RenderDevice device;
        /// <summary>
        /// Source of snippet text for BaseCode; null until Initialize has run.
        /// </summary>
        protected IShaderManager shaderManager;

        /// <summary>
        /// Backing delegate for WantRecompile; it stays null while nobody is subscribed, which is
        /// why RequestRecompile checks it before invoking.
        /// </summary>
        private EventHandler mWantRecompile;

        public abstract eSubShaderObjectType SubShaderType { get; }
        public abstract string FunctionName { get; }
        public abstract string ShaderName { get; }
        public abstract void Apply(EffectInstance instance);

        /// <summary>
        /// The bag that Apply reads and Defines turns into macros. Assigning a new bag after
        /// construction drops the ModeChanged handler that the Direction, Displace1DTexture,
        /// DisplaceAxis and DisplacementMap constructors attach to the original one.
        /// </summary>
        public T Properties { get; set; }
        public Action UpdateProperties { get; set; }

        /// <summary>
        /// Raises WantRecompile with this sub-shader as sender; with no subscribers it does
        /// nothing.
        /// </summary>
        protected void RequestRecompile()
        {
            if (mWantRecompile != null)
                mWantRecompile(this, new EventArgs());
        }

        /// <summary>
        /// The device and manager are overwritten on each call, so calling it again rebinds the
        /// sub-shader without touching its current bag.
        /// </summary>
        public void Initialize(RenderDevice device, IShaderManager shaderManager)
        {
            this.device = device;
            this.shaderManager = shaderManager;

            // What the constructor set up (and hooked) is kept; a fresh instance is built only
            // when there is none.
            if (Properties == null)
                Properties = Activator.CreateInstance<T>();
        }

        /// <summary>
        /// Always true at this level; a subclass overrides it to report that it cannot run.
        /// </summary>
        public virtual bool CanRun
        {
            get { return true; }
        }

        /// <summary>
        /// Looked up through the manager by ShaderName on every access, with no caching here, so it
        /// reflects whatever the manager currently holds.
        /// </summary>
        public string BaseCode
        {
            get { return shaderManager.GetSubShaderCode(this.ShaderName); }
        }

        /// <summary>
        /// The default is no macros; a new empty array is returned on every read.
        /// </summary>
        public virtual ShaderMacro[] Defines
        {
            get { return new ShaderMacro[] { }; }
        }

        /// <summary>
        /// Custom accessors so that concurrent subscribe and unsubscribe calls cannot overwrite
        /// each other's change to mWantRecompile.
        /// </summary>
        public event EventHandler WantRecompile
        {
            add
            {
                // Takes a snapshot of the current delegate; the loop retries until the field still
                // holds that snapshot at the moment of the swap.
                EventHandler expected; EventHandler current = this.mWantRecompile;
                do
                {
                    expected = current;
                    // Delegate.Combine returns a new delegate rather than changing the old one, so
                    // the snapshot stays valid for the comparison below.
                    EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
                    // CompareExchange stores updated only if the field still equals expected and
                    // returns the value it found. If another thread changed the field in between,
                    // that newer value becomes the next snapshot and the combine is redone.
                    current = System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref this.mWantRecompile, updated, expected);
                }
                while (current != expected);
            }

            remove
            {
                // Same compare-and-swap loop as add, built on removal instead of combination.
                EventHandler expected; EventHandler current = this.mWantRecompile;
                do
                {
                    expected = current;
                    // Delegate.Remove drops the last occurrence of value. If value is not in the
                    // list, it returns expected unchanged, so the swap succeeds and the loop exits
                    // without effect.
                    EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref this.mWantRecompile, updated, expected);
                }
                while (current != expected);
            }
        }

        /// <summary>
        /// The base holds nothing to release, so the body is empty.
        /// </summary>
        public void Dispose()
        {

        }
    }



    /// <summary>
    /// All of this sub-shader's configuration is compiled in through the DISPLACE_MODE macro, so
    /// changing Mode requests a recompile and Apply has nothing to upload.
    /// </summary>
    public class Direction : AbstractSubShader<Direction.DirectionProperties>
    {

        public Direction()
        {
            // The bag is created here, not by Initialize, so the handler below can be attached to
            // it. Initialize keeps this bag because it is already non-null.
            this.Properties = new DirectionProperties();
            this.Properties.ModeChanged += new EventHandler(ModeChanged);
        }

        /// <summary>
        /// Relays a bag mode change to the base event, causing the owner to recompile with the new
        /// Defines.
        /// </summary>
        void ModeChanged(object sender, EventArgs e)
        {
            this.RequestRecompile();
        }
        public class DirectionProperties
        {
            public event EventHandler ModeChanged;
            eDirMode mode;
            public eDirMode Mode
            {
                get { return mode; }
                set
                {
                    // Compared before assigning, so setting the current value again raises no
                    // event and triggers no recompile.
                    bool changed = mode != value;
                    mode = value;
                    if (changed)
                        if (ModeChanged != null)
                            ModeChanged(this, new EventArgs());
                }
            }

            public DirectionProperties()
            {
                // Runs inside the bag constructor, before any handler can be attached, so this
                // initial assignment never raises ModeChanged.
                Mode = eDirMode.X;
            }
        }



        public override ShaderMacro[] Defines
        {
            get
            {
                // The macro value is the enum's integer in decimal text; for example, a member
                // whose numeric value is 2 gives DISPLACE_MODE defined as "2".
                ShaderMacro macroType = new ShaderMacro("DISPLACE_MODE", ((int)this.Properties.Mode).ToString());
                return new SharpDX.Direct3D.ShaderMacro[] { macroType };
            }
        }

        public override eSubShaderObjectType SubShaderType { get { return eSubShaderObjectType.Direction; } }
        public override string FunctionName { get { return "Displace"; } }
        public override string ShaderName { get { return "directions"; } }
        /// <summary>
        /// Intentionally empty, since Mode reaches the shader only through Defines.
        /// </summary>
        public override void Apply(EffectInstance instance) { }
    }



    /// <summary>
    /// No value here affects compiled code, so there is no recompile hook; Scale is only uploaded
    /// per Apply.
    /// </summary>
    public class DirectionScale : AbstractSubShader<DirectionScale.DirectionScaleProperties>
    {
        public DirectionScale()
        {
            this.Properties = new DirectionScaleProperties();
        }
        public class DirectionScaleProperties
        {
            public Vector3 Scale { get; set; }

            public DirectionScaleProperties()
            {
                // The single-argument Vector3 constructor fills all three components, giving (1,
                // 1, 1).
                Scale = new Vector3(1.0f);
            }
        }

        public override eSubShaderObjectType SubShaderType { get { return eSubShaderObjectType.Direction; } }
        public override string FunctionName { get { return "Displace"; } }
        public override string ShaderName { get { return "directionscale"; } }
        public override void Apply(EffectInstance instance)
        {
            // Pushes the current Scale to the effect variable with this semantic on every call, so
            // edits take effect without recompiling.
            instance.SetBySemantic("DIRECTIONSCALE", Properties.Scale);
        }
    }

    public class Gravity : AbstractSubShader<Gravity.GravityProperties>
    {
        public Gravity()
        {
            this.Properties = new GravityProperties();
        }

        public class GravityProperties
        {
            public Vector3 Gravity { get; set; }
            public GravityProperties()
            {
                // The default vector is (0, -0.1, 0), pointing along negative Y.
                this.Gravity = new Vector3(0.0f, -0.1f, 0.0f);
            }
        }

        public override eSubShaderObjectType SubShaderType { get { return eSubShaderObjectType.Direction; } }
        public override string FunctionName { get { return "Displace"; } }
        public override string ShaderName { get { return "gravity"; } }
        public override void Apply(EffectInstance instance)
        {
            instance.SetBySemantic("GRAVITY", Properties.Gravity);
        }
    }

    /// <summary>
    /// Uploads four attractor parameters per Apply and defines no macros, so no property change
    /// needs a recompile.
    /// </summary>
    public class Attractor : AbstractSubShader<Attractor.PropertyBag>
    {
        public Attractor()
        {
            this.Properties = new PropertyBag();
        }


        public class PropertyBag
        {
            [PropertyName("Position")]
            public Vector3 AttractorPosition { get; set; }
            [PropertyName("Radius")]
            public float AttractorRadius { get; set; }
            [PropertyName("Power")]
            public float AttractorStrength { get; set; }
            [PropertyName("Strength")]
            public float AttractorPower { get; set; }

            public PropertyBag()
            {
                AttractorPosition = new Vector3(0.0f);
                AttractorRadius = 1.0f;
                AttractorStrength = 1.0f;
                AttractorPower = 1.0f;
            }
        }

        public override eSubShaderObjectType SubShaderType { get { return eSubShaderObjectType.Displacement; } }
        public override string FunctionName { get { return "attractorDisplace"; } }
        public override string ShaderName { get { return "attractor"; } }
        public override void Apply(EffectInstance instance)
        {
            // Each value is matched to an effect variable by its semantic name; this method does
            // not check whether such a variable exists.
            instance.SetBySemantic("ATTRACTORPOSITION", Properties.AttractorPosition);
            instance.SetBySemantic("ATTRACTORPOWER", Properties.AttractorPower);
            instance.SetBySemantic("ATTRACTORSTRENGTH", Properties.AttractorStrength);
            instance.SetBySemantic("ATTRACTORRADIUS", Properties.AttractorRadius);


        }
    }

    /// <summary>
    /// Shares the attractorDisplace entry function with Attractor but loads a different snippet. It
    /// adds noise parameters and an additive flag, all uploaded per call.
    /// </summary>
    public class attractorNoise : AbstractSubShader<attractorNoise.PropertyBag>
    {
        public attractorNoise()
        {
            this.Properties = new PropertyBag();
        }

        public class PropertyBag
        {
            [PropertyName("Noise Frequency")]
            public Vector3 NoiseFrequency { get; set; }
            [PropertyName("Noise Offset")]
            public Vector3 NoiseOffset { get; set; }
            [PropertyName("Noise Strength")]
            public float NoiseStrength { get; set; }
            [PropertyName("Position")]
            public Vector3 AttractorPosition { get; set; }
            [PropertyName("Radius")]
            public float AttractorRadius { get; set; }
            [PropertyName("Power")]
            public float AttractorPower { get; set; }
            [PropertyName("Strength")]
            public float AttractorStrength { get; set; }


            /// <summary>
            /// Has no display-name attribute and is not set in the constructor, so it starts false.
            /// </summary>
            public bool Additive { get; set; }

            public PropertyBag()
            {
                NoiseFrequency = new Vector3(1.0f);
                NoiseOffset = new Vector3(0.0f);
                NoiseStrength = 1.0f;
                AttractorPosition = new Vector3(0.0f);
                AttractorRadius = 1.0f;
                AttractorStrength = 1.0f;
                AttractorPower = 1.0f;
            }
        }

        public override eSubShaderObjectType SubShaderType { get { return eSubShaderObjectType.Displacement; } }
        public override string FunctionName { get { return "attractorDisplace"; } }
        public override string ShaderName { get { return "attractornoise"; } }
        public override void Apply(EffectInstance instance)
        {
            instance.SetBySemantic("ATTRACTORPOSITION", Properties.AttractorPosition);
            instance.SetBySemantic("ATTRACTORPOWER", Properties.AttractorPower);
            instance.SetBySemantic("ATTRACTORSTRENGTH", Properties.AttractorStrength);
            instance.SetBySemantic("ATTRACTORRADIUS", Properties.AttractorRadius);
            instance.SetBySemantic("NOISEFREQUENCY", Properties.NoiseFrequency);
            instance.SetBySemantic("NOISEOFFSET", Properties.NoiseOffset);
            instance.SetBySemantic("NOISESTRENGTH", Properties.NoiseStrength);

            // Uploaded as a bool like the other values, so toggling it needs no recompile.
            instance.SetBySemantic("ADDITIVE", Properties.Additive);
        }
    }

    /// <summary>
    /// Uploads noise and bounding values each Apply; there are no macros, so nothing here requests
    /// a recompile.
    /// </summary>
    public class DirectionNoise : AbstractSubShader<DirectionNoise.PropertyBag>
    {
        public DirectionNoise()
        {
            this.Properties = new PropertyBag();
        }

        public class PropertyBag
        {
            [PropertyName("Noise Frequency")]
            public Vector3 Frequency { get; set; }
            [PropertyName("Noise Offset")]
            public Vector3 Offset { get; set; }
            [PropertyName("Noise Strength")]
            public float Strength { get; set; }
            [PropertyName("BMin")]
            public float BoundingMin { get; set; }
            [PropertyName("PX")]
            public float PX { get; set; }

            public PropertyBag()
            {
                Frequency = new Vector3(1.0f);
                Offset = new Vector3(0.0f);
                Strength = 1.0f;
                BoundingMin = 1.0f;
                PX = 1.0f;
            }
        }

        public override eSubShaderObjectType SubShaderType { get { return eSubShaderObjectType.Displacement; } }
        public override string FunctionName { get { return "dirNoiseDisplace"; } }
        public override string ShaderName { get { return "directionnoise"; } }
        public override void Apply(EffectInstance instance)
        {
            // Reads Properties once so all five uploads come from the same bag.
            var p = Properties;
            instance.SetBySemantic("BOUNDINGMIN", p.BoundingMin);
            instance.SetBySemantic("PX", p.PX);
            instance.SetBySemantic("NOISEFREQUENCY", p.Frequency);
            instance.SetBySemantic("NOISEOFFSET", p.Offset);
            instance.SetBySemantic("NOISESTRENGTH", p.Strength);
        }
    }



    /// <summary>
    /// Two enum properties, Axis and Sampler, both raise the same ModeChanged event, so changing
    /// either one requests a recompile with both macros rebuilt.
    /// </summary>
    public class Displace1DTexture : AbstractSubShader<Displace1DTexture.PropertyBag>
    {
        public Displace1DTexture()
        {
            this.Properties = new PropertyBag();
            this.Properties.ModeChanged += new EventHandler(ModeChanged);
        }

        void ModeChanged(object sender, EventArgs e)
        {
            RequestRecompile();
        }
        public class PropertyBag
        {
            public event EventHandler ModeChanged;
            eDisplace1dAxis axis;
           
            [PropertyName("Mode")]
            public eDisplace1dAxis Axis
            {
                get { return axis; }
                set
                {
                    // Only a real change raises the event, so assigning the same axis again costs
                    // nothing.
                    bool changed = axis != value;
                    axis = value;
                    if (changed)
                        if (ModeChanged != null)
                            ModeChanged(this, new EventArgs());
                }
            }

            eSamplerMode sampler;
            public eSamplerMode Sampler
            {
                get { return sampler; }
                set
                {
                    // Sampler shares ModeChanged with Axis; the subscriber cannot tell which
                    // property changed, and it does not need to, since Defines rereads both.
                    bool changed = sampler != value;
                    sampler = value;
                    if (changed)
                        if (ModeChanged != null)
                            ModeChanged(this, new EventArgs());
                }
            }
           
           
            [PropertyName("Scale")]
            public float Frequency { get; set; }
            public float Offset { get; set; }
            public float Strength { get; set; }
            /// <summary>
            /// The texture has to be assigned from outside. While it is null, Apply skips the
            /// texture and both size semantics.
            /// </summary>
            [Ignore]
            public IDxTexture1D Texture { get; set; }

            public PropertyBag()
            {
                Axis = eDisplace1dAxis.X;
                Sampler = eSamplerMode.Wrap;
                Frequency = 1.0f;
                Offset = 0.0f;
                Strength = 1.0f;
            }
        }

        public override ShaderMacro[] Defines
        {
            get
            {
                // Each enum becomes its integer text. For example, Axis with numeric value 1 and
                // Sampler with value 0 give FFT_AXIS "1" and FFX_SAMPLER_MODE "0".
                ShaderMacro axisType = new ShaderMacro("FFT_AXIS", ((int)this.Properties.Axis).ToString());
                ShaderMacro sampler = new ShaderMacro("FFX_SAMPLER_MODE", ((int)this.Properties.Sampler).ToString());
 
                return new SharpDX.Direct3D.ShaderMacro[] { axisType, sampler };
            }
        }

        

        public override eSubShaderObjectType SubShaderType { get { return eSubShaderObjectType.Displacement; } }
        public override string FunctionName { get { return "FFTDisplace"; } }
        public override string ShaderName { get { return "fftdisplace"; } }
        public override void Apply(EffectInstance instance)
        {
            var p = Properties;
            instance.SetBySemantic("FFTDISPLACEMENTSCALE", p.Frequency);
            instance.SetBySemantic("FFTDISPLACEMENTOFFSET", p.Offset);
            instance.SetBySemantic("FFTDISPLACEMENTSTRENGTH", p.Strength);
            
            // The guard prevents dereferencing a null texture; in that case only the three scalar
            // values are sent.
            if (p.Texture != null)
            {
                instance.SetBySemantic("FFTDISPLACEMENTTEXTURE", p.Texture.ShaderView);
                
                // The width is converted to float before taking the reciprocal. A width of 256
                // gives 1/256 = 0.00390625 for INVFFTSIZE, while FFTSIZE receives the raw width. A
                // width of zero would yield positive infinity rather than an exception.
                float invSize = p.Texture.Width;
                invSize = 1.0f / invSize;
                instance.SetBySemantic("INVFFTSIZE", invSize);
                instance.SetBySemantic("FFTSIZE", p.Texture.Width);
            }

        }
    }

    /// <summary>
    /// Mode is compiled in through AXIS_MODE and triggers a recompile; Frequency and Offset are
    /// uploaded per call.
    /// </summary>
    public class DisplaceAxis : AbstractSubShader<DisplaceAxis.PropertyBag>
    {
        public DisplaceAxis()
        {
            this.Properties = new PropertyBag();
            this.Properties.ModeChanged += new EventHandler(ModeChanged);
        }

        void ModeChanged(object sender, EventArgs e)
        {
            RequestRecompile();
        }
        public class PropertyBag
        {
            public event EventHandler ModeChanged;
            eDisplaceAxis mode;

            
            /// <summary>
            /// Uploaded as AXISSCALE in Apply, next to Offset as AXISOFFSET.
            /// </summary>
            public float Frequency { get; set; }
            public float Offset { get; set; }

            public eDisplaceAxis Mode
            {
                get { return mode; }
                set
                {
                    bool changed = mode != value;
                    mode = value;
                    if (changed)
                        if (ModeChanged != null)
                            ModeChanged(this, new EventArgs());
                }
            }

            public PropertyBag()
            {
                // Assigned in the constructor before any subscriber exists, so no event is raised
                // here.
                Mode = eDisplaceAxis.X;
                Frequency = 1.0f;
                Offset = 0.0f;
            }
        }

        public override ShaderMacro[] Defines
        {
            get
            {
                // One macro carries the axis choice as the enum's integer text.
                ShaderMacro macroType = new ShaderMacro("AXIS_MODE", ((int)this.Properties.Mode).ToString());
                return new SharpDX.Direct3D.ShaderMacro[] { macroType };
            }
        }

        public override eSubShaderObjectType SubShaderType { get { return eSubShaderObjectType.Displacement; } }
        public override string FunctionName { get { return "Displace"; } }
        public override string ShaderName { get { return "axismod"; } }
        public override void Apply(EffectInstance instance)
        {
            var p = Properties;
            instance.SetBySemantic("AXISSCALE", p.Frequency);
            instance.SetBySemantic("AXISOFFSET", p.Offset);
        }
    }



    /// <summary>
    /// Mode chooses a plane through PLANE_MODE and triggers a recompile; the scale, offset,
    /// strength and texture are uploaded per Apply.
    /// </summary>
    public class DisplacementMap : AbstractSubShader<DisplacementMap.PropertyBag>
    {
        public DisplacementMap()
        {
            this.Properties = new PropertyBag();
            this.Properties.ModeChanged += new EventHandler(ModeChanged);
        }

        void ModeChanged(object sender, EventArgs e)
        {
            RequestRecompile();
        }
        public class PropertyBag
        {
            public event EventHandler ModeChanged;
            eDisplacePlane mode;
           
            [PropertyName("Scale")]
            public Vector2 Frequency { get; set; }
            public Vector2 Offset { get; set; }
            public float Strength { get; set; }
            /// <summary>
            /// Unlike the 1D texture property, this one carries no Ignore attribute; it is still
            /// read only in Apply.
            /// </summary>
            public IDxTexture2D Texture { get; set; }

            public eDisplacePlane Mode
            {
                get { return mode; }
                set
                {
                    bool changed = mode != value;
                    mode = value;
                    if (changed)
                        if (ModeChanged != null)
                            ModeChanged(this, new EventArgs());
                }
            }

            public PropertyBag()
            {
                Mode = eDisplacePlane.XY;
                Frequency = new Vector2(1.0f);
                Offset = new Vector2(0.0f);
                Strength = 1.0f;
            }
        }

        public override ShaderMacro[] Defines
        {
            get
            {
                // The plane enum's integer becomes the macro text in the same way as the other
                // mode macros.
                ShaderMacro macroType = new ShaderMacro("PLANE_MODE", ((int)this.Properties.Mode).ToString());
                return new SharpDX.Direct3D.ShaderMacro[] { macroType };
            }
        }

        public override eSubShaderObjectType SubShaderType { get { return eSubShaderObjectType.Displacement; } }
        public override string FunctionName { get { return "TextureDisplace"; } }
        public override string ShaderName { get { return "displacement"; } }
        public override void Apply(EffectInstance instance)
        {
            var p = Properties;
            instance.SetBySemantic("DISPLACEMENTSCALE", p.Frequency);
            instance.SetBySemantic("DISPLACEMENTOFFSET", p.Offset);
            instance.SetBySemantic("DISPLACEMENTSTRENGTH", p.Strength);
            // With no texture assigned, the three numeric values are still sent and the texture
            // semantic is not set on this call.
            if (p.Texture != null)
                instance.SetBySemantic("DISPLACEMENTTEXTURE", p.Texture.ShaderView);
        }
    }
}
