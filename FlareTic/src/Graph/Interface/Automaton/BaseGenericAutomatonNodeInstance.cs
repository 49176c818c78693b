/*
 * Base for automaton nodes that show a UI element of type T: subclasses implement Evaluate and set
 * control, and each drawing, sizing, hit-test, mouse and key call is forwarded to that control.
 * AssignContainer gives the node its container and then runs the subclass hook.
 */
using FlareTic.Graph.Interface.Automaton;
using FlareTic.UIKit;
using SharpDX;

namespace FlareTic.Graph.Interface.Automaton
{
    public abstract class BaseGenericAutomatonNodeInstance<T> : IAutomatonNodeInstance, FlareTic.Core.Interfaces.IUINodeInstance where T : IUIElementBase
    {
        /// <summary>
        /// Set by the subclass; every UI method dereferences it, so it must be assigned before the
        /// node is drawn or gets input.
        /// </summary>
        protected T control;

        public abstract void Evaluate();
        protected IAutomatonNodeContainer Container { get; private set; }

        protected virtual void Initialized()
        {
        }

        /// <summary>
        /// Container is set before Initialized so the hook can use it, and pins are reordered after
        /// the hook so any pins it creates are included.
        /// </summary>
        public void AssignContainer( IAutomatonNodeContainer container)
        {
            this.Container = container;
            Initialized();
            container.PinFactory.ReorderPins();
        }


        public void Dispose()
        {
        }

        public Size2 GetSize()
        {
            return new Size2(control.Width, control.Height);
        }

        /// <summary>
        /// Moves the renderer to the node's position for the control's drawing and restores it
        /// afterwards, so the control draws in its own coordinates.
        /// </summary>
        public void Draw(IFlareUIRenderer renderer, int x, int y)
        {
            renderer.Move(x, y);
            control.Draw(renderer);
            renderer.Restore();
        }

        public bool CheckHit(int x, int y)
        {
            return control.CheckHit(x,y);
        }

        public void OnMouseDown(int x, int y, bool left, bool right)
        {
            control.OnMouseDown(x,y,left,right);
        }

        public void OnMouseUp(int x, int y, bool left, bool right)
        {
            control.OnMouseUp(x, y, left, right);
        }
        public void OnMouseMove(int x, int y, bool left, bool right)
        {
            control.OnMouseMove(x, y, left, right);
        }

        public void OnDoubleClick()
        {
            control.OnDoubleClick();
        }

        public void KeyDown(FlareTic.UIKit.KeyState args)
        {
            control.KeyDown(args);
        }
        public void KeyUp(FlareTic.UIKit.KeyState args)
        {
            control.KeyUp(args);
        }
        
        public void Resize(int w, int h)
        {
            control.Resize(w, h);
        }
    }
}
