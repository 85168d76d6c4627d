/*
 * Ties one render view model to a compare manager. On the first document load it wraps the view
 * model in a ComparableRenderAdapter and adds it to the comparison. Creating a new adapter first
 * removes any previous one from the comparison and disposes it, so the comparator holds at most
 * one. Clear detaches the load handler and removes the current adapter.
 */
using System;
using System.Windows.Threading;
using Welletec.Pilot.DocumentComparer;
using Welletec.Pilot.DocumentComparer.UI;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    /// <summary>
    /// Класс, инкаспуслирующий логику сравнения для XpsRenderModel
    /// </summary>
    public class ModelComparator : IModelComparator
    {
        public ICompareManager CompareManager { get; private set; }
        public IComparableRenderAdapter ComparableRender { get; private set; }

        private readonly IXpsRenderViewModel _renderViewModel;
        private readonly Dispatcher _dispatcher;

        public ModelComparator(ICompareManager compareManager, IXpsRenderViewModel renderViewModel, Dispatcher dispatcher)
        {
            CompareManager = compareManager;
            _renderViewModel = renderViewModel;
            _dispatcher = dispatcher;
            SubscribeInternalEvents();
        }

        public IComparableRenderAdapter CreateComparableRender()
        {
            // The old adapter is removed from the manager and disposed before it is replaced. This
            // way its event subscriptions and comparison mode do not outlive it.
            if (ComparableRender != null)
            {
                CompareManager.RemoveFromCompare(ComparableRender);
                ComparableRender.Dispose();
            }
            return ComparableRender = new ComparableRenderAdapter(_renderViewModel,
              new DifferenceDrawerFactory(true), _dispatcher);
        }

        public void OnExitCompareMode()
        {
        }

        public void Clear()
        {
            UnsubscribeInternalEvents();
            // Disposing the adapter afterwards also runs DisableComparisionMode, which restores
            // rotation on the view model.
            CompareManager.RemoveFromCompare(ComparableRender);
            if (ComparableRender != null)
            {
                ComparableRender.Dispose();
            }
        }

        private void SubscribeInternalEvents()
        {
           _renderViewModel.OnDocumentLoaded += OnDocumentLoaded;
        }

        private void UnsubscribeInternalEvents()
        {
           _renderViewModel.OnDocumentLoaded -= OnDocumentLoaded;
        }
        
        /// <summary>
        /// Инициализация сравнения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDocumentLoaded(object sender, EventArgs e)
        {
            // The handler unsubscribes itself first, so only the first loaded document adds this
            // view model to the comparison.
            _renderViewModel.OnDocumentLoaded -= OnDocumentLoaded;
            CompareManager.AddToCompare(CreateComparableRender());
        }
    }
}
