/*
 * A plain data holder for a state node's id, parent node id and integer position, which the
 * persister fills in and hands to the parent patch to register.
 */
using System;
namespace FlareTic.Core.Engine.Nodes
{
    public class StateNodeInfo
    {
        Guid id;
        Guid parentNodeId;
        int x;
        int y;
        public Guid Id {
            get => id;
            set => id=value;
        }
        public Guid ParentNodeId {
            get => parentNodeId;
            set => parentNodeId=value;
        }
        public int X {
            get => x;
            set => x=value;
        }
        public int Y {
            get => y;
            set => y=value;
        }
    }
}
