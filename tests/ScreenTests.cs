/*
 * Shows an orange window at a known place and checks that Gdi.Screen.Capture returns exactly the
 * asked region.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace LuXr.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void CaptureReturnsTheAskedRectangleOfTheDisplay()
        {
            using (var form = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual,
                                         Bounds = new Rectangle(100, 100, 200, 150), BackColor = Color.FromArgb(255, 128, 0) })
            {
                form.Show();
                Ui.WaitFor(() => false, 500);

                // The region spans x 150..210 and y 80..120; pixel (30, 30) is screen (180, 110),
                // inside the window, while (30, 10) is (180, 90), above its top at 100.
                var image = (Bitmap)Gdi.Screen.Capture(150, 80, 60, 40);

                Assert.Equal(new Size(60, 40), image.Size);
                Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), image.GetPixel(30, 30).ToArgb());
                Assert.NotEqual(Color.FromArgb(255, 128, 0).ToArgb(), image.GetPixel(30, 10).ToArgb());
            }
        }
    }
}
