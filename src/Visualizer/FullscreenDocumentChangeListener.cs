/*
 * Sends the save notifications of the base change listener to a full-screen data adapter instead
 * of the host object, addressed by the document index the master model shows. Locking and file
 * writing stay in the base class. Each hook reads CurrentDocIndex when it runs rather than once
 * per save.
 */
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Visualizer.Tools;

namespace Visualizer
{
    public class FullscreenDocumentChangeListener : LoodsmanDocumentChangeListener
    {
        private readonly ExternalViewerComparableMasterModel _masterModel;
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;
        public FullscreenDocumentChangeListener(ILoodsman loodsman,IFullScreenDataAdapter fullScreenDataAdapter, object locker, string fileName, ISignatureLoader loader, ExternalViewerComparableMasterModel masterModel) : base(loodsman, locker, fileName, loader)
        {
            _masterModel = masterModel;
            _fullScreenDataAdapter = fullScreenDataAdapter;
        }

        protected override void StartSaveFile()
        {
            var index = _masterModel.CurrentDocIndex;
            _fullScreenDataAdapter.StartSaveFile(index);
        }

        protected override void FinishSignaturesSaving(bool isContentChanged)
        {
            var index = _masterModel.CurrentDocIndex;
            // The document is reported as signed before the save is finished, the same order the
            // base class uses.
            _fullScreenDataAdapter.OnDocumentSigned(index);
            _fullScreenDataAdapter.FinishSaveFile(index);
            // Only a content change reloads the current file, so a signature merge with no content
            // change leaves the shown document as it is.
            if (isContentChanged)
            {
                _masterModel.ReloadCurrentFile();
            }
        }

        protected override void FinishDefinitionsSaving()
        {
            var index = _masterModel.CurrentDocIndex;
            // Unlike signature saving, a definition change never reloads the file.
            _fullScreenDataAdapter.OnDocumentSigned(index);
            _fullScreenDataAdapter.FinishSaveFile(index);
        }

        protected override void CancelSaveFile()
        {
            var index = _masterModel.CurrentDocIndex;
            _fullScreenDataAdapter.CancelSaveFile(index);
        }
    }
}
