using System;
using System.Drawing;

namespace Gdi
{
	/// <summary>
	/// Wraps Alpha blending functionality, and general overview is given in <see cref="MSImg32"/>.
	/// </summary>
	class Alpha
	{
		/// <summary>
		/// Blends a Bitmap to the Graphics device.
		/// </summary>
		/// <param name="dest">The destination.</param>
		/// <param name="src">the source image</param>
		/// <param name="x">x-position</param>
		/// <param name="y">y-position</param>
		/// <param name="alpha">Alpha value between 0 and 255 (0 means transparent, 255 means full color).</param>
		public static void Blend(Graphics dest, Image src, int x, int y, byte alpha)
		{
			// The int is read as BLENDFUNCTION, lowest byte first: BlendOp = AC_SRC_OVER (0),
			// flags 0, constant alpha, AlphaFormat. An alpha of 128 gives 0x01800000.
			int blend = 0;

			blend |= MSImg32.AC_SRC_ALPHA << 24; // 0x1000000 // Format of SorceConstandAlpha: 000000aa
			blend |= alpha				 << 16; // 0x0010000 // SourceConatntAlpha

			// Internal
			Graphics gsrc = Graphics.FromImage(src);
			// While the HDC is held, the Graphics must not be used for GDI+ drawing.
			IntPtr srcDc = gsrc.GetHdc();

			// Canonical Call
			MSImg32.AlphaBlend(
				dest.GetHdc(),	 // handle to destination DC 
				x,				 // x-coord of upper-left corner 
				y,				 // y-coord of upper-left corner 
				src.Width,		 // destination width
				src.Height,		 // destination height
				srcDc,			 // handle to source DC 
				0,				 // x-source position
				0,				 // y-source position
				src.Width,		 // source width
				src.Height,		 // source height
				blend			 // alpha blending function
				);

			// Both DCs must be released, or the Graphics objects stay locked.
			dest.ReleaseHdc();
			gsrc.ReleaseHdc(srcDc);
			gsrc.Dispose();
		}
	}
}
