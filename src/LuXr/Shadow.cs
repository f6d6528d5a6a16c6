/*
 * Draws soft drop shadows and semi-transparent gradient boxes that animate toward a target opacity
 * and height. Shadow.RenderTo puts corner bitmaps at the rectangle's corners and stretches edge
 * bitmaps along the left, right and bottom sides, all at one shared alpha. CandyBox eases its
 * alpha and height by one step on each DrawTo call, so it animates only when it is redrawn every
 * frame. CandyTextBox draws clipped text on top at the same alpha.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace LuXr {
    class Shadow {
        public static void RenderTo(Graphics target, Rectangle source) {
            RenderTo(target, source, 255);
        }

        /// <summary>
        /// Corners sit 6 pixels outside the left and right edges. The side strips start 6 below the
        /// top and get source.Height - 6, and the bottom strip gets the full width.
        /// </summary>
        public static void RenderTo(Graphics target, Rectangle source, int alpha) {
            Util.blitBlended(target, Properties.Resources.shadowUL, source.Left - 6, source.Top, alpha);
            Util.blitBlendScaled(target, Properties.Resources.shadowL, source.Left - 6, source.Top + 6, 6, 0, source.Height - 6, 1, alpha);
            Util.blitBlended(target, Properties.Resources.shadowLL, source.Left - 6, source.Bottom, alpha);

            Util.blitBlended(target, Properties.Resources.shadowUR, source.Right, source.Top, alpha);
            Util.blitBlendScaled(target, Properties.Resources.shadowR, source.Right, source.Top + 6, 6, 0, source.Height - 6, 1, alpha);
            Util.blitBlended(target, Properties.Resources.shadowLR, source.Right, source.Bottom, alpha);

            Util.blitBlendScaled(target, Properties.Resources.shadowD, source.Left, source.Bottom, source.Width, 1, 9, 0, alpha);
        }
    }

    public class CandyBox {
        private const int ALPHA_SPEED = 8;
        private float height;
        protected Rectangle rect;
        private Color col1;
        private Color col2;
        private const float HEIGHT_FACTOR = 0.15f;
        private const float GRADIENT_ANGLE = 90.6f;

        public int TargetAlpha {
            set {
                targetAlpha = value;
            }
        }

        public int Alpha {
            get {
                return alpha;
            }

            set {
                alpha = value;
            }
        }

        public int TargetHeight {
            set {
                targetHeight = value;
            }
        }

        public int Height {
            get {
                return (int) height;
            }

            set {
                height = value;
            }
        }

        /// <summary>
        /// The Alpha setter jumps straight to a value, while TargetAlpha only sets the value that
        /// DrawTo moves alpha toward.
        /// </summary>
        private int targetAlpha = 0;
        private int targetHeight = 0;
        protected int alpha = 0;

        public CandyBox(Rectangle rectangle, Color color1, Color color2) {
            rect = rectangle;
            targetHeight = rect.Height;
            height = targetHeight;
            col1 = color1;
            col2 = color2;
        }

        public virtual void DrawTo(Graphics g) {
            Util.MoveValTo (ref alpha, targetAlpha, ALPHA_SPEED);
            // Height closes 15% of the remaining gap on each frame: going from 100 toward 0 it
            // becomes 85, then 72.25, and it never lands exactly on the target.
            height += (targetHeight - height) * HEIGHT_FACTOR;
            // Kept at no less than 1, because LinearGradientBrush throws on a rectangle of zero
            // height.
            rect.Height = (int) height > 0 ? (int) height : 1;
            Shadow.RenderTo(g, rect, alpha);
            // The fill is drawn at four fifths of the box alpha, so 255 gives 204.
            Brush b = new LinearGradientBrush(rect, Color.FromArgb(alpha * 4 / 5, col1), Color.FromArgb(alpha * 4 / 5, col2), GRADIENT_ANGLE);
            g.FillRectangle(b, rect);
            b.Dispose();
        }
    }

    public class CandyTextBox : CandyBox {
        private Color txtCol;
        private Font font = new Font(FontFamily.GenericSansSerif, 16.0f, FontStyle.Regular, GraphicsUnit.Pixel);
        private string text = "";

        public string Text {
            get {
                return text;
            }

            set {
                this.text = value;
            }
        }

        public CandyTextBox(Rectangle rectangle, Color color1, Color color2, Color textColor)
            : base(rectangle, color1, color2) {
            txtCol = textColor;
        }

        public override void DrawTo(Graphics g) {
            base.DrawTo(g);
            Brush br = new SolidBrush(Color.FromArgb(alpha, txtCol));
            // Clipping to the box keeps the text from spilling out while the height animates, and
            // the earlier clip is restored afterward.
            Region rg = g.Clip;
            g.SetClip(rect, CombineMode.Replace);
            g.DrawString(text, font, br, rect.Left + 2, rect.Top + 1);
            g.Clip = rg;
            br.Dispose();
            rg.Dispose();
        }
    }
}
