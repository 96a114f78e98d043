/*
 * Tests AcquisitionComponent through its dialog. The Dialog helpers fetch a component's
 * FormAcquisition, read its private controls by field name and call its private methods by name.
 * Sensor queues frames and makes status pictures, and Prompts records the message boxes shown.
 * Both are disposed by using blocks at the end of each test. The checks cover property clamping,
 * layout after a run, fallback status pictures and the error path of verification.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Obbemex.BelveTia.AcquisitionComponent.Tests
{
    /// <summary>
    /// The rules and error paths that those uses rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ThresholdAndTimeOutAreClampedAndANullTitleIsIgnored()
        {
            AcquisitionComponent component = new AcquisitionComponent();
            FormAcquisition form = Dialog.Of(component);
            Obbemex.Controls.ProgressBar bar = Dialog.Field<Obbemex.Controls.ProgressBar>(form, "progressBarQuality");

            // The expected bar maxima fit one and a half times the clamped threshold, truncated: 1
            // gives 1, 100 gives 150, and 61 gives 91.
            component.QualityThreshold = 0;
            Assert.Equal(1, component.QualityThreshold);
            Assert.Equal(1, bar.Maximum);
            component.QualityThreshold = 150;
            Assert.Equal(100, component.QualityThreshold);
            Assert.Equal(150, bar.Maximum);
            component.QualityThreshold = 61;
            Assert.Equal(91, bar.Maximum);
            // The label shows the threshold value as stored after clamping.
            Assert.Equal("Quality goal : 61", Dialog.Field<Label>(form, "labelQualityThreshold").Text);

            component.TimeOut = -5;
            Assert.Equal(0, component.TimeOut);

            component.Title = "Enrolment";
            component.Title = null;
            // Assigning null leaves the earlier title in place.
            Assert.Equal("Enrolment", component.Title);
        }

        [Fact]
        public void SetDisplayMovesEachPartOnceAndBack()
        {
            using (Sensor sensor = new Sensor())
            {
                sensor.Add("a", 30);
                sensor.Add("b", 30);
                sensor.Add("c", 30);
                AcquisitionComponent component = new AcquisitionComponent();
                FormAcquisition form = Dialog.Of(component);
                // A separate, freshly built form supplies the designed positions and sizes. The
                // component's own form has already been moved by the run.
                FormAcquisition designed = new FormAcquisition();
                Rectangle box = Dialog.Field<PictureBox>(designed, "pictureBoxFinger1").Bounds;
                int logoHeight = Dialog.Field<PictureBox>(designed, "pictureBoxLogo").Height;
                int sliderHeight = Dialog.Field<TrackBar>(designed, "trackBarQualityThreshold").Height;
                int labelHeight = Dialog.Field<Label>(designed, "labelQualityThreshold").Height;
                Button stop = Dialog.Field<Button>(form, "buttonStop");

                // Status 0 marks a run that completed.
                Assert.Equal(0, component.RunAcquisition().Status);

                // No logo: all moves up by the logo and its gap. Threshold hidden: Stop is centred
                // and the form loses the slider and its label, less the button.
                PictureBox box1 = Dialog.Field<PictureBox>(form, "pictureBoxFinger1");
                Label status = Dialog.Field<Label>(form, "labelStatus");
                int height = designed.Height - logoHeight - 20 - sliderHeight - labelHeight + stop.Height;
                Assert.Equal(box.Y - logoHeight - 20, box1.Top);
                // The status label sits 20 pixels below the first box. Stop is centred across the
                // form and placed 20 pixels below the status label.
                Assert.Equal(box1.Top + box.Height + 20, status.Top);
                Assert.Equal(new Point((form.Width - stop.Width) / 2, status.Bottom + 20), stop.Location);
                Assert.Equal(height, form.Height);

                // Repeating the hidden-logo layout must not shift anything a second time, so the
                // box and the form height stay unchanged.
                Dialog.Call(form, "SetDisplay", true, false);
                Assert.Equal(box.Y - logoHeight - 20, box1.Top);
                Assert.Equal(height, form.Height);

                // With the second argument true, the box returns to its designed Y and the form
                // grows back by the logo plus its 20-pixel gap.
                Dialog.Call(form, "SetDisplay", true, true);
                Assert.Equal(box.Y, box1.Top);
                Assert.Equal(height + logoHeight + 20, form.Height);
            }
        }

        [Fact]
        public void MissingStatusPicturesFallBack()
        {
            using (Sensor sensor = new Sensor())
            {
                sensor.Add("a", 30);
                AcquisitionComponent component = new AcquisitionComponent();
                component.Consolidation = false;
                component.LiveImage = false;
                // The three pictures have widths 10, 14 and 12, so the box's image width shows
                // which picture was chosen.
                component.ImagePath_NO_FINGER = sensor.Picture("no", 10);
                component.ImagePath_REMOVE_FINGER = sensor.Picture("remove", 14);
                component.ImagePath_FINGER_OK = sensor.Picture("ok", 12);
                FormAcquisition form = Dialog.Of(component);
                Assert.Equal(0, component.RunAcquisition().Status);
                // One frame was counted, so the next status goes to the second box.
                PictureBox box = Dialog.Field<PictureBox>(form, "pictureBoxFinger2");
                Label status = Dialog.Field<Label>(form, "labelStatus");

                // Code 2 shows the no-finger picture (width 10) and code 6 the remove-finger
                // picture (width 14). Unknown code 42 falls back to the no-finger picture, and the
                // status text reports the code.
                Dialog.Call(form, "_AcquisitionDevice_FingerEvent", 2);
                Assert.Equal(10, box.Image.Width);
                Assert.Equal("Move your finger down", status.Text);
                Dialog.Call(form, "_AcquisitionDevice_FingerEvent", 6);
                Assert.Equal(14, box.Image.Width);
                Dialog.Call(form, "_AcquisitionDevice_FingerEvent", 42);
                Assert.Equal(10, box.Image.Width);
                Assert.Equal("Unknow status = 42", status.Text);
            }
        }

        [Fact]
        public void VerifyShowsAMatcherErrorAndKeepsTheScoreUnset()
        {
            using (Sensor sensor = new Sensor())
            using (Prompts prompts = new Prompts(DialogResult.OK))
            {
                sensor.Add("a", 30);

                // A three-byte template is passed for matching, and the one prompt must name
                // BelveTiaException.
                VerifyResult result = new AcquisitionComponent().VerifyAcquisition(new byte[] { 1, 2, 3 });

                Assert.Contains("BelveTiaException", Assert.Single(prompts.Shown));
                // The capture succeeded, but the result carries the matcher's error code.
                Assert.Equal(-1300, result.AcquisitionResult.Status);
                // The score stays at −1, the value meaning no match score was set.
                Assert.Equal(-1, result.AuthenticateScore);
            }
        }
    }
}
