/*
 * Coordinates the fullscreen view: a master viewer on the left, a slave viewer on the right for
 * comparing against a previous version, and a document preview list. The window sets the three
 * control properties first. InitLeftSide and InitRightSide then initialize the plugins, and
 * InitLeftSide also subscribes to the master model's events and the preview's selection event and
 * creates the Esc command. Events from the master drive the rest: toggling compare mode, switching
 * documents, showing the preview and leaving fullscreen. Leaving fullscreen detaches every handler
 * InitLeftSide attached, clears both viewers and raises CloseFullscreen for the window.
 */
using System;
using Welletec.Pilot.VisualElements.Tools;
using Visualizer;
using Visualizer.Tools;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Microsoft.Practices.Prism.Commands;
using Welletec.Pilot.LoodsmanViewer.Tools;
using System.Windows.Input;
using Welletec.Pilot.LoodsmanViewer.History;

namespace Welletec.Pilot.LoodsmanViewer
{
    internal class FullscreenExternalViewerModel : PropertyChangedBase, IFullScreenDataAdapterHolder
    {
        private ExternalViewerComparableMasterModel _xpsPreviewMasterModel;
        private DocumentsPreviewModel _documentsPreviewModel;
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;
        private DocumentsPreview _documentsPreviewContainer;
        private Plugin _xpsViewerLeft;
        private Plugin _xpsViewerRight;

        /// <summary>
        /// Becomes true only after the right viewer has loaded a previous version beside the
        /// master.
        /// </summary>
        private bool _isCompareMode;
        
        public ICommand EscButtonCommand { get; private set; }

        public DocumentsPreview DocumentsPreviewContainer
        {
            get { return _documentsPreviewContainer; }
            set
            {
                _documentsPreviewContainer = value;
                NotifyOfPropertyChange(() => DocumentsPreviewContainer);
            }
        }

        public Plugin XpsViewerLeft
        {
            get { return _xpsViewerLeft; }
            set
            {
                _xpsViewerLeft = value;
                NotifyOfPropertyChange(() => XpsViewerLeft);
            }
        }

        public Plugin XpsViewerRight
        {
            get { return _xpsViewerRight; }
            set
            {
                _xpsViewerRight = value;
                NotifyOfPropertyChange(() => XpsViewerRight);
            }
        }

        public bool IsCompareMode
        {
            get { return _isCompareMode; }
            set
            {
                _isCompareMode = value;
                NotifyOfPropertyChange(() => IsCompareMode);
            }
        }

        public event EventHandler CloseFullscreen;

        public FullscreenExternalViewerModel(IFullScreenDataAdapter fullScreenDataAdapter)
        {
            _fullScreenDataAdapter = fullScreenDataAdapter;
        }

        public void OpenFile(string filePath, bool readOnly)
        {
            XpsViewerLeft.LoadFile(filePath, readOnly);
        }

        public void InitLeftSide(ILoodsmanApi loodsmanApi, IUserExternal user)
        {
            // This model is passed in as the holder that exposes the adapter through
            // GetFullScreenDataAdapter.
            XpsViewerLeft.Initialize(loodsmanApi, user, this, LoodsmanPreviewType.FullscreenMasterPreview);
            _xpsPreviewMasterModel = XpsViewerLeft.DataContext as ExternalViewerComparableMasterModel;
            _xpsPreviewMasterModel.OnExitFullscreenMode += ExitFromFullscreen;
            _xpsPreviewMasterModel.OnToggleCompareMode += ToggleCompareMode;
            _xpsPreviewMasterModel.OnDocChange += ChangeDocument;
            _xpsPreviewMasterModel.OnShowPreview += ShowPreview;

            DocumentsPreviewContainer.Initialize();
            _documentsPreviewModel = DocumentsPreviewContainer.DataContext as DocumentsPreviewModel;
            _documentsPreviewModel.OnDocumentSelected += LoadDocumentFromPreview;
            // Created here rather than in the constructor, so it is null until the left side is
            // initialized. The explicit notification is needed because the auto-property setter
            // raises none.
            EscButtonCommand = new DelegateCommand(EscButtonBehavior);
            NotifyOfPropertyChange(() => EscButtonCommand);
        }

        public void InitRightSide(ILoodsmanApi loodsmanApi, IUserExternal user)
        {
            XpsViewerRight.Initialize(loodsmanApi, user, this, LoodsmanPreviewType.FullscreenSlavePreview);
        }

        private void ChangeDocument(object sender, PreviousVersionEventArgs e)
        {
            // The document list is marked stale on every change, even outside compare mode, while
            // the right viewer follows the master only when comparing.
            _documentsPreviewModel.IsDocumentListLoaded = false;
            if (!IsCompareMode) return;
            var externalViewerModel = XpsViewerRight.DataContext as ExternalViewerComparableSlaveModel;
            externalViewerModel.LoadPreviousVersion(e.FilePath, _xpsPreviewMasterModel.CurrentDocIndex);
        }

        private void ToggleCompareMode(object sender, PreviousVersionEventArgs e)
        {
            var externalViewerModel = XpsViewerRight.DataContext as ExternalViewerComparableSlaveModel;
            // When switching on, the previous version is loaded at the master's current index
            // before the flag flips. Switching off only flips the flag and leaves the right
            // viewer's content as it is.
            if (!IsCompareMode)
            {
                externalViewerModel.LoadPreviousVersion(e.FilePath, _xpsPreviewMasterModel.CurrentDocIndex);
            }
            IsCompareMode = !IsCompareMode;
        }

        private void LoadDocumentFromPreview(object sender, SelectedFromPreviewDocumentArgs e)
        {
            // Annotations are saved before the index and file change, so edits are stored on the
            // document being left.
            _documentsPreviewModel.ExitFromPreviewModeCommand();
            _xpsPreviewMasterModel.SaveAnnotations();
            _xpsPreviewMasterModel.CurrentDocIndex = e.Index;
            _xpsPreviewMasterModel.OpenFile(e.FilePath, e.IsReadOnly);
        }

        public void EscButtonBehavior()
        {
            // The first Esc leaves document preview mode; only an Esc pressed outside preview mode
            // exits fullscreen.
            if (_documentsPreviewModel.IsPreviewMode)
            {
                _documentsPreviewModel.ExitFromPreviewModeCommand();
                return;
            }
            ExitFromFullscreen(null, EventArgs.Empty);
        }

        /// <summary>
        /// Reached from the master's exit event, and from Esc with a null sender.
        /// </summary>
        private void ExitFromFullscreen(object sender, EventArgs eventArgs)
        {
            _xpsPreviewMasterModel.OnDocChange -= ChangeDocument;
            _xpsPreviewMasterModel.OnToggleCompareMode -= ToggleCompareMode;
            _xpsPreviewMasterModel.OnExitFullscreenMode -= ExitFromFullscreen;
            _xpsPreviewMasterModel.OnShowPreview -= ShowPreview;
            _documentsPreviewModel.OnDocumentSelected -= LoadDocumentFromPreview;
            XpsViewerLeft.Clear();
            XpsViewerRight.Clear();
            CloseFullscreen(sender, eventArgs);
        }

        private void ShowPreview(object sender, EventArgs e)
        {
            // The adapter is handed over before each ShowPreview, so the preview reads from this
            // window's adapter.
            _documentsPreviewModel.SetCurrentLoodsmanAdapter(_fullScreenDataAdapter);
            _documentsPreviewModel.ShowPreview();
        }

        public IFullScreenDataAdapter GetFullScreenDataAdapter()
        {
            return _fullScreenDataAdapter;
        }
    }
}
