/*
 * Reads per-file history items, counted and fetched by file index and history index.
 */
namespace Visualizer
{
    public interface IHistoryCollectionHolderExternal
    {
        string GetLastError();
        bool GetHistoryCount(int fileIndex, out int count);
        bool GetHistory(int fileIndex, int historyIndex, out IHistoryExternal historyItem);
    }
}
