/*
 * Holds app-wide state for graph code: the app mode set at construction, a client id, the current
 * time, a prepass flag and a 2D layout matrix. Frame and time-set events fire only when a caller
 * invokes BeginFrame, TimeSet or EndFrame. Log output goes through one DefaultConsole that
 * forwards to the consoles registered here.
 */
using FlareTic.API;
using FlareTic.Graph.Model;
using SharpDX;
using System;

namespace FlareTic.Graph.Interface
{
    public class FlareTicGlobalContext : IFlareContext, IInternalFlareTicContext
    {
        public Project CurrentProject { get; private set; }

        /// <summary>
        /// Starts as identity, so LayoutTransform can be used before SetLayout is called.
        /// </summary>
        private Matrix layouttransform = Matrix.Identity;

        public event EventHandler OnBeginFrame;
        public event EventHandler OnEndFrame;
        public event EventHandler OnTimeSet;

        private bool prepass;
        public bool PrePass { get => prepass; set { prepass = value; } }

        public void BeginFrame()
        {
            // The null check skips raising the event when no handler is subscribed; each event
            // passes this context as the sender.
            if (OnBeginFrame != null)
                OnBeginFrame(this, new EventArgs());
        }

        public void TimeSet()
        {
            if (OnTimeSet != null)
                OnTimeSet(this, new EventArgs());
        }

        public void EndFrame()
        {
            if (OnEndFrame != null)
                OnEndFrame(this, new EventArgs());
        }

        private eAppMode mode;
        public eAppMode AppMode { get => mode; private set => mode = value; }

        private int clientid;
        public int ClientID
        {
            get
            {
                return clientid;
            }
        }

        private DefaultConsole console;

        public FlareTicGlobalContext(eAppMode mode = eAppMode.Normal)
        {
            AppMode = mode;
            console = new DefaultConsole();
        }

        public void SetClientID(int id)
        {
            clientid = id;
        }

        /// <summary>
        /// Registers an output console for displaying log info.
        /// </summary>
        /// <param name="console"></param>
        public void RegisterConsole(ILogConsole console)
        {
            // A console added twice receives each message twice, and UnRegisterConsole removes
            // only one of its entries.
            this.console.consoles.Add(console);
        }

        public void UnRegisterConsole(ILogConsole console)
        {
            this.console.consoles.Remove(console);
        }

        public ILogConsole LogConsole
        {
            get
            {
                return console;
            }
        }

        public Matrix LayoutTransform
        {
            get
            {
                return layouttransform;
            }
        }

        public void SetLayout(Vector2 translate, Vector2 scale)
        {
            // Scales and then translates about the origin, with no rotation; for example, scale
            // (2,2) and translate (10,0) map point (1,1) to (12,2).
            this.layouttransform = Matrix.Transformation2D(Vector2.Zero, 0, scale, Vector2.Zero, 0, translate);
        }

        private float currenttime;
        public float CurrentTime { get => currenttime; set { currenttime = value; } }
    }
}
