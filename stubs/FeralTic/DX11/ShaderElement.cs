// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
using SharpDX.Direct3D;

namespace FeralTic.DX11
{
    /// <summary>
    /// Names a shader for a shader manager: a group (e.g. "particles.compute"), a name and
    /// optional defines.
    /// </summary>
    public class ShaderElement
    {
        public ShaderElement(string group, string name, ShaderMacro[] defines = null)
        {
            this.Group = group;
            this.Name = name;
            this.Defines = defines;
        }

        public string Group { get; private set; }

        public string Name { get; private set; }

        public ShaderMacro[] Defines { get; private set; }
    }
}
