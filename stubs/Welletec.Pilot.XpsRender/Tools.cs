// Plain stand-in for the maker's XPS tools (Welletec.Pilot.XpsRender.Tools), not that library.
// The XML, package-part and stream helpers do their plain work; thumbnails, rasterising and
// building documents are not rebuilt and do nothing.
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using System.Xml.Linq;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.RenderToImage;

namespace Welletec.Pilot.XpsRender.Tools
{
    public static class XpsTools
    {
        /// <summary>
        /// The parsed element, or null when the text is not XML.
        /// </summary>
        public static XElement TryParseXml(string xml)
        {
            try
            {
                return XElement.Parse(xml);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the named part; with create set the part is made with the content type when it is
        /// missing, and its old content is dropped. A missing part gives null otherwise.
        /// </summary>
        public static Stream GetStreamInPackage(Package package, string id, string partName, string contentType, bool create)
        {
            var partUri = PackUriHelper.CreatePartUri(new Uri(partName, UriKind.Relative));
            if (package.PartExists(partUri))
            {
                var part = package.GetPart(partUri);
                return create ? part.GetStream(FileMode.Create, FileAccess.ReadWrite) : part.GetStream(FileMode.Open, FileAccess.Read);
            }
            return create ? package.CreatePart(partUri, contentType).GetStream(FileMode.Create, FileAccess.ReadWrite) : null;
        }

        /// <summary>
        /// No offsets are read: both are zero.
        /// </summary>
        public static Tuple<string, string> GetOffsetsOfBarcode(string barcode)
        {
            return Tuple.Create("0", "0");
        }

        public static string SetOffsetsToBarcode(string barcode, double offsetX, double offsetY)
        {
            return barcode;
        }

        public static string SetTextLabelsOffsets(string savedTextLabels, string textLabels)
        {
            return textLabels;
        }
    }

    public static class IoUtils
    {
        /// <summary>
        /// Copies the whole source, from its start, to the destination's current position.
        /// </summary>
        public static void CopyStream(Stream source, Stream destination)
        {
            if (source.CanSeek)
                source.Position = 0;
            source.CopyTo(destination);
        }

        public static MemoryStream CreateMemoryStream(Stream source)
        {
            var memoryStream = new MemoryStream();
            CopyStream(source, memoryStream);
            memoryStream.Position = 0;
            return memoryStream;
        }
    }

    public class ExceptionInvoker
    {
        public void HandleError(Exception exception)
        {
        }
    }

    public static class XpsThumbnailExtractor
    {
        public static void ExtractThumbnail(string xpsFileName, string thumbnailFileName, int width, int height)
        {
        }

        public static BitmapSource GetThumbnailBitMap(Stream stream, int width, int height)
        {
            return null;
        }
    }

    public static class XpsImageUtils
    {
        public static void SaveAsImage(ImageRenderer imageRenderer, MemoryStream stream, string fileName, string directory, BarcodeLabelContent barcodeLabelContent)
        {
        }

        public static bool IsImageXps(Stream stream)
        {
            return false;
        }

        public static void RasterizeExtractingImages(XpsDocument document, string fileName, string directory)
        {
        }
    }

    public class XpsConstructor
    {
        public void Create(string fileName)
        {
        }

        public void AddPage(string image)
        {
        }

        public void Close()
        {
        }
    }
}
