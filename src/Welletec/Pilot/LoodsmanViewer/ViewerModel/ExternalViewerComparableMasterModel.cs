/*
 * Drives the master pane of the full-screen version-comparison viewer. It steps through the files
 * listed by the full-screen data adapter and opens each one through the model worker. It switches
 * compare mode on and off through toolbar commands and raises OnToggleCompareMode and OnDocChange
 * with the previous version's path so that a second pane can show it. Annotations are saved
 * through the model worker before the current file is replaced or the viewer leaves full screen.
 * The command fields are created in InitToolbar and are used later by InitModel and by the
 * CurrentDocIndex setter.
 */
using System;
using System.IO;

using System.Windows.Input;
using System.Windows.Threading;

using Visualizer;

using Welletec.Pilot.Core;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;
using Microsoft.Practices.Prism.Commands;
using XpsToolbarItem = Welletec.Pilot.XpsRender.Viewer.ToolbarItem;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.LoodsmanViewer.Compare;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.Theme;
using Welletec.Pilot.LoodsmanViewer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    public class ExternalViewerComparableMasterModel : PropertyChangedBase, ISignatureLoader, IRenderHostApp, IExternalViewerModel, IToolbarBehaviour
    {
        #region ViewerModel
        #region Поля

        private readonly IToolbar _toolbar;
        private readonly IModelWorker _modelWorker;
        private readonly Visualizer.Tools.IFullScreenDataAdapter _fullScreenDataAdapter;

        private string _currentFileName;

        private bool _isCompareMode;

        private bool _isReadOnly;

        /// <summary>
        /// One holder per master. The same compare manager is passed to the preview model and is
        /// toggled by the auto-compare and exit-compare actions.
        /// </summary>
        private readonly CompareManagerHolder _compareManagerHolder = new CompareManagerHolder();

        private XpsToolbarItem _comparableToolbarItem;

        /// <summary>
        /// Stays null until compare mode is first entered, so every use outside compare mode is
        /// guarded.
        /// </summary>
        private XpsToolbarItem _autoCompareModeToolbarItem;

        #endregion

        #region Свойства

        private DelegateCommand _autoCompareCommand;

        private DelegateCommand _manualCompareCommand;

        private DelegateCommand _fullScreenCommand;

        private DelegateCommand _previousDocCommand;

        private DelegateCommand _nextDocCommand;

        private DelegateCommand _showDocumentsPreview;

        public IPreviewModel Preview => XpsPreviewModel;
        public XpsRenderType AppType => XpsRenderType.ComparisionVersions;

        public ICommand ToggleNavigationCommand { get; private set; }

        public string ToggleListViewText { get; private set; }

        private int _currentDocIndex;

        public EventHandler OnExitFullscreenMode { get; set; }

        public EventHandler<PreviousVersionEventArgs> OnToggleCompareMode { get; set; }

        public EventHandler<PreviousVersionEventArgs> OnDocChange { get; set; }

        /// <summary>
        /// Событие на открытия диалога просмотра документов
        /// </summary>
        public EventHandler OnShowPreview { get; set; }

        /// <summary>
        /// The setter refreshes the enabled state of the previous and next buttons, so it needs the
        /// commands from InitToolbar. The constructor writes the field directly for that reason.
        /// </summary>
        public int CurrentDocIndex
        {
            get { return _currentDocIndex; }
            set
            {
                _currentDocIndex = value;
                _previousDocCommand.RaiseCanExecuteChanged();
                _nextDocCommand.RaiseCanExecuteChanged();
            }
        }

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

        public string CurrentFileName
        {
            get
            {
                return _currentFileName;
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Starts at the index the adapter reports as the first file and registers this model with
        /// the worker.
        /// </summary>
        public ExternalViewerComparableMasterModel(IModelWorker modelWorker, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, IToolbar toolbar)
        {
            _toolbar = toolbar;

            _modelWorker = modelWorker;
            _fullScreenDataAdapter = fullScreenDataAdapterHolder.GetFullScreenDataAdapter();

            _currentDocIndex = _fullScreenDataAdapter.GetFileStartIndex();
            _modelWorker.Reload(this);
        }

        public Dispatcher GetDispatcher()
        {
            return _modelWorker.GetDispatcher();
        }

        /// <summary>
        /// Builds the comparable preview model with the shared compare manager and this object as
        /// host, then fills the toolbar. The compare, next, previous and browse buttons are added
        /// before the full-screen button, so full screen stays last. If compare mode was already
        /// on, the compare button is rechecked and the auto-compare button is re-added.
        /// </summary>
        public void InitModel(AnnotationHandler annotationHandler, SignatureHandler signatureHandler, Visualizer.Tools.PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher)
        {
            XpsPreviewModel = new ComparableXpsPreviewModel(annotationHandler, signatureHandler, printerDialogFactory,
            this, _compareManagerHolder.GetCompareManagerInstance(), _fullScreenDataAdapter, this, new Toolbar(), _currentDocIndex, false);
            _toolbar.InitToolbar(this);

            _comparableToolbarItem = new XpsToolbarItem { Command = _manualCompareCommand };
            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(_comparableToolbarItem, true);
            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(new XpsToolbarItem(_nextDocCommand), false);
            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(new XpsToolbarItem(_previousDocCommand), false);
            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(new XpsToolbarItem(_showDocumentsPreview), false);

            if (_isCompareMode)
            {
                _comparableToolbarItem.IsChecked = true;
                _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(_autoCompareModeToolbarItem, true);
            }

            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(new XpsToolbarItem(_fullScreenCommand), true);
        }

        public IAnnotationFactory GetAnnotationFactory(Visualizer.Tools.IUser user, string filepath, object lockObject, Visualizer.Tools.ILoodsman loodsman, Dispatcher dispatcher)
        {
            return new LoodsmanAnnotationFactoryFullscreen(user, filepath, lockObject, loodsman, dispatcher, _fullScreenDataAdapter, this);
        }

        public ISignatureFactory GetSignatureFactory(Visualizer.Tools.IUser user, string filepath, object lockObject, Visualizer.Tools.ILoodsman loodsman, Dispatcher dispatcher)
        {
            var listener = new FullscreenDocumentChangeListener(loodsman, _fullScreenDataAdapter, lockObject, filepath, this, this);
            return new Visualizer.Signatures.LoodsmanSignatureFactory(user, loodsman, listener, loodsman.GetViewerSettings());
        }

        /// <summary>
        /// Reopens whatever name OpenFile last stored, even an empty one, with the last read-only
        /// flag.
        /// </summary>
        public void ReloadCurrentFile()
        {
            OpenFile(_currentFileName, _isReadOnly);
        }

        public void ReloadHistory(int index)
        {
            _xpsPreviewModel.ReloadHistory(index);
        }

        public void Clear()
        {
            _modelWorker.Clear(this);
        }

        public void SaveAnnotations()
        {
            _modelWorker.SaveAnnotation();
        }

        public void InitToolbar()
        {
            _previousDocCommand = new DelegateCommand(LoadPreviousDoc, CanLoadPreviousDoc) { Hint = "Предыдущий документ", Icon = Icons.Instance.LeftArrow };
            _nextDocCommand = new DelegateCommand(LoadNextDoc, CanLoadNextDoc) { Hint = "Следующий документ", Icon = Icons.Instance.RightArrow };

            _fullScreenCommand = new DelegateCommand(ToggleFullscreen) { Hint = LocalizationResources.ExitFullscreen, Icon = Icons.Instance.FullScreenExitIcon };

            _autoCompareCommand = new DelegateCommand(ToggleAutoCompareMode, CanCompare) { Hint = "Авто сравнение", Icon = Icons.Instance.CompareModeAuto };
            _manualCompareCommand = new DelegateCommand(ToggleCompareMode, CanCompare) { Hint = "Сравнение версий документа", Icon = Icons.Instance.CompareMode };

            _showDocumentsPreview = new DelegateCommand(CommandForPreview, CanCompare) { Hint = "Выбрать документ для просмотра", Icon = Icons.Instance.CompareBrowse };
        }

        public void RaiseToolbarButtonsCanExecute()
        {
        }

        /// <summary>
        /// Order matters. CloseCurrent saves annotations of the outgoing document before the name
        /// and version change. The name is stored even for an empty or PDF-like path, so
        /// ReloadCurrentFile repeats the same outcome. Such paths clear the preview and show a
        /// message instead of loading: "no file" for an empty path and "PDF cannot be opened in
        /// this mode" otherwise. The blocking progress is hidden and auto-compare is disabled. Any
        /// other path is handed to the worker, which loads it into XpsPreviewModel.
        /// </summary>
        public void OpenFile(string filePath, bool readOnly)
        {
            CloseCurrent();
            _isReadOnly = readOnly;

            _xpsPreviewModel.AddUpdateMask(EUpdateFlag.Images);

            _currentFileName = filePath;

            _xpsPreviewModel.SetCurrentVersion(filePath);
            _xpsPreviewModel.HideInfo();

            if (string.IsNullOrEmpty(filePath) || FileExtensionHelper.IsPdfAlike(filePath))
            {
                _xpsPreviewModel.Clear(false);

                var message = "Невозможно открыть Pdf в данном режиме";
                if (string.IsNullOrEmpty(filePath))
                {
                    message = "Нет файла";
                }
                _xpsPreviewModel.ShowInfo(message);
                _xpsPreviewModel.XpsRenderViewModel.HideBlockingProgress();

                if (_autoCompareModeToolbarItem != null)
                    _autoCompareModeToolbarItem.IsEnabled = false;

                return;
            }

            _modelWorker.LoadFile(filePath, readOnly, XpsPreviewModel, this);
        }

        #endregion

        #region Закрытые методы
        /// <summary>
        /// Always returns true, so compare, auto-compare and browse are always enabled.
        /// </summary>
        private bool CanCompare()
        {
            return true;
        }

        /// <summary>
        /// Example: with 3 files, index 2 gives 2 &lt; 2, which is false, so the last file cannot
        /// move forward. With 0 files, 0 &lt; -1 is also false.
        /// </summary>
        private bool CanLoadNextDoc()
        {
            int filesCount = _fullScreenDataAdapter.GetFileCount();
            return _currentDocIndex < (filesCount - 1);
        }

        private void LoadNextDoc()
        {
            LoadFileWithIndexDelta(1);
        }

        private bool CanLoadPreviousDoc()
        {
            return _currentDocIndex > 0;
        }

        private void LoadPreviousDoc()
        {
            LoadFileWithIndexDelta(-1);
        }

        /// <summary>
        /// Only raises OnShowPreview; a subscriber opens the document chooser.
        /// </summary>
        private void CommandForPreview()
        {
            if (OnShowPreview != null)
                OnShowPreview(this, EventArgs.Empty);
        }

        /// <summary>
        /// Saves annotations, then moves through the CurrentDocIndex property so the navigation
        /// buttons refresh. It takes the file name and read-only flag for the new index from the
        /// adapter. After opening, the previous version of the new document decides whether
        /// auto-compare is enabled, and OnDocChange passes that path on (null or empty when there
        /// is none). It relies on CanLoadNextDoc and CanLoadPreviousDoc to keep the index in range.
        /// </summary>
        private void LoadFileWithIndexDelta(int delta)
        {
            if (_modelWorker != null)
            {
                _modelWorker.SaveAnnotation();
            }

            CurrentDocIndex += delta;
            _currentFileName = _fullScreenDataAdapter.GetFile(CurrentDocIndex);
            var file = _fullScreenDataAdapter.GetFileInfo(CurrentDocIndex);
            _isReadOnly = file.IsReadOnly;
            OpenFile(_currentFileName, _isReadOnly);

            string previousVersion = XpsPreviewModel.GetPreviousVersion();
            if (_autoCompareModeToolbarItem != null)
                _autoCompareModeToolbarItem.IsEnabled = !string.IsNullOrEmpty(previousVersion);
            if (OnDocChange != null)
                OnDocChange(this, new PreviousVersionEventArgs
                {
                    FilePath = previousVersion
                });
        }

        /// <summary>
        /// Before any model is built there is nothing to save, so it returns without reloading.
        /// Annotations are saved only when a document is actually loaded.
        /// </summary>
        private void CloseCurrent()
        {
            if (_xpsPreviewModel.XpsRenderViewModel == null)
            {
                return;
            }
            if (XpsPreviewModel.XpsRenderViewModel.Document != null)
            {
                _modelWorker.SaveAnnotation();
            }

            _modelWorker.Reload(this);

        }

        /// <summary>
        /// Does nothing unless someone listens for OnExitFullscreenMode. Otherwise it saves
        /// annotations, clears the worker and the compare manager, and only then raises the event.
        /// </summary>
        private void ToggleFullscreen()
        {
            if (OnExitFullscreenMode != null)
            {
                SaveAnnotations();
                _modelWorker.Clear(this);
                _compareManagerHolder.ClearManager();
                OnExitFullscreenMode(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Flips the shared manager's auto flag and mirrors it on the button. It is reachable only
        /// from the auto-compare button, which exists only after compare mode has been entered.
        /// </summary>
        private void ToggleAutoCompareMode()
        {
            var compareManager = _compareManagerHolder.GetCompareManagerInstance();

            compareManager.IsAuto = !compareManager.IsAuto;
            _autoCompareModeToolbarItem.IsChecked = compareManager.IsAuto;
        }

        /// <summary>
        /// With no OnToggleCompareMode subscriber the mode is left unchanged. Entering compare mode
        /// creates the auto-compare button, enabled only when a previous version exists, and places
        /// it just before the last toolbar button. It then sends the previous version's path and
        /// switches the preview to tab 2. Leaving compare mode reopens the current file read-only
        /// and raises the event with empty arguments. Both button check states are synced at the
        /// end.
        /// </summary>
        private void ToggleCompareMode()
        {
            if (OnToggleCompareMode == null)
                return;
            _isCompareMode = !_isCompareMode;
            string previousVersion = XpsPreviewModel.GetPreviousVersion();
            if (_isCompareMode)
            {
                _autoCompareModeToolbarItem = new XpsToolbarItem { Command = _autoCompareCommand, IsEnabled = !string.IsNullOrEmpty(previousVersion) };
                _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButtonPrelast(_autoCompareModeToolbarItem);

                OnToggleCompareMode(this, new PreviousVersionEventArgs
                {
                    FilePath = previousVersion
                });

                XpsPreviewModel.SelectedTabIndex = 2;
            }
            else
            {
                ExitFromCompareMode();
                _modelWorker.Reload(this);
                OpenFile(_currentFileName, true);

                OnToggleCompareMode(this, new PreviousVersionEventArgs());
            }

            _comparableToolbarItem.IsChecked = _isCompareMode;
            _autoCompareModeToolbarItem.IsChecked = _compareManagerHolder.GetCompareManagerInstance().IsAuto;
        }

        /// <summary>
        /// Tells the compare manager to leave compare mode, then reloads the worker and reopens the
        /// current file read-only.
        /// </summary>
        public void ExitFromCompareMode()
        {
            var compareManager = _compareManagerHolder.GetCompareManagerInstance();
            compareManager.ExitFromCompareMode();
            _modelWorker.Reload(this);
            OpenFile(_currentFileName, true);
        }

        #endregion
        #endregion
        public void Load(Stream stream)
        {
            _modelWorker.Load(stream);
        }
    }
}
