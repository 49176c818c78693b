// Stand-in for SharpDX.Windows.RenderLoop (the SharpDX.Desktop package is not served): a working
// render loop over the WinForms message pump (Application.DoEvents), usable under Mono.
using System;
using System.Windows.Forms;

namespace SharpDX.Windows
{
    public class RenderLoop
    {
        /// <summary>
        /// Called once per frame.
        /// </summary>
        public delegate void RenderCallback();

        /// <summary>
        /// Shows the control (and the form holding it), then, until the control is disposed or
        /// its form is closed, pumps the pending window messages and calls renderCallback once.
        /// Messages are always pumped with Application.DoEvents, whatever useApplicationDoEvents
        /// says (the real loop uses PeekMessage when it is false, which needs Win32).
        /// </summary>
        public static void Run(Control form, RenderCallback renderCallback, bool useApplicationDoEvents = false)
        {
            if (form == null) throw new ArgumentNullException("form");
            if (renderCallback == null) throw new ArgumentNullException("renderCallback");

            bool alive = true;
            EventHandler disposed = delegate(object sender, EventArgs e) { alive = false; };
            FormClosedEventHandler closed = delegate(object sender, FormClosedEventArgs e) { alive = false; };

            form.Disposed += disposed;
            form.Show();

            Form parent = form as Form;
            if (parent == null) parent = form.FindForm();
            if (parent != null)
            {
                parent.FormClosed += closed;
                if (parent != form) parent.Show();
            }

            try
            {
                while (alive && !form.IsDisposed)
                {
                    Application.DoEvents();
                    if (!alive || form.IsDisposed) break;
                    renderCallback();
                }
            }
            finally
            {
                form.Disposed -= disposed;
                if (parent != null) parent.FormClosed -= closed;
            }
        }
    }
}
