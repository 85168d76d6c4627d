/*
 * Code-behind of the fullscreen window: it makes sure the data context is a
 * FullscreenExternalViewerModel wired to the named left viewer, right viewer and document preview
 * controls, and closes the window when the model raises CloseFullscreen.
 */
using System.Windows;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer
{
    public partial class FullscreenExternalViewer
    {
        public FullscreenExternalViewer(IFullScreenDataAdapter fullScreenDataAdapter)
        {
            InitializeComponent();
            var fullscreenExternalViewerModel = DataContext as FullscreenExternalViewerModel;
            // When XAML did not already supply a model, one is built from the passed adapter.
            // Otherwise the argument goes unused and the control wiring below is skipped.
            if (fullscreenExternalViewerModel == null)
            {
                fullscreenExternalViewerModel = new FullscreenExternalViewerModel(fullScreenDataAdapter);
                DataContext = fullscreenExternalViewerModel;
                if (fullscreenExternalViewerModel.XpsViewerLeft == null)
                    fullscreenExternalViewerModel.XpsViewerLeft = xpsViewerLeft;

                if (fullscreenExternalViewerModel.XpsViewerRight == null)
                    fullscreenExternalViewerModel.XpsViewerRight = xpsViewerRight;

                if (fullscreenExternalViewerModel.DocumentsPreviewContainer == null)
                    fullscreenExternalViewerModel.DocumentsPreviewContainer = documentsPreview;
            }

            fullscreenExternalViewerModel.CloseFullscreen += CloseFullscreen;
        }

        public void CloseFullscreen(object sender, System.EventArgs eventArgs)
        {
            Close();
        }
    }
}
