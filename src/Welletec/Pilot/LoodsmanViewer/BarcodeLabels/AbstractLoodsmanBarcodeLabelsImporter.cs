/*
 * Base for barcode-label importers. Subclasses supply the text-label XML and the barcode string,
 * and this class wraps them in event arguments. LoadAsync runs synchronously on the calling
 * thread, turns any failure into error event arguments, and raises OnLoaded with the result.
 */
using System;
using System.Windows.Xps.Packaging;
using System.Xml.Linq;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Tools;

namespace Welletec.Pilot.LoodsmanViewer.BarcodeLabels
{
    internal abstract class AbstractLoodsmanBarcodeLabelsImporter : IBarcodeLabelImporter
    {
        protected abstract string GetTextBlocks();
        protected abstract string GetBarcode();

        #region Implementation of IBarcodeLabelImporter

        public EventHandler<BarcodeLabelsEventArgs> OnLoaded { get; set; }

        public BarcodeLabelsEventArgs Load()
        {
            return new BarcodeLabelsEventArgs(GetTextBlocks(), GetBarcode());
        }

        public void LoadAsync()
        {
            BarcodeLabelsEventArgs eventArgs;
            try
            {
                eventArgs = Load();
                // Only LoadAsync applies the font default; Load returns the raw text.
                eventArgs = LoodsmanFontPrintErrorFix(eventArgs);
            }
            catch (Exception ex)
            {
                eventArgs = new BarcodeLabelsEventArgs(ex);
            }
            if (OnLoaded != null)
                OnLoaded(this, eventArgs);
        }

        private BarcodeLabelsEventArgs LoodsmanFontPrintErrorFix(BarcodeLabelsEventArgs content)
        {
            var doc = XpsTools.TryParseXml(content.TextLabels);
            // Text that doesn't parse is passed on unchanged. Only TextBlock elements directly
            // under the parsed node are checked, and each one without a FontFamily attribute gets
            // Arial.
            if (doc == null) return content;
            foreach (var element in doc.Elements("TextBlock"))
            {
                var attribute = element.Attribute("FontFamily");
                if (attribute == null)
                    element.SetAttributeValue("FontFamily", "Arial");
            }
            return new BarcodeLabelsEventArgs(doc.ToString(), content.Barcode);
        }

        #endregion
    }
}
