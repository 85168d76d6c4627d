/*
 * Adds viewer toolbar buttons: a full-screen toggle and, only in full-screen mode, a compare
 * button. Create must run before the full-screen command's CanExecute is queried, because the
 * check reads the preview model that Create stores. Update re-evaluates that check after the
 * document's load state changes.
 */
using Welletec.Pilot.Theme;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Viewer;
using Microsoft.Practices.Prism.Commands;
using System;

namespace Welletec.Pilot.LoodsmanViewer.Toolbars
{
    public class PgsToolbarMain : IPgsToolbar
    {
        public DelegateCommand FullScreenCommand { get; private set; }

        public DelegateCommand CompareCommand { get; private set; }

        public event EventHandler OnToggleFullscreenMode;

        public PgsToolbarMain()
        {
            FullScreenCommand = new DelegateCommand(ToggleFullscreen, CanCreateFullscreen)
            {
                Hint = LocalizationResources.Fullscreen,
                Icon = Icons.Instance.FullScreenIcon
            };

            CompareCommand = new DelegateCommand(ToggleCompare)
            {
                Hint = "Toggle compare",
                Icon = Icons.Instance.DownArrowIcon
            };
        }

        private void ToggleCompare()
        {
            
        }

        bool CanCreateFullscreen()
        {
            // The full-screen button is enabled only while a document is loaded.
            return previewModel.XpsRenderViewModel.IsDocumentLoaded;
        }

        void ToggleFullscreen()
        {
            // Raises the event to subscribers, and does nothing when there are none.
            if (OnToggleFullscreenMode != null)
            {
                OnToggleFullscreenMode(this, EventArgs.Empty);
            }
        }

        XpsPreviewModel previewModel;

        public void Create(XpsPreviewModel xpsPreviewModel, bool isFullScreen)
        {
            previewModel = xpsPreviewModel;
            xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(new ToolbarItem(FullScreenCommand), true);
            // Adds the compare button only when the toolbar is built for full-screen mode.
            if(isFullScreen) 
                xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(new ToolbarItem(CompareCommand), true);
        }

        public void Update()
        {
            FullScreenCommand.RaiseCanExecuteChanged();
        }
    }
}
