using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Obbemex.BelveTia.AcquisitionComponent
{
    internal partial class FormAcquisition : Form
    {
        #region PARAMETERS

        /// <summary>
        /// Get or set Quality threshold.
        /// </summary>
        public int QualityThreshold
        {
            get
            {
                return trackBarQualityThreshold.Value;
            }
            set
            {
                // Values above the slider maximum (100) are clamped to it. Values below 1,
                // including 0 and negatives, reset to the default 60 rather than to the minimum.
                // Setting the slider raises ValueChanged, which rescales the quality bar.
                if (value > trackBarQualityThreshold.Maximum) trackBarQualityThreshold.Value = trackBarQualityThreshold.Maximum;
                else
                    if (value < 1) trackBarQualityThreshold.Value = 60;
                    else trackBarQualityThreshold.Value = value;
            }
        }

        /// <summary>
        /// Show visually the slider and the word 'Quality threshold'.
        /// </summary>
        public bool ShowQualityThreshold
        {
            get
            {
                // Control.Visible reads false while the form itself is not displayed. This getter
                // therefore reflects the setting only once the dialog is shown, which is when
                // SetDisplay reads it.
                return trackBarQualityThreshold.Visible;
            }
            set
            {
                trackBarQualityThreshold.Visible = value;
                labelQualityThreshold.Visible = value;
            }
        }

        /// <summary>
        /// Show the Quality bar.
        /// </summary>
        public bool ShowQualityBar
        {
            get
            {
                return progressBarQuality.Visible;
            }
            set
            {
                progressBarQuality.Visible = value;
            }
        }

        /// <summary>
        /// Get or set Delay for Stand By of acquisition (in seconds).
        /// </summary>
        public int TimeOut
        {
            get
            {
                return _AcquisitionDevice.TimeOut;
            }
            set
            {
                // Negative values are stored as 0.
                if (value >= 0) _AcquisitionDevice.TimeOut = value;
                else _AcquisitionDevice.TimeOut = 0;
            }
        }

        /// <summary>
        /// Get or set the coder juvenile.
        /// </summary>
        public bool Juvenile
        {
            get
            {
                return _Coder.JuvenileMode;
            }
            set
            {
                _Coder.JuvenileMode = value;
            }
        }

        /// <summary>
        /// Get or set if the acquisition is retried in case of too low quality.
        /// </summary>
        public bool RetryAcquisition
        {
            get
            {
                return _RetryAcquisition;
            }
            set
            {
                _RetryAcquisition = value;
            }
        }

        /// <summary>
        /// Get or set Template format.
        /// </summary>
        public TemplateFormat TemplateFormat
        {
            get
            {
                return _Coder.TemplateFormat;
            }
            set
            {
                _Coder.TemplateFormat = value;
            }
        }

        /// <summary>
        /// Get or set the acquisition mode.
        /// </summary>
        public AcquisitionMode AcquisitionMode
        {
            get
            {
                return _AcquisitionDevice.AcquisitionMode;
            }
            set
            {
                _AcquisitionDevice.AcquisitionMode = value;
            }
        }

        /// <summary>
        /// Get or set the coder algorithm.
        /// </summary>
        public CoderAlgorithm CoderAlgorithm
        {
            get
            {
                return _Coder.CoderAlgorithm;
            }
            set
            {
                _Coder.CoderAlgorithm = value;
            }
        }

        /// <summary>
        /// Get or set if a consolidated acquisition is done.
        /// </summary>
        public bool Consolidation
        {
            // Read in FormAcquisition_Shown for layout and in each loop pass, so it has to be set
            // before RunAcquisition.
            get { return _Consolidation; }
            set { _Consolidation = value; }
        }

        /// <summary>
        /// Get or set Device Name.
        /// </summary>
        public string DeviceName
        {
            get { return _DeviceName; }
            // null is ignored and the previous name is kept. The default is an empty string.
            set { if (value != null) _DeviceName = value; }
        }

        /// <summary>
        /// Get or set Logo path.
        /// </summary>
        public string LogoPath
        {
            get
            {
                return pictureBoxLogo.ImageLocation;
            }
            set
            {
                if ((value != null) && (System.IO.File.Exists(value))) pictureBoxLogo.ImageLocation = value;
                else pictureBoxLogo.Image = null;
            }
        }

        /// <summary>
        /// Get or set if the pictures are shown.
        /// </summary>
        public bool LiveImage
        {
            // Read in FormAcquisition_Shown to choose between live frames and status pictures, so
            // it has to be set before RunAcquisition.
            get { return _LiveImage; }
            set { _LiveImage = value; }
        }

        /// <summary>
        /// Get or set the picture path of the Finger State : NO_FINGER.
        /// </summary>
        public string ImagePath_NO_FINGER
        {
            get { return _ImagePath_NO_FINGER; }
            set { _ImagePath_NO_FINGER = value; }
        }

        /// <summary>
        /// Get or set the picture path of the Finger State : MOVE_FINGER_UP.
        /// </summary>
        public string ImagePath_MOVE_FINGER_UP
        {
            get { return _ImagePath_MOVE_FINGER_UP; }
            set { _ImagePath_MOVE_FINGER_UP = value; }
        }

        /// <summary>
        /// Get or set the picture path of the Finger State : MOVE_FINGER_DOWN.
        /// </summary>
        public string ImagePath_MOVE_FINGER_DOWN
        {
            get { return _ImagePath_MOVE_FINGER_DOWN; }
            set { _ImagePath_MOVE_FINGER_DOWN = value; }
        }

        /// <summary>
        /// Get or set the picture path of the Finger State : MOVE_FINGER_LEFT.
        /// </summary>
        public string ImagePath_MOVE_FINGER_LEFT
        {
            get { return _ImagePath_MOVE_FINGER_LEFT; }
            set { _ImagePath_MOVE_FINGER_LEFT = value; }
        }

        /// <summary>
        /// Get or set the picture path of the Finger State : MOVE_FINGER_RIGHT.
        /// </summary>
        public string ImagePath_MOVE_FINGER_RIGHT
        {
            get { return _ImagePath_MOVE_FINGER_RIGHT; }
            set { _ImagePath_MOVE_FINGER_RIGHT = value; }
        }

        /// <summary>
        /// Get or set the picture path of the Finger State : PRESS_FINGER_HARDER.
        /// </summary>
        public string ImagePath_PRESS_FINGER_HARDER
        {
            get { return _ImagePath_PRESS_FINGER_HARDER; }
            set { _ImagePath_PRESS_FINGER_HARDER = value; }
        }

        /// <summary>
        /// Get or set the picture path of the Finger State : LATENT.
        /// </summary>
        public string ImagePath_LATENT
        {
            get { return _ImagePath_LATENT; }
            set { _ImagePath_LATENT = value; }
        }

        /// <summary>
        /// Get or set the picture path of the Finger State : REMOVE_FINGER.
        /// </summary>
        public string ImagePath_REMOVE_FINGER
        {
            get { return _ImagePath_REMOVE_FINGER; }
            set { _ImagePath_REMOVE_FINGER = value; }
        }

        /// <summary>
        /// Get or set the picture path of the Finger State : FINGER_OK.
        /// </summary>
        public string ImagePath_FINGER_OK
        {
            get { return _ImagePath_FINGER_OK; }
            set { _ImagePath_FINGER_OK = value; }
        }

        string _ImagePath_NO_FINGER;

        string _ImagePath_MOVE_FINGER_UP;

        string _ImagePath_MOVE_FINGER_DOWN;
        
        string _ImagePath_MOVE_FINGER_LEFT;
        
        string _ImagePath_MOVE_FINGER_RIGHT;
        
        string _ImagePath_PRESS_FINGER_HARDER;

        string _ImagePath_LATENT;
        
        string _ImagePath_REMOVE_FINGER;
        
        string _ImagePath_FINGER_OK;

        System.Drawing.Image _Image_NO_FINGER;

        System.Drawing.Image _Image_MOVE_FINGER_UP;

        System.Drawing.Image _Image_MOVE_FINGER_DOWN;

        System.Drawing.Image _Image_MOVE_FINGER_LEFT;

        System.Drawing.Image _Image_MOVE_FINGER_RIGHT;

        System.Drawing.Image _Image_PRESS_FINGER_HARDER;

        System.Drawing.Image _Image_LATENT;

        System.Drawing.Image _Image_REMOVE_FINGER;

        System.Drawing.Image _Image_FINGER_OK;
        
        /// <summary>
        /// Mode of component.
        /// </summary>
        private bool _ModeLogo = true;

        /// <summary>
        /// Mode of component.
        /// </summary>
        private bool _ModeConsolidation = true;

        /// <summary>
        /// Mode of component.
        /// </summary>
        private bool _ModeQualityThreshold = true;

        /// <summary>
        /// Mode of component.
        /// </summary>
        private bool _ModeQualityBar = true;

        /// <summary>
        /// Whether the boxes carry the shift of a device whose product name starts with CBM.
        /// </summary>
        private bool _ModeCBM;

        private bool _LiveImage = true;

        /// <summary>
        /// Gets a boolean if the user wants to retry the acquisition
        /// after a low quality acquisition.
        /// </summary>
        private bool _RetryAcquisition = true;

        /// <summary>
        /// Consolidation boolean.
        /// </summary>
        private bool _Consolidation = true;

        /// <summary>
        /// Device names.
        /// </summary>
        private string _DeviceName = "";

        #endregion

        #region EVENTS

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Constructor.
        /// </summary>
        public FormAcquisition()
        {
            InitializeComponent();
            // The acquisition is posted from Shown, so it starts once ShowDialog has returned from
            // raising Shown; Mono marks Shown raised only then, and the Close at the end of the
            // acquisition has to clear that mark for the next ShowDialog to raise Shown again.
            Shown += (sender, e) => BeginInvoke(new EventHandler(FormAcquisition_Shown), sender, e);

            _AcquisitionDevice = new AcquisitionDevice();

            //Add events
            _AcquisitionDevice.EnrolmentEvent += new EnrolmentEventHandler(_AcquisitionDevice_EnrolmentEvent);
            _AcquisitionDevice.FingerEvent += new FingerEventHandler(_AcquisitionDevice_FingerEvent);
            _AcquisitionDevice.ImageEvent += new ImageEventHandler(_AcquisitionDevice_ImageEvent);
            _AcquisitionDevice.QualityEvent += new QualityEventHandler(_AcquisitionDevice_QualityEvent);
            // Reading Handle creates the window handle of the first box if needed. Display stays
            // on it until _AcquisitionDevice_EnrolmentEvent moves it or FormAcquisition_Shown sets
            // it to 0 for status pictures.
            _AcquisitionDevice.Display = pictureBoxFinger1.Handle;

            _Coder = new Coder();
            //Default coder parameters
            _Coder.JuvenileMode = false;
            _Coder.TemplateFormat = TemplateFormat.PK_V2;

            _AcquisitionComponentResult = new AcquisitionComponentResult();
        }

        /// <summary>
        /// Closes the form.
        /// If there is an acquisition in progress, the acquisition is cancelled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormAcquisition_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing the retry flag first stops the loop in FormAcquisition_Shown after the
            // current attempt. Every close clears it, so a second RunAcquisition on the same
            // instance only retries if RetryAcquisition is set again.
            _RetryAcquisition = false;
            if (_AcquisitionIsRunning)
            {
                // The flag is cleared before cancelling, so _AcquisitionDevice_EnrolmentEvent no
                // longer moves the display while the cancel is handled.
                _AcquisitionIsRunning = false;
                _AcquisitionDevice.CancelAcquisition();
            }
        }

        /// <summary>
        /// Do the acquisition when the form is displayed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormAcquisition_Shown(object sender, EventArgs e)
        {
            //Verify if we have images or not
            if (LiveImage == false)
            {
                // Display is set to 0. The boxes are then filled only from the status pictures
                // chosen in _AcquisitionDevice_FingerEvent.
                _AcquisitionDevice.Display = IntPtr.Zero;
                // Only configured paths are loaded. A path that is set but unreadable makes
                // Image.FromFile throw here, outside the loop's try block. Unset pictures stay
                // null and rely on the fallbacks in _AcquisitionDevice_FingerEvent.
                if (!string.IsNullOrEmpty(ImagePath_NO_FINGER))
                    _Image_NO_FINGER = System.Drawing.Image.FromFile(ImagePath_NO_FINGER);
                if (!string.IsNullOrEmpty(ImagePath_MOVE_FINGER_UP))
                    _Image_MOVE_FINGER_UP = System.Drawing.Image.FromFile(ImagePath_MOVE_FINGER_UP);
                if (!string.IsNullOrEmpty(ImagePath_MOVE_FINGER_DOWN))
                    _Image_MOVE_FINGER_DOWN = System.Drawing.Image.FromFile(ImagePath_MOVE_FINGER_DOWN);
                if (!string.IsNullOrEmpty(ImagePath_MOVE_FINGER_LEFT))
                    _Image_MOVE_FINGER_LEFT = System.Drawing.Image.FromFile(ImagePath_MOVE_FINGER_LEFT);
                if (!string.IsNullOrEmpty(ImagePath_MOVE_FINGER_RIGHT))
                    _Image_MOVE_FINGER_RIGHT = System.Drawing.Image.FromFile(ImagePath_MOVE_FINGER_RIGHT);
                if (!string.IsNullOrEmpty(ImagePath_PRESS_FINGER_HARDER))
                    _Image_PRESS_FINGER_HARDER = System.Drawing.Image.FromFile(ImagePath_PRESS_FINGER_HARDER);
                if (!string.IsNullOrEmpty(ImagePath_LATENT))
                    _Image_LATENT = System.Drawing.Image.FromFile(ImagePath_LATENT);
                if (!string.IsNullOrEmpty(ImagePath_REMOVE_FINGER))
                    _Image_REMOVE_FINGER = System.Drawing.Image.FromFile(ImagePath_REMOVE_FINGER);
                if (!string.IsNullOrEmpty(ImagePath_FINGER_OK))
                    _Image_FINGER_OK = System.Drawing.Image.FromFile(ImagePath_FINGER_OK);
            }

            //Modify GUI
            // ImageLocation is set only when LogoPath named an existing file. A null location
            // means the logo area is removed from the layout.
            // SetDisplay must run before the device-specific box sizes below, because its
            // consolidation step measures the width of pictureBoxFinger2 to shrink the form.
            SetDisplay(_Consolidation, pictureBoxLogo.ImageLocation != null);

            //Acquisition
            bool bCancelRetry = false;

            IAcquisitionDeviceDescriptor descriptor = _AcquisitionDevice.GetDescriptor(_DeviceName);
            // Remove(18) keeps the first 18 characters, exactly the length of the compared prefix.
            // A descriptor shorter than that makes Remove throw, and this call sits outside the
            // try block of the loop below.
            if (descriptor.ProductDescriptor.Remove(18) == "Product Name:\t\tCBM")
            {
                // 32 px is about half of the 65 px each box loses in width (180 − 115), so each
                // narrower box stays centred on its old spot. This runs after SetDisplay, so the
                // shift is added to the layout SetDisplay produced.
                int diffPositionX = 32;
                // The shift is made once: later runs with the same device keep the boxes where
                // the first run put them.
                if (_ModeCBM) diffPositionX = 0;
                _ModeCBM = true;
                this.pictureBoxFinger1.Location = new System.Drawing.Point(pictureBoxFinger1.Location.X + diffPositionX, pictureBoxFinger1.Location.Y);
                this.pictureBoxFinger1.Size = new System.Drawing.Size(115, 180);

                this.pictureBoxFinger2.Location = new System.Drawing.Point(pictureBoxFinger2.Location.X + diffPositionX, pictureBoxFinger2.Location.Y);
                this.pictureBoxFinger2.Size = new System.Drawing.Size(115, 180);

                this.pictureBoxFinger3.Location = new System.Drawing.Point(pictureBoxFinger3.Location.X + diffPositionX, pictureBoxFinger3.Location.Y);
                this.pictureBoxFinger3.Size = new System.Drawing.Size(115, 180);
            }
            else
            {
                this.pictureBoxFinger1.Size = new System.Drawing.Size(180, 180);
                this.pictureBoxFinger2.Size = new System.Drawing.Size(180, 180);
                this.pictureBoxFinger3.Size = new System.Drawing.Size(180, 180);
            }

            // Each pass runs one acquisition. The loop ends on a BelveTiaException, when retry is
            // off, when quality reaches the threshold, or when the user cancels the prompt. Any
            // other outcome, including a non-success status, leads to the retry prompt.
            while (true)
            {
                try
                {
                    if (!_Consolidation)
                        StartNonConsolidateAcquisition();
                    else StartConsolidateAcquisition();
                }
                catch (BelveTiaException sdkException)
                {
                    // The error code of the exception replaces the status and quality is forced to
                    // 0. No retry is offered after an exception.
                    _AcquisitionComponentResult.Status = sdkException.ErrorCode;
                    _AcquisitionComponentResult.Quality = 0;
                    break;
                }

                // Closing the form sets _RetryAcquisition to false. After Stop or a close, this
                // ends the loop before any prompt, and the canceled status is kept.
                if (!_RetryAcquisition) break;
                // The threshold is inclusive. With the slider at 60, a quality of exactly 60 is
                // accepted without a prompt, matching the lime colour of the bar.
                if (_AcquisitionComponentResult.Quality >= trackBarQualityThreshold.Value) break;

                // A no-hit attempt gets a message without a quality value. Every other status,
                // successful or not, puts the current Quality into the message.
                if (_AcquisitionComponentResult.Status == STATUS_NO_HIT)
                    bCancelRetry = MessageBox.Show(
                            string.Format(Resources.ResourceMessages.RETRY_ACQ_NO_HIT_MSG),
                            string.Format(Resources.ResourceMessages.RETRY_ACQ_NO_HIT_CAPTION),
                            MessageBoxButtons.RetryCancel,
                            MessageBoxIcon.Information) == DialogResult.Cancel;
                else
                    bCancelRetry = MessageBox.Show(
                        string.Format(Resources.ResourceMessages.RETRY_ACQ_MSG,
                            _AcquisitionComponentResult.Quality),
                        string.Format(Resources.ResourceMessages.RETRY_ACQ_CAPTION),
                        MessageBoxButtons.RetryCancel,
                        MessageBoxIcon.Information) == DialogResult.Cancel;

                if (bCancelRetry)
                {
                    _AcquisitionComponentResult.Status = STATUS_CANCELED;
                    break;
                }

                // Both the capture index and the result are reset before the next pass.
                // _ImageNumber must restart at 0, or the image and finger events run past the
                // third box and throw. A fresh result drops the template, buffer and status of the
                // rejected attempt.
                ResetAcquisition();
            }
            // This ends ShowDialog in RunAcquisition. FormClosing then finds _AcquisitionIsRunning
            // already false, so no cancel is sent.
            Close();
        }

        /// <summary>
        /// Cancel the acquisition.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            // The status is set before Close. Once the blocking device call returns,
            // StartConsolidateAcquisition or StartNonConsolidateAcquisition then sees
            // STATUS_CANCELED and keeps it instead of the device status.
            _AcquisitionComponentResult.Status = STATUS_CANCELED;
            Close();
        }

        /// <summary>
        /// If we change the quality threshold, we update the quality bar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackBarQualityThreshold_ValueChanged(object sender, EventArgs e)
        {
            // The bar maximum is 1.5 times the threshold, using integer division. For example, 60
            // gives 90 (the designer value), 61 gives 91 and 1 gives 1.
            int value = trackBarQualityThreshold.Value;

            //The maximum of quality bar is a little more than 
            //the quality threshold to display the difference.
            progressBarQuality.Maximum = value + (value / 2);

            labelQualityThreshold.Text = string.Format(Resources.ResourceMessages.QUALITY_THRESHOLD, value);
        }


        #region ACQUISITION DEVICE EVENTS

        /// <summary>
        /// Manage the Quality event.
        /// </summary>
        /// <param name="quality"></param>
        private void _AcquisitionDevice_QualityEvent(byte quality)
        {
            // Quality at or above the threshold turns the bar lime. This is the same >= rule as
            // the retry check in FormAcquisition_Shown.
            progressBarQuality.Value = quality;

            //The bar is blue under the threshold.
            if (quality < trackBarQualityThreshold.Value)
                progressBarQuality.MainColor = Color.Blue;
            //The bar is lime from the threshold on.
            else
                progressBarQuality.MainColor = Color.Lime;
        }

        /// <summary>
        /// Manage the Image event.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="resolution"></param>
        private void _AcquisitionDevice_ImageEvent(byte[] buffer, int width, int height, int resolution)
        {
            //We only take care of good captures
            if (resolution >= 500)
            {
                // Frames under 500 dpi are neither shown nor counted. _ImageNumber is 0-based and
                // picks the box. It is counted even without live images, so the status pictures of
                // _AcquisitionDevice_FingerEvent also move on to the next box. With live images
                // on, a fourth counted frame in one attempt throws.
                if (LiveImage)
                    switch (_ImageNumber)
                    {
                        // CreateGreyscaleBitmap needs width × height bytes in buffer, one per
                        // pixel.
                        case 0: pictureBoxFinger1.Image = CreateGreyscaleBitmap(buffer, width, height); break;
                        case 1: pictureBoxFinger2.Image = CreateGreyscaleBitmap(buffer, width, height); break;
                        case 2: pictureBoxFinger3.Image = CreateGreyscaleBitmap(buffer, width, height); break;
                        default: throw new Exception("Error _AcquisitionDevice_ImageEvent");
                    }
                _ImageNumber++;
            }
        }

        /// <summary>
        /// Manage the Finger event.
        /// </summary>
        /// <param name="status"></param>
        private void _AcquisitionDevice_FingerEvent(int status)
        {
            if (!LiveImage)
            {
                // A missing direction or pressure picture falls back to the NO_FINGER picture, and
                // a missing LATENT picture falls back to REMOVE_FINGER. Statuses 0, 7 and 8 and
                // unknown codes have no fallback, and a null picture throws. The pictures they use
                // must therefore be configured when LiveImage is false.
                Image tempImage = null;
                switch (status)
                {
                    case 0: tempImage = _Image_NO_FINGER; break;
                    case 1: tempImage = _Image_MOVE_FINGER_UP == null ? _Image_NO_FINGER : _Image_MOVE_FINGER_UP; break;
                    case 2: tempImage = _Image_MOVE_FINGER_DOWN == null ? _Image_NO_FINGER : _Image_MOVE_FINGER_DOWN; break;
                    case 3: tempImage = _Image_MOVE_FINGER_LEFT == null ? _Image_NO_FINGER : _Image_MOVE_FINGER_LEFT; break;
                    case 4: tempImage = _Image_MOVE_FINGER_RIGHT == null ? _Image_NO_FINGER : _Image_MOVE_FINGER_RIGHT; break;
                    case 5: tempImage = _Image_PRESS_FINGER_HARDER == null ? _Image_NO_FINGER : _Image_PRESS_FINGER_HARDER; break;
                    case 6: tempImage = _Image_LATENT == null ? _Image_REMOVE_FINGER : _Image_LATENT; break;
                    case 7: tempImage = _Image_REMOVE_FINGER; break;
                    case 8: tempImage = _Image_FINGER_OK; break;
                    default: tempImage = _Image_NO_FINGER; break;
                }

                // The box receives the same Image object for every matching status. _ImageNumber
                // must be 0 to 2 here.
                if (tempImage != null)
                    switch (_ImageNumber)
                    {
                        case 0: this.pictureBoxFinger1.Image = tempImage; break;
                        case 1: this.pictureBoxFinger2.Image = tempImage; break;
                        case 2: this.pictureBoxFinger3.Image = tempImage; break;
                        default: throw new Exception("Error _AcquisitionDevice_FingerEvent");
                    }
                else throw new Exception("Error _AcquisitionDevice_FingerEvent : image required");
            }

            // The status text is updated in both modes. Codes outside 0 to 8 show their number.
            switch (status)
            {
                case 0: labelStatus.Text = Resources.ResourceMessages.NO_FINGER; break;
                case 1: labelStatus.Text = Resources.ResourceMessages.MOVE_FINGER_UP; break;
                case 2: labelStatus.Text = Resources.ResourceMessages.MOVE_FINGER_DOWN; break;
                case 3: labelStatus.Text = Resources.ResourceMessages.MOVE_FINGER_LEFT; break;
                case 4: labelStatus.Text = Resources.ResourceMessages.MOVE_FINGER_RIGHT; break;
                case 5: labelStatus.Text = Resources.ResourceMessages.PRESS_FINGER_HARDER; break;
                case 6: labelStatus.Text = Resources.ResourceMessages.LATENT; break;
                case 7: labelStatus.Text = Resources.ResourceMessages.REMOVE_FINGER; break;
                case 8: labelStatus.Text = Resources.ResourceMessages.FINGER_OK; break;
                default: labelStatus.Text = string.Format("Unknow status = {0}", status); break;
            }
        }

        /// <summary>
        /// Manage the Enrolment event.
        /// </summary>
        /// <param name="captureIndex"></param>
        private void _AcquisitionDevice_EnrolmentEvent(int captureIndex)
        {
            // captureIndex is 1-based (1 to 3), unlike the 0-based _ImageNumber. The device
            // display is moved to the box for that index only while live images are on and an
            // acquisition call is in progress. Any other index throws.
            if ((_LiveImage) && (_AcquisitionIsRunning))
                switch (captureIndex)
                {
                    case 1: _AcquisitionDevice.Display = pictureBoxFinger1.Handle; break;
                    case 2: _AcquisitionDevice.Display = pictureBoxFinger2.Handle; break;
                    case 3: _AcquisitionDevice.Display = pictureBoxFinger3.Handle; break;
                    default: throw new Exception("Error _AcquisitionDevice_EnrolmentEvent");
                }
        }
        #endregion

        #endregion

        #region PRIVATE METHODS

        #region GUI MANAGEMENT

        /// <summary>
        /// Set the display of the GUI.
        /// </summary>
        /// <param name="Consolidation"></param>
        /// <param name="Logo"></param>
        private void SetDisplay(bool Consolidation, bool Logo)
        {
            // Each _Mode flag records which layout is currently applied, and the designer layout
            // has all four true. A shift happens only when the requested state differs, so
            // repeated calls do not move controls twice. Hiding the logo moves everything up by
            // its height plus 20, which is 110 px with the designer's 90 px logo.
            if ((Logo == false) && (_ModeLogo))
            {
                _ModeLogo = false;
                this.Size = new Size(Size.Width, Size.Height - pictureBoxLogo.Size.Height - 20);
                pictureBoxFinger1.Location = new Point(pictureBoxFinger1.Location.X, pictureBoxFinger1.Location.Y - pictureBoxLogo.Size.Height - 20);
                pictureBoxFinger2.Location = new Point(pictureBoxFinger2.Location.X, pictureBoxFinger2.Location.Y - pictureBoxLogo.Size.Height - 20);
                pictureBoxFinger3.Location = new Point(pictureBoxFinger3.Location.X, pictureBoxFinger3.Location.Y - pictureBoxLogo.Size.Height - 20);
                progressBarQuality.Location = new Point(progressBarQuality.Location.X, progressBarQuality.Location.Y - pictureBoxLogo.Size.Height - 20);
                labelStatus.Location = new Point(labelStatus.Location.X, pictureBoxFinger1.Location.Y + pictureBoxFinger1.Size.Height + 20);
                labelQualityThreshold.Location = new Point(labelQualityThreshold.Location.X, labelQualityThreshold.Location.Y - pictureBoxLogo.Size.Height - 20);
                trackBarQualityThreshold.Location = new Point(trackBarQualityThreshold.Location.X, trackBarQualityThreshold.Location.Y - pictureBoxLogo.Size.Height - 20);
                buttonStop.Location = new Point(buttonStop.Location.X, buttonStop.Location.Y - pictureBoxLogo.Size.Height - 20);
                pictureBoxLogo.Visible = false;
            }
            else
                if ((Logo == true) && (!_ModeLogo))
                {
                    _ModeLogo = true;
                    this.Size = new Size(Size.Width, Size.Height + pictureBoxLogo.Size.Height + 20);
                    pictureBoxFinger1.Location = new Point(pictureBoxFinger1.Location.X, pictureBoxFinger1.Location.Y + pictureBoxLogo.Size.Height + 20);
                    pictureBoxFinger2.Location = new Point(pictureBoxFinger2.Location.X, pictureBoxFinger2.Location.Y + pictureBoxLogo.Size.Height + 20);
                    pictureBoxFinger3.Location = new Point(pictureBoxFinger3.Location.X, pictureBoxFinger3.Location.Y + pictureBoxLogo.Size.Height + 20);
                    progressBarQuality.Location = new Point(progressBarQuality.Location.X, progressBarQuality.Location.Y + pictureBoxLogo.Size.Height + 20);
                    labelStatus.Location = new Point(labelStatus.Location.X, pictureBoxFinger1.Location.Y + pictureBoxFinger1.Size.Height + 20);
                    labelQualityThreshold.Location = new Point(labelQualityThreshold.Location.X, labelQualityThreshold.Location.Y + pictureBoxLogo.Size.Height + 20);
                    trackBarQualityThreshold.Location = new Point(trackBarQualityThreshold.Location.X, trackBarQualityThreshold.Location.Y + pictureBoxLogo.Size.Height + 20);
                    buttonStop.Location = new Point(buttonStop.Location.X, buttonStop.Location.Y + pictureBoxLogo.Size.Height + 20);
                    pictureBoxLogo.Visible = true;
                }

            // Single-box mode removes two boxes and their two 20 px gaps, which is 2 × 180 + 40 =
            // 400 px with designer sizes. Stop and the slider are then centred as a pair with a 50
            // px gap, against 200 px in three-box mode.
            if ((Consolidation == false) && (_ModeConsolidation))
            {
                _ModeConsolidation = false;
                this.Size = new Size(this.Size.Width - (pictureBoxFinger2.Size.Width * 2) - 40, this.Size.Height);
                pictureBoxLogo.Location = new Point((Size.Width - pictureBoxLogo.Size.Width) / 2, pictureBoxLogo.Location.Y);
                progressBarQuality.Location = new Point(progressBarQuality.Location.X - (pictureBoxFinger2.Size.Width * 2) - 40, progressBarQuality.Location.Y);
                labelStatus.Location = new Point(20, pictureBoxFinger1.Location.Y + pictureBoxFinger1.Size.Height + 20);
                labelStatus.Size = new Size(labelStatus.Size.Width - (pictureBoxFinger2.Size.Width * 2) - 40, labelStatus.Size.Height);
                trackBarQualityThreshold.Location = new Point((Size.Width - (50 + buttonStop.Size.Width + trackBarQualityThreshold.Size.Width)) / 2 + 50 + buttonStop.Size.Width, labelStatus.Location.Y + labelStatus.Size.Height + 20);
                labelQualityThreshold.Location = new Point(trackBarQualityThreshold.Location.X, trackBarQualityThreshold.Location.Y + trackBarQualityThreshold.Size.Height);
                buttonStop.Location = new Point((Size.Width - (50 + buttonStop.Size.Width + trackBarQualityThreshold.Size.Width)) / 2, trackBarQualityThreshold.Location.Y);
                pictureBoxFinger2.Visible = false;
                pictureBoxFinger3.Visible = false;
            }
            else
                if ((Consolidation == true) && (!_ModeConsolidation))
                {
                    _ModeConsolidation = true;
                    this.Size = new Size(this.Size.Width + (pictureBoxFinger2.Size.Width * 2) + 40, this.Size.Height);
                    pictureBoxLogo.Location = new Point((Size.Width - pictureBoxLogo.Size.Width) / 2, pictureBoxLogo.Location.Y);
                    progressBarQuality.Location = new Point(progressBarQuality.Location.X + (pictureBoxFinger2.Size.Width * 2) + 40, progressBarQuality.Location.Y);
                    labelStatus.Size = new Size(labelStatus.Size.Width + (pictureBoxFinger2.Size.Width * 2) + 40, labelStatus.Size.Height);
                    trackBarQualityThreshold.Location = new Point((Size.Width - (200 + buttonStop.Size.Width + trackBarQualityThreshold.Size.Width)) / 2 + 200 + buttonStop.Size.Width, labelStatus.Location.Y + labelStatus.Size.Height + 20);
                    labelQualityThreshold.Location = new Point(trackBarQualityThreshold.Location.X, trackBarQualityThreshold.Location.Y + trackBarQualityThreshold.Size.Height);
                    buttonStop.Location = new Point((Size.Width - (200 + buttonStop.Size.Width + trackBarQualityThreshold.Size.Width)) / 2, trackBarQualityThreshold.Location.Y);
                    pictureBoxFinger2.Visible = true;
                    pictureBoxFinger3.Visible = true;
                }

            // This step uses the status label position set above, so it must follow the logo and
            // consolidation steps. With the threshold hidden, Stop is centred under the status
            // label. The form shrinks by the slider and label heights less the button height: 45 +
            // 13 − 25 = 33 px with designer sizes.
            if ((trackBarQualityThreshold.Visible == false) && (_ModeQualityThreshold))
            {
                _ModeQualityThreshold = false;
                buttonStop.Location = new Point((Size.Width - buttonStop.Size.Width) / 2, labelStatus.Location.Y + labelStatus.Size.Height + 20);
                this.Size = new Size(Size.Width, this.Size.Height - trackBarQualityThreshold.Size.Height - labelQualityThreshold.Size.Height + buttonStop.Size.Height);
            }
            else
                if ((trackBarQualityThreshold.Visible == true) && (!_ModeQualityThreshold))
                {
                    _ModeQualityThreshold = true;
                    this.Size = new Size(Size.Width, this.Size.Height + trackBarQualityThreshold.Size.Height + labelQualityThreshold.Size.Height - buttonStop.Size.Height);
                }

            // Without the bar, the visible boxes move right by 22 px. Boxes 2 and 3 move only in
            // three-box mode, since they are hidden otherwise.
            if ((progressBarQuality.Visible == false) && (_ModeQualityBar))
            {
                _ModeQualityBar = false;
                pictureBoxFinger1.Location = new Point(pictureBoxFinger1.Location.X + 22, pictureBoxFinger1.Location.Y);
                if (Consolidation)
                {
                    pictureBoxFinger2.Location = new Point(pictureBoxFinger2.Location.X + 22, pictureBoxFinger2.Location.Y);
                    pictureBoxFinger3.Location = new Point(pictureBoxFinger3.Location.X + 22, pictureBoxFinger3.Location.Y);
                }
            }
            else
                if ((progressBarQuality.Visible == true) && (!_ModeQualityBar))
                {
                    _ModeQualityBar = true;
                    pictureBoxFinger1.Location = new Point(pictureBoxFinger1.Location.X - 22, pictureBoxFinger1.Location.Y);
                    if (Consolidation)
                    {
                        pictureBoxFinger2.Location = new Point(pictureBoxFinger2.Location.X - 22, pictureBoxFinger2.Location.Y);
                        pictureBoxFinger3.Location = new Point(pictureBoxFinger3.Location.X - 22, pictureBoxFinger3.Location.Y);
                    }
                }

            buttonStop.Text = Resources.ResourceMessages.BUTTON_STOP;
            labelQualityThreshold.Text = string.Format(Resources.ResourceMessages.QUALITY_THRESHOLD, trackBarQualityThreshold.Value);
            return;
        }

        #endregion

        #region ACQUISITION MANAGEMENT
        /// <summary>
        /// Compute maching score.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="fingerId"></param>
        /// <param name="ImageBuffer1"></param>
        /// <param name="ImageBuffer2"></param>
        /// <param name="ImageBuffer3"></param>
        /// <returns></returns>
        private short GetMatchingScore(int width, int height, byte fingerId, byte[] ImageBuffer1, byte[] ImageBuffer2, byte[] ImageBuffer3)
        {
            // Each capture is enrolled separately with its own Coder instance. The result is the
            // best of the three pairwise scores (1-2, 1-3, 2-3); for example, scores of 40, 55 and
            // 30 give 55. Convert.ToInt16 throws OverflowException for a score outside the short
            // range.
            short maxScore = 0;
            short score = 0;

            Coder coder = new Coder();
            ICoderResult templateFirst = coder.Enroll(ImageBuffer1, width, height, fingerId);
            ICoderResult templateSecond = coder.Enroll(ImageBuffer2, width, height, fingerId);
            ICoderResult templateThird = coder.Enroll(ImageBuffer3, width, height, fingerId);

            Authenticator authenticator = new Authenticator();

            maxScore = Convert.ToInt16(authenticator.Authenticate(templateFirst.Template, templateSecond.Template));
            score = Convert.ToInt16(authenticator.Authenticate(templateFirst.Template, templateThird.Template));
            if (score > maxScore)
                maxScore = score;
            score = Convert.ToInt16(authenticator.Authenticate(templateSecond.Template, templateThird.Template));
            if (score > maxScore)
                maxScore = score;
            return maxScore;
        }

        /// <summary>
        /// Start a consolidate acquisition.
        /// </summary>
        private void StartConsolidateAcquisition()
        {
            // The flag is true only during the blocking device call. That is the only time
            // FormClosing sends a cancel and _AcquisitionDevice_EnrolmentEvent moves the display.
            _AcquisitionIsRunning = true;
            IConsolidatedAcquisitionResult consolidatedAcquisitionResult = _AcquisitionDevice.AcquireConsolidated(_DeviceName);
            _AcquisitionIsRunning = false;

            // After a Stop during the call, STATUS_CANCELED stays in place and nothing else from
            // this attempt is stored.
            if (_AcquisitionComponentResult.Status == STATUS_CANCELED) return;

            _AcquisitionComponentResult.Status = consolidatedAcquisitionResult.Status;
            if (_AcquisitionComponentResult.Status == STATUS_SUCCESS)
            {
                // Width and Height are stored before encoding, so they are present even if
                // encoding fails.
                _AcquisitionComponentResult.Width = consolidatedAcquisitionResult.Width;
                _AcquisitionComponentResult.Height = consolidatedAcquisitionResult.Height;
                IConsolidationResult consolidationResult = CodeAcquisitionTemplate(consolidatedAcquisitionResult);

                if ((consolidationResult != null) && (consolidationResult.Success))
                {
                    _AcquisitionComponentResult.Template = consolidationResult.Template;
                    _AcquisitionComponentResult.Quality = consolidationResult.Quality;
                    _AcquisitionComponentResult.MatchingScore = GetMatchingScore(consolidatedAcquisitionResult.Width,
                       consolidatedAcquisitionResult.Height, 2, consolidatedAcquisitionResult.ImageBuffer1,
                       consolidatedAcquisitionResult.ImageBuffer2, consolidatedAcquisitionResult.ImageBuffer3);
                    // Index is 0-based and chooses which of the three captures is returned as
                    // ImageBuffer. Any other value gives a null buffer and STATUS_FAILED, while
                    // the template, quality and score already stored remain.
                    switch (consolidationResult.Index)
                    {
                        case 0: _AcquisitionComponentResult.ImageBuffer = consolidatedAcquisitionResult.ImageBuffer1; break;
                        case 1: _AcquisitionComponentResult.ImageBuffer = consolidatedAcquisitionResult.ImageBuffer2; break;
                        case 2: _AcquisitionComponentResult.ImageBuffer = consolidatedAcquisitionResult.ImageBuffer3; break;
                        default:
                            _AcquisitionComponentResult.ImageBuffer = null;
                            _AcquisitionComponentResult.Status = STATUS_FAILED;
                            break;
                    }
                }
                else
                    _AcquisitionComponentResult.Status = STATUS_ENROLMENT_FAILED;
            }
        }

        /// <summary>
        /// Start a non consolidate acquisition.
        /// </summary>
        private void StartNonConsolidateAcquisition()
        {
            _AcquisitionIsRunning = true;
            IAcquisitionResult acquisitionResult = _AcquisitionDevice.Acquire(_DeviceName);
            _AcquisitionIsRunning = false;

            if (_AcquisitionComponentResult.Status == STATUS_CANCELED) return;

            _AcquisitionComponentResult.Status = acquisitionResult.Status;
            if (_AcquisitionComponentResult.Status == STATUS_SUCCESS)
            {
                _AcquisitionComponentResult.ImageBuffer = acquisitionResult.ImageBuffer;
                _AcquisitionComponentResult.Width = acquisitionResult.Width;
                _AcquisitionComponentResult.Height = acquisitionResult.Height;
                ICoderResult codingResult = CodeAcquisitionTemplate(acquisitionResult);

                // A null template marks enrolment failure, and Quality is then not taken from the
                // coder.
                if ((codingResult.Template) != null)
                {
                    _AcquisitionComponentResult.Template = codingResult.Template;
                    _AcquisitionComponentResult.Quality = codingResult.Quality;
                }
                else
                    _AcquisitionComponentResult.Status = STATUS_ENROLMENT_FAILED;
            }
        }

        /// <summary>
        /// Start the acquisition.
        /// </summary>
        /// <returns>AcquisitionComponentResult containing the result of an acquisition.</returns>
        public AcquisitionComponentResult RunAcquisition()
        {
            // ShowDialog blocks until the form closes. The whole acquisition and retry loop runs
            // inside FormAcquisition_Shown, and the result returned is the one from the last
            // attempt.
            // Each run starts as a retry pass does, from capture index 0 with cleared boxes and a
            // fresh result, so an earlier run's state and the result it returned stay untouched.
            ResetAcquisition();
            ShowDialog();
            return _AcquisitionComponentResult;
        }

        /// <summary>
        /// Restart from the first capture, with cleared boxes and a fresh result.
        /// </summary>
        private void ResetAcquisition()
        {
            _ImageNumber = 0;
            // With live images the boxes hold this form's own frames, released once cleared;
            // status pictures stay with the fields that hold them.
            Image[] frames = { pictureBoxFinger1.Image, pictureBoxFinger2.Image, pictureBoxFinger3.Image };
            pictureBoxFinger1.Image = null;
            pictureBoxFinger2.Image = null;
            pictureBoxFinger3.Image = null;
            if (_LiveImage)
                foreach (Image frame in frames)
                    if (frame != null) frame.Dispose();
            _AcquisitionComponentResult = new AcquisitionComponentResult();
        }

        /// <summary>
        /// Pass the consolidation result into encoder.
        /// </summary>
        /// <param name="Result">Object containing the result of an acquisition.</param>
        private IConsolidationResult CodeAcquisitionTemplate(IConsolidatedAcquisitionResult Result)
        {
            // Both overloads pass finger id 2, the same value used for the matching score.
            return _Coder.EnrollConsolidated(Result.ImageBuffer1,
                Result.ImageBuffer2, Result.ImageBuffer3,
                Result.Width, Result.Height, 2);
        }

        /// <summary>
        /// Pass the acquisition result into coder.
        /// </summary>
        /// <param name="Result">Object containing the result of an acquisition.</param>
        private ICoderResult CodeAcquisitionTemplate(IAcquisitionResult Result)
        {
            return _Coder.Enroll(Result.ImageBuffer,
                Result.Width, Result.Height, 2);
        }

        /// <summary>
        /// Create a greyscale palette for an image
        /// </summary>
        /// <param name="buffer">Image buffer</param>
        /// <param name="width">Image buffer width</param>
        /// <param name="height">Image buffer height</param>
        private Bitmap CreateGreyscaleBitmap(byte[] buffer, int width, int height)
        {
            // buffer must hold width × height bytes, one per pixel, row after row. The rows of
            // Format8bppIndexed are padded to a multiple of 4 bytes, so each row is copied to the
            // start of its stride; for example, a width of 130 gives a 132-byte stride.
            Bitmap b = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
            System.Drawing.Imaging.BitmapData bd = b.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
            // copy image data, row by row
            for (int y = 0; y < height; y++)
                Marshal.Copy(buffer, y * width, bd.Scan0 + y * bd.Stride, width);

            //  unlock memory
            b.UnlockBits(bd);


            //  palette
            System.Drawing.Imaging.ColorPalette pal = b.Palette;
            // Entry i is set to grey (i, i, i), so pixel values show as brightness. Palette
            // returns a copy, so the edited palette takes effect only once assigned back.
            for (int i = 0; i <= 255; i++)
            {
                pal.Entries[i] = Color.FromArgb(i, i, i);
            }
            b.Palette = pal;

            return b;
        }
        #endregion

        #endregion

        #region PRIVATE ATTRIBUTES
        /// <summary>
        /// Status of a successful acquisition.
        /// </summary>
        private const int STATUS_SUCCESS = 0;

        /// <summary>
        /// Status of a failed acquisition.
        /// </summary>
        private const int STATUS_FAILED = -1;

        /// <summary>
        /// Status of an acquisition without hit.
        /// </summary>
        private const int STATUS_NO_HIT = -8;

        /// <summary>
        /// Status of a failed enrolment.
        /// </summary>
        private const int STATUS_ENROLMENT_FAILED = -17;

        /// <summary>
        /// Status of a cancelled acquisition.
        /// </summary>
        private const int STATUS_CANCELED = -26;

        /// <summary>
        /// Acquisition device.
        /// </summary>
        private AcquisitionDevice _AcquisitionDevice;

        /// <summary>
        /// Coder.
        /// </summary>
        private Coder _Coder;

        /// <summary>
        /// Number of images.
        /// </summary>
        private int _ImageNumber;

        /// <summary>
        /// Boolean.
        /// </summary>
        private bool _AcquisitionIsRunning;

        /// <summary>
        /// Result of an acquisition.
        /// </summary>
        private AcquisitionComponentResult _AcquisitionComponentResult;
        #endregion

    }
}
