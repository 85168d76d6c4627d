/*
 * Non-full-screen viewer model that hands loading, clearing and annotation saving to an
 * IModelWorker and holds the XpsPreviewModel. Setup order matters: InitToolbar creates
 * FullScreenCommand, then InitModel builds the preview model and adds that command to its toolbar.
 * OpenFile closes the current document, remembers the path and read-only flag, and asks the worker
 * to load. ReloadCurrentFile and the full-screen window reuse those remembered values.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.Theme;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;
using Microsoft.Practices.Prism.Commands;
using Visualizer;
using Visualizer.Signatures;
using Visualizer.Tools;
using IToolbar = Welletec.Pilot.XpsRender.Viewer.IToolbar;
using Toolbar = Welletec.Pilot.XpsRender.Viewer.Toolbar;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    internal class ExternalViewerNormalModel : PropertyChangedBase, ISignatureLoader, IRenderHostApp, IExternalViewerModel, IToolbarBehaviour
    {
        private readonly IModelWorker _modelWorker;
        private readonly IToolbar _toolbar;
        
        /// <summary>
        /// Last opened path and read-only flag, reused by ReloadCurrentFile and ToggleFullscreen.
        /// </summary>
        private string _filePath;
        private bool _readOnly;

        public XpsRenderType AppType { get { return XpsRenderType.Loodsman; } }

        public ICommand ToggleNavigationCommand { get; private set; }
        public string ToggleListViewText { get; private set; }
        public DelegateCommand FullScreenCommand { get; private set; }

        private XpsPreviewModel _xpsPreviewModel;
        /// <summary>
        /// Raises a change notification on set, so bindings pick up a replaced preview model.
        /// </summary>
        public XpsPreviewModel XpsPreviewModel
        {
            get { return _xpsPreviewModel; }
            set
            {
                _xpsPreviewModel = value;
                NotifyOfPropertyChange(() => XpsPreviewModel);
            }
        }


        public IPreviewModel Preview
        {
            get { return XpsPreviewModel; }
        }

        public ExternalViewerNormalModel(IModelWorker modelWorker, IToolbar toolbar)
        {
            _toolbar = toolbar;
            _modelWorker = modelWorker;
            _modelWorker.Reload(this);
        }

        public Dispatcher GetDispatcher()
        {
            return _modelWorker.GetDispatcher();
        }

        public void SaveAnnotations()
        {
            _modelWorker.SaveAnnotation();
        }

        public void OpenFile(string filePath, bool readOnly)
        {
            // Depends on XpsPreviewModel already being set, because CloseCurrent reads its
            // XpsRenderViewModel.
            CloseCurrent();
            _filePath = filePath;
            _readOnly = readOnly;
            _modelWorker.LoadFile(filePath, readOnly, XpsPreviewModel, this);
        }

        public void Reload()
        {
            _modelWorker.Reload(this);
        }

        public void ReloadHistory(int index)
        {

        }

        public void RaiseToolbarButtonsCanExecute()
        {
        }

        public void ReloadHistory()
        {

        }

        public void InitToolbar()
        {
            // Must run before InitModel, which reads this property when it adds the full-screen
            // button.
            FullScreenCommand = new DelegateCommand(ToggleFullscreen)
            {
                Hint = LocalizationResources.Fullscreen,
                Icon = Icons.Instance.FullScreenIcon
            };
        }

        public void InitModel(AnnotationHandler annotationHandler, SignatureHandler signatureHandler, PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher)
        {
            // The preview model gets a new Toolbar, while the injected _toolbar is initialised
            // with this model.
            XpsPreviewModel = new XpsPreviewModel(annotationHandler, signatureHandler, printerDialogFactory, this, new Toolbar());
            _toolbar.InitToolbar(this);
            XpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(new ToolbarItem(FullScreenCommand), true);
        }

        public IAnnotationFactory GetAnnotationFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher)
        {
            return new LoodsmanAnnotationFactory(user, filepath, lockObject, loodsman, dispatcher);
        }

        public ISignatureFactory GetSignatureFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher)
        {
            // The change listener is bound to this model, the file path and the shared lock
            // object; the viewer settings are read from loodsman when the factory is created.
            var documentChangedListener = new LoodsmanDocumentChangeListener(loodsman, lockObject, filepath, this);
            return new LoodsmanSignatureFactory(user, loodsman, documentChangedListener, loodsman.GetViewerSettings());
        }

        public void ReloadCurrentFile()
        {
            OpenFile(_filePath, _readOnly);
        }

        public void Load(Stream stream)
        {
            _modelWorker.Load(stream);
        }

        public void Clear()
        {
            _modelWorker.Clear(this);
        }

        private void ToggleFullscreen()
        {
            // The host window handle becomes the owner of the full-screen window.
            var parentHandler = new IntPtr(_modelWorker.LoodsmanHandler.GetWindowHandle());
            // Pending annotations are written before the same file is opened again in the
            // full-screen viewer.
            SaveAnnotations();
            // The adapter must exist before it is read for the viewer's constructor.
            _modelWorker.MakeFullscreenDataAdapter();
            var viewer = new FullscreenExternalViewer(_modelWorker.FullScreenDataAdapter) { WindowStartupLocation = WindowStartupLocation.CenterOwner };
            new WindowInteropHelper(viewer) { Owner = parentHandler };

            var viewerModel = viewer.DataContext as FullscreenExternalViewerModel;
            // If the viewer's data context is not the expected model, the window is neither
            // initialised nor shown.
            if (viewerModel == null)
                return;

            // Both sides get the same API handler and user; the file opens only after the window
            // is shown, with the remembered read-only flag.
            viewerModel.InitLeftSide(_modelWorker.LoodsmanApiHandler, _modelWorker.UserExternal);
            viewerModel.InitRightSide(_modelWorker.LoodsmanApiHandler, _modelWorker.UserExternal);
            viewer.Show();
            viewerModel.OpenFile(_filePath, _readOnly);
        }

        private void CloseCurrent()
        {
            if (_xpsPreviewModel.XpsRenderViewModel == null)
                return;
            // Annotations are saved only when a document is loaded, and before the worker reload
            // that follows.
            if (XpsPreviewModel.XpsRenderViewModel.Document != null)
            {
                _modelWorker.SaveAnnotation();
            }
            _modelWorker.Reload(this);
        }
    }
}
