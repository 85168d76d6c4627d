/*
 * Plugin methods that add, merge and update text labels and barcodes in XPS files. Each public
 * method returns true on success; any exception is caught, its message kept in _lastError, and
 * false returned. The merge itself lives in IsolatedMerger, which chooses between copying the
 * source unchanged and writing a merged copy.
 */
using System;
using System.IO;
using System.Linq;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Tools;
using Proxy.Net;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    [Plugin]
    public class XpsTextBlockAndBarcode : NonVisualPlugin, IXpsTextBlockAndBarcode, IHYCrossPlatformInterface
    {
        /// <summary>
        /// Set only when a call fails and never cleared, so it holds the most recent failure's
        /// message, or empty if none has happened.
        /// </summary>
        private String _lastError = String.Empty;
        public string GetLastError()
        {
            return _lastError;
        }

        public bool AddTextBlockAndBarcode(string fileName, string textLabelConfiguration, string barcode)
        {
            try
            {
                var modifier = new LoodsmanBarcodeLabelsModifier(fileName);
                // The barcode argument is saved only when it parses as XML; the parsed element and
                // its Value build the description.
                var barcodeXml = XpsTools.TryParseXml(barcode);
                if (barcodeXml != null)
                {
                    var barcodeDescription = BarcodeLabelsXpsWriter.GetBarcode(barcodeXml, barcodeXml.Value);
                    modifier.SaveBarcode(barcodeDescription);
                }
                // Labels are saved only when the configuration is non-empty; if neither part is
                // saved, the call still returns true.
                if (!String.IsNullOrEmpty(textLabelConfiguration))
                {
                    modifier.SaveLabels(textLabelConfiguration);
                }

                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        public bool MergeTextBlockAndBarcode(string sourceXpsFileName, string destXpsFileName)
        {
            try
            {
                IsolatedMerger.MergeTextBlockAndBarcode(sourceXpsFileName, destXpsFileName);

                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        public bool UpdateTextBlockAndBarcode(String sourceXpsFileName, string textLabelsDescription, string barcodeTextDescription)
        {
            try
            {
                var modifier = new LoodsmanBarcodeLabelsModifier(sourceXpsFileName);

                modifier.Update(textLabelsDescription,
                    barcodeTextDescription);

                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// Copies source to destination unchanged, overwriting it, in three cases: there is nothing to
    /// add, the document carries signatures, or its pages already have a barcode or labels.
    /// Otherwise it writes a merged copy.
    /// </summary>
    internal sealed class IsolatedMerger
    {
        internal static void MergeTextBlockAndBarcode(String sourceXpsFileName, String destXpsFileName)
        {
            var importer = new LoodsmanBarcodeLabelsImporter(sourceXpsFileName);
            var barcodeLabels = importer.Load();
            var nextData = new BarcodeLabelContent
            {
                TextLabelsDescription = BarcodeLabelsXpsWriter.GetConstantTextLabel(barcodeLabels.TextLabels),
                BarcodeDescription = BarcodeLabelsXpsWriter.GetConstantBarcode(barcodeLabels.Barcode)
            };

            // Checked first, so documents with nothing to merge are copied without opening the XPS
            // package.
            if (!nextData.HasContent)
            {
                File.Copy(sourceXpsFileName, destXpsFileName, true);
                return;
            }

            using (var xpsDocument = new System.Windows.Xps.Packaging.XpsDocument(sourceXpsFileName, FileAccess.Read))
            {
                // A signed document is copied as it is, so its signed content is not rewritten.
                if (xpsDocument.Signatures.Any())
                {
                    File.Copy(sourceXpsFileName, destXpsFileName, true);
                    return;
                }
            }

            // The file is reopened only after the XpsDocument above has been disposed.
            using (var streamOrigin = File.OpenRead(sourceXpsFileName))
            {
                if (BarcodeLabelsXpsWriter.HasBarcodeOrLabels(streamOrigin))
                {
                    File.Copy(sourceXpsFileName, destXpsFileName, true);
                }
                else
                {
                    using (var destinationStream = File.Create(destXpsFileName))
                    {
                        var merger = new BarcodeLabelsMerger(new BarcodeLabelsXpsWriter(), new BarcodeCreator());
                        // Merges the constant label and barcode descriptions into the source and
                        // copies the result into the newly created destination file.
                        Stream mergedStream = merger.Merge(streamOrigin, nextData.TextLabelsDescription, nextData.BarcodeDescription);
                        IoUtils.CopyStream(mergedStream, destinationStream);
                    }
                }
            }
        }
    }
}
