// Stand-in for the fingerprint SDK, which can't be had here: its enums, exception, events and results.
using System;

namespace Obbemex.BelveTia
{
    public enum TemplateFormat
    {
        PK_V2,
        BIOMETRIC_TEMPLATE_FORMAT_MINUTIAE
    }

    public enum CoderAlgorithm
    {
        TEMPLATE_ALGO_OBBEMEX3
    }

    public enum AcquisitionMode
    {
        SINGLE_FINGER,
        verify
    }

    /// <summary>
    /// Error of the SDK, with its code.
    /// </summary>
    public class BelveTiaException : Exception
    {
        private int _ErrorCode;

        public BelveTiaException(int errorCode, string message)
            : base(message)
        {
            _ErrorCode = errorCode;
        }

        public int ErrorCode
        {
            get { return _ErrorCode; }
        }
    }

    public delegate void EnrolmentEventHandler(int captureIndex);

    public delegate void FingerEventHandler(int status);

    public delegate void ImageEventHandler(byte[] buffer, int width, int height, int resolution);

    public delegate void QualityEventHandler(byte quality);

    public interface IAcquisitionDeviceDescriptor
    {
        string ProductDescriptor { get; }
    }

    public interface IAcquisitionResult
    {
        int Status { get; }
        byte[] ImageBuffer { get; }
        int Width { get; }
        int Height { get; }
    }

    public interface IConsolidatedAcquisitionResult
    {
        int Status { get; }
        int Width { get; }
        int Height { get; }
        byte[] ImageBuffer1 { get; }
        byte[] ImageBuffer2 { get; }
        byte[] ImageBuffer3 { get; }
    }

    public interface ICoderResult
    {
        byte[] Template { get; }
        byte Quality { get; }
    }

    public interface IConsolidationResult
    {
        bool Success { get; }
        byte[] Template { get; }
        byte Quality { get; }
        int Index { get; }
    }
}
