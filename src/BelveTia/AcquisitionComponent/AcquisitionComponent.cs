/*
 * Exposes acquisition settings and operations through COM by forwarding nearly every property to
 * the one FormAcquisition that the constructor creates. That form lives as long as this object.
 * The setters for the quality threshold, timeout and title filter their input before passing it
 * on. The other properties pass values straight through, and the live-image and image-path
 * properties are write-only. RunAcquisition returns the form's result as is. VerifyAcquisition
 * first switches the form to verify mode without consolidation, runs it, and scores the captured
 * template against a reference template the caller supplies. It writes those two settings to the
 * shared form and never restores them, so later RunAcquisition calls keep them until the caller
 * sets them again.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Globalization;
namespace Obbemex.BelveTia.AcquisitionComponent
{
    [Guid("55910E8A-6093-4503-BBA7-0997107D56EB")]
    [ComVisible(true)]
    public class AcquisitionComponent : IAcquisitionComponent
    {
        /// <summary>
        /// The single form that holds all settings and performs acquisition. The constructor
        /// creates it, and every property accessor relies on it being non-null.
        /// </summary>
        FormAcquisition _Form;


        #region IAcquisitionComponent Members

        public int QualityThreshold
        {
            get
            {
                return _Form.QualityThreshold;
            }
            set
            {
                // Clamps to the range 1 to 100. For example, 0 becomes 1, 150 becomes 100 and 42
                // passes unchanged.
                if (value < 1)
                    _Form.QualityThreshold = 1;
                else if (value > 100)
                    _Form.QualityThreshold = 100;
                else
                    _Form.QualityThreshold = value;
            }
        }

        public bool ShowQualityThreshold
        {
            get
            {
                return _Form.ShowQualityThreshold;
            }
            set
            {
                _Form.ShowQualityThreshold = value;
            }
        }

        public bool ShowQualityBar
        {
            get
            {
                return _Form.ShowQualityBar;
            }
            set
            {
                _Form.ShowQualityBar = value;
            }
        }


        public int TimeOut
        {
            get
            {
                return _Form.TimeOut;
            }
            set
            {
                // Negative values are raised to 0, so -5 becomes 0. There is no upper bound.
                if (value < 0)
                    _Form.TimeOut = 0;
                else
                    _Form.TimeOut = value;
            }
        }

        public string Title
        {
            get
            {
                return _Form.Text;
            }
            set
            {
                // A null title is ignored and the form keeps its current caption. An empty string
                // is still applied.
                if (value != null)
                    _Form.Text = value;
            }
        }


        public bool Juvenile
        {
            get
            {
                return _Form.Juvenile;
            }
            set
            {
                _Form.Juvenile = value;
            }
        }

        public bool RetryAcquisition
        {
            get
            {
                return _Form.RetryAcquisition;
            }
            set
            {
                _Form.RetryAcquisition = value;
            }
        }

        public TemplateFormat TemplateFormat
        {
            get
            {
                return _Form.TemplateFormat;
            }
            set
            {
                _Form.TemplateFormat = value;
            }
        }

        public AcquisitionMode AcquisitionMode
        {
            get
            {
                return _Form.AcquisitionMode;
            }
            set
            {
                _Form.AcquisitionMode = value;
            }
        }

        public CoderAlgorithm CoderAlgorithm
        {
            get
            {
                return _Form.CoderAlgorithm;
            }
            set
            {
                _Form.CoderAlgorithm = value;
            }
        }

        public string LogoPath
        {
            get
            {
                return _Form.LogoPath;
            }
            set
            {
                _Form.LogoPath = value;
            }
        }

        public bool Consolidation
        {
            get
            {
                return _Form.Consolidation;
            }
            set
            {
                _Form.Consolidation = value;
            }
        }
        public string DeviceName
        {
            get
            {
                return _Form.DeviceName;
            }
            set
            {
                _Form.DeviceName = value;
            }
        }


        /// <summary>
        /// Write-only, like the ImagePath_ properties below. Values go to the form and cannot be
        /// read back through this class.
        /// </summary>
        public bool LiveImage
        {
            set
            {
                _Form.LiveImage = value;
            }
        }

        public string ImagePath_NO_FINGER
        {
            set
            {
                _Form.ImagePath_NO_FINGER = value;
            }
        }
        public string ImagePath_MOVE_FINGER_UP
        {
            set
            {
                _Form.ImagePath_MOVE_FINGER_UP = value;
            }
        }
        public string ImagePath_MOVE_FINGER_DOWN
        {
            set
            {
                _Form.ImagePath_MOVE_FINGER_DOWN = value;
            }
        }
        public string ImagePath_MOVE_FINGER_LEFT
        {
            set
            {
                _Form.ImagePath_MOVE_FINGER_LEFT = value;
            }
        }
        public string ImagePath_MOVE_FINGER_RIGHT
        {
            set
            {
                _Form.ImagePath_MOVE_FINGER_RIGHT = value;
            }
        }

        public string ImagePath_PRESS_FINGER_HARDER
        {
            set
            {
                _Form.ImagePath_PRESS_FINGER_HARDER = value;
            }
        }
        public string ImagePath_LATENT
        {
            set
            {
                _Form.ImagePath_LATENT = value;
            }
        }
        public string ImagePath_REMOVE_FINGER
        {
            set
            {
                _Form.ImagePath_REMOVE_FINGER = value;
            }
        }
        public string ImagePath_FINGER_OK
        {
            set
            {
                _Form.ImagePath_FINGER_OK = value;
            }
        }
        #endregion

        public AcquisitionComponent()
        {
            _Form = new FormAcquisition();
        }
        
        /// <summary>
        /// Sets the UI culture of the calling thread only. A null or unrecognised culture name
        /// makes the CultureInfo constructor throw, so 0 is the only value this method ever
        /// returns.
        /// </summary>
        public int SetCulture(string culture)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            return 0;
        }


        /// <summary>
        /// Uses whatever settings are on the form at the time of the call. That includes the verify
        /// mode and disabled consolidation left behind by an earlier VerifyAcquisition call.
        /// </summary>
        public AcquisitionComponentResult RunAcquisition()
        {
            return _Form.RunAcquisition();
        }
        /// <summary>
        /// A fresh VerifyResult starts with a non-null AcquisitionResult whose Status is 0 and an
        /// AuthenticateScore of -1. The score stays -1 unless the acquisition succeeds.
        /// </summary>
        public VerifyResult VerifyAcquisition(byte[] Reference_Template)
        {
            VerifyResult func_rslt = new VerifyResult();
            try
            {
                // Checked before the form is touched, so a null reference returns status -5 and no
                // acquisition runs.
                if (Reference_Template == null)
                {
                    func_rslt.AcquisitionResult.Status = -5;
                    return func_rslt;
                }

                _Form.AcquisitionMode = AcquisitionMode.verify;
                _Form.Consolidation = false;
                // Replaces the default result object with the one the form returns. From here on,
                // Status and Template come from the acquisition.
                func_rslt.AcquisitionResult = _Form.RunAcquisition();

                // Only status 0 counts as success. Any other status leaves AuthenticateScore at -1
                // and returns the acquisition result as is.
                if (func_rslt.AcquisitionResult.Status == 0)
                {
                    Authenticator oAuthenticator = new Authenticator();
                    // Passes the reference template first and the captured template second, and
                    // stores the returned score unchanged.
                    func_rslt.AuthenticateScore = oAuthenticator.Authenticate(Reference_Template, func_rslt.AcquisitionResult.Template);
                }
            }
            catch (Exception e)
            {
                // Exceptions are shown in a dialog instead of being rethrown. The result then
                // carries a failure status, the BelveTiaException's code or -1, never success.
                BelveTiaException sdkException = e as BelveTiaException;
                func_rslt.AcquisitionResult.Status = (sdkException != null) ? sdkException.ErrorCode : -1;
                MessageBox.Show(e.ToString());
            }
            return func_rslt;
        }



    }
}
