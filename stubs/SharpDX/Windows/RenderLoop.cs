// Stand-in for SharpDX.Windows.RenderLoop (the SharpDX.Desktop package is not served): a working
// render loop over the WinForms message loop, usable under Mono.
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
        /// Shows the control's form and runs its message loop, calling renderCallback on each tick
        /// of a 1 ms timer, until the control is disposed or its form is closed. The loop is
        /// Application.Run rather than DoEvents whatever useApplicationDoEvents says: under Mono
        /// only Application.Run pre-processes key messages, which raises PreviewKeyDown as
        /// Windows' pump does.
        /// </summary>
        public static void Run(Control form, RenderCallback renderCallback, bool useApplicationDoEvents = false)
        {
            if (form == null) throw new ArgumentNullException("form");
            if (renderCallback == null) throw new ArgumentNullException("renderCallback");

            Form parent = form as Form ?? form.FindForm();
            var timer = new Timer() { Interval = 1 };
            timer.Tick += delegate(object sender, EventArgs e)
            {
                if (form.IsDisposed)
                {
                    timer.Stop();
                    Application.ExitThread();
                    return;
                }
                renderCallback();
            };
            EventHandler disposed = delegate(object sender, EventArgs e)
            {
                timer.Stop();
                Application.ExitThread();
            };
            form.Disposed += disposed;

            try
            {
                timer.Start();
                if (parent != form) form.Show();
                Application.Run(parent);
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
                form.Disposed -= disposed;
            }
        }
    }
}
