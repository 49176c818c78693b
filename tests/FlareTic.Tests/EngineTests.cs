/*
 * Tests the engine's value layer against a live AppSession. Node parameters of each value kind
 * must round-trip through their persisted strings. An object's public properties must become
 * parameters that read and write the property. The global converter registry must pick, configure
 * and apply converters. Each test builds its own session, because building one sets the
 * process-wide converter registry and shader cache.
 */
using System.Linq;
using EvveTo.Modules.SubShaders;
using FlareTic.API;
using FlareTic.Core.DX11.Rendering;
using FlareTic.Core.Engine.Converters;
using SharpDX;
using SharpDX.Mathematics.Interop;
using FlareTic.Graph.Interface;
using Xunit;

namespace FlareTic.Tests
{
    public class EngineTests
    {
        [Fact]
        public void ParametersOfEachKindPersistAsStringsAndParseBack()
        {
            var app = new AppSession();
            var source = (AutomatonNodeContainer)app.CreateNode(app.Automaton, "flt.automaton.value").NodeContainer;
            var fresh = (AutomatonNodeContainer)app.CreateNode(app.Automaton, "flt.automaton.value").NodeContainer;

            // Each fresh parameter starts at a value that differs from the source's, so the round
            // trip has to change it. The string holds a space and the ';' that vector strings such
            // as "1;2;3" use as a separator.
            AssertParsesBack(source.CreateParameter("F", 2.75f), fresh.CreateParameter("F", 0.0f));
            AssertParsesBack(source.CreateParameter("I", -42), fresh.CreateParameter("I", 0));
            AssertParsesBack(source.CreateParameter("B", false), fresh.CreateParameter("B", true));
            AssertParsesBack(source.CreateParameter("S", "a b;c"), fresh.CreateParameter("S", ""));
            AssertParsesBack(source.CreateParameter("V", new Vector3(1.5f, -2, 0.25f)), fresh.CreateParameter("V", Vector3.Zero));
            AssertParsesBack(source.CreateParameter("C", new Color4(1, 0, 0.2f, 0.6f)), fresh.CreateParameter("C", new Color4(0)));

            // Both enum parameters get SetEnum with the same type before a value is set or parsed,
            // and then the persisted text of one is fed to the other.
            var e = (EnumParameter)source.CreateEnumParameter("E");
            e.SetEnum<eDirMode>();
            e.Value = (int)eDirMode.Normal;
            var e2 = (EnumParameter)fresh.CreateEnumParameter("E");
            e2.SetEnum<eDirMode>();
            e2.SetValueAsString(e.Persist);
            Assert.Equal(eDirMode.Normal, e2.GetEnum<eDirMode>());
        }

        private static void AssertParsesBack<T>(INodeParameter<T> parameter, INodeParameter<T> fresh)
        {
            var text = parameter.Persist;
            // This guards against a vacuous pass: if both values already matched, the final Equal
            // would prove nothing about parsing.
            Assert.NotEqual(parameter.Value, fresh.Value);
            fresh.SetValueAsString(text);
            Assert.Equal(parameter.Value, fresh.Value);
        }

        [Fact]
        public void ObjectPropertiesBecomeParametersThatWriteTheProperty()
        {
            var app = new AppSession();
            var container = app.CreateNode(app.Automaton, "flt.automaton.value").NodeContainer;
            var camera = new OrbitCamera();

            container.RegisterProperties(camera);

            // Transform carries IgnoreAttribute.
            Assert.Null(container.GetParameter("Transform"));
            container.SetParameter("Distance", "7.5");
            container.SetParameter("Target", "1;2;3");
            Assert.Equal(7.5f, camera.Distance);
            Assert.Equal(new Vector3(1, 2, 3), camera.Target);

            // The yaw is set after registration and still shows in Persist, so the parameter reads
            // the property's current value rather than a copy taken at RegisterProperties.
            camera.Yaw = 0.5f;
            Assert.Equal("0.5", container.GetParameter("Yaw").Persist);
        }

        [Fact]
        public void RegistryChoosesAndAppliesConverters()
        {
            // The session is made only because making it fills TypeConverterRegistry.Registry.
            new AppSession();
            var registry = TypeConverterRegistry.Registry;

            Assert.Equal(3.0f, registry.GetConverter(typeof(int), typeof(float)).Convert(3));

            var v = new Vector3(1, 2, 3);
            var raw = (RawVector3)registry.GetConverter(typeof(Vector3), typeof(RawVector3)).Convert(v);
            Assert.Equal(new[] { 1f, 2f, 3f }, new[] { raw.X, raw.Y, raw.Z });
            // Widening a Vector3 to a Vector4 fills W with 0.
            Assert.Equal(new Vector4(1, 2, 3, 0), registry.GetConverter(typeof(Vector3), typeof(Vector4)).Convert(v));

            // The slice index wraps by the array length: with three items, 4 picks index 1 (20)
            // and -1 picks index 2 (30).
            var slice = (IConfigurableTypeConverter)registry.GetConverter(typeof(float[]), typeof(float));
            ((INodeParameter)slice.Parameters.Single()).SetValueAsString("4");
            Assert.Equal(20.0f, slice.Convert(new[] { 10.0f, 20.0f, 30.0f }));
            ((INodeParameter)slice.Parameters.Single()).SetValueAsString("-1");
            Assert.Equal(30.0f, slice.Convert(new[] { 10.0f, 20.0f, 30.0f }));

            var format = (IConfigurableTypeConverter)registry.GetConverter(typeof(float), typeof(string));
            // Unconfigured, the float-to-string converter formats as ToString("f"), and setting
            // its one parameter replaces that format string.
            Assert.Equal(2.5f.ToString("f"), format.Convert(2.5f));
            ((INodeParameter)format.Parameters.Single()).SetValueAsString("0.000");
            Assert.Equal(2.5f.ToString("0.000"), format.Convert(2.5f));

            Assert.False(registry.CanConvert(typeof(float), typeof(Vector3)));
        }
    }
}
