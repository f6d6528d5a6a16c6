// class to store stuff like error methods
// also contains RNG methods
namespace LuXr
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Imaging;

    public class Util
    {

        // shared rng that gets seeded on launch
        static Random randGen = new Random();

        // subroutine to spawn an error from a plugin
        public static void showError(String message)
        {
            MessageBox.Show(
                message,
                "LuXr " + Properties.Resources.version + " Error",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning
            );
        }

        // subroutine to increase val by step to upper limit = max
        public static void increaseUpTo(ref int val, int step, int max)
        {
            val += step;
            // Clamps after adding. For example, val 95, step 10, max 100 gives 100.
            val = (val > max) ? max : val;
        }

        // subroutine to decrease val by step to lower limit = min
        public static void decreaseDownTo(ref int val, int step, int min)
        {
            val -= step;
            val = (val < min) ? min : val;
        }

        // makes val approach val target by step
        public static void MoveValTo(ref int val, int target, int step)
        {
            // Never overshoots. For example, val 7, target 10, step 5 gives 10, and val equal to
            // target is left unchanged.
            if (val < target)
                increaseUpTo(ref val, step, target);
            if (val > target)
                decreaseDownTo(ref val, step, target);
        }

        // does a scaled blit with alpha blending
        public static void blitBlended(Graphics dest, Image src, int x, int y, int alpha)
        {
            // Draws at the image's own size with nothing trimmed.
            blitBlendScaled(dest, src, x, y, src.Width, 0, src.Height, 0, alpha);
        }

        // does a scaled and alpha-blended blit. w/hf is width/height from the source image (trimming)
        public static void blitBlendScaled(Graphics dest, Image src, int x, int y, int w, int wf, int h, int hf, int alpha)
        {

            // create a colormatrix to alpha blend
            ColorMatrix cm = new ColorMatrix();
            // Scales each pixel's alpha. alpha is 0-255, so 128 gives about 0.5 opacity.
            cm.Matrix33 = alpha / 255f;

            // create the attributes from said colormatrix
            ImageAttributes ia = new ImageAttributes();
            ia.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            // wf and hf trim from the right and bottom edges. For example, a 100-pixel-wide source
            // with wf 20 draws its left 80 columns stretched to w.
            dest.DrawImage(
                src,
                new Rectangle(x, y, w, h),
                0,
                0,
                src.Width - wf,
                src.Height - hf,
                GraphicsUnit.Pixel,
                ia
            );
            ia.Dispose();
        }

        // all random-generator methods are shared to return a random value
        // whether that be a floating value from 0 to 1
        // or an integer up to max, or from min to max (max exclusive)
        public static float Rand()
        {
            return (float)randGen.NextDouble();
        }
        public static int RandInt(int max)
        {
            // Returns 0 to max-1 for a positive max. For example, max 5 gives 0 to 4.
            return (int)(randGen.NextDouble() * max);
        }
        public static int RandInt(int min, int max)
        {
            // Returns min up to max-1. For example, (5, 10) gives 5 to 9.
            return min + (int)(randGen.NextDouble() * (max - min));
        }
    }

}
