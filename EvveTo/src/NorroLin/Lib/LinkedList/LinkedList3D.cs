/*
 * Builds a GPU hash of points into a 3D grid with a compute shader. OffsetBuffer holds one int per
 * grid cell, and LinkBuffer holds two ints per element. Callers must run Initialize, then SetSize,
 * then Apply. Every Apply resets all cell offsets to -1 and rebuilds the lists from the input
 * positions.
 */
using SharpDX;
using SharpDX.Direct3D11;

using FeralTic;
using FeralTic.DX11;
using FeralTic.DX11.Resources;

using EvveTo;

namespace NorroLin.Lib.LinkedList
{
    public class LinkedList3D 
    {     
        /// <summary>
        /// The -1 values never match a real size, so the first SetSize always allocates.
        /// </summary>
        private int gridcount=-1;
        private int elemcnt=-1;

        private RenderDevice device;
        private EffectInstance shader;
        
        public DX11StructuredBuffer LinkBuffer { get; protected set; }
        public DX11StructuredBuffer OffsetBuffer { get; protected set; }
       
        public void Initialize(RenderDevice device,IShaderManager shaderManager)
        {
            this.device = device;
            ShaderElement element = new ShaderElement("misc.linkedlist", "LinkedListHash3d");
            shader = shaderManager.GetShaderInstance(device, element);
        }

        /// <summary>
        /// Reallocates only when either count changes. For example, gridcellcount 16 gives 16*16*16
        /// = 4096 offset ints, and elementcount 1000 gives 1000 links of two ints each.
        /// </summary>
        public void SetSize(int gridcellcount,int elementcount)
        {
            if (gridcount != gridcellcount || elemcnt != elementcount)
            {
                if (LinkBuffer != null)  LinkBuffer.Dispose();
                if (OffsetBuffer != null) OffsetBuffer.Dispose();

                LinkBuffer = DX11StructuredBuffer.CreateWriteable(device, elementcount,sizeof(int)*2,eDxBufferMode.NoArgsNoSRV);
                OffsetBuffer =  DX11StructuredBuffer.CreateWriteable(device,gridcellcount*gridcellcount*gridcellcount,sizeof(int),eDxBufferMode.NoArgsNoSRV);
                gridcount = gridcellcount;
                elemcnt=elementcount;
            }
        }
        /// <summary>
        /// The elementcount here sets only the dispatch size and is separate from the count given
        /// to SetSize.
        /// </summary>
        public void Apply(RenderContext context,IDxUnorderedResource inputbuffer,Matrix transform, int elementcount)
        {
            shader.SelectTechnique("BuildHash");

            UnorderedAccessView[] views = new UnorderedAccessView[2];
            views[0] = LinkBuffer.UnorderedView;
            views[1] = OffsetBuffer.UnorderedView;

            // Every cell is reset to -1 before the build, so cells that receive no point keep -1.
            context.Context.ClearUnorderedAccessView(OffsetBuffer.UnorderedView, new SharpDX.Int4(-1, -1, -1, -1));
            shader.SetBySemantic("POSITIONBUFFER", inputbuffer.ShaderView);
            shader.SetBySemantic("POINTTRANSFORM",transform);
            shader.SetBySemantic("RWLINKBUFFER", LinkBuffer.UnorderedView, 0);
            shader.SetBySemantic("RWOFFSETBUFFER", OffsetBuffer.UnorderedView);
            // The cell count per axis from SetSize is sent, so SetSize must have run before Apply.
            shader.SetBySemantic("GRIDCELLSIZE", gridcount);
            shader.ApplyPass(context, 0);



            int threadGroupSizeX = 64;
            int threadGroupSizeY = 1;
            int threadGroupSizeZ = 1;
            int threadGroups = elementcount;
            // This is a ceiling division into groups of 64 threads. For example, 100 elements give
            // (100+63)/64 = 2 groups, or 128 threads, and an elementcount of 0 dispatches nothing.
            int dispatchCountX = (threadGroups + (threadGroupSizeX - 1)) / threadGroupSizeX;
            int dispatchCountY = 1;
            int dispatchCountZ = 1;
            context.Context.Dispatch(dispatchCountX, dispatchCountY, dispatchCountZ);
            // Compute shader bindings are cleared so the buffers can be bound elsewhere
            // afterwards.
            context.CleanUpCS();
        }

        public void Dispose()
        {
            if (LinkBuffer != null) LinkBuffer.Dispose();
            if (OffsetBuffer != null) OffsetBuffer.Dispose();
            if (shader != null) shader.Dispose();
        }

    }
}
