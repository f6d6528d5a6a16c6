using System;
using System.Runtime.InteropServices;

namespace Gdi
{
	/// <summary>
	/// <b>MSImg32</b> encapsulates the framework variables and api functions for working wit alpha blending.
	/// </summary>
	class MSImg32
	{
		// Universal constants
		public const int AC_SRC_OVER = 0;

		// One of these constants:
		public const int AC_SRC_ALPHA = 1;

		public const int AC_SRC_NO_PREMULT_ALPHA = 0x01;

		public const int AC_SRC_NO_ALPHA = 0x02;

		// The NO_ALPHA, NO_PREMULT_ALPHA combination is used to alpha blend
		// the alpha channel of the source with the destination
		// this flag is used when source alpha is being used as a mask
		// and does not affect the destination alpha
		public const int AC_DST_NO_PREMULT_ALPHA = 0x10;

		public const int AC_DST_NO_ALPHA = 0x20;

		/// <summary>
		/// Matches the four-byte BLENDFUNCTION layout in this order. Alpha.Blend passes it packed
		/// into an int, with BlendOp in the lowest byte.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct BlendFunc
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		/// <summary>
		/// Returns nonzero on success. With AC_SRC_ALPHA, the source must carry per-pixel alpha.
		/// </summary>
		[DllImport("msimg32.dll")]
		public static extern int AlphaBlend(
			IntPtr hDestDC, // handle to destination DC 
			int x, // x-coord of upper-left corner 
			int y, // y-coord of upper-left corner 
			int w, // destination width
			int h, // destination height
			IntPtr hSrcDC, // handle to source DC 
			int xs, // x - source pos
			int ys, // y - source pos
			int ws, // source width
			int hs, // source height
			int blendFunc // alpha blending function
			);
	}
}
