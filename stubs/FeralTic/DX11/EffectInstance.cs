// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No shader is compiled: the effect keeps the values set on it, the technique and the passes applied.
using System.Collections.Generic;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;

namespace FeralTic.DX11
{
    /// <summary>
    /// Stand-in for a compiled effect. Values set by semantic or by name are kept (boxed) in
    /// BySemantic and ByName; views are kept as given (null here, no view is ever created).
    /// </summary>
    public class EffectInstance
    {
        public EffectInstance(RenderDevice device, string name, string code, ShaderMacro[] defines)
        {
            this.Device = device;
            this.Name = name;
            this.Code = code;
            this.Defines = defines;
            this.BySemantic = new Dictionary<string, object>();
            this.ByName = new Dictionary<string, object>();
            this.UavCounters = new Dictionary<string, int>();
            this.TechniqueIndex = 0;
            this.TechniqueName = null;
        }

        public RenderDevice Device { get; private set; }

        public string Name { get; private set; }

        public string Code { get; private set; }

        public ShaderMacro[] Defines { get; private set; }

        /// <summary>
        /// Last value set for each semantic.
        /// </summary>
        public Dictionary<string, object> BySemantic { get; private set; }

        /// <summary>
        /// Last value set for each variable name.
        /// </summary>
        public Dictionary<string, object> ByName { get; private set; }

        /// <summary>
        /// Initial counter given with an unordered view, by semantic.
        /// </summary>
        public Dictionary<string, int> UavCounters { get; private set; }

        /// <summary>
        /// Index of the selected technique; -1 when it was selected by name.
        /// </summary>
        public int TechniqueIndex { get; private set; }

        /// <summary>
        /// Name of the selected technique; null when it was selected by index.
        /// </summary>
        public string TechniqueName { get; private set; }

        /// <summary>
        /// Number of ApplyPass calls, and the pass index of the last one.
        /// </summary>
        public int ApplyPassCount { get; private set; }

        public int LastPass { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The value last set for the semantic, or null if none was set (see BySemantic to tell
        /// an unset semantic from a null view).
        /// </summary>
        public object GetBySemantic(string semantic)
        {
            object value;
            this.BySemantic.TryGetValue(semantic, out value);
            return value;
        }

        /// <summary>
        /// The value last set for the variable name, or null if none was set.
        /// </summary>
        public object GetByName(string name)
        {
            object value;
            this.ByName.TryGetValue(name, out value);
            return value;
        }

        public void SelectTechnique(int index)
        {
            this.TechniqueIndex = index;
            this.TechniqueName = null;
        }

        public void SelectTechnique(string name)
        {
            this.TechniqueIndex = -1;
            this.TechniqueName = name;
        }

        /// <summary>
        /// Counts the call and marks this effect and technique as the one the context's next
        /// Dispatch and Draw calls use.
        /// </summary>
        public void ApplyPass(RenderContext ctx, int pass = 0)
        {
            this.ApplyPassCount++;
            this.LastPass = pass;
            ctx.Context.SetAppliedEffect(this);
        }

        public DX11EffectPass GetPass(int index)
        {
            return new DX11EffectPass(index);
        }

        public void SetBySemantic(string semantic, bool value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, int value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, float value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, Vector2 value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, Vector3 value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, Vector4 value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, Color4 value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, Matrix value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, ShaderResourceView value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, UnorderedAccessView value)
        {
            this.BySemantic[semantic] = value;
        }

        public void SetBySemantic(string semantic, UnorderedAccessView value, int counter)
        {
            this.BySemantic[semantic] = value;
            this.UavCounters[semantic] = counter;
        }

        public void SetByName(string name, float value)
        {
            this.ByName[name] = value;
        }

        public void SetByName(string name, Vector3 value)
        {
            this.ByName[name] = value;
        }

        public void SetByName(string name, Vector4 value)
        {
            this.ByName[name] = value;
        }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }

    /// <summary>
    /// A pass of an effect. Its signature is empty: nothing is compiled.
    /// </summary>
    public class DX11EffectPass
    {
        public DX11EffectPass(int index)
        {
            this.Index = index;
            this.Description = new DX11EffectPassDescription();
        }

        public int Index { get; private set; }

        public DX11EffectPassDescription Description { get; private set; }
    }

    public class DX11EffectPassDescription
    {
        public DX11EffectPassDescription()
        {
            this.Signature = new byte[0];
        }

        /// <summary>
        /// Input signature bytecode of the pass (empty here).
        /// </summary>
        public byte[] Signature { get; private set; }
    }
}
