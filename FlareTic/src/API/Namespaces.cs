// Namespaces that using directives name and that hold no type in this program.
namespace FlareTic.API.Components { }
namespace FlareTic.API.Designer { }
namespace FlareTic.API.Engine.Algorithm { }
namespace FlareTic.API.Engine.Patch.Parsing { }
namespace FlareTic.API.Misc { }
namespace FlareTic.API.Rendering { }
namespace FlareTic.API.UI { }
namespace FlareTic.Core.Engine.Algorithm { }
namespace FlareTic.Core.Engine.Automaton { }
namespace FlareTic.Core.Engine.Layout { }
namespace FlareTic.Core.IO.Serialization { }
namespace FlareTic.Core.Model.Interfaces { }
namespace FlareTic.Core.Model.Meta { }
namespace FlareTic.Core.Model.Serialization { }
namespace FlareTic.Core.Model.Settings { }
namespace FlareTic.Core.NodeInstancing { }
namespace FlareTic.Core.Runtime.Loading { }
namespace FlareTic.Core.Runtime.Logging { }
namespace FlareTic.Core.Script { }
namespace FlareTic.Graph.IO.History { }
namespace FlareTic.Graph.Model.Runtime { }
namespace FlareTic.Runtime.Components { }
namespace FlareTic.UI.Controls { }

// Namespaces that the player (FlareTic.App) imports and that hold no type. A namespace of a
// referenced assembly exists only if it holds a type, so each holds one internal marker class.
namespace FlareTic.API.Automaton
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.API.Automaton.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Core.Queries
{
    internal static class NamespaceMarker
    {
    }
}

namespace FlareTic.Graph.Interface.UI.ScriptEditing
{
    internal static class NamespaceMarker
    {
    }
}
