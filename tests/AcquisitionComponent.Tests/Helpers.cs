using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The sensor folder is one environment variable, and the dialogs share the display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obbemex.BelveTia.AcquisitionComponent.Tests
{
    /// <summary>
    /// A temporary sensor folder that BELVETIA_SENSOR_DIR points at, and the frames put into it.
    /// </summary>
    internal sealed class Sensor : IDisposable
    {
        public const int SIZE = 128;
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public Sensor()
        {
            Directory.CreateDirectory(_Folder);
            Environment.SetEnvironmentVariable("BELVETIA_SENSOR_DIR", _Folder);
        }

        /// <summary>
        /// Writes NAME.png: stripes at ANGLE degrees over its top ROWS rows, white below; returns its grey pixels.
        /// </summary>
        public byte[] Add(string name, double angle, int rows = SIZE, double shift = 0)
        {
            byte[] grey = new byte[SIZE * SIZE];
            double a = angle * Math.PI / 180;
            using (Bitmap bitmap = new Bitmap(SIZE, SIZE))
            {
                for (int y = 0; y < SIZE; y++)
                    for (int x = 0; x < SIZE; x++)
                    {
                        int v = (y < rows) ? (int)(128 + 100 * Math.Sin(2 * Math.PI * (x * Math.Cos(a) + y * Math.Sin(a) + shift) / 8)) : 255;
                        grey[y * SIZE + x] = (byte)v;
                        bitmap.SetPixel(x, y, Color.FromArgb(v, v, v));
                    }
                bitmap.Save(Path.Combine(_Folder, name + ".png"), ImageFormat.Png);
            }
            return grey;
        }

        /// <summary>
        /// Writes a plain picture, SIZE pixels square, and returns its path.
        /// </summary>
        public string Picture(string name, int size)
        {
            string path = Path.Combine(_Folder, name + ".gif");
            using (Bitmap bitmap = new Bitmap(size, size))
                bitmap.Save(path, ImageFormat.Gif);
            return path;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BELVETIA_SENSOR_DIR", null);
            Directory.Delete(_Folder, true);
        }
    }

    /// <summary>
    /// Looks inside the component's dialog, and acts on it from timers on the dialog's own thread.
    /// </summary>
    internal static class Dialog
    {
        public static FormAcquisition Of(AcquisitionComponent component)
        {
            return Field<FormAcquisition>(component, "_Form");
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// Runs ACTION once, MILLISECONDS after now, while the dialog waits.
        /// </summary>
        public static void After(int milliseconds, Action action)
        {
            Timer timer = new Timer();
            timer.Interval = milliseconds;
            timer.Tick += (s, e) => { timer.Dispose(); action(); };
            timer.Start();
        }
    }

    /// <summary>
    /// Answers each retry prompt in turn, the last answer from then on; Shown gets "caption|text" of each.
    /// </summary>
    internal sealed class Prompts : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        /// <summary>
        /// Runs as each prompt is found, before it is answered.
        /// </summary>
        public Action OnPrompt;
        private readonly Timer _Timer = new Timer();

        public Prompts(params DialogResult[] answers)
        {
            _Timer.Interval = 100;
            _Timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && (f.GetType().Name == "MessageBoxForm"));
                if (box == null) return;
                Shown.Add(box.Text + "|" + Dialog.Field<string>(box, "msgbox_text"));
                if (OnPrompt != null) OnPrompt();
                box.DialogResult = answers[Math.Min(Shown.Count, answers.Length) - 1];
            };
            _Timer.Start();
        }

        public void Dispose()
        {
            _Timer.Dispose();
        }
    }
}
