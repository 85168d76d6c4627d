/*
 * Plays the host for the viewer plug-ins: Main places the two visual plug-ins in the tabs of one
 * WPF window, initialises the full viewer with a Host and loads the first file into both viewers,
 * then runs the non-visual plug-ins before starting the message loop. RunNonVisualPlugins works on
 * a temporary copy of the first file for stamping, signing and annotation counting. It writes
 * raster output beside the original, and it builds a new XPS from a generated PNG. Report prints
 * each call's bool result, and on false it adds the plug-in's last error. The Clear calls run only
 * once the window has closed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Visualizer;

namespace Example
{
    /// <summary>
    /// Does the host's part: creates each plug-in as the plug-in framework would and sets it going
    /// on the XPS files given on the command line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF windows and Application must be created on a single-threaded apartment thread, so
        /// Main needs this attribute.
        /// </summary>
        [STAThread]
        public static void Main(string[] files)
        {
            // With no arguments, files[0] throws before any window is created.
            var first = Path.GetFullPath(files[0]);
            var window = new Window { Title = "XPS viewer plug-ins", Width = 1000, Height = 800 };
            var user = new User();
            // Paths are made absolute so the host's file list and first name the same files.
            // EnsureHandle creates the window's Win32 handle before it is shown, so
            // GetWindowHandle has a real handle to return.
            var host = new Host(Array.ConvertAll(files, Path.GetFullPath), user, new WindowInteropHelper(window).EnsureHandle());

            // The object set as PluginInstance is the same one placed in a tab, so each wrapper
            // drives the control the window shows.
            var viewer = new ExternalViewerWrapper { PluginInstance = new Plugin() };
            var simplified = new SimplifiedViewerWrapper { PluginInstance = new SimplifiedVisualier() };
            window.Content = new TabControl
            {
                Items =
                {
                    new TabItem { Header = "Viewer", Content = viewer.PluginInstance },
                    new TabItem { Header = "Simplified viewer", Content = simplified.PluginInstance }
                }
            };

            // Arguments are evaluated left to right, so GetLastError runs after the call and
            // reports that call's error. Initialize comes before LoadFile.
            Report("Viewer Initialize", viewer.Initialize(host, user), viewer.GetLastError());
            Report("Viewer LoadFile", viewer.LoadFile(first, false), viewer.GetLastError());
            // count is used whatever GetSignatureCount returned; a count of 0 skips the loop.
            int count;
            Report("Viewer GetSignatureCount", viewer.GetSignatureCount(out count), viewer.GetLastError());
            for (var i = 0; i < count; i++)
            {
                ISignature signature;
                // A slot whose GetSignature returns false is skipped without output.
                if (viewer.GetSignature(i, out signature))
                    Console.WriteLine("Signature {0}: {1}, {2}, signed: {3}", i, signature.Fio, signature.Role, signature.IsSigned);
            }
            Report("Simplified viewer LoadFile", simplified.LoadFile(first), simplified.GetLastError());

            // This runs before Application.Run, so its console output appears before the window is
            // shown.
            RunNonVisualPlugins(first, user);

            // Both plug-ins are cleared only after the window has closed.
            window.Closed += (sender, args) =>
            {
                Report("Viewer Clear", viewer.Clear(), viewer.GetLastError());
                Report("Simplified viewer Clear", simplified.Clear(), simplified.GetLastError());
            };
            // Run blocks until the window closes, so Main returns only after the Closed handler
            // has run.
            new Application().Run(window);
        }

        private static void RunNonVisualPlugins(string first, IUserExternal user)
        {
            // For C:\docs\a.xps, the copy is %TEMP%\example-a.xps. Overwrite is true, so a second
            // run replaces the earlier copy and the original is left untouched by stamping and
            // signing.
            var copy = Path.Combine(Path.GetTempPath(), "example-" + Path.GetFileName(first));
            File.Copy(first, copy, true);

            var stamp = new XpsTextBlockAndBarcode();
            // The text labels and the barcode are both passed as XML strings.
            Report("AddTextBlockAndBarcode", stamp.AddTextBlockAndBarcode(copy,
                "<TextLabels><TextBlock Text=\"Example\" /></TextLabels>", "<Barcode>12345</Barcode>"), stamp.GetLastError());

            var signatures = new XpsSignatures();
            signatures.Open(copy, false);
            string login, fio, role;
            // The getters' bool results are ignored; User always returns true.
            user.GetLogin(out login);
            user.GetFio(out fio);
            user.GetRole(out role);
            // The definition is for the current user, with a date of today at midnight plus seven
            // days.
            signatures.AddDefinition(login, fio, role, DateTime.Today.AddDays(7));
            signatures.SignAs(login);
            Console.WriteLine("Signatures in the copy: " + signatures.GetSignatureCount());
            signatures.Close();

            var annotations = new XpsAnnotations();
            annotations.Open(copy);
            Console.WriteLine("Annotations in the copy: " + annotations.GetAnnotationsCount());
            annotations.Close();

            var raster = new XpsRasterProcessor();
            // For a.xps, the outputs are a.thumbnail.png and a.png, in the original file's folder
            // rather than in the temporary folder.
            var thumbnail = Path.ChangeExtension(first, ".thumbnail.png");
            Report("Resterize", raster.Resterize(first, Path.ChangeExtension(first, ".png"), 96, true), raster.GetLastError());
            Report("ExtractThumbnail", raster.ExtractThumbnail(first, thumbnail, 200, 200), raster.GetLastError());
            string format;
            // format is printed even when the call returns false.
            Report("GetFirstPageFormat", raster.GetFirstPageFormat(first, out format), raster.GetLastError());
            Console.WriteLine("First page format: " + format);

            // For the copy example-a.xps, the image is example-a.page.png in the temporary folder.
            var image = Path.ChangeExtension(copy, ".page.png");
            var encoder = new PngBitmapEncoder();
            // A 2×2 Gray8 image has 1 byte per pixel, so the stride is 2 × 1 = 2 bytes and the
            // buffer is 2 × 2 = 4 bytes; zeroed bytes make every pixel black.
            encoder.Frames.Add(BitmapFrame.Create(BitmapSource.Create(2, 2, 96, 96, PixelFormats.Gray8, null, new byte[4], 2)));
            // Disposing the stream closes the PNG file before AddPage reads it.
            using (var stream = File.Create(image))
                encoder.Save(stream);
            var constructed = Path.ChangeExtension(copy, ".constructed.xps");
            var constructor = new XpsConstructor();
            // Create, AddPage and Close must run in this order, and Close comes before
            // GetFirstPageFormat reads the built file.
            constructor.Create(constructed);
            constructor.AddPage(image);
            constructor.Close();
            Report("GetFirstPageFormat of the built document", raster.GetFirstPageFormat(constructed, out format), raster.GetLastError());
            Console.WriteLine("First page format: " + format);
        }

        private static void Report(string call, bool result, string lastError)
        {
            // Prints, for example, "Resterize: true" on success or "Resterize: false, " followed
            // by the error text.
            Console.WriteLine(result ? call + ": true" : call + ": false, " + lastError);
        }
    }
}
