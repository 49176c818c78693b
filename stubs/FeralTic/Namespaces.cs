// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// Namespaces that the project's code imports but whose types it does not name. A namespace of a
// referenced assembly exists only if it holds a type, so each holds one internal marker class.

namespace FeralTic
{
    internal static class NamespaceMarker
    {
    }
}

namespace FeralTic.DX
{
    internal static class NamespaceMarker
    {
    }
}

namespace FeralTic.DX11.Effects
{
    internal static class NamespaceMarker
    {
    }
}

namespace FeralTic.Addons.Effects
{
    internal static class NamespaceMarker
    {
    }
}

namespace FeralTic.Resources
{
    internal static class NamespaceMarker
    {
    }
}
