/*
 * Pairs an acquisition result with the score from comparing its template to a reference template,
 * as filled in by VerifyAcquisition.
 */
using System;
using System.Runtime.InteropServices;

namespace Obbemex.BelveTia.AcquisitionComponent
{
    [ComVisible(true)]
    [Guid("1AE642D9-984D-4bdc-B78E-9F1C5B2E932E")]
    public class VerifyResult : IVerifyResult
    {
        /// <summary>
        /// Created eagerly so that the null-reference path in VerifyAcquisition can set Status on
        /// it directly.
        /// </summary>
        private AcquisitionComponentResult _AcquisitionResult = new AcquisitionComponentResult();
        /// <summary>
        /// Stays -1 whenever authentication is not run.
        /// </summary>
        private int _AuthenticateScore = -1;

        #region IVerifyResult Members

        public AcquisitionComponentResult AcquisitionResult
        {
            get
            {
                return _AcquisitionResult;
            }
            set
            {
                _AcquisitionResult = value;
            }
        }

        public int AuthenticateScore
        {
            get
            {
                return _AuthenticateScore;
            }
            set
            {
                _AuthenticateScore = value;
            }
        }
        #endregion
    }
}
