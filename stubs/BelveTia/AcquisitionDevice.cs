// Stand-in for the fingerprint SDK's sensor, which can't be had here. The sensor is a folder, named
// by the environment variable BELVETIA_SENSOR_DIR, whose .png and .bmp files are finger placements.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Obbemex.BelveTia
{
    /// <summary>
    /// Fingerprint sensor. Each frame file is taken once per device, in file-name order.
    /// </summary>
    public class AcquisitionDevice
    {
        #region Constants
        private const int STATUS_SUCCESS = 0;
        private const int STATUS_TIMEOUT = -10;
        private const int STATUS_CANCELED = -26;
        private const int ERROR_NO_DEVICE = -3;
        private const int RESOLUTION = 500;
        private const string DEFAULT_DEVICE_NAME = "FOLDER_SENSOR";
        #endregion

        private HashSet<string> _TakenFrames = new HashSet<string>();
        private bool _Canceled;
        private int _TimeOut = 10000;

        public event EnrolmentEventHandler EnrolmentEvent;
        public event FingerEventHandler FingerEvent;
        public event ImageEventHandler ImageEvent;
        public event QualityEventHandler QualityEvent;

        /// <summary>
        /// Wait for a frame, in milliseconds; 0 means no wait.
        /// </summary>
        public int TimeOut
        {
            get { return _TimeOut; }
            set { _TimeOut = value; }
        }

        public AcquisitionMode AcquisitionMode { get; set; }

        public IntPtr Display { get; set; }

        public IAcquisitionDeviceDescriptor GetDescriptor(string deviceName)
        {
            return new Descriptor("Product Name:\t\t" + (string.IsNullOrEmpty(deviceName) ? DEFAULT_DEVICE_NAME : deviceName));
        }

        public IAcquisitionResult Acquire(string deviceName)
        {
            string folder = SensorFolder();
            _Canceled = false;
            return Capture(folder);
        }

        public IConsolidatedAcquisitionResult AcquireConsolidated(string deviceName)
        {
            string folder = SensorFolder();
            _Canceled = false;
            ConsolidatedAcquisitionResult result = new ConsolidatedAcquisitionResult();
            AcquisitionResult[] captures = new AcquisitionResult[3];
            for (int i = 0; i < 3; i++)
            {
                if (EnrolmentEvent != null) EnrolmentEvent(i + 1);
                captures[i] = Capture(folder);
                result.Status = captures[i].Status;
                if (result.Status != STATUS_SUCCESS) return result;
            }
            result.Width = captures[0].Width;
            result.Height = captures[0].Height;
            result.ImageBuffer1 = captures[0].ImageBuffer;
            result.ImageBuffer2 = captures[1].ImageBuffer;
            result.ImageBuffer3 = captures[2].ImageBuffer;
            return result;
        }

        public void CancelAcquisition()
        {
            _Canceled = true;
        }

        #region Private methods
        private static string SensorFolder()
        {
            string folder = Environment.GetEnvironmentVariable("BELVETIA_SENSOR_DIR");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                throw new BelveTiaException(ERROR_NO_DEVICE, "No sensor: BELVETIA_SENSOR_DIR names no folder.");
            return folder;
        }

        /// <summary>
        /// One capture: waits, keeping the caller's window alive, for a frame, a cancel or the timeout.
        /// </summary>
        private AcquisitionResult Capture(string folder)
        {
            AcquisitionResult result = new AcquisitionResult();
            if (FingerEvent != null) FingerEvent(0);
            DateTime end = DateTime.Now.AddMilliseconds(_TimeOut);
            string file;
            while ((file = NextFrame(folder)) == null)
            {
                if (DateTime.Now >= end)
                {
                    result.Status = STATUS_TIMEOUT;
                    return result;
                }
                Application.DoEvents();
                Thread.Sleep(10);
                if (_Canceled)
                {
                    result.Status = STATUS_CANCELED;
                    return result;
                }
            }

            using (Bitmap bitmap = new Bitmap(file))
            {
                result.Width = bitmap.Width;
                result.Height = bitmap.Height;
                result.ImageBuffer = new byte[bitmap.Width * bitmap.Height];
                for (int y = 0; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        Color pixel = bitmap.GetPixel(x, y);
                        result.ImageBuffer[y * bitmap.Width + x] = (byte)((pixel.R * 299 + pixel.G * 587 + pixel.B * 114) / 1000);
                    }
            }
            if (FingerEvent != null) FingerEvent(8);
            if (QualityEvent != null) QualityEvent(new Coder().Enroll(result.ImageBuffer, result.Width, result.Height, 0).Quality);
            if (ImageEvent != null) ImageEvent(result.ImageBuffer, result.Width, result.Height, RESOLUTION);
            return result;
        }

        private string NextFrame(string folder)
        {
            string file = Directory.GetFiles(folder)
                .Where(f => f.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => !_TakenFrames.Contains(f));
            if (file != null) _TakenFrames.Add(file);
            return file;
        }
        #endregion

        #region Results
        private class Descriptor : IAcquisitionDeviceDescriptor
        {
            public Descriptor(string productDescriptor)
            {
                ProductDescriptor = productDescriptor;
            }

            public string ProductDescriptor { get; private set; }
        }

        private class AcquisitionResult : IAcquisitionResult
        {
            public int Status { get; set; }
            public byte[] ImageBuffer { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        private class ConsolidatedAcquisitionResult : IConsolidatedAcquisitionResult
        {
            public int Status { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
            public byte[] ImageBuffer1 { get; set; }
            public byte[] ImageBuffer2 { get; set; }
            public byte[] ImageBuffer3 { get; set; }
        }
        #endregion
    }
}
