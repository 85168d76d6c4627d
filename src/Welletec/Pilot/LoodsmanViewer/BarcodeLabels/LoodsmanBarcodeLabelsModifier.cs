/*
 * Writes text-label and barcode descriptions into parts of a package file on disk, and tells
 * listeners when labels change. Update runs an importer asynchronously over the incoming strings.
 * When the importer reports loaded, both results are written into the package and the viewer model
 * is asked to reload the current file. Each save opens the package on its own. When an ILoodsman
 * is present and the modifier is not read-only, each save is bracketed by StartSaveFile and then
 * FinishSaveFile, or CancelSaveFile on an exception.
 */
using System;
using System.IO;
using System.IO.Packaging;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Tools;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.BarcodeLabels
{
    class LoodsmanBarcodeLabelsModifier : IBarcodeLabelsModifier
    {
        private readonly string _fileName;
        private readonly ILoodsman _loodsman;
        private readonly IExternalViewerModel _model;
        private readonly bool _readOnly;

        public event EventHandler WasChangedBarcodeLabels;

        public LoodsmanBarcodeLabelsModifier(string fileName, ILoodsman loodsman)
        {
            this._fileName = fileName;
            this._loodsman = loodsman;
        }

        public LoodsmanBarcodeLabelsModifier(string fileName)
        {
            this._fileName = fileName;
        }

        /// <summary>
        /// The shorter constructors leave _model null and _readOnly false. With them, saves never
        /// reload a model and are never skipped as read-only.
        /// </summary>
        public LoodsmanBarcodeLabelsModifier(string fileName, ILoodsman loodsman, IExternalViewerModel model, bool readOnly)
        {
            _fileName = fileName;
            _loodsman = loodsman;
            _model = model;
            _readOnly = readOnly;
        }

        /// <summary>
        /// The builder argument is ignored; the only effect is raising WasChangedBarcodeLabels to
        /// any subscribers.
        /// </summary>
        public void Apply(object builder)
        {
            var pEvent = this.WasChangedBarcodeLabels;
            if (pEvent != null)
                pEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// A read-only modifier does nothing here, so neither the importer nor any save runs.
        /// </summary>
        public void Update(string textblocks, string barcode)
        {
            if (_readOnly)
                return;

            var importer = new LoodsmanCreateModelBarcodeLabelsImporter(textblocks, barcode);
            // The saves run in the importer's OnLoaded callback, after LoadAsync finishes. The
            // labels are saved first and the barcode second, each in its own save cycle, and the
            // model is reloaded only after both writes.
            importer.OnLoaded += (sender, args) =>
            {
                SaveLabels(args.TextLabels);
                SaveBarcode(args.Barcode);
                if (_model != null)
                    _model.ReloadCurrentFile();
            };
            importer.LoadAsync();
        }

        public void SaveLabels(string textLabels)
        {
            // Without an ILoodsman the file is still written, just without the start/finish/cancel
            // calls around it.
            if (_loodsman != null && !_readOnly)
                _loodsman.StartSaveFile();

            try
            {
                // FileMode.Open requires the package file to exist already. A missing file throws
                // and lands in the catch below.
                using (var pContainer = Package.Open(_fileName, System.IO.FileMode.Open, FileAccess.ReadWrite))
                {
                    var pStream = XpsTools.GetStreamInPackage(pContainer, "urn:uuid:C955F1AE-C128-444C-BC17-460757C302C9",
                        "/TextLabels.xml", "application/x-welletec.textlabels+xml", true);

                    // Disposing the writer disposes the part stream before the package itself is
                    // disposed.
                    using (var pStreamWriter = new StreamWriter(pStream))
                    {
                        pStreamWriter.Write(textLabels);
                        pStreamWriter.Flush();
                    }
                }

                if (_loodsman != null && !_readOnly)
                    _loodsman.FinishSaveFile();
            }
            catch (Exception)
            {
                // Exceptions are swallowed here: the caller gets no error, only the cancel call
                // when ILoodsman is active.
                if (_loodsman != null && !_readOnly)
                    _loodsman.CancelSaveFile();
            }
        }

        /// <summary>
        /// Same steps as SaveLabels, but aimed at the barcode part, with its own identifier, part
        /// name and content type.
        /// </summary>
        public void SaveBarcode(string barcodeTextDescription)
        {
            if (_loodsman != null && !_readOnly)
                _loodsman.StartSaveFile();

            try
            {
                using (var pContainer = Package.Open(_fileName, System.IO.FileMode.Open, FileAccess.ReadWrite))
                {
                    var pStream = XpsTools.GetStreamInPackage(pContainer, "urn:uuid:710D8FDD-942A-422F-8C5F-BC5D614AE45B",
                        "/Barcode.xml", "application/x-welletec.barcode+xml", true);

                    using (var pStreamWriter = new StreamWriter(pStream))
                    {
                        pStreamWriter.Write(barcodeTextDescription);
                        pStreamWriter.Flush();
                    }
                }

                if (_loodsman != null && !_readOnly)
                    _loodsman.FinishSaveFile();
            }
            catch (Exception)
            {
                if (_loodsman != null && !_readOnly)
                    _loodsman.CancelSaveFile();
            }
        }
    }
}
