using System.Runtime.InteropServices;

namespace Gdi
{
	/// <summary>
	/// User32 encapsulates the win32 wrappers for the user32.dll
	/// </summary>
	class User32
	{
		/// <summary>
		/// The desktop window spans the whole screen.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int GetDesktopWindow();

		/// <summary>
		/// Each DC obtained here must be released with ReleaseDC, passing the same window handle.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int GetWindowDC(
			int hWnd // window handle 
			);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(
			int hWnd, // handle to window 
			int hDC // handle to device context 
			);
	}
}
