/*
 * Implements the control surface manager with methods that do nothing, and Handle always returns
 * IntPtr.Zero. CompositionRoot binds it to IControlSurfaceManager, so Load and Save through that
 * service perform no file access.
 */
using System;
using FlareTic.Graph.Model;
using FlareTic.Core.UI.ControlSurface;
using FlareTic.Core;
using FlareTic.Graph.Model.Automaton;
using FlareTic.Core.IO;
using FlareTic.Core.Model.Graph;

namespace FlareTic.App.Bootstrapper
{
    public class NullControlSurface : IControlSurfaceManager
    {
        public void AddNode(Node node)
        {
        }

        public void Create(FlareTicContext ctx)
        {
        }

        public IntPtr Handle
        {
            get { return IntPtr.Zero; }
        }

        public void Load(IFileSystem fs, FlareTicContext ctx, AutomatonPatch auto)
        {
        }

        public void Render()
        {
        }

        public void Save(string path)
        {
        }

        public void Sync()
        {
        }
    }
}
