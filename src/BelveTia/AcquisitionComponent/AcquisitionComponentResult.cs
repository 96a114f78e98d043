/*
 * Holds the outcome of one acquisition: a status code, the captured image bytes with their width
 * and height, the extracted template, a quality byte and a matching score. VerifyAcquisition
 * treats Status 0 as success, and 0 is also the default. Width and Height start at -1 until they
 * are set.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace Obbemex.BelveTia.AcquisitionComponent
{
    [Guid("E82AFFFC-C840-4da4-AAB7-130569B2EC91")]
    [ComVisible(true)]
    public class AcquisitionComponentResult : IAcquisitionComponentResult
    {
        private int _Status = 0;
        /// <summary>
        /// Both byte arrays start null and are stored and returned by reference, so callers share
        /// the same array instances.
        /// </summary>
        private byte[] _ImageBuffer;
        private byte[] _Template;
        private byte _Quality = 0;
        private short _MatchingScore = 0;

        public short MatchingScore
        {
            get { return _MatchingScore; }
            set { _MatchingScore = value; }
        }
        #region IAcquisitionComponentResult Members
        public int Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        public byte[] ImageBuffer
        {
            get
            {
                return _ImageBuffer;
            }
            set
            {
                _ImageBuffer = value;
            }
        }

        public int Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
            }
        }

        public int Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
            }
        }
        public byte[] Template
        {
            get
            {
                return _Template;
            }
            set
            {
                _Template = value;
            }
        }

        public byte Quality
        {
            get
            {
                return _Quality;
            }
            set
            {
                _Quality = value;
            }
        }
        /// <summary>
        /// These fields are declared after the properties that use them. Field initialisers still
        /// run before any accessor, so an unset dimension reads -1.
        /// </summary>
        private int _Width = -1;
        private int _Height = -1;
        #endregion
    }
}
