/*
 * Viewer control contract. Initialize takes the ILoodsmanApi, the user, a full-screen data adapter
 * holder and a LoodsmanPreviewType. Files load with a readOnly flag, and signatures are read by
 * count and index.
 */
using Welletec.Pilot.LoodsmanViewer;
using Visualizer.Tools;

namespace Visualizer
{
    public interface IViewerControl
    {
        void Initialize(ILoodsmanApi loodsmanApi, IUserExternal user, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, LoodsmanPreviewType type);
        void LoadFile(string fileName, bool readOnly);
        void Clear();
        int GetSignatureCount();
        ISignature GetSignature(int index);
    }
}
