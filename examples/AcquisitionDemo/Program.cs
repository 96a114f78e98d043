/*
 * Runs the acquisition component from the command line. "enrol FILE" captures a finger, saves its
 * template to FILE and prints the status, quality, image size and matching score. "verify FILE"
 * checks a new capture against the template in FILE and prints the capture status and the
 * authentication score. The exit code is the component's status, or 2 for wrong arguments.
 */
using System;
using System.IO;
using Obbemex.BelveTia.AcquisitionComponent;

namespace AcquisitionDemo
{
    /// <summary>
    /// Does a COM client's part: enrols a finger into a template file, or verifies one against it.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The component shows a Windows Forms dialog, so the main thread runs in a single-threaded
        /// apartment.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            if ((args.Length != 2) || ((args[0] != "enrol") && (args[0] != "verify")))
            {
                Console.Error.WriteLine("usage: AcquisitionDemo enrol|verify FILE");
                return 2;
            }

            AcquisitionComponent component = new AcquisitionComponent();
            if (args[0] == "enrol")
            {
                AcquisitionComponentResult result = component.RunAcquisition();
                // When no template was produced, nothing is written, so an existing FILE keeps its
                // old contents.
                if (result.Template != null)
                    File.WriteAllBytes(args[1], result.Template);
                Console.WriteLine("Status: {0}", result.Status);
                Console.WriteLine("Quality: {0}", result.Quality);
                Console.WriteLine("Image: {0}x{1}", result.Width, result.Height);
                Console.WriteLine("MatchingScore: {0}", result.MatchingScore);
                return result.Status;
            }

            // FILE is expected to hold the bytes an earlier enrol wrote.
            VerifyResult verify = component.VerifyAcquisition(File.ReadAllBytes(args[1]));
            Console.WriteLine("Status: {0}", verify.AcquisitionResult.Status);
            Console.WriteLine("AuthenticateScore: {0}", verify.AuthenticateScore);
            return verify.AcquisitionResult.Status;
        }
    }
}
