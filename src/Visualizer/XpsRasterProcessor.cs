/*
 * Exposes XPS rendering to a host as a non-visual plugin that turns a document into image files,
 * extracts a thumbnail or reports the image format of the first page. Each public method catches
 * any exception, stores its message in _lastError and returns false, so callers check the bool and
 * then call GetLastError. Resterize first reads the document's barcode and text-label descriptions
 * and then renders the file's bytes from memory with those labels drawn on. The constructor
 * records the creating thread's dispatcher in a shared holder that the rendering helpers use
 * later.
 */
using System;
using System.IO;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;

using Welletec.Pilot;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.RenderToImage;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.XpsRender.Viewer;


namespace Visualizer
{
    [Proxy.Net.PluginAttribute]
    public class XpsRasterProcessor : Proxy.Net.NonVisualPlugin, IXpsRasterProcessor
    {
        /// <summary>
        /// Holds the message of the most recent failure only. A later successful call does not
        /// clear it, so read it only right after a call returns false.
        /// </summary>
        string _lastError = string.Empty;

        public XpsRasterProcessor()
        {
            // Whichever thread builds the plugin supplies the dispatcher that is shared through
            // DispatcherHolder for later rendering work.
            DispatcherHolder.Dispatcher = Dispatcher.CurrentDispatcher;
        }

        public string GetLastError()
        {
            return _lastError;
        }

        /// <summary>
        /// Gets its result by importing the labels, copying the file into memory and passing both
        /// to XpsImageUtils.SaveAsImage. The output directory, base name and format all come from
        /// imageFileName.
        /// </summary>
        public bool Resterize(string documentFileName, string imageFileName, double resolution, bool isOriginalPreserved)
        {
            try
            {
                var barcodeLabels = new LoodsmanBarcodeLabelsImporter(documentFileName).Load();
                var barcodeLabelContent = new BarcodeLabelContent
                {
                    TextLabelsDescription = barcodeLabels.TextLabels,
                    BarcodeDescription = barcodeLabels.Barcode
                };

                using (var fileStream = File.OpenRead(documentFileName))
                {
                    // The whole file is copied into a memory stream before rendering, so the
                    // renderer works on that copy.
                    var memoryStream = IoUtils.CreateMemoryStream(fileStream);

                    var imageRenderer = new ImageRenderer();
                    string dir = Path.GetDirectoryName(imageFileName);
                    // The image format is the extension without its dot. For "C:\out\page.png" the
                    // directory is "C:\out", the format is "png" and the base name passed below is
                    // "page".
                    imageRenderer.Init(dir, "", Path.GetExtension(imageFileName).TrimStart('.'), 1);
                    XpsImageUtils.SaveAsImage(imageRenderer, memoryStream, Path.GetFileNameWithoutExtension(imageFileName), dir, barcodeLabelContent);
                }
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        public bool ExtractThumbnail(string xpsFileName, string thumbnailFileName, int width, int height)
        {
            try
            {
                XpsThumbnailExtractor.ExtractThumbnail(xpsFileName, thumbnailFileName, width, height);
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Returns true with an empty format when the file was not produced as an image-only XPS.
        /// It also returns true and leaves the format empty when the package has no sequence reader
        /// or no first image. It returns false only when an exception occurs.
        /// </summary>
        public bool GetFirstPageFormat(string filename, out string format)
        {
            format = string.Empty;
            try
            {
                if (!IsFileGeneratedByXpsConstructor(filename))
                    return true;

                // Читаем из файла первую страницу
                using (XpsDocument xpsPackage = new XpsDocument(filename, FileAccess.Read))
                {
                    var sequenceReader = xpsPackage.FixedDocumentSequenceReader;
                    if (sequenceReader != null)
                    {
                        // Looks only at the first fixed page of the first fixed document.
                        var firstPage = sequenceReader.FixedDocuments[0].FixedPages[0];
                        var imagesEnum = firstPage.Images.GetEnumerator();
                        imagesEnum.MoveNext();
                        var firstImage = imagesEnum.Current;

                        if (firstImage != null)
                        {
                            // The format keeps its leading dot, so an image part ending in ".png"
                            // yields ".png".
                            format = Path.GetExtension(firstImage.Uri.OriginalString);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the file just long enough for XpsImageUtils.IsImageXps to inspect the stream, then
        /// closes it.
        /// </summary>
        private bool IsFileGeneratedByXpsConstructor(string documentFileName)
        {
            using (FileStream fileReader = File.OpenRead(documentFileName))
            {
                return XpsImageUtils.IsImageXps(fileReader);
            }
        }

        /// <summary>
        /// Opens the package read-only and lets XpsImageUtils write the embedded images under the
        /// target's base name and directory.
        /// </summary>
        private void RasterizeExtractingImages(string documentFileName, string imageFileName)
        {
            using (XpsDocument document = new XpsDocument(documentFileName, FileAccess.Read))
            {
                XpsImageUtils.RasterizeExtractingImages(document, Path.GetFileNameWithoutExtension(imageFileName), Path.GetDirectoryName(imageFileName));
            }
        }

        /// <summary>
        /// Renders whole pages through the tile manager from an in-memory copy of the file. It
        /// passes the extension with its dot as the format, and the full file name rather than the
        /// base name.
        /// </summary>
        private void RasterizeWholePages(string documentFileName, string imageFileName, double resolution)
        {
            var imageRenderer = new ImageRenderer();
            string dir = Path.GetDirectoryName(imageFileName);
            imageRenderer.Init(dir, "", Path.GetExtension(imageFileName), 1);
            using (var fileStream = File.OpenRead(documentFileName))
            {
                var memoryStream = IoUtils.CreateMemoryStream(fileStream);
                imageRenderer.SaveWithTileManager(memoryStream, Path.GetFileName(imageFileName));
            }
        }
    }
}
