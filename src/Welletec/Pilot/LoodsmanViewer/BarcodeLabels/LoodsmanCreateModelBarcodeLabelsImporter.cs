/*
 * Supplies text blocks and a barcode description to the base importer directly from strings given
 * at construction.
 */
using System.Xml.Linq;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Tools;

namespace Welletec.Pilot.LoodsmanViewer.BarcodeLabels
{
    class LoodsmanCreateModelBarcodeLabelsImporter : AbstractLoodsmanBarcodeLabelsImporter
    {
        private readonly string _textBlock;
        private readonly string _barcode;

        public LoodsmanCreateModelBarcodeLabelsImporter(string textBlock, string barcode)
        {
            _textBlock = textBlock;
            _barcode = barcode;
        }

        protected override string GetBarcode()
        {
            XElement xBarcode = XpsTools.TryParseXml(_barcode);
            // When TryParseXml gives null, the barcode is an empty string. Otherwise the parsed
            // element and its text value go to BarcodeLabelsXpsWriter.GetBarcode.
            return xBarcode == null ? "" : BarcodeLabelsXpsWriter.GetBarcode(xBarcode, xBarcode.Value);
        }

        protected override string GetTextBlocks()
        {
            return _textBlock;
        }
    }
}
