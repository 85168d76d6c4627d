/*
 * Exercises XpsTextBlockAndBarcode on a minimal package built in a temporary folder, then reads
 * parts back with System.IO.Packaging to see what was stored. Labels go into /TextLabels.xml and a
 * barcode into /Barcode.xml. The cases cover a valid barcode, a barcode that is not XML and so
 * gets no part, a second call with empty labels that keeps the first labels, and the Arial default
 * for text blocks without a FontFamily.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Visualizer.Tests
{
    /// <summary>
    /// The stamp plug-in on an OPC package made here: labels and barcode go into their own parts.
    /// </summary>
    public class TextBlockAndBarcodeTests : IDisposable
    {
        private readonly TempFolder _folder = new TempFolder();

        private string NewDocument()
        {
            var path = _folder.File("document.xps");
            // FileMode.Create makes a new package, overwriting any earlier one at this path.
            using (var package = Package.Open(path, FileMode.Create))
            {
                // One fixed-page part with the XPS page content type gives the plug-in a package
                // with a page to work on.
                var page = package.CreatePart(new Uri("/Documents/1/Pages/1.fpage", UriKind.Relative), "application/vnd.ms-package.xps-fixedpage+xml");
                using (var writer = new StreamWriter(page.GetStream()))
                {
                    writer.Write("<FixedPage />");
                }
            }
            return path;
        }

        private static string ReadPart(string path, string partName)
        {
            using (var package = Package.Open(path, FileMode.Open, FileAccess.Read))
            {
                var partUri = new Uri(partName, UriKind.Relative);
                // Returns null for an absent part, so a test can assert that a part was never
                // written.
                if (!package.PartExists(partUri))
                    return null;
                using (var reader = new StreamReader(package.GetPart(partUri).GetStream()))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        [Fact]
        public void AddTextBlockAndBarcode_WritesTheBarcodeAndTheLabelsIntoTheirParts()
        {
            var document = NewDocument();
            var plugin = new XpsTextBlockAndBarcode();
            const string labels = "<TextLabels><TextBlock Text=\"Approved\" /></TextLabels>";

            // The plug-in's last error is passed as the assertion message, so a false result shows
            // its reason.
            Assert.True(plugin.AddTextBlockAndBarcode(document, labels, "<Barcode Type=\"QR\">12345</Barcode>"), plugin.GetLastError());

            Assert.Equal(labels, ReadPart(document, "/TextLabels.xml"));
            // The part is compared by element value, so the exact formatting it is stored in does
            // not matter.
            Assert.Equal("12345", XElement.Parse(ReadPart(document, "/Barcode.xml")).Value);
        }

        [Fact]
        public void AddTextBlockAndBarcode_SkipsABarcodeThatIsNotXmlAndKeepsTheLabelsWhenNoneAreGiven()
        {
            var document = NewDocument();
            var plugin = new XpsTextBlockAndBarcode();
            const string labels = "<TextLabels><TextBlock Text=\"First\" /></TextLabels>";

            Assert.True(plugin.AddTextBlockAndBarcode(document, labels, "12345"), plugin.GetLastError());
            // The second call passes empty labels and a barcode that is not XML; neither may
            // replace what the first call stored.
            Assert.True(plugin.AddTextBlockAndBarcode(document, string.Empty, "not xml"), plugin.GetLastError());

            Assert.Equal(labels, ReadPart(document, "/TextLabels.xml"));
            Assert.Null(ReadPart(document, "/Barcode.xml"));
        }

        [Fact]
        public void UpdateTextBlockAndBarcode_StoresTheLabelsWithArialWhereNoFontIsGiven()
        {
            var document = NewDocument();
            var plugin = new XpsTextBlockAndBarcode();

            Assert.True(plugin.UpdateTextBlockAndBarcode(document,
                "<TextLabels><TextBlock Text=\"a\" /><TextBlock Text=\"b\" FontFamily=\"Courier\" /></TextLabels>",
                "<Barcode>777</Barcode>"), plugin.GetLastError());

            // The string cast on Attribute yields null for a missing attribute, so a block left
            // without a font shows up as null instead of throwing.
            var fonts = XElement.Parse(ReadPart(document, "/TextLabels.xml")).Elements("TextBlock")
                .Select(textBlock => (string)textBlock.Attribute("FontFamily"));
            // The first block had no font and gained Arial; the second keeps its own Courier.
            Assert.Equal(new[] { "Arial", "Courier" }, fonts);
            Assert.Equal("777", XElement.Parse(ReadPart(document, "/Barcode.xml")).Value);
        }

        /// <summary>
        /// Deletes the package and its folder after each test.
        /// </summary>
        public void Dispose()
        {
            _folder.Dispose();
        }
    }
}
