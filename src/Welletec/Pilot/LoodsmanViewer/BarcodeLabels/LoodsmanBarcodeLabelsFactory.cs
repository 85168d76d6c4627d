/*
 * Creates barcode-label importers and modifiers for one file. The importer needs only the file
 * name, while the modifier also gets the service, the viewer model and the read-only flag. Each
 * call returns a new instance.
 */
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.BarcodeLabels
{
    internal class LoodsmanBarcodeLabelsFactory : IBarcodeLabelsFactory
    {
        private readonly string _fileName;
        private readonly ILoodsman _loodsman;
        private readonly IExternalViewerModel _model;
        /// <summary>
        /// Passed only to the modifier; the importer reads the file whatever its value.
        /// </summary>
        private readonly bool _readOnly;

        public LoodsmanBarcodeLabelsFactory(string fileName, ILoodsman loodsman,
            IExternalViewerModel model, bool readOnly)
        {
            _fileName = fileName;
            _loodsman = loodsman;
            _model = model;
            _readOnly = readOnly;
        }

        #region Implementation of IBarcodeLabelsFactory

        public IBarcodeLabelImporter GetImporter()
        {
            return new LoodsmanBarcodeLabelsImporter(_fileName);
        }

        public IBarcodeLabelsModifier GetModifier()
        {
            return new LoodsmanBarcodeLabelsModifier(_fileName, _loodsman, _model, _readOnly);
        }

        #endregion
    }
}
