/*
 * Drives the acquisition component end to end without a real sensor. Each test creates a Sensor
 * folder of synthetic striped frames before it builds the component. It then calls RunAcquisition
 * or VerifyAcquisition as a COM client would, and checks the returned status codes, quality,
 * template and images. Dialog.After schedules clicks, closes or checks on the dialog's thread
 * while the call blocks in its wait, and Prompts answers the retry message boxes and records them.
 * Dialog.Field reads the dialog's private controls by reflection, so the tests depend on those
 * field names.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obbemex.BelveTia.AcquisitionComponent.Tests
{
    /// <summary>
    /// One test for each use of the component, started by the calls a COM client makes.
    /// </summary>
    public class AcquisitionTests
    {
        [Fact]
        public void EnrolFromThreeCapturesKeepsTheBestAndItsScore()
        {
            using (Sensor sensor = new Sensor())
            {
                // Only the top 64 rows of this frame are striped, so it codes fewer ridge blocks
                // and scores lower than the full frames b and c, which both reach 100.
                sensor.Add("a", 30, 64);
                // A shift of 2 moves the stripes a quarter of their 8-pixel period without
                // changing their angle. Between b and c, the first of equal quality is kept, so b
                // wins.
                byte[] best = sensor.Add("b", 30, Sensor.SIZE, 2);
                sensor.Add("c", 30, Sensor.SIZE, 4);
                AcquisitionComponent component = new AcquisitionComponent();

                AcquisitionComponentResult result = component.RunAcquisition();

                Assert.Equal(0, result.Status);
                Assert.NotNull(result.Template);
                Assert.Equal(100, result.Quality);
                Assert.Equal(best, result.ImageBuffer);
                Assert.Equal(Sensor.SIZE, result.Width);
                Assert.Equal(Sensor.SIZE, result.Height);
                // The pair b-c scores higher than any pair with the partial a.
                Assert.InRange(result.MatchingScore, 95, 100);
                // Consolidation puts one capture in each of the three boxes, and all are 128
                // pixels wide.
                foreach (string box in new[] { "pictureBoxFinger1", "pictureBoxFinger2", "pictureBoxFinger3" })
                    Assert.Equal(Sensor.SIZE, Dialog.Field<PictureBox>(Dialog.Of(component), box).Image.Width);
            }
        }

        [Fact]
        public void EnrolFromOneCaptureUsesOneNarrowerBox()
        {
            using (Sensor sensor = new Sensor())
            {
                byte[] frame = sensor.Add("a", 30);
                AcquisitionComponent component = new AcquisitionComponent();
                // With Consolidation off, only one frame is captured and only one box is used.
                component.Consolidation = false;

                AcquisitionComponentResult result = component.RunAcquisition();

                Assert.Equal(0, result.Status);
                Assert.NotNull(result.Template);
                Assert.Equal(100, result.Quality);
                Assert.Equal(frame, result.ImageBuffer);
                Assert.Equal(Sensor.SIZE, result.Width);
                Assert.Equal(Sensor.SIZE, result.Height);
                FormAcquisition designed = new FormAcquisition();
                int boxWidth = Dialog.Field<PictureBox>(designed, "pictureBoxFinger2").Width;
                // With one capture the dialog drops two picture boxes plus 40 pixels from its
                // designed width.
                Assert.Equal(designed.Width - 2 * boxWidth - 40, Dialog.Of(component).Width);
            }
        }

        [Fact]
        public void VerifyScoresTheSameFingerHighAndAnotherLow()
        {
            byte[] reference;
            using (Sensor sensor = new Sensor())
            {
                sensor.Add("a", 30);
                AcquisitionComponent enrol = new AcquisitionComponent();
                enrol.Consolidation = false;
                // The Sensor is disposed after this block, so the next block starts with a new
                // folder that has only its own frame.
                reference = enrol.RunAcquisition().Template;
            }
            using (Sensor sensor = new Sensor())
            {
                // Same 30-degree stripes moved by 3 pixels: the block orientations still match, so
                // the score stays high.
                sensor.Add("a", 30, Sensor.SIZE, 3);
                VerifyResult same = new AcquisitionComponent().VerifyAcquisition(reference);
                Assert.Equal(0, same.AcquisitionResult.Status);
                Assert.InRange(same.AuthenticateScore, 90, 100);
            }
            using (Sensor sensor = new Sensor())
            {
                sensor.Add("a", 120);
                VerifyResult other = new AcquisitionComponent().VerifyAcquisition(reference);
                Assert.Equal(0, other.AcquisitionResult.Status);
                Assert.InRange(other.AuthenticateScore, 0, 10);
            }

            // No sensor is set: a dialog would report its error instead of -5.
            VerifyResult none = new AcquisitionComponent().VerifyAcquisition(null);
            Assert.Equal(-5, none.AcquisitionResult.Status);
            // A score of -1 here marks that no comparison was made.
            Assert.Equal(-1, none.AuthenticateScore);
        }

        [Fact]
        public void RetryAfterALowQualityCaptureCapturesAgain()
        {
            using (Sensor sensor = new Sensor())
            using (Prompts prompts = new Prompts(DialogResult.Retry))
            {
                // A frame striped over only 32 rows falls short of the quality goal, which brings
                // up the retry prompt. The Retry answer then makes the component capture b.
                sensor.Add("a", 30, 32);
                sensor.Add("b", 30);
                AcquisitionComponent component = new AcquisitionComponent();
                component.Consolidation = false;
                FormAcquisition form = Dialog.Of(component);
                Obbemex.Controls.ProgressBar bar = Dialog.Field<Obbemex.Controls.ProgressBar>(form, "progressBarQuality");
                string atPrompt = null;
                // This records the bar's value and colour at the moment the prompt is found,
                // before it is answered.
                prompts.OnPrompt = () => atPrompt = bar.Value + " " + bar.MainColor.Name;

                AcquisitionComponentResult result = component.RunAcquisition();

                Assert.Single(prompts.Shown);
                Assert.StartsWith("Error during acquisition|", prompts.Shown[0]);
                Assert.Contains("(quality " + atPrompt.Split(' ')[0] + ")", prompts.Shown[0]);
                // At the low quality the bar is blue; after the retry it shows 100 in lime.
                Assert.EndsWith(" Blue", atPrompt);
                Assert.Equal(0, result.Status);
                Assert.Equal(100, result.Quality);
                Assert.Equal(100, bar.Value);
                Assert.Equal(Color.Lime, bar.MainColor);
            }
        }

        [Fact]
        public void CancelAtTheRetryPromptGivesCanceled()
        {
            // The folder stays empty, so the 100 ms capture times out. With retries left at their
            // default, that timeout leads to a prompt.
            using (new Sensor())
            using (Prompts prompts = new Prompts(DialogResult.Cancel))
            {
                AcquisitionComponent component = new AcquisitionComponent();
                component.TimeOut = 100;

                AcquisitionComponentResult result = component.RunAcquisition();

                Assert.Single(prompts.Shown);
                // Cancel at the prompt gives -26, not the -10 of the timeout itself.
                Assert.Equal(-26, result.Status);
            }
        }

        [Fact]
        public void StopOrCloseDuringACaptureGivesCanceled()
        {
            using (new Sensor())
            {
                Stopwatch watch = Stopwatch.StartNew();
                AcquisitionComponent stopped = new AcquisitionComponent();
                // The folder is empty, so the capture only ends through the Stop click scheduled
                // 300 ms in.
                Dialog.After(300, () => Dialog.Field<Button>(Dialog.Of(stopped), "buttonStop").PerformClick());
                Assert.Equal(-26, stopped.RunAcquisition().Status);

                AcquisitionComponent closed = new AcquisitionComponent();
                Dialog.After(300, () => Dialog.Of(closed).Close());
                Assert.Equal(-26, closed.RunAcquisition().Status);
                // The 5000 ms bound shows that both captures ended on the stop and the close
                // rather than running on.
                Assert.InRange(watch.ElapsedMilliseconds, 0, 5000);
            }
        }

        [Fact]
        public void FailedCapturesReportTheirStatusWithoutPrompt()
        {
            // Cancel would end the runs, but no prompt is expected here; the last assertion checks
            // that Shown stays empty.
            using (Prompts prompts = new Prompts(DialogResult.Cancel))
            {
                using (new Sensor())
                {
                    AcquisitionComponent timedOut = new AcquisitionComponent();
                    timedOut.RetryAcquisition = false;
                    // With RetryAcquisition off, the timeout is returned directly as -10 after
                    // roughly the 300 ms wait.
                    timedOut.TimeOut = 300;
                    Stopwatch watch = Stopwatch.StartNew();
                    AcquisitionComponentResult result = timedOut.RunAcquisition();
                    Assert.InRange(watch.ElapsedMilliseconds, 300, 3000);
                    Assert.Equal(-10, result.Status);
                    Assert.Equal(0, result.Quality);
                }
                using (Sensor sensor = new Sensor())
                {
                    // Zero striped rows make an all-white frame: no block has ridges, so no
                    // template is coded and the status is -17.
                    sensor.Add("a", 0, 0);
                    AcquisitionComponent blank = new AcquisitionComponent();
                    blank.RetryAcquisition = false;
                    blank.Consolidation = false;
                    Assert.Equal(-17, blank.RunAcquisition().Status);
                }

                // No Sensor exists at this point, so the sensor variable is unset and the run
                // reports -3 without showing a prompt.
                AcquisitionComponentResult noSensor = new AcquisitionComponent().RunAcquisition();
                Assert.Equal(-3, noSensor.Status);
                Assert.Equal(0, noSensor.Quality);
                Assert.Empty(prompts.Shown);
            }
        }

        [Fact]
        public void LaterCallsOnOneComponentCaptureAnew()
        {
            using (Sensor sensor = new Sensor())
            {
                sensor.Add("a", 30);
                sensor.Add("b", 30, Sensor.SIZE, 2);
                sensor.Add("c", 30, Sensor.SIZE, 4);
                // Frames are taken once each in name order. The enrolment's three captures use a,
                // b and c, and the verify gets d.
                byte[] frame = sensor.Add("d", 30, Sensor.SIZE, 3);
                AcquisitionComponent component = new AcquisitionComponent();
                component.DeviceName = "CBM-E3";
                PictureBox box = Dialog.Field<PictureBox>(Dialog.Of(component), "pictureBoxFinger1");

                AcquisitionComponentResult enrolment = component.RunAcquisition();
                Point placed = box.Location;
                VerifyResult verify = component.VerifyAcquisition(enrolment.Template);
                // No frames are left by now, so this run waits until the scheduled Stop click
                // cancels it.
                Dialog.After(300, () => Dialog.Field<Button>(Dialog.Of(component), "buttonStop").PerformClick());
                Assert.Equal(-26, component.RunAcquisition().Status);
                // A frame added after the cancel is picked up by the next run on the same
                // component.
                sensor.Add("e", 30);
                AcquisitionComponentResult after = component.RunAcquisition();

                Assert.Equal(0, enrolment.Status);
                Assert.Equal(0, verify.AcquisitionResult.Status);
                Assert.Equal(frame, verify.AcquisitionResult.ImageBuffer);
                Assert.InRange(verify.AuthenticateScore, 90, 100);
                Assert.Equal(0, after.Status);
                // The box keeps the place it had after the first run, so repeat runs do not shift
                // the layout again.
                Assert.Equal(placed, box.Location);
            }
        }

        [Fact]
        public void DialogSettingsShapeTheDialog()
        {
            using (Sensor sensor = new Sensor())
            {
                AcquisitionComponent component = new AcquisitionComponent();
                component.Consolidation = false;
                component.QualityThreshold = 80;
                component.ShowQualityThreshold = true;
                component.ShowQualityBar = false;
                component.Title = "Enrolment";
                component.LogoPath = sensor.Picture("logo", 20);
                component.DeviceName = "CBM-E3";
                FormAcquisition form = Dialog.Of(component);
                string shown = null;
                // The frame is added only after the controls are read. This keeps the dialog
                // waiting, and on screen, while they are inspected.
                Dialog.After(500, () =>
                {
                    shown = string.Join(" ", Dialog.Field<TrackBar>(form, "trackBarQualityThreshold").Visible, Dialog.Field<Label>(form, "labelQualityThreshold").Visible,
                        Dialog.Field<Control>(form, "progressBarQuality").Visible, Dialog.Field<PictureBox>(form, "pictureBoxLogo").Visible, form.Text);
                    sensor.Add("a", 30);
                });

                Assert.Equal(0, component.RunAcquisition().Status);

                // The threshold bar and label show, the quality bar is hidden, the logo shows, and
                // Title becomes the form's caption.
                Assert.Equal("True True False True Enrolment", shown);
                Assert.Equal("Quality goal : 80", Dialog.Field<Label>(form, "labelQualityThreshold").Text);
                Assert.Equal(120, Dialog.Field<Obbemex.Controls.ProgressBar>(form, "progressBarQuality").Maximum);
                // Moved 22 with the bar hidden and 32 for the narrower box.
                Point designed = Dialog.Field<PictureBox>(new FormAcquisition(), "pictureBoxFinger1").Location;
                Assert.Equal(new Rectangle(designed.X + 22 + 32, designed.Y, 115, 180), Dialog.Field<PictureBox>(form, "pictureBoxFinger1").Bounds);
            }
        }

        [Fact]
        public void CoderAndDeviceSettingsReachTheTemplate()
        {
            using (Sensor sensor = new Sensor())
            {
                sensor.Add("a", 30);
                AcquisitionComponent component = new AcquisitionComponent();
                component.Consolidation = false;
                component.Juvenile = true;
                // BIOMETRIC_TEMPLATE_FORMAT_MINUTIAE is the second enum member, value 1, and
                // TEMPLATE_ALGO_OBBEMEX3 is value 0; the header check below expects both.
                component.TemplateFormat = TemplateFormat.BIOMETRIC_TEMPLATE_FORMAT_MINUTIAE;
                component.CoderAlgorithm = CoderAlgorithm.TEMPLATE_ALGO_OBBEMEX3;
                component.AcquisitionMode = AcquisitionMode.SINGLE_FINGER;

                byte[] template = component.RunAcquisition().Template;

                Assert.True(component.Juvenile);
                // The stand-in coder's header: format, algorithm, juvenile flag.
                Assert.Equal(new byte[] { 1, 0, 1 }, new[] { template[2], template[3], template[4] });
            }
        }

        [Fact]
        public void StatusPicturesReplaceTheFrames()
        {
            using (Sensor sensor = new Sensor())
            {
                AcquisitionComponent component = new AcquisitionComponent();
                component.Consolidation = false;
                // With LiveImage off, the box shows the status pictures instead of the captured
                // frame.
                component.LiveImage = false;
                // The two pictures are 10 and 12 pixels wide, so the box's image width tells which
                // one is shown.
                component.ImagePath_NO_FINGER = sensor.Picture("no", 10);
                component.ImagePath_FINGER_OK = sensor.Picture("ok", 12);
                PictureBox box = Dialog.Field<PictureBox>(Dialog.Of(component), "pictureBoxFinger1");
                int waiting = 0;
                Dialog.After(500, () =>
                {
                    // Read while the capture still waits, before the frame exists.
                    waiting = (box.Image == null) ? 0 : box.Image.Width;
                    sensor.Add("a", 30);
                });

                Assert.Equal(0, component.RunAcquisition().Status);

                Assert.Equal(10, waiting);
                Assert.Equal(12, box.Image.Width);
            }
        }

        [Fact]
        public void FrenchCultureTranslatesTheDialog()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                using (Sensor sensor = new Sensor())
                using (Prompts prompts = new Prompts(DialogResult.Cancel))
                {
                    // A 32-row frame is too poor, so a French retry prompt appears; the Cancel
                    // answer ends the run with -26.
                    sensor.Add("a", 30, 32);
                    AcquisitionComponent component = new AcquisitionComponent();
                    component.Consolidation = false;
                    // SetCulture returns 0 for a known culture.
                    Assert.Equal(0, component.SetCulture("fr-FR"));
                    FormAcquisition form = Dialog.Of(component);

                    Assert.Equal(-26, component.RunAcquisition().Status);

                    Assert.Equal("Arrêter", Dialog.Field<Button>(form, "buttonStop").Text);
                    Assert.Equal("Votre doigt est correctement placé", Dialog.Field<Label>(form, "labelStatus").Text);
                    Assert.Equal("Objectif de qualité : 60", Dialog.Field<Label>(form, "labelQualityThreshold").Text);
                    Assert.StartsWith("Erreur pendant l'acquisition|", Assert.Single(prompts.Shown));
                    // An unknown culture name throws instead of returning a status.
                    Assert.Throws<CultureNotFoundException>(() => component.SetCulture("no-such-culture"));
                }
            }
            finally
            {
                // Restored so that a French UI culture cannot carry over to later tests on this
                // thread.
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }
    }
}
