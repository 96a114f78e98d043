/*
 * Checks the custom progress bar by drawing it into a bitmap and sampling single pixels, or by
 * invoking its protected mouse handler through reflection. Bar builds a fresh 20×100 bar set up as
 * the quality bar: vertical, inverted, solid, lime on white. Each test changes that bar as needed
 * before Draw renders it.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Obbemex.Controls;
using Xunit;

namespace Obbemex.BelveTia.AcquisitionComponent.Tests
{
    /// <summary>
    /// The quality bar as the dialog sets it: vertical, inverted, solid, with the value as caption.
    /// </summary>
    public class ProgressBarTests
    {
        /// <summary>
        /// Every call builds a new control, so no test sees another's settings. The pixel checks
        /// below assume a range of 0 to 100 over the 100-pixel height.
        /// </summary>
        private static Obbemex.Controls.ProgressBar Bar(int value)
        {
            Obbemex.Controls.ProgressBar bar = new Obbemex.Controls.ProgressBar();
            bar.Size = new Size(20, 100);
            bar.Orientation = ProgressBarDirection.Vertical;
            bar.Invert = true;
            bar.ProgressBarStyle = ProgressStyle.Solid;
            bar.ProgressBackColor = Color.White;
            bar.MainColor = Color.Lime;
            bar.Value = value;
            return bar;
        }

        private static Bitmap Draw(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            // DrawToBitmap renders the control into a same-size bitmap without showing it on
            // screen.
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        [Fact]
        public void FloodFillsFromTheBottomAndStaysWithinMaximum()
        {
            // At 40 of 100 on an inverted vertical bar, the bottom 40 rows fill, about y 60 to 99.
            // Rows 61 and 58 sit just inside and just outside that edge.
            Bitmap drawn = Draw(Bar(40));
            Assert.Equal(Color.Lime.ToArgb(), drawn.GetPixel(10, 95).ToArgb());
            Assert.Equal(Color.Lime.ToArgb(), drawn.GetPixel(10, 61).ToArgb());
            Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(10, 58).ToArgb());

            // A value above the range is still expected to fill the bar up to its top row.
            drawn = Draw(Bar(150));
            Assert.Equal(Color.Lime.ToArgb(), drawn.GetPixel(10, 1).ToArgb());
        }

        [Fact]
        public void DashedFloodLeavesGaps()
        {
            Obbemex.Controls.ProgressBar bar = Bar(100);
            bar.Orientation = ProgressBarDirection.Horizontal;
            bar.Invert = false;
            bar.Size = new Size(100, 20);
            bar.ProgressBarStyle = ProgressStyle.Dashed;
            // With 5-pixel dashes and 5-pixel gaps from the left, x 0–4 is lime, 5–9 white and
            // 10–14 lime. Samples 2, 7 and 12 land mid-band.
            bar.DashWidth = 5;
            bar.DashSpace = 5;

            Bitmap drawn = Draw(bar);

            Assert.Equal(Color.Lime.ToArgb(), drawn.GetPixel(2, 10).ToArgb());
            Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(7, 10).ToArgb());
            Assert.Equal(Color.Lime.ToArgb(), drawn.GetPixel(12, 10).ToArgb());
        }

        [Fact]
        public void CaptionShowsOnlyInItsMode()
        {
            Obbemex.Controls.ProgressBar bar = Bar(0);
            bar.Size = new Size(40, 40);
            // Lime has brightness 0.5 and white 1.0, so at value 0 any pixel below 0.3 must come
            // from caption text.
            Assert.False(HasDark(Draw(bar)));
            bar.CaptionMode = ProgressCaptionMode.Value;
            Assert.True(HasDark(Draw(bar)));
        }

        [Fact]
        public void MouseSetsTheValueOnlyWhenAllowed()
        {
            Obbemex.Controls.ProgressBar bar = Bar(0);
            // OnMouseDown is protected, so it is found on Control by reflection. Invoke still
            // dispatches to the bar's override.
            MethodInfo mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);

            // A click at y 25 leaves the value at 0 while ChangeByMouse is off. Once it is on, the
            // inverted bar maps y 25 of 100 to 100 − 25 = 75.
            mouseDown.Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 25, 0) });
            Assert.Equal(0, bar.Value);
            bar.ChangeByMouse = true;
            mouseDown.Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 25, 0) });
            Assert.Equal(75, bar.Value);
        }

        /// <summary>
        /// Returns at the first pixel darker than 0.3, else after a full scan.
        /// </summary>
        private static bool HasDark(Bitmap bitmap)
        {
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f)
                        return true;
            return false;
        }
    }
}
