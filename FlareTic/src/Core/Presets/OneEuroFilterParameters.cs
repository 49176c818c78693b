/*
 * Creates one OneEuroFilterProperties object, registers it with the given node container, and
 * exposes that same object through Properties.
 */
using FlareTic.API;
using FlareTic.Core.Maths;

namespace FlareTic.Core.Presets
{
    public class OneEuroFilterParameters
    {
        OneEuroFilterProperties properties;
        public OneEuroFilterParameters(INodeContainer container)
        {
            properties = new OneEuroFilterProperties();
            container.RegisterProperties<OneEuroFilterProperties>(properties, null, null);
        }

        public OneEuroFilterProperties Properties
        {
            get { return properties; }
        }
    }
}
