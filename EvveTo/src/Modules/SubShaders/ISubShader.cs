/*
 * A shader fragment names its function and source, supplies compile macros, writes parameter
 * values into an effect instance in Apply and exposes a WantRecompile event; the generic form adds
 * a property bag whose type needs a parameterless constructor.
 */
using FeralTic.DX11;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using System;

namespace EvveTo.Modules.SubShaders
{
    public interface ISubShader : IDxResource
    {
        void Initialize(RenderDevice device, IShaderManager shaderManager);

        Action UpdateProperties { get; set; }
        eSubShaderObjectType SubShaderType { get; }
        bool CanRun { get; }
        string FunctionName { get; }
        string BaseCode { get; }
        ShaderMacro[] Defines { get; }

        void Apply(EffectInstance instance);
        event EventHandler WantRecompile;
    }
    public interface ISubShader<T> : ISubShader
        where T : new()
    {
        T Properties { get; set; }
    }
}
