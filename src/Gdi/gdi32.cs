using System.Runtime.InteropServices;

namespace Gdi
{
	/// <summary>
	/// GDI32 encapsulates the win32 wrappers for the gdi32.dll
	/// </summary>
	class GDI32
	{
		/// <summary>
		/// Raster operation codes for BitBlt; SRCCOPY copies the source rectangle as it is.
		/// </summary>
		public enum TernaryRasterOperations
		{
			SRCCOPY = 0x00CC0020
		}

		/// <summary>
		/// dwRop selects the raster operation that combines the source with the destination pixels.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(
			int hdcDest, // handle to destination DC 
			int nXDest,  // x-coord of destination upper-left corner 
			int nYDest,  // y-coord of destination upper-left corner 
			int nWidth,  // width of destination rectangle 
			int nHeight, // height of destination rectangle 
			int hdcSrc,  // handle to source DC 
			int nXSrc,   // x-coordinate of source upper-left corner 
			int nYSrc,   // y-coordinate of source upper-left corner 
			int dwRop    // raster operation code 
			);

		/// <summary>
		/// Creates a bitmap compatible with the device that is associated with the specified device context.
		/// </summary>
		/// <param name="hdc">The device context</param>
		/// <param name="nWidth">Specifies the bitmap width, in pixels.</param>
		/// <param name="nHeight">Specifies the bitmap height, in pixels</param>
		/// <returns>If the function succeeds, the return value is the handle to a compatible bitmap (DDB) that can be selected into the specified device context. If the function fails, the return value is NULL.</returns>
		[DllImport("gdi32.dll")]
		public static extern int CreateCompatibleBitmap(
			int hdc,    // handle to DC 
			int nWidth, // width of bitmap, in pixels 
			int nHeight // height of bitmap, in pixels 
			);

		/// <summary>
		/// A memory DC created here must be freed with DeleteDC, not ReleaseDC.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int CreateCompatibleDC(
			int hdc 
			);


		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(
			int hdc //Handle to DC
			);

		/// <summary>
		/// An object must not be deleted while it is still selected into a DC.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(
			int hObject //Handle to graphic object
			);

		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(
			int hdc, // handle to DC 
			int nIndex // index of capability 
			);

		/// <summary>
		/// Returns the object that was selected before. It must be selected back before the DC is
		/// deleted.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int SelectObject(
			int hdc, 
			int hgdiobj 
			);
	}
}
