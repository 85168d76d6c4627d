/*
 * Holds a document's version history for the history grid and opens a chosen version in the main
 * viewer. ReceiveHistory fetches every version of one document from the full-screen data source
 * and sorts the list newest first. It also remembers the document index, the version count and the
 * last version index. ShowSelectedDocument, GetPreviousVersion and SetCurrentVersion use those
 * values, so ReceiveHistory must be called first. Items keep the source's Index, which can differ
 * from their position in the grid after sorting.
 */
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.VisualElements.Controls.Windows;
using Welletec.Pilot.VisualElements.Tools;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.History
{
    public class HistoryViewModel : PropertyChangedBase, ITitleProvider
    {
        IFullScreenDataAdapter _fullScreenData;
        IExternalViewerModel _mainViewer;
        ObservableCollection<HistoryItem> _historyCollection;
        int _currentDocumentIndex;
        int _historyCount;
        int _newestVersionIndex;
        HistoryItem _selectedItem;

        public void OnHistoryLoaded(Collection<HistoryItem> historyItems)
        {
            // Refills the existing collection in place, unlike ReceiveHistory, which replaces the
            // collection and raises a change notification.
            HistoryCollection.Clear();
            foreach (var item in historyItems)
            {
                HistoryCollection.Add(item);
            }
        }

        public HistoryItem SelectedItem
        {
            get { return _selectedItem; }
            private set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        public ObservableCollection<HistoryItem> HistoryCollection
        {
            get { return _historyCollection; }
            set
            {
                _historyCollection = value;
                NotifyOfPropertyChange(() => HistoryCollection);
            }
        }

        public HistoryViewModel(IFullScreenDataAdapter fullScreenData, IExternalViewerModel viewer)
        {
            HistoryCollection = new ObservableCollection<HistoryItem>();

            _fullScreenData = fullScreenData;
            _mainViewer = viewer;
        }

        public void OnSelectionChanged(HistoryItem selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public void Clear()
        {
            HistoryCollection.Clear();
        }

        public void DisplayObject(bool isActual)
        {
        }

        public void ShowSelectedDocument()
        {
            // Older versions always open read-only. Only the version at _newestVersionIndex uses
            // the file's own read-only flag.
            var isReadonly = true;
            // Needs a non-null SelectedItem.
            var path = _fullScreenData.GetHistoryFile(_currentDocumentIndex, SelectedItem.Index);

            if (SelectedItem.Index == _newestVersionIndex)
            {
                var file = _fullScreenData.GetFileInfo(_currentDocumentIndex);
                isReadonly = file.IsReadOnly;
            }

            _mainViewer.OpenFile(path, isReadonly);
        }

        public void ReceiveHistory(int index)
        {
            _currentDocumentIndex = index;
            _historyCount = _fullScreenData.GetHistoryCount(_currentDocumentIndex);
            var historyList = new List<HistoryItem>();
            for (var i = 0; i < _historyCount; i++)
            {
                historyList.Add(_fullScreenData.GetHistoryInfo(_currentDocumentIndex, i));
                // Ends as count minus one, for example 2 when three versions exist. With zero
                // versions it keeps its previous value.
                _newestVersionIndex = i;
            }

            // Sorts by ChangeDate, newest first, for display only; each item's Index is unchanged.
            historyList = historyList.OrderByDescending(item => item.ChangeDate).ToList();

            HistoryCollection = new ObservableCollection<HistoryItem>(historyList);
        }

        public string GetPreviousVersion()
        {
            // Returns the file for Index minus one, or an empty string when nothing is selected or
            // the first version is selected.
            if (SelectedItem != null && SelectedItem.Index != 0)
            {
                return _fullScreenData.GetHistoryFile(_currentDocumentIndex, SelectedItem.Index - 1);
            }
            return string.Empty;
        }

        public void SetCurrentVersion(string filePath)
        {
            // Every index is checked and the last matching path wins. If no grid item has that
            // index, FirstOrDefault yields null and the selection is cleared.
            for (var i = 0; i < _historyCount; i++)
            {
                var path = _fullScreenData.GetHistoryFile(_currentDocumentIndex, i);

                if (path != null && path.Equals(filePath))
                {
                    var item = HistoryCollection.FirstOrDefault(histItem => histItem.Index == i);
                    SelectedItem = item;
                }
            }
        }

        public string Title
        {
            get { return "ИЗМЕНЕНИЯ"; }
        }
    }
}
