/*
 * Maps a LoodsmanPreviewType to a new viewer model. Normal, fullscreen master and fullscreen slave
 * each get their own class, and any other value falls back to the empty model.
 */
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.XpsRender.Viewer;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    public class ExternalViewerModelFactory : IExternalViewerModelFactory
    {
        public IExternalViewerModel GetDocumentView(IModelWorker modelWorker, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, LoodsmanPreviewType type)
        {
            switch (type)
            {
                case LoodsmanPreviewType.NormalPreview:
                    // Each call builds a fresh Toolbar, while the slave case below passes none.
                    return new ExternalViewerNormalModel(modelWorker, new Toolbar());
                case LoodsmanPreviewType.FullscreenMasterPreview:
                    return new ExternalViewerComparableMasterModel(modelWorker, fullScreenDataAdapterHolder, new Toolbar());
                case LoodsmanPreviewType.FullscreenSlavePreview:
                    return new ExternalViewerComparableSlaveModel(modelWorker, fullScreenDataAdapterHolder);
                default:
                    return new ExternalViewerEmptyModel();
            }
        }

        /// <summary>
        /// Gives the same result as the default branch above.
        /// </summary>
        public IExternalViewerModel GetEmptyDocumentView()
        {
            return new ExternalViewerEmptyModel();
        }
    }
}
