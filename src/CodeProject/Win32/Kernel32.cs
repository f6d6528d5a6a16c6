using System;
using System.Runtime.InteropServices;

namespace CodeProject.Win32
{
	/// <summary>
	/// Kernel32 encapsulates the interop classes for the kernel32.dll
	/// </summary>
	public class Kernel32
    {
        /// <summary>
        /// Returns 0 on failure. Each successful add must be matched by a GlobalDeleteAtom.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GlobalAddAtom(string Name);	// pointer to null-terminate string add 

        [DllImport("kernel32.dll")]
        public static extern int GlobalDeleteAtom(int atom);	// global atom 

        /// <summary>
        /// Each GlobalLock must be paired with a GlobalUnlock.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalLock(IntPtr hMem); 

        [DllImport("kernel32.dll")]
        public static extern bool GlobalUnlock(IntPtr hMem); 
    }
}
