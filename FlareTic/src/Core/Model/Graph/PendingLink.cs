using System.Collections.Generic;


namespace FlareTic.Core.Model.Graph
{
    public class PendingLink
    {
        public Pin pin1;

        public Link OldLink { get; private set; }
        public Pin CLosest {get;set;}
        public bool SmartMode { get; set; }               

        public PendingLink(Pin pin1) {
            this.pin1 = pin1;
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
            // Dragging from the selected end keeps the fixed opposite pin as the anchor.
            this.pin1 = link.OtherPin(selected);            
            CheckForPins();
        }

        private void CheckForPins()
        {
            otherPins = new List<Pin>();

            foreach (Node n in pin1.ParentNode.ParentPatch.Nodes)
            {
                // Pins on the source pin's own node are never offered as targets.
                if (pin1.ParentNode == n) continue;               

                foreach (Pin p in n.Pins)
                {
                    // Never true here, because nodes equal to pin1's parent are already skipped
                    // above.
                    if (p.ParentNode == pin1.ParentNode && pin1 != p) continue;

                    // pin1 itself is never added here, since the outer loop skips its parent node;
                    // any candidate pin must accept pin1.
                    if (p.AllowConnect(pin1) || pin1 == p)
                    {
                        otherPins.Add(p);
                    }
                }
            }
            
        }


        public void  End()
        {
            // OldLink is null for a fresh drag, so only an edited link is restored.
            if (OldLink != null)
            {
                OldLink.EditMode = false;
            }
           
        }



    }
}
