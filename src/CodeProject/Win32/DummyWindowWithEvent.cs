using System;
using System.Windows.Forms;

namespace CodeProject.Win32
{
    /// <summary>
    /// A small dummy window
    /// </summary>
    public class DummyWindowWithEvent : NativeWindowWithEvent, IDisposable
    {
        /// <summary>
        /// Stock member
        /// </summary>
        public DummyWindowWithEvent()
        {
            // Default CreateParams give a window without a visible style and without a parent; it
            // exists only to receive messages. The empty caption is needed under Mono, whose X11
            // driver throws on a null one.
            CreateParams cp = new CreateParams();
            cp.Caption = "";
            CreateHandle( cp );
        }
        /// <summary>
        /// Dispose of the window
        /// </summary>
        public void Dispose()
        {
            // The handle check makes a second Dispose call a no-op.
            if( this.Handle != IntPtr.Zero )
            {
                // Mono's X11 driver throws when it destroys a window that belongs to no control;
                // the handle is then let go instead.
                try { DestroyHandle(); }
                catch( InvalidCastException ) { ReleaseHandle(); }
            }
        }
    }
}
