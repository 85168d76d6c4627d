/*
 * Declares creation of viewer models: either for a document, given a worker, a holder and a
 * preview type, or empty.
 */
using Welletec.Pilot.XpsRender;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Tools
{
    public interface IExternalViewerModelFactory
    {
        IExternalViewerModel GetDocumentView(IModelWorker modelWorker, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, LoodsmanPreviewType type);

        IExternalViewerModel GetEmptyDocumentView();
    }
}
