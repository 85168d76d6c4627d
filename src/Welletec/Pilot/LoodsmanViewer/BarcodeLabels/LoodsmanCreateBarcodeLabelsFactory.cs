/*
 * Builds the importer and modifier used when labels come from supplied strings rather than from an
 * existing file. Each Get call returns a fresh instance.
 */
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Visualizer.Tools;


namespace Welletec.Pilot.LoodsmanViewer.BarcodeLabels
{
    class LoodsmanCreateBarcodeLabelsFactory : IBarcodeLabelsFactory
    {
        private readonly string _fileName;
        private readonly string _textBlock;
        private readonly string _barcode;

        public LoodsmanCreateBarcodeLabelsFactory(string fileName, string textBlock, string barcode)
        {
            this._fileName = fileName;
            this._textBlock = textBlock;
            this._barcode = barcode;
        }

        public IBarcodeLabelImporter GetImporter()
        {
            return new LoodsmanCreateModelBarcodeLabelsImporter(_textBlock, _barcode);
        }

        public IBarcodeLabelsModifier GetModifier()
        {
            // The modifier gets only the file name. It writes the package without ILoodsman save
            // calls, has no model to reload, and is never read-only.
            return new LoodsmanBarcodeLabelsModifier(_fileName);
        }
    }
}
