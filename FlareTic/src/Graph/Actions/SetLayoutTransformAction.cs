/*
 * Carries a layout translation and scale as two SharpDX Vector2 values and applies them to the
 * project context. A /layout message holds four floats: translate X and Y, then scale X and Y,
 * written and read in that order.
 */
using FlareTic.Core.OSC;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using SharpDX;
using System.Linq;

namespace FlareTic.Graph.Actions
{
    public class SetLayoutTransformAction : IPatchAction
    {
        private Vector2 translate;
        private Vector2 scale;

        public void Initialize(Vector2 translate, Vector2 scale)
        {
            this.translate = translate;
            this.scale = scale;
        }

        public void Initialize(OSCMessage message)
        {
            // Each value must be a boxed float; unboxing a boxed double or int throws
            // InvalidCastException. For example, values 10, 20, 2, 2 give translate (10,20) and
            // scale (2,2).
            this.translate = new Vector2((float)message.Values[0], (float)message.Values[1]);
            this.scale = new Vector2((float)message.Values[2], (float)message.Values[3]);
        }

        

        public void Apply(Project p)
        {
            p.Context.SetLayout(translate, scale);
        }

        public OSCMessage GetNetworkMessage()
        {
            OSCMessage msg = new OSCMessage("/layout");
            msg.Append(translate.X);
            msg.Append(translate.Y);
            msg.Append(scale.X);
            msg.Append(scale.Y);

            return msg;
        }

        public void ReverseAction(Project p)
        {
            //not implemented
        }
    }
}
