using System;
using System.Runtime.InteropServices;

namespace CodeProject.Win32
{
	/// <summary>
	/// User32 encapsulates the interop classes for the user32.dll
	/// </summary>
	public class User32
    {
        // ==========================================================================
		// Hot key related
        // ==========================================================================

        [DllImport("user32.dll")]
        public static extern bool RegisterHotKey(	IntPtr hWnd, 
            int id,           // hot key identifier 
            int fsModifiers,  // key-modifier options 
            int vlc);

        /// <summary>
        /// Frees a hot key registered with RegisterHotKey; the window handle and id must match
        /// those used at registration.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool UnregisterHotKey(	IntPtr hWnd, 
            int id);          // hot key identifier 
    }
}
