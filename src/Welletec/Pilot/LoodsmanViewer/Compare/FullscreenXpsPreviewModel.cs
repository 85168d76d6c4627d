/*
 * Defines a preview model that adds comparison and a version history tab to XpsPreviewModel, plus
 * a user setting that remembers the selected tab. The constructor builds a ModelComparator over
 * the base render view model, which joins the compare manager once a document loads. It then adds
 * a history tab whose HistoryViewModel loads history for the given document index. The selected
 * tab index lives in the settings object, which is restored and saved only when the model is not a
 * slave. Info messages are built and shown on the dispatcher.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;
using System.Windows;
using Welletec.Pilot.LoodsmanViewer.History;
using Visualizer;
using Visualizer.Tools;
using Welletec.Pilot.DocumentComparer;
using Welletec.Pilot.DocumentComparer.UI;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.XpsRender;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    class FullscreenXpsPreviewSettings : ISupportSettingsSerialization
    {
        /// <summary>
        /// Stored per user by SettingsSerializer under the UniqueName below.
        /// </summary>
        [SerializableSetting(StoreKind.User)]
        public int SelectedTabIndex { get; set; }
        public string UniqueName { get { return "FullscreenXpsPreviewSettings"; } }
        public void FillDefaultValues(Dictionary<string, object> defaultValuesByName)
        {

        }
    }

    /// <summary>
    /// Модель просмотра с возможностью сравнения
    /// </summary>
    public class ComparableXpsPreviewModel : XpsPreviewModel, IComparablePreviewModel
    {
        private readonly ModelComparator _comparator;
        private readonly Dispatcher _dispatcher;
        private readonly int _currentDocumentIndex;
        private HistoryViewModel _historyModel;
        private readonly bool _isSlave;
        /// <summary>
        /// Created at field initialisation, so SelectedTabIndex can be read before LoadSettings
        /// restores a stored value.
        /// </summary>
        private readonly FullscreenXpsPreviewSettings _xpsPreviewSettings = new FullscreenXpsPreviewSettings();

        public ComparableXpsPreviewModel(AnnotationHandler annotationHandler, SignatureHandler signatureHandler,
                                         IPrintDialogFactory printDialogFactory, IRenderHostApp hostApp,
                                         ICompareManager compareManager, IFullScreenDataAdapter fullScreenDataAdapter,
                                         IExternalViewerModel viewer, IToolbar toolbar, int documentIndex,
                                         bool isSlave = false)
            : base(annotationHandler, signatureHandler, printDialogFactory, hostApp, toolbar)
        {
            // _currentDocumentIndex must be set before InitTabControl runs, because that method
            // loads history for it.
            _isSlave = isSlave;
            _currentDocumentIndex = documentIndex;
            _dispatcher = hostApp.GetDispatcher();
            // XpsRenderViewModel comes from the base constructor, which has already run at this
            // point.
            _comparator = new ModelComparator(compareManager, XpsRenderViewModel, _dispatcher);
            InitTabControl(fullScreenDataAdapter, viewer);
        }

        public override int SelectedTabIndex
        {
            get { return _xpsPreviewSettings.SelectedTabIndex; }
            set
            {
                // Negative indices are stored as 0. For example, setting -1 keeps 0, and 2 stays
                // 2.
                _xpsPreviewSettings.SelectedTabIndex = value < 0 ? 0 : value;
                NotifyOfPropertyChange(() => SelectedTabIndex);
            }
        }

        /// <summary>
        /// True only while this model's current comparable adapter is in the manager's set. Before
        /// any document loads there is no adapter yet.
        /// </summary>
        public bool InCompare()
        {
            return _comparator.CompareManager.IsInCompare(_comparator.ComparableRender);
        }

        public bool HasPreviousVersion()
        {
            string pPath = _historyModel.GetPreviousVersion();
            // An empty string from the history model means there is no previous version.
            return !pPath.Equals(string.Empty);
        }

        public void ReloadHistory(int index)
        {
            _historyModel.ReceiveHistory(index);
        }

        private void InitTabControl(IFullScreenDataAdapter fullScreenDataAdapter, IExternalViewerModel viewer)
        {
            _historyModel = new HistoryViewModel(fullScreenDataAdapter, viewer);
            // History is fetched before the tab is built, so the tab shows data for this
            // document's index from the start.
            _historyModel.ReceiveHistory(_currentDocumentIndex);
            var pTab = new TabItem
                       {
                           Header = _historyModel,
                           Content = new HistoryView
                                     {
                                         DataContext = _historyModel
                                     }
                       };
            AddTab(pTab);
        }

        /// <summary>
        /// A slave model neither restores nor saves the setting, so only the non-slave model's tab
        /// choice persists.
        /// </summary>
        public override void LoadSettings()
        {
            if (!_isSlave)
                SettingsSerializer.Current.Restore(_xpsPreviewSettings);
        }

        public override void SaveSettings()
        {
            if (!_isSlave)
                SettingsSerializer.Current.Save(_xpsPreviewSettings);
        }

        public override void Clear(bool isClose = false)
        {
            // The comparator is cleared first, so the document leaves comparison and its load
            // handler is detached before the base model clears.
            _comparator.Clear();
            base.Clear(isClose);
        }

        public string GetPreviousVersion()
        {
            return _historyModel.GetPreviousVersion();
        }

        /// <summary>
        /// Unlike the adapter's messages, this one is centred and keeps the text block's default
        /// colour.
        /// </summary>
        public void ShowInfo(string message)
        {
            _dispatcher.BeginInvoke((System.Action)delegate()
            {
                var pInfo = new CompareInfoTextBlock
                            {
                                Text = message,
                                HorizontalAlignment = HorizontalAlignment.Center
                            };
                pInfo.Resources.MergedDictionaries.Add(ApplicationGenericResources.Instance);
                pInfo.Init();
                XpsRenderViewModel.ShowInfo(pInfo);
            });
        }
        
        /// <summary>
        /// Queued on the dispatcher like ShowInfo, so a hide issued after a show runs after it.
        /// </summary>
        public void HideInfo()
        {
            _dispatcher.BeginInvoke((System.Action)delegate()
            {
                XpsRenderViewModel.HideInfo();
            });
        }

        public void SetCurrentVersion(string filePath)
        {
            _historyModel.SetCurrentVersion(filePath);
        }

        /// <summary>
        /// Explicit interface member that exposes the base model's XpsRenderViewModel.
        /// </summary>
        XpsRenderViewModel IComparablePreviewModel.XpsRenderViewModel
        {
            get { return XpsRenderViewModel; }
        }
    }
}
