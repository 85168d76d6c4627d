/*
 * Reads the barcode and text-label parts from the package file. Each getter opens the package
 * read-only, looks up its part, and returns the part's whole text. A missing part gives an empty
 * string, so Load still returns when a file has no such parts.
 */
using System.IO;
using System.IO.Packaging;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.XpsRender.Tools;

namespace Welletec.Pilot.LoodsmanViewer.BarcodeLabels
{
    internal class LoodsmanBarcodeLabelsImporter : AbstractLoodsmanBarcodeLabelsImporter
    {
        private readonly string _fileName;

        public LoodsmanBarcodeLabelsImporter(string fileName)
        {
            _fileName = fileName;
        }

        #region Overrides of AbstractLoodsmanBarcodeLabelsImporter

        protected override string GetBarcode()
        {
            // The package is opened again on each call and disposed after the read, so one Load
            // opens the file twice.
            using (var package = Package.Open(_fileName, FileMode.Open, FileAccess.Read))
            {
                var stream = XpsTools.GetStreamInPackage(package, 
                    "urn:uuid:710D8FDD-942A-422F-8C5F-BC5D614AE45B", "/Barcode.xml", 
                    "application/x-welletec.barcode+xml", false);

                if (stream == null) return string.Empty;

                // Disposing the reader also closes the part stream before the package is closed.
                using (var streamReader = new StreamReader(stream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }


        protected override string GetTextBlocks()
        {
            using (var package = Package.Open(_fileName, FileMode.Open, FileAccess.Read))
            {
                var stream = XpsTools.GetStreamInPackage(package, 
                    "urn:uuid:C955F1AE-C128-444C-BC17-460757C302C9", "/TextLabels.xml", 
                    "application/x-welletec.textlabels+xml", false);

                if (stream == null) return string.Empty;

                using (var streamReader = new StreamReader(stream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        #endregion
    }
}
