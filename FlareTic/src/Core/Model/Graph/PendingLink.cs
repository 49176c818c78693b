/*
 * Tracks a link being dragged from a pin. Each constructor fixes the anchor pin and then collects
 * every pin, on the other nodes of the same patch, whose AllowConnect accepts the anchor.
 * Re-routing an existing link sets that link's EditMode until End clears it.
 */
using System.Collections.Generic;


namespace FlareTic.Core.Model.Graph
{
    public class PendingLink
    {
        public Pin startPin;

        public Link OldLink { get; private set; }
        public Pin CLosest {get;set;}
        public bool SmartMode { get; set; }               

        public PendingLink(Pin startPin) {
            this.startPin = startPin;
            this.OldLink = null;
            CheckForPins();
        }

        private List<Pin> otherPins;

        public List<Pin> OtherPins
        {
            get
            {
                return otherPins;
            }
        }

        public PendingLink(Link link, Pin selected) 
        {
            link.EditMode = true;
            this.OldLink = link;
            // The anchor becomes the end that was not grabbed, so dragging one end of an existing
            // link keeps its other end fixed.
            this.startPin = link.OtherPin(selected);            
            CheckForPins();
        }

        private void CheckForPins()
        {
            // The list is rebuilt here and filled only from the constructors, so OtherPins
            // reflects the patch as it was when this object was built.
            otherPins = new List<Pin>();

            foreach (Node n in startPin.ParentNode.ParentPatch.Nodes)
            {
                if (startPin.ParentNode == n) continue;               

                foreach (Pin p in n.Pins)
                {
                    // Never true here, because nodes equal to startPin's parent are already skipped
                    // above.
                    if (p.ParentNode == startPin.ParentNode && startPin != p) continue;

                    // startPin itself is never added here, since the outer loop skips its parent node;
                    // any candidate pin must accept startPin.
                    if (p.AllowConnect(startPin) || startPin == p)
                    {
                        otherPins.Add(p);
                    }
                }
            }
            
        }


        /// <summary>
        /// Call this when the drag finishes. For a new link there is nothing to restore.
        /// </summary>
        public void  End()
        {
            if (OldLink != null)
            {
                OldLink.EditMode = false;
            }
           
        }



    }
}
