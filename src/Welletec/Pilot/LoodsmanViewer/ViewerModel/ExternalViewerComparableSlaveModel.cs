/*
 * A passive second pane of the version-comparison viewer. It shows whichever version its owner
 * hands it through OpenFile or LoadPreviousVersion and has no navigation or compare controls of
 * its own. It always loads files read-only through the model worker. Outgoing annotations are
 * saved in CloseCurrent before each switch. It builds its own compare-manager holder and preview
 * model, opens on tab 2, and its signature factory uses a plain Loodsman document-change listener.
 */
using System.IO;
using System.Windows.Input;
using System.Windows.Threading;

using Visualizer;

using Welletec.Pilot.Core;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;

using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.LoodsmanViewer.Compare;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.XpsRender;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    class ExternalViewerComparableSlaveModel : PropertyChangedBase, ISignatureLoader, IRenderHostApp, IExternalViewerModel, IToolbarBehaviour
    {
        #region Свойства

        public XpsRenderType AppType
        {
            get { return XpsRenderType.ComparisionVersions; }
        }

        public ICommand ToggleNavigationCommand { get; private set; }

        public string ToggleListViewText { get; private set; }

        /// <summary>
        /// Starts at 0 and is set by LoadPreviousVersion. Its value at InitModel time goes to the
        /// preview model.
        /// </summary>
        private int _currentDocumentIndex;

        private IComparablePreviewModel _xpsPreviewModel;

        public IComparablePreviewModel XpsPreviewModel
        {
            get { return _xpsPreviewModel; }
            set
            {
                _xpsPreviewModel = value;
                NotifyOfPropertyChange(() => XpsPreviewModel);
            }
        }

        public IPreviewModel Preview => XpsPreviewModel;

        #endregion

        private readonly IModelWorker _modelWorker;
        private readonly Visualizer.Tools.IFullScreenDataAdapter _fullScreenDataAdapter;
        public ExternalViewerComparableSlaveModel(IModelWorker modelWorker, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder)
        {
            _fullScreenDataAdapter = fullScreenDataAdapterHolder.GetFullScreenDataAdapter();
            _modelWorker = modelWorker;
            _modelWorker.Reload(this);
        }

        /// <summary>
        /// Uses a holder created locally here, not one shared through a field. The preview model is
        /// switched straight to tab 2.
        /// </summary>
        public void InitModel(AnnotationHandler annotationHandler, SignatureHandler signatureHandler, Visualizer.Tools.PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher)
        {
            var compareManagerHolder = new CompareManagerHolder();

            XpsPreviewModel = new ComparableXpsPreviewModel(annotationHandler, signatureHandler, printerDialogFactory, this, compareManagerHolder.GetCompareManagerInstance(), _fullScreenDataAdapter, this, new Toolbar(), _currentDocumentIndex, true);

            XpsPreviewModel.SelectedTabIndex = 2;
        }

        public IAnnotationFactory GetAnnotationFactory(Visualizer.Tools.IUser user, string filepath, object lockObject, Visualizer.Tools.ILoodsman loodsman, Dispatcher dispatcher)
        {
            // Passes null where the master passes itself as the host for full-screen annotation
            // changes.
            return new LoodsmanAnnotationFactoryFullscreen(user, filepath, lockObject, loodsman, dispatcher, _fullScreenDataAdapter, null);
        }

        public ISignatureFactory GetSignatureFactory(Visualizer.Tools.IUser user, string filepath, object lockObject, Visualizer.Tools.ILoodsman loodsman, Dispatcher dispatcher)
        {
            var listener = new LoodsmanDocumentChangeListener(loodsman, lockObject, filepath, this);
            return new Visualizer.Signatures.LoodsmanSignatureFactory(user, loodsman, listener, loodsman.GetViewerSettings());
        }

        /// <summary>
        /// Left empty on purpose: this pane reloads only through LoadPreviousVersion or OpenFile
        /// called by the master.
        /// </summary>
        public void ReloadCurrentFile()
        {
        }

        public Dispatcher GetDispatcher()
        {
            return _modelWorker.GetDispatcher();
        }

        public void Clear()
        {
            _modelWorker.Clear(this);
        }

        public void InitToolbar()
        {
            
        }

        public void RaiseToolbarButtonsCanExecute()
        {

        }

        public void SaveAnnotations()
        {
            _modelWorker.SaveAnnotation();
        }

        /// <summary>
        /// The readOnly argument is ignored and files always load read-only. An empty or PDF-like
        /// path shows a message and hides the progress without clearing the preview or storing any
        /// file name.
        /// </summary>
        public void OpenFile(string filePath, bool readOnly)
        {
            CloseCurrent();
            _xpsPreviewModel.AddUpdateMask(EUpdateFlag.Images);

            _xpsPreviewModel.SetCurrentVersion(filePath);
            _xpsPreviewModel.HideInfo();
            if (string.IsNullOrEmpty(filePath) || FileExtensionHelper.IsPdfAlike(filePath))
            {
                var message = "Невозможно открыть Pdf в данном режиме";
                if (string.IsNullOrEmpty(filePath))
                {
                    message = "Нет файла";
                }
                _xpsPreviewModel.ShowInfo(message);
                _xpsPreviewModel.XpsRenderViewModel.HideBlockingProgress();
                return;
            }
            _modelWorker.LoadFile(filePath, true, _xpsPreviewModel, this);
        }

        /// <summary>
        /// Stores the index first so that ReloadHistory rebuilds the version history for that
        /// document before the version is set. An empty path clears the preview and shows "no
        /// previous version", and a PDF-like path shows the PDF message. The image update mask is
        /// added only when a file is actually loaded.
        /// </summary>
        public void LoadPreviousVersion(string filePath, int index)
        {
            _currentDocumentIndex = index;

            CloseCurrent();
            _xpsPreviewModel.ReloadHistory(_currentDocumentIndex);
            _xpsPreviewModel.SetCurrentVersion(filePath);
            _xpsPreviewModel.HideInfo();
            if (string.IsNullOrEmpty(filePath) || FileExtensionHelper.IsPdfAlike(filePath))
            {
                _xpsPreviewModel.Clear(false);

                var message = "Невозможно открыть Pdf в данном режиме";
                if (string.IsNullOrEmpty(filePath)) message = "Нет предыдущей версии";
                _xpsPreviewModel.ShowInfo(message);
                _xpsPreviewModel.XpsRenderViewModel.HideBlockingProgress();
                return;
            }
            _xpsPreviewModel.AddUpdateMask(EUpdateFlag.Images);
            _modelWorker.LoadFile(filePath, true, _xpsPreviewModel, this);
        }

        public void Load(Stream stream)
        {
            _modelWorker.Load(stream);
        }

        /// <summary>
        /// Reloads the worker first, even before any render model exists. It then saves annotations
        /// only when a document is open.
        /// </summary>
        private void CloseCurrent()
        {
            _modelWorker.Reload(this);
            if (_xpsPreviewModel.XpsRenderViewModel == null)
                return;
            if (XpsPreviewModel.XpsRenderViewModel.Document != null)
            {
                _modelWorker.SaveAnnotation();
            }
        }
    }
}
