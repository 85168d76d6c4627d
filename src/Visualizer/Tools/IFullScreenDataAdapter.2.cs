using Welletec.Pilot.LoodsmanViewer;
using Welletec.Pilot.LoodsmanViewer.History;
using Welletec.Pilot.LoodsmanViewer.Tools;
using System.Windows;

namespace Visualizer.Tools
{
    /// <summary>
    /// Managed wrapper over the host's full-screen data, with results returned directly instead of
    /// through out parameters.
    /// </summary>
    public interface IFullScreenDataAdapter
    {
        int GetFileCount();

        int GetFileStartIndex();

        string GetFile(int index);

        FileItem GetFileInfo(int index);

        int GetHistoryCount(int index);

        HistoryItem GetHistoryInfo(int index, int indexHistory);

        string GetHistoryFile(int index, int indexHistory);

        /// <summary>
        /// The bool result reports whether the file changed, as the host's wasChanged flag does.
        /// </summary>
        bool StartSaveFile(int index);

        void FinishSaveFile(int index);

        void CancelSaveFile(int index);

        /// <summary>
        /// Tells the host that the document at this index has been signed.
        /// </summary>
        void OnDocumentSigned(int index);

        void Refresh();
    }
}
