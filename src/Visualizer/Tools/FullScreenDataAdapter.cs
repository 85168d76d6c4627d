/*
 * Adapts the external IFullScreenData to IFullScreenDataAdapter. Calls that return data through
 * out parameters pass the external call's boolean status, together with the external object, to
 * LoodsmanAdapter.ApiCheck. They then return the out values, either as plain results or packed
 * into FileItem and HistoryItem objects. GetFileCount and GetFileStartIndex forward their values
 * with no check. Every method reads the same wrapped object, which is fixed at construction.
 */
using System;
using Welletec.Pilot.LoodsmanViewer.History;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Visualizer.Tools;

namespace Visualizer.Tools
{
    public class FullScreenDataAdapter : IFullScreenDataAdapter
    {
        /// <summary>
        /// External data source; every call in this class is forwarded to it.
        /// </summary>
        private readonly IFullScreenData _fullScreenDataExternal;

        public FullScreenDataAdapter(IFullScreenData fullScreenDataExternal)
        {
            _fullScreenDataExternal = fullScreenDataExternal;
        }

        public int GetFileCount()
        {
            return _fullScreenDataExternal.GetFileCount();
        }

        public int GetFileStartIndex()
        {
            return _fullScreenDataExternal.GetFileStartIndex();
        }

        public string GetFile(int index)
        {
            string file;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetFile(index, out file), _fullScreenDataExternal);
            return file;
        }

        /// <summary>
        /// Combines the title and read-only flag reported for file index into one FileItem.
        /// </summary>
        public FileItem GetFileInfo(int index)
        {
            string title;
            bool isReadOnly;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetFileInfo(index, out title, out isReadOnly), _fullScreenDataExternal);
            return new FileItem {Title = title, IsReadOnly = isReadOnly};
        }

        public int GetHistoryCount(int index)
        {
            int historyCount;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetHistoryCount(index, out historyCount), _fullScreenDataExternal);
            return historyCount;
        }

        /// <summary>
        /// index addresses the file and indexHistory the entry within that file's history; only
        /// indexHistory is stored in HistoryItem.Index.
        /// </summary>
        public HistoryItem GetHistoryInfo(int index, int indexHistory)
        {
            string userName;
            DateTime changeDate;
            string reason;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetHistoryInfo(index, indexHistory, out userName, out changeDate, out reason), _fullScreenDataExternal);
            return new HistoryItem { ChangeDate = changeDate, Reason = reason, Index = indexHistory, UserName = userName };
        }

        public string GetHistoryFile(int index, int indexHistory)
        {
            string file;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetHistoryFile(index, indexHistory, out file), _fullScreenDataExternal);
            return file;
        }

        /// <summary>
        /// Returns the wasChanged out value, not the call status; the status goes only to ApiCheck.
        /// </summary>
        public bool StartSaveFile(int index)
        {
            bool wasChanged;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.StartSaveFile(index, out wasChanged), _fullScreenDataExternal);
            return wasChanged;
        }

        public void FinishSaveFile(int index)
        {
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.FinishSaveFile(index), _fullScreenDataExternal);
        }

        public void CancelSaveFile(int index)
        {
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.CancelSaveFile(index), _fullScreenDataExternal);
        }

        public void OnDocumentSigned(int index)
        {
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.OnDocumentSigned(index), _fullScreenDataExternal);
        }

        /// <summary>
        /// Like the save and signing notifications above, Refresh returns nothing; its status is
        /// only handed to ApiCheck.
        /// </summary>
        public void Refresh()
        {
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.Refresh(), _fullScreenDataExternal);
        }
    }
}
