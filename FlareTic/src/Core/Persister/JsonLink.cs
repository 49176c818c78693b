/*
 * Turns a graph Link into a record of plain strings for saving. LoadFrom reads the node ids and
 * pin names from both ends of the link, and also the converter's parameters when it has
 * configurable ones. Clone returns an independent copy.
 */
using System.Linq;
using FlareTic.API;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Core.Persister
{
    /// <summary>
    /// A saved link: the source node and pin, the sink node and pin, and the settings of the
    /// sink's converter when it has any.
    /// </summary>
    public class JsonLink
    {
        /// <summary>
        /// The 1 fields hold the source end and the 2 fields the sink end, as LoadFrom fills them.
        /// </summary>
        string _nodeId1;
        string _nodeId2;
        string _pinId1;
        string _pinId2;
        JsonParameter[] _params;

        public string NodeId1
        {
            get { return _nodeId1; }
            set { _nodeId1 = value; }
        }

        public string NodeId2
        {
            get { return _nodeId2; }
            set { _nodeId2 = value; }
        }

        public string PinId1
        {
            get { return _pinId1; }
            set { _pinId1 = value; }
        }

        public string PinId2
        {
            get { return _pinId2; }
            set { _pinId2 = value; }
        }

        public JsonParameter[] Params
        {
            get { return _params; }
            set { _params = value; }
        }

        public static JsonLink LoadFrom(Link link)
        {
            var jlink = new JsonLink()
            {
                NodeId1 = link.Source.ParentNode.Id.ToString(),
                PinId1 = link.Source.Name,
                NodeId2 = link.Sink.ParentNode.Id.ToString(),
                PinId2 = link.Sink.Name
            };

            var converter = link.Converter as IConfigurableTypeConverter;
            if (converter != null)
            {
                // Keeps each parameter's name and persisted value; Cast throws if an entry is not
                // an INodeParameter. Without a configurable converter Params stays null.
                jlink.Params = converter.Parameters.Cast<INodeParameter>()
                    .Select(p => new JsonParameter() { Name = p.Name, Value = p.Persist }).ToArray();
            }
            return jlink;
        }

        public JsonLink Clone()
        {
            return new JsonLink()
            {
                NodeId1 = NodeId1,
                NodeId2 = NodeId2,
                PinId1 = PinId1,
                PinId2 = PinId2,
                Params = Params == null ? null : Params.Select(p => p.Clone()).ToArray()
            };
        }
    }
}
