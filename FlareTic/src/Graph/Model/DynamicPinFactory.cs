/*
 * Keeps a node's data pins in two lists, inputs and outputs, and creates, reuses and deletes them
 * by name while laying them out along the node's edges. A rebuild runs as BeginBulkUpdate, then a
 * series of CreatePin calls, then EndBulkUpdate. During a rebuild, CreatePin reuses an existing
 * pin whose name, instance type and direction match, and records every pin it returns in
 * currentlist. EndBulkUpdate then deletes every pin that was not recorded. Every add or removal
 * calls ReorderPins, which places the pins for the current Orientation and resets the node's
 * DynamicHeight. SetNode must run before any pin is created, moved or deleted, because all of
 * these use the node directly.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.Interfaces;
using FlareTic.Core.Model;
using FlareTic.Core.Model.Graph;
using FlareTic.UI.Controls;
using System.Collections.Generic;
using System.Windows;
using System;

namespace FlareTic.Graph.Model
{
    public class DynamicPinFactory : IPinFactoryHost
    {
        /// <summary>
        /// Defaults to RightLeft. The setter only stores the value, so existing pins keep their
        /// places until ReorderPins is called.
        /// </summary>
        private eGraphOrientation orientation = eGraphOrientation.RightLeft;

        public eGraphOrientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        /// <summary>
        /// List order is layout order: the first pin in a list is placed at the start offset of its
        /// edge and each later one 15 further on.
        /// </summary>
        protected List<DataPin> inputs = new List<DataPin>();
        protected List<DataPin> outputs = new List<DataPin>();


        public virtual bool AllowPinInspection
        {
            get { return true; }
        }

        FlareTic.Core.Model.Graph.Node node = null;

        bool bulkupdate = false;

        /// <summary>
        /// Holds the pins kept or created since the last BeginBulkUpdate; EndBulkUpdate treats
        /// every pin missing from it as stale.
        /// </summary>
        protected List<DataPin> currentlist = new List<DataPin>();

        public virtual void BeginBulkUpdate()
        {

            currentlist.Clear();
            bulkupdate = true;
        }

        public virtual void EndBulkUpdate()
        {
            // The flag is cleared before the sweep, so any CreatePin call after this point makes a
            // new pin.
            bulkupdate = false;

            // Both lists are copied first because DeletePin removes from inputs and outputs, and
            // changing a list while enumerating it with foreach throws InvalidOperationException.
            List<DataPin> to_delete = new List<DataPin>();

            foreach (var item in inputs)
            {
                to_delete.Add(item);
            }            
            
            foreach (var item in outputs)
            {
                to_delete.Add(item);
            }

            foreach (var item in to_delete)
            {
                if (currentlist.Contains(item) == false)
                {
                    DeletePin(item.Instance);
                }
            }
        }

        public Node Node
        {
            get
            {
                return node;
            }
        }

        public void SetNode(Node node)
        {
            this.node = node;
        }


        /// <summary>
        /// Searches inputs before outputs and returns the first pin with that name, so a name
        /// shared by an input and an output resolves to the input. Returns null when nothing
        /// matches.
        /// </summary>
        protected DataPin FindPin(string name)
        {
            foreach (var item in inputs)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }

            foreach (var item in outputs)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }

            return null; 
        }

        /// <summary>
        /// Outside a bulk update this returns default(T), so CreatePin then makes a new pin even
        /// when one with the same name exists. Inside one, a pin that matches by name but not by
        /// instance type or direction is deleted, and default(T) is returned so the caller
        /// recreates it.
        /// </summary>
        private T UpdatePin<T>(string name, ePinDirection direction) where T : IPinInstance
        {
            if (bulkupdate)
            {
                var p = FindPin(name);
                if (p == null)
                {
                    return default(T);
                }

                if (p.Instance is T && p.Direction == direction)
                {
                    currentlist.Add(p);
                    return (T) (object)p.Instance;
                }

                // delete the pin because its type or direction does not match and it is going to be recreated
                DeletePin(p.Instance);
            }

            return default(T);
        }

        protected T CreatePin<T>(string name, ePinDirection dir, bool h = true) where T : IDataPinInstance, new()
        {
            T ret = UpdatePin<T>(name, dir);
            if (ret == null)
            {
                ret = new T();
                ret.Name = name;

                DataPin pin = new FlareTic.Core.Model.Graph.DataPin(name, node, 0, 0, ret, h);
                // The pin is filed under inputs or outputs by the new instance's own Direction,
                // not by dir.
                if (ret.Direction == ePinDirection.Input)
                {
                    inputs.Add(pin);
                }
                else
                {
                    outputs.Add(pin);
                }

                // The new pin is placed before it is handed to the node. It is added to
                // currentlist so that a surrounding EndBulkUpdate keeps it.
                ReorderPins();
                node.AddPin(pin);
                currentlist.Add(pin);
            }

            return ret;
        }

        /// <summary>
        /// Matches by reference on Instance in both lists; if several entries hold the same
        /// instance, only the last one in each list is removed. A pin found nowhere leaves
        /// everything unchanged. Each removal relays out the pins and detaches the pin from Node.
        /// </summary>
        public void DeletePin(IPinInstance pin)
        {
            DataPin toRemoved = null;

            foreach (var item in inputs)
            {
                if (item.Instance == pin)
                {
                    toRemoved = item;
                }
            }

            if (toRemoved != null)
            {
                inputs.Remove(toRemoved);
                ReorderPins();
                Node.RemovePin(toRemoved);
            }

            toRemoved = null;
            foreach (var item in outputs)
            {
                if (item.Instance == pin)
                {
                    toRemoved = item;
                }
            }

            if (toRemoved != null)
            {
                outputs.Remove(toRemoved);
                ReorderPins();
                Node.RemovePin(toRemoved);
            }
        }

        public virtual void ReorderPins()
        {
            // Any orientation other than LeftRight, RightLeft and BottomTop, including TopBottom,
            // falls to the top-bottom layout.
            switch (Orientation)
            {
                case eGraphOrientation.LeftRight:
                    ReorderLeftRight();
                    break;
                case eGraphOrientation.RightLeft:
                    ReorderRightLeft();
                    break;
                case eGraphOrientation.BottomTop:
                    ReorderBottomTop();
                    break;
                default:
                    ReorderTopBottom();
                    break;
            }
        }

        /// <summary>
        /// Spreads outputs along the first Move argument at the GHeight() - 3 edge and inputs at 3,
        /// each row starting at 10 in steps of 15. DynamicHeight gets the larger end offset of the
        /// two rows: for example, 4 outputs end at 70 and 2 inputs end at 40, giving 70.
        /// </summary>
        private void ReorderTopBottom()
        {
            var maxheight = 0;

            int ypos = 10;
            for (int i = 0; i < outputs.Count; i++)
            {
                Pin pin = outputs[i];
                pin.Move(ypos, node.GHeight() - 3);
                ypos += 15;
            }

            maxheight = ypos;

            ypos = 10;

            for (int i = 0; i < inputs.Count; i++)
            {
                Pin pin = inputs[i];
                pin.Move(ypos, 3);
                ypos += 15;
            }

            if (ypos > maxheight)
            {
                maxheight = ypos;
            }

            node.DynamicHeight = maxheight;
            node.InvalidatePins();
        }

        /// <summary>
        /// Same layout as ReorderTopBottom, with inputs and outputs swapped.
        /// </summary>
        private void ReorderBottomTop()
        {
            var maxheight = 0;

            int ypos = 10;
            for (int i = 0; i < inputs.Count; i++)
            {
                Pin pin = inputs[i];
                pin.Move(ypos, node.GHeight() - 3);
                ypos += 15;
            }

            maxheight = ypos;

            ypos = 10;

            for (int i = 0; i < outputs.Count; i++)
            {
                Pin pin = outputs[i];
                pin.Move(ypos, 3);
                ypos += 15;
            }

            if (ypos > maxheight)
            {
                maxheight = ypos;
            }

            node.DynamicHeight = maxheight;
            node.InvalidatePins();
        }

        /// <summary>
        /// Outputs sit at GWidth() - 10 starting at 20, and inputs sit at 10 starting at 25, each
        /// 15 apart. Each counter ends one step past its last pin, so 2 outputs end at 50 and 3
        /// inputs end at 70, making DynamicHeight 70.
        /// </summary>
        private void ReorderLeftRight()
        {
            var maxheight = 0;

            int ypos = 20;
            for (int i = 0; i < outputs.Count; i++)
            {
                Pin pin = outputs[i];
                pin.Move(node.GWidth() - 10, ypos);
                ypos += 15;
            }

            maxheight = ypos;

            ypos = 25;

            for (int i = 0; i < inputs.Count; i++)
            {
                Pin pin = inputs[i];
                pin.Move(10, ypos);
                ypos += 15;
            }

            if (ypos > maxheight)
            {
                maxheight = ypos;
            }

            node.DynamicHeight = maxheight;
            node.InvalidatePins();
        }

        /// <summary>
        /// Mirror of ReorderLeftRight: inputs sit at GWidth() - 10 and outputs at 10, both starting
        /// at 20. With no pins at all, DynamicHeight becomes 20.
        /// </summary>
        private void ReorderRightLeft()
        {
            var maxheight = 0;

            int ypos = 20;
            for (int i = 0; i < inputs.Count; i++)
            {
                Pin pin = inputs[i];
                pin.Move(node.GWidth() - 10, ypos);
                ypos += 15;
            }

            maxheight = ypos;

            ypos = 20;

            for (int i = 0; i < outputs.Count; i++)
            {
                Pin pin = outputs[i];
                pin.Move(10, ypos);
                ypos += 15;
            }

            if (ypos > maxheight)
            {
                maxheight = ypos;
            }

            node.DynamicHeight = maxheight;
            node.InvalidatePins();
        }
    }
}
