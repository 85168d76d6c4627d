/*
 * Contract for the full-screen data source: a list of files addressed by zero-based index, with
 * titles, read-only flags and history entries per file, plus start, finish, cancel and signed
 * notifications around saving a file by its index.
 */
using Welletec.Pilot.LoodsmanViewer.History;
using Welletec.Pilot.LoodsmanViewer.Tools;

namespace Visualizer.Tools
{
    public interface IFullScreenDataAdapter
    {
        int GetFileCount();

        int GetFileStartIndex();

        string GetFile(int index);

        FileItem GetFileInfo(int index);

        int GetHistoryCount(int index);

        HistoryItem GetHistoryInfo(int index, int indexHistory);

        string GetHistoryFile(int index, int indexHistory);

        bool StartSaveFile(int index);

        void FinishSaveFile(int index);

        void CancelSaveFile(int index);

        void OnDocumentSigned(int index);

        void Refresh();
    }
}
