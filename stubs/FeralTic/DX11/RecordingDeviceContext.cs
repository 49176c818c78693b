// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// Stands in for the SharpDX.Direct3D11.DeviceContext that RenderContext.Context gives: it records
// the calls the project makes and runs nothing.
using System.Collections.Generic;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;

namespace FeralTic.DX11
{
    public class RecordingDeviceContext
    {
        public RecordingDeviceContext()
        {
            this.Dispatches = new List<DispatchCall>();
            this.Draws = new List<DrawCall>();
            this.CopyStructureCounts = new List<CopyStructureCountCall>();
            this.UnorderedViewClears = new List<ClearUnorderedViewCall>();
            this.StreamOutput = new RecordingStreamOutputStage();
            this.InputAssembler = new RecordingInputAssemblerStage();
        }

        /// <summary>
        /// Every Dispatch call, in order, with the effect and technique applied at that time.
        /// </summary>
        public List<DispatchCall> Dispatches { get; private set; }

        /// <summary>
        /// Every geometry Draw call, in order, with the effect and technique applied at that time.
        /// </summary>
        public List<DrawCall> Draws { get; private set; }

        public List<CopyStructureCountCall> CopyStructureCounts { get; private set; }

        public List<ClearUnorderedViewCall> UnorderedViewClears { get; private set; }

        public RecordingStreamOutputStage StreamOutput { get; private set; }

        public RecordingInputAssemblerStage InputAssembler { get; private set; }

        /// <summary>
        /// The effect whose ApplyPass ran last (null before any).
        /// </summary>
        public EffectInstance AppliedEffect { get; private set; }

        /// <summary>
        /// Technique of AppliedEffect when its pass was applied (name null if selected by index,
        /// index -1 if selected by name).
        /// </summary>
        public string AppliedTechniqueName { get; private set; }

        public int AppliedTechniqueIndex { get; private set; }

        internal void SetAppliedEffect(EffectInstance effect)
        {
            this.AppliedEffect = effect;
            this.AppliedTechniqueName = effect.TechniqueName;
            this.AppliedTechniqueIndex = effect.TechniqueIndex;
        }

        internal void RecordDraw(object geometry)
        {
            this.Draws.Add(new DrawCall(geometry, this.AppliedEffect, this.AppliedTechniqueName, this.AppliedTechniqueIndex));
        }

        public void Dispatch(int threadGroupCountX, int threadGroupCountY, int threadGroupCountZ)
        {
            this.Dispatches.Add(new DispatchCall(threadGroupCountX, threadGroupCountY, threadGroupCountZ,
                this.AppliedEffect, this.AppliedTechniqueName, this.AppliedTechniqueIndex));
        }

        public void CopyStructureCount(Buffer dstBufferRef, int dstAlignedByteOffset, UnorderedAccessView srcViewRef)
        {
            this.CopyStructureCounts.Add(new CopyStructureCountCall(dstBufferRef, dstAlignedByteOffset, srcViewRef));
        }

        public void ClearUnorderedAccessView(UnorderedAccessView view, Int4 values)
        {
            this.UnorderedViewClears.Add(new ClearUnorderedViewCall(view, values));
        }
    }

    public class DispatchCall
    {
        public DispatchCall(int x, int y, int z, EffectInstance effect, string techniqueName, int techniqueIndex)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.Effect = effect;
            this.TechniqueName = techniqueName;
            this.TechniqueIndex = techniqueIndex;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public int Z { get; private set; }
        public EffectInstance Effect { get; private set; }
        public string TechniqueName { get; private set; }
        public int TechniqueIndex { get; private set; }

        public override string ToString()
        {
            return (this.TechniqueName != null ? this.TechniqueName : "#" + this.TechniqueIndex) + "(" + X + "," + Y + "," + Z + ")";
        }
    }

    public class DrawCall
    {
        public DrawCall(object geometry, EffectInstance effect, string techniqueName, int techniqueIndex)
        {
            this.Geometry = geometry;
            this.Effect = effect;
            this.TechniqueName = techniqueName;
            this.TechniqueIndex = techniqueIndex;
        }

        public object Geometry { get; private set; }
        public EffectInstance Effect { get; private set; }
        public string TechniqueName { get; private set; }
        public int TechniqueIndex { get; private set; }
    }

    public class CopyStructureCountCall
    {
        public CopyStructureCountCall(Buffer destination, int offset, UnorderedAccessView source)
        {
            this.Destination = destination;
            this.Offset = offset;
            this.Source = source;
        }

        public Buffer Destination { get; private set; }
        public int Offset { get; private set; }
        public UnorderedAccessView Source { get; private set; }
    }

    public class ClearUnorderedViewCall
    {
        public ClearUnorderedViewCall(UnorderedAccessView view, Int4 values)
        {
            this.View = view;
            this.Values = values;
        }

        public UnorderedAccessView View { get; private set; }
        public Int4 Values { get; private set; }
    }

    /// <summary>
    /// Stream-output stage: keeps the bound targets and the history of bindings.
    /// </summary>
    public class RecordingStreamOutputStage
    {
        public RecordingStreamOutputStage()
        {
            this.History = new List<StreamOutputBufferBinding[]>();
        }

        /// <summary>
        /// The bound targets (null when unbound).
        /// </summary>
        public StreamOutputBufferBinding[] Targets { get; private set; }

        /// <summary>
        /// Every SetTarget/SetTargets call in order, as the bindings it set (null for an unbind).
        /// </summary>
        public List<StreamOutputBufferBinding[]> History { get; private set; }

        public void SetTarget(Buffer buffer, int offsets)
        {
            this.SetTargets(new StreamOutputBufferBinding[] { new StreamOutputBufferBinding(buffer, offsets) });
        }

        public void SetTargets(StreamOutputBufferBinding[] bufferBindings)
        {
            this.Targets = bufferBindings;
            this.History.Add(bufferBindings);
        }
    }

    /// <summary>
    /// Input-assembler stage: keeps the primitive topology set on it.
    /// </summary>
    public class RecordingInputAssemblerStage
    {
        public PrimitiveTopology PrimitiveTopology { get; set; }
    }
}
