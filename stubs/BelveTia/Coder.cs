// Stand-in for the fingerprint SDK's coder, which can't be had here. It codes the ridge orientation
// of each 16 x 16-pixel block of the image it is given.
using System;

namespace Obbemex.BelveTia
{
    /// <summary>
    /// Codes a grey image (one byte a pixel, row after row) into a template.
    /// Template: magic "BT", format, algorithm, juvenile flag, finger id, blocks across, blocks down,
    /// then one byte a block, its orientation in degrees (0-179) or NO_RIDGE.
    /// </summary>
    public class Coder
    {
        #region Constants
        internal const int BLOCK_SIZE = 16;
        internal const int HEADER_LENGTH = 8;
        internal const byte NO_RIDGE = 255;
        internal static readonly byte[] MAGIC = { (byte)'B', (byte)'T' };
        /// <summary>
        /// Mean squared gradient a pixel above which a block holds ridges.
        /// </summary>
        private const double RIDGE_ENERGY = 100.0;
        #endregion

        public bool JuvenileMode { get; set; }

        public TemplateFormat TemplateFormat { get; set; }

        public CoderAlgorithm CoderAlgorithm { get; set; }

        public ICoderResult Enroll(byte[] image, int width, int height, byte fingerId)
        {
            int across = width / BLOCK_SIZE;
            int down = height / BLOCK_SIZE;
            byte[] blocks = new byte[across * down];
            int ridgeBlocks = 0;
            for (int by = 0; by < down; by++)
                for (int bx = 0; bx < across; bx++)
                {
                    double sumGxy = 0, sumGxxMinusGyy = 0, energy = 0;
                    for (int y = by * BLOCK_SIZE; y < (by + 1) * BLOCK_SIZE; y++)
                        for (int x = bx * BLOCK_SIZE; x < (bx + 1) * BLOCK_SIZE; x++)
                        {
                            // Central differences, held at the image's border.
                            double gx = image[y * width + Math.Min(x + 1, width - 1)] - image[y * width + Math.Max(x - 1, 0)];
                            double gy = image[Math.Min(y + 1, height - 1) * width + x] - image[Math.Max(y - 1, 0) * width + x];
                            sumGxy += 2 * gx * gy;
                            sumGxxMinusGyy += gx * gx - gy * gy;
                            energy += gx * gx + gy * gy;
                        }
                    if (energy / (BLOCK_SIZE * BLOCK_SIZE) > RIDGE_ENERGY)
                    {
                        double degrees = 0.5 * Math.Atan2(sumGxy, sumGxxMinusGyy) * 180.0 / Math.PI;
                        blocks[by * across + bx] = (byte)(((int)Math.Round(degrees) + 180) % 180);
                        ridgeBlocks++;
                    }
                    else
                        blocks[by * across + bx] = NO_RIDGE;
                }

            CoderResult result = new CoderResult();
            result.Quality = (byte)(blocks.Length == 0 ? 0 : ridgeBlocks * 100 / blocks.Length);
            if (ridgeBlocks > 0)
            {
                result.Template = new byte[HEADER_LENGTH + blocks.Length];
                result.Template[0] = MAGIC[0];
                result.Template[1] = MAGIC[1];
                result.Template[2] = (byte)TemplateFormat;
                result.Template[3] = (byte)CoderAlgorithm;
                result.Template[4] = (byte)(JuvenileMode ? 1 : 0);
                result.Template[5] = fingerId;
                result.Template[6] = (byte)across;
                result.Template[7] = (byte)down;
                blocks.CopyTo(result.Template, HEADER_LENGTH);
            }
            return result;
        }

        /// <summary>
        /// Enrols three captures and keeps the one of best quality (the first of equals).
        /// </summary>
        public IConsolidationResult EnrollConsolidated(byte[] image1, byte[] image2, byte[] image3, int width, int height, byte fingerId)
        {
            ICoderResult[] captures = { Enroll(image1, width, height, fingerId), Enroll(image2, width, height, fingerId), Enroll(image3, width, height, fingerId) };
            ConsolidationResult result = new ConsolidationResult();
            int best = 0;
            for (int i = 0; i < captures.Length; i++)
            {
                if (captures[i].Template == null) return result;
                if (captures[i].Quality > captures[best].Quality) best = i;
            }
            result.Success = true;
            result.Index = best;
            result.Template = captures[best].Template;
            result.Quality = captures[best].Quality;
            return result;
        }

        #region Results
        private class CoderResult : ICoderResult
        {
            public byte[] Template { get; set; }
            public byte Quality { get; set; }
        }

        private class ConsolidationResult : IConsolidationResult
        {
            public bool Success { get; set; }
            public byte[] Template { get; set; }
            public byte Quality { get; set; }
            public int Index { get; set; }
        }
        #endregion
    }
}
