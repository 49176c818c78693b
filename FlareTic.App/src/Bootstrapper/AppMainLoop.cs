/*
 * Runs one frame of the application on the shared global context. Begin opens the frame and stamps
 * it with the seconds elapsed since this loop was constructed. Evaluate runs the timeline, then
 * the root patch, then the automaton patch. End closes the frame, so one frame is Begin, Evaluate
 * and End in that order.
 */
using FeralTic.DX11;
using FlareTic.Core;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model.Root;
using FlareTic.Graph.Model;
using System.Diagnostics;

namespace FlareTic.App.Bootstrapper
{
    public class AppMainLoop
    {
        private readonly RenderDevice device;
        private readonly RenderContext context;
        private readonly FlareTicGlobalContext appcontext;
        private readonly Stopwatch sw = Stopwatch.StartNew();
        private readonly TimelineManager tl;

        public AppMainLoop(RenderDevice device, RenderContext context, FlareTicGlobalContext globalcontext, TimelineManager tl)
        {
            this.device = device;
            this.context = context;
            appcontext = globalcontext;
            this.tl = tl;
        }

        public void Begin()
        {
            appcontext.BeginFrame();
            // Multiplying by 0.001 converts milliseconds to seconds: 2500 ms becomes 2.5. The time
            // is written before TimeSet is called.
            appcontext.CurrentTime = sw.ElapsedMilliseconds * 0.001f;
            appcontext.TimeSet();
        }

        public void Evaluate(RootPatch root, AutomatonPatch automaton)
        {
            tl.Evaluate();

            // An exception from the root patch is swallowed, so the automaton still evaluates and
            // PrePass is still cleared.
            try
            {
                root.Evaluate();
            }
            catch { }
            automaton.Evaluate();
            // PrePass is cleared after every evaluation, so after the first Evaluate it stays
            // false unless other code sets it again.
            appcontext.PrePass = false;
        }

        public void End()
        {
            appcontext.EndFrame();
        }
    }
}
