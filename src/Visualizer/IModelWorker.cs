/*
 * Operations that connect the viewer models to the host. The interface exposes the ILoodsman and
 * ILoodsmanApi handlers, the external user and the full-screen data adapter. It loads, reloads,
 * clears and saves annotations, taking the IExternalViewerModel to act on. LoadFile pairs a file
 * path and readOnly flag with both the IPreviewModel and the IExternalViewerModel, and
 * SetFactoriesForModels takes the same path and flag for a preview model. Signatures are read by
 * count and index.
 */
using System.IO;
using System.Windows.Threading;
using Visualizer.Tools;
using Welletec.Pilot.XpsRender.Viewer;

namespace Visualizer
{
    public interface IModelWorker
    {
        ILoodsman LoodsmanHandler { get; }
        ILoodsmanApi LoodsmanApiHandler { get; }
        IFullScreenDataAdapter FullScreenDataAdapter { get; }
        IUserExternal UserExternal { get; }
        void LoadFile(string filePath, bool readOnly, IPreviewModel previewModel, IExternalViewerModel externalViewer);
        void Load(Stream stream);
        void Reload(IExternalViewerModel externalViewer);
        void Clear(IExternalViewerModel externalViewer);
        void SaveAnnotation();
        Dispatcher GetDispatcher();
        void SetFactoriesForModels(IPreviewModel previewModel, string filePath, bool readOnly);
        int GetSignatureCount();
        ISignature GetSignature(int index);
        void MakeFullscreenDataAdapter();
    }
}
