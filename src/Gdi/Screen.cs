/*
 * Copies a rectangle of the desktop window's pixels into an off-screen bitmap with GDI BitBlt. It
 * returns either a managed Image of the copy or the memory device context that holds it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Gdi;

namespace Gdi {
    class Screen {
	
		/// <summary>
        /// Captures the current screens content to an 
        /// <see cref="System.Drawing.Image"/> object.
        /// </summary>
        /// <returns>
        /// The current <see cref="System.Drawing.Image"/> of the current desktop 
        /// </returns>
        public static Image Capture(int x, int y, int w, int h) {
            var hdcSrc = User32.GetWindowDC(User32.GetDesktopWindow());
            var hdcDest = GDI32.CreateCompatibleDC(hdcSrc);
            var hBitmap = GDI32.CreateCompatibleBitmap(hdcSrc, w, h);
            GDI32.SelectObject(hdcDest, hBitmap);
            // The source offset (x, y) lands at the bitmap's origin, so x=100, y=50 puts desktop
            // pixel (100,50) at (0,0) in a w by h image.
            GDI32.BitBlt(hdcDest, 0, 0, w, h, hdcSrc, x, y, (int) GDI32.TernaryRasterOperations.SRCCOPY);
            // FromHbitmap builds its own managed image, which is why the GDI bitmap can be deleted
            // right after.
            Image img = Image.FromHbitmap(new IntPtr(hBitmap));
            User32.ReleaseDC(User32.GetDesktopWindow(), hdcSrc);
            GDI32.DeleteDC(hdcDest);
            GDI32.DeleteObject(hBitmap);
            return img;
        }

        public static IntPtr CaptureDC(int x, int y, int w, int h) {
            var hdcSrc = User32.GetWindowDC(User32.GetDesktopWindow());
            var hdcDest = GDI32.CreateCompatibleDC(hdcSrc);
            var hBitmap = GDI32.CreateCompatibleBitmap(hdcSrc, w, h);
            GDI32.SelectObject(hdcDest, hBitmap);
            GDI32.BitBlt(hdcDest, 0, 0, w, h, hdcSrc, x, y, (int)GDI32.TernaryRasterOperations.SRCCOPY);
            // Unlike Capture, the memory DC and its selected bitmap are not deleted here, so the
            // returned handle stays usable.
            User32.ReleaseDC(User32.GetDesktopWindow(), hdcSrc);
            return new IntPtr(hdcDest);
        }
    }
}
