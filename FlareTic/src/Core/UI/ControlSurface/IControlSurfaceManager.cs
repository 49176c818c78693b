/*
 * Contract for a control surface that is created or loaded from a context, saved to a path,
 * synced, rendered and given nodes, and that exposes an IntPtr handle.
 */
using System;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Model;
using FlareTic.Core.IO;

namespace FlareTic.Core.UI.ControlSurface
{
    public interface IControlSurfaceManager
    {
        void Create(FlareTicContext ctx);
        void Save(string path);
        void Load(IFileSystem fs, FlareTicContext ctx, AutomatonPatch auto);
        void Sync();
        void Render();
        void AddNode(Node node);

        IntPtr Handle { get; }
    }
}
