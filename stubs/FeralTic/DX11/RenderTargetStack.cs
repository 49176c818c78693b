// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
using System.Collections.Generic;

namespace FeralTic.DX11
{
    /// <summary>
    /// Stack of bound render target sets. Keeps the current sets and every set pushed.
    /// </summary>
    public class RenderTargetStack
    {
        private readonly Stack<IDxRenderTarget[]> stack = new Stack<IDxRenderTarget[]>();

        public RenderTargetStack()
        {
            this.History = new List<IDxRenderTarget[]>();
        }

        /// <summary>
        /// Every set pushed, in order.
        /// </summary>
        public List<IDxRenderTarget[]> History { get; private set; }

        public int PopCount { get; private set; }

        /// <summary>
        /// Number of sets currently on the stack.
        /// </summary>
        public int Count
        {
            get { return this.stack.Count; }
        }

        /// <summary>
        /// The set on top of the stack (null when empty).
        /// </summary>
        public IDxRenderTarget[] Current
        {
            get { return this.stack.Count > 0 ? this.stack.Peek() : null; }
        }

        public void Push(params IDxRenderTarget[] targets)
        {
            this.stack.Push(targets);
            this.History.Add(targets);
        }

        /// <summary>
        /// Throws InvalidOperationException when the stack is empty.
        /// </summary>
        public void Pop()
        {
            this.stack.Pop();
            this.PopCount++;
        }
    }
}
