// Stand-in for the fingerprint SDK's matcher, which can't be had here. It compares the block
// orientations of two templates of the stand-in coder.
using System;

namespace Obbemex.BelveTia
{
    /// <summary>
    /// Scores two templates from 0 (unlike) to 100 (the same).
    /// </summary>
    public class Authenticator
    {
        private const int ERROR_BAD_TEMPLATE = -1300;
        private const int ERROR_TEMPLATE_MISMATCH = -1301;

        public int Authenticate(byte[] reference, byte[] candidate)
        {
            CheckTemplate(reference);
            CheckTemplate(candidate);
            // Format, algorithm and grid must agree.
            foreach (int i in new int[] { 2, 3, 6, 7 })
                if (reference[i] != candidate[i])
                    throw new BelveTiaException(ERROR_TEMPLATE_MISMATCH, "The templates differ in format, algorithm or grid.");

            double sum = 0;
            int count = 0;
            for (int i = Coder.HEADER_LENGTH; i < reference.Length; i++)
            {
                if ((reference[i] == Coder.NO_RIDGE) || (candidate[i] == Coder.NO_RIDGE)) continue;
                sum += Math.Cos(2.0 * (reference[i] - candidate[i]) * Math.PI / 180.0);
                count++;
            }
            int score = count == 0 ? 0 : (int)Math.Round(100.0 * sum / count);
            return Math.Max(score, 0);
        }

        private static void CheckTemplate(byte[] template)
        {
            if ((template == null) || (template.Length < Coder.HEADER_LENGTH)
                || (template[0] != Coder.MAGIC[0]) || (template[1] != Coder.MAGIC[1])
                || (template.Length != Coder.HEADER_LENGTH + template[6] * template[7]))
                throw new BelveTiaException(ERROR_BAD_TEMPLATE, "Not a template of the coder.");
        }
    }
}
