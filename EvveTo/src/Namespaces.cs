// Namespaces that the player (FlareTic.App) imports and that hold no type. A namespace of a
// referenced assembly exists only if it holds a type, so each holds one internal marker class.

namespace EvveTo.Nodes.Materials.Modifiers
{
    /// <summary>
    /// Each marker is static and empty, so it can't be instantiated and adds no member. All of them
    /// can share the name NamespaceMarker without clashing because each sits in its own namespace;
    /// a second one in the same namespace would be a duplicate definition.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Core.DX11.Observers
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Core.DX11.Observers.Painters
{
    /// <summary>
    /// A type in a nested namespace makes its enclosing namespaces exist too, but not the reverse,
    /// so the marker in FlareTic.Core.DX11.Observers does not cover Painters and it needs its own.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Core.DX11.Library.ComputeFieldLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Core.DX11.Library.VertexModLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.Forcers
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.Nodes.Logical
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.Nodes.Logical.Unary
{
    /// <summary>
    /// Logical.Unary needs its own marker for the same reason: the marker in Logical doesn't reach
    /// a nested namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.SceneGraph.Forcers
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.SceneGraph.Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.SceneGraph.Geometry.Generators
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.SceneGraph.Geometry.Loaders
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.SceneGraph.Modifiers.CS
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.SceneGraph.Particles.Behaviours
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.DX11.SceneGraph.RenderObjects.FaceColorizers
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Graph.UI.Renderers.SceneGraph.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Nodes.DX11.SceneGraph.Particles.Behaviours.Actives
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Nodes.DX11.SceneGraph.Particles.Behaviours.CS
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Nodes.DX11.SceneGraph.Particles.Forcers.CS
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Nodes.SceneGraph.DX11
{
    internal static class NamespaceMarker
    {
    }
}
