using System.Windows.Forms;

namespace CodeProject.Win32
{
    /// <summary>
    /// A native window class
    /// </summary>
    public class NativeWindowWithEvent : NativeWindow
    {	
        /// <summary>
        /// An event, raised when the process message is called
        /// </summary>
        public event MessageEventHandler ProcessMessage;	
		
        /// <summary>
        /// WndProc for the native window
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // if there are listeners
            if( this.ProcessMessage != null )
            {
                // The flag is shared by reference across all listeners, so any of them can set it.
                // When it is true, the message never reaches the default window procedure.
                bool bCancel = false;
                this.ProcessMessage( this, ref m, ref bCancel );
                if( !bCancel )
                    base.WndProc(ref m);
            }
            else
                base.WndProc(ref m);
        }
    }		
}
