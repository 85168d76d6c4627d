// Plain stand-in for the maker's XPS tools (Welletec.Pilot.XpsRender.Tools), not that library.
// The XML, package-part and stream helpers do their plain work, and documents are built from
// images through System.Windows.Xps.Packaging; thumbnails and rasterising are not rebuilt and do
// nothing.
using System;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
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
        /// The package on the stream, opened for reading, or null when the stream is not a package.
        /// </summary>
        internal static Package TryOpenPackage(Stream stream)
        {
            try
            {
                return Package.Open(stream, FileMode.Open, FileAccess.Read);
            }
            catch (FileFormatException)
            {
                return null;
            }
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

        /// <summary>
        /// True for an XPS document whose pages all hold images and no fonts, as XpsConstructor
        /// builds them.
        /// </summary>
        public static bool IsImageXps(Stream stream)
        {
            var package = XpsTools.TryOpenPackage(stream);
            if (package == null)
                return false;
            using (package)
            using (var document = new XpsDocument(package))
            {
                var pages = document.FixedDocumentSequenceReader == null ? new IXpsFixedPageReader[0]
                    : document.FixedDocumentSequenceReader.FixedDocuments.SelectMany(fixedDocument => fixedDocument.FixedPages).ToArray();
                return pages.Length > 0 && pages.All(page => page.Images.Count > 0 && page.Fonts.Count == 0);
            }
        }

        public static void RasterizeExtractingImages(XpsDocument document, string fileName, string directory)
        {
        }
    }

    /// <summary>
    /// Builds an XPS document of one fixed document whose pages each show one image at its size.
    /// </summary>
    public class XpsConstructor
    {
        private XpsDocument _document;
        private IXpsFixedDocumentSequenceWriter _sequenceWriter;
        private IXpsFixedDocumentWriter _documentWriter;

        public void Create(string fileName)
        {
            File.Delete(fileName);
            _document = new XpsDocument(fileName, FileAccess.ReadWrite);
            _sequenceWriter = _document.AddFixedDocumentSequence();
            _documentWriter = _sequenceWriter.AddFixedDocument();
        }

        /// <summary>
        /// PNG and JPEG files are kept as they are; other images are stored as PNG.
        /// </summary>
        public void AddPage(string image)
        {
            var frame = BitmapFrame.Create(new Uri(Path.GetFullPath(image)), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            var isJpeg = frame.Decoder is JpegBitmapDecoder;
            var page = _documentWriter.AddFixedPage();
            var xpsImage = page.AddImage(isJpeg ? XpsImageType.JpegImageType : XpsImageType.PngImageType);
            using (var stream = xpsImage.GetStream())
            {
                if (isJpeg || frame.Decoder is PngBitmapDecoder)
                {
                    using (var file = File.OpenRead(image))
                        file.CopyTo(stream);
                }
                else
                {
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(frame);
                    encoder.Save(stream);
                }
            }
            xpsImage.Commit();

            var width = frame.Width.ToString(CultureInfo.InvariantCulture);
            var height = frame.Height.ToString(CultureInfo.InvariantCulture);
            var box = "0,0," + width + "," + height;
            var writer = page.XmlWriter;
            writer.WriteStartElement("FixedPage", "http://schemas.microsoft.com/xps/2005/06");
            writer.WriteAttributeString("Width", width);
            writer.WriteAttributeString("Height", height);
            writer.WriteAttributeString("xml", "lang", null, "und");
            writer.WriteStartElement("Path");
            writer.WriteAttributeString("Data", "M 0,0 L " + width + ",0 " + width + "," + height + " 0," + height + " z");
            writer.WriteStartElement("Path.Fill");
            writer.WriteStartElement("ImageBrush");
            writer.WriteAttributeString("ImageSource", xpsImage.Uri.ToString());
            writer.WriteAttributeString("Viewbox", box);
            writer.WriteAttributeString("ViewboxUnits", "Absolute");
            writer.WriteAttributeString("Viewport", box);
            writer.WriteAttributeString("ViewportUnits", "Absolute");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            page.Commit();
        }

        public void Close()
        {
            _documentWriter.Commit();
            _sequenceWriter.Commit();
            _document.Close();
        }
    }
}
