/*
 * Maps a node's system name to metadata and builds node instances from that metadata.
 * FindBySystemName looks the name up in TypeRegistry, reads the node attribute on the matching
 * type and wraps it in root, automaton or scene-graph metadata, handing this lister in as the node
 * builder. CreateNode later turns the metadata's system name back into a Type and asks the
 * instance provider for an INodeInstance of it.
 */
using FlareTic.API;
using FlareTic.API.DX11;
using FlareTic.API.Graph;
using FlareTic.Core;
using FlareTic.Core.NodeListers;
using FlareTic.Core.UI;
using FlareTic.Graph.Interface;
using System;
using System.Linq;
using System.Windows.Forms;

namespace FlareTic.App.Bootstrapper
{
    public class AppNodeLister : IGlobalNodeLister, INodeBuilder
    {
        private INodeInstanceProvider provider;
        private readonly TypeRegistry typeRegistry;

        public AppNodeLister(TypeRegistry typeRegistry, INodeInstanceProvider provider)
        {
            this.provider = provider;
            this.typeRegistry = typeRegistry;
        }

        public INodeMetadata FindBySystemName(string systemname)
        {
            // An unknown name returns null rather than throwing.
            if (typeRegistry.Contains(systemname))
            {
                var t = typeRegistry.GetType(systemname);
                // Attributes are read with inherit set to false, so an attribute on a base class
                // is ignored. The checks run root, then automaton, then scene graph, and the first
                // kind found exactly once wins.
                var attrs = t.GetCustomAttributes(typeof(RootPatchNodeAttribute), false);

                if (attrs.Length == 1)
                {
                    var meta = new RootNodeMetadata();
                    meta.Initialize(this,(RootPatchNodeAttribute)attrs[0]);
                    return meta;
                }

                attrs = t.GetCustomAttributes(typeof(AutomatonNodeAttribute), false);

                if (attrs.Length == 1)
                {
                    var meta = new AutomatonNodeMetadata();
                    meta.Initialize(this, (AutomatonNodeAttribute)attrs[0]);
                    return meta;
                }

                attrs = t.GetCustomAttributes(typeof(SceneGraphNodeAttribute), false);
                if (attrs.Length == 1)
                {
                    var meta = new SceneGraphNodeMetadata();
                    meta.Initialize(this, (SceneGraphNodeAttribute)attrs[0]);
                    return meta;
                }
     
                // A known type with none of the three attributes still gets scene-graph metadata.
                // Its Name and Category are the literal "Hello", and it keeps its real system
                // name.
                var attribute = new SceneGraphNodeAttribute()
                {
                    Category = "Hello",
                    Name = "Hello",
                    SystemName = systemname,
                };

                var md = new SceneGraphNodeMetadata();
                md.Initialize(this, attribute);
                return md;
            }

            return null;
        }

        public INodeInstance CreateNode(INodeMetadata nodemetadata, FlareTic.API.INodeContainer container)
        {
            var type = typeRegistry.GetType(nodemetadata.SystemName);
            return provider.GetInstance<INodeInstance>(type, container);
        }
    }
}
