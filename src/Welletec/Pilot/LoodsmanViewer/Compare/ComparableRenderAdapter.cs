/*
 * Adapts one XPS render view model to comparison. It exposes zoom, the scroll viewer and the page
 * count, and draws difference marks through a drawer built over the render, sync and external
 * adorner layers. EnableComparisionMode subscribes to page-loaded and zoom events and turns off
 * rotation. DisableComparisionMode, which Dispose also runs, undoes both. Draw and the info
 * methods post their work to the dispatcher. DrawInternal hooks scroll bar size changes so the
 * marks on the bars are redrawn, and RemoveDiffAdorner unhooks them and clears the marks.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Welletec.Pilot.DocumentComparer;
using Welletec.Pilot.DocumentComparer.UI;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Adorners;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    public class ComparableRenderAdapter : IComparableRenderAdapter, IDisposable
    {
        public event EventHandler<ZoomEventArgs> ZoomChangedSync;

        private readonly IXpsRenderViewModel _renderViewModel;
        private readonly IDifferenceDrawer _drawer;
        private readonly Dispatcher _dispatcher;

        public ComparableRenderAdapter(IXpsRenderViewModel xpsRenderViewModel, IDiffrenceDrawerFactory factory, Dispatcher dispatcher)
        {
            _renderViewModel = xpsRenderViewModel;
            _dispatcher = dispatcher;

            var renderLayer = _renderViewModel.GetAdornerLayer(AdornerLayerType.Render);
            var syncLayer = _renderViewModel.GetAdornerLayer(AdornerLayerType.Sync);
            var externalLayer = _renderViewModel.GetAdornerLayer(AdornerLayerType.External);

            // The three adorner layers are fetched once, so the drawer stays bound to this view
            // model's layers for the adapter's lifetime.
            _drawer = factory.CreateDrawer(renderLayer, syncLayer, externalLayer);
        }

        private IDocumentViewer Viewer { get { return _renderViewModel.DocumentViewer; } }

        public ScrollViewer ScrollViewer { get { return _renderViewModel.ScrollViewer; } }

        public double Zoom
        {
            get { return _renderViewModel.Zoom; }
            set { _renderViewModel.Zoom = value; }
        }

        public int PageCount
        {
            get { return Viewer.PageCount; }
        }

        /// <summary>
        /// Each call adds another subscription. It should be paired with DisableComparisionMode so
        /// handlers are not doubled.
        /// </summary>
        public void EnableComparisionMode()
        {
            _renderViewModel.OnPageViewLoaded += OnPageViewLoaded;
            _renderViewModel.ZoomChanged += OnZoomChanged;
            _renderViewModel.IsRotationAllowed = false;
        }

        public void DisableComparisionMode()
        {
            _renderViewModel.OnPageViewLoaded -= OnPageViewLoaded;
            _renderViewModel.ZoomChanged -= OnZoomChanged;
            _renderViewModel.IsRotationAllowed = true;
        }

        /// <summary>
        /// The zoom reported to ZoomChangedSync is read from the sender cast to
        /// IXpsRenderViewModel, not from this adapter's own view model.
        /// </summary>
        private void OnZoomChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            var pEvent = ZoomChangedSync;
            if (pEvent != null)
                pEvent(this, new ZoomEventArgs
                {
                    Zoom = (sender as IXpsRenderViewModel).Zoom
                });
        }

        public void OnDocumentShown()
        {
            // ViewPageNumber is treated as one-based here while Draw takes a zero-based index. For
            // example, page 3 on screen is drawn as index 2.
            _drawer.Draw(Viewer.PageViews, Viewer.ViewPageNumber - 1);
            DrawDifferenceOnScrollBars();
            Viewer.UpdateTiles();
        }

        /// <summary>
        /// Marks are redrawn for each page view as it loads. This covers pages that were not drawn
        /// when DrawInternal ran.
        /// </summary>
        private void OnPageViewLoaded(object sender, EventArgs eventArgs)
        {
            var pView = sender as DocumentPageView;
            if (pView != null)
                _drawer.Draw(Viewer.PageViews, pView.PageNumber);
        }

        /// <summary>
        /// The blocking progress is shown only for automatic comparisons. Navigation is reset only
        /// when the caller asks.
        /// </summary>
        public void StartComparison(bool isAuto, bool needHideNavigation)
        {
            if (isAuto)
                _renderViewModel.ShowBlockingProgress("Выполняется сравнение");
            if (needHideNavigation)
                _renderViewModel.ResetNavigation();
        }

        public void EndComparison()
        {
            _renderViewModel.HideBlockingProgress();
        }

        public void RemoveDiffAdorner()
        {
            // Removes the handlers that DrawInternal added, so later scroll bar resizes stop
            // redrawing marks.
            Viewer.GetVerticalScrollBar().SizeChanged -= OnVerticalScrollSizeChanged;
            Viewer.GetHorizontalScrollBar().SizeChanged -= OnHorizontalScrollSizeChanged;

            _drawer.RemoveDiffAdorners();
            _renderViewModel.HideInfo();
        }

        public void Draw(IDiffAdornerFactory factory)
        {
            // Drawing is queued with BeginInvoke, so the call returns at once and DrawInternal
            // runs later on the dispatcher's thread.
            _dispatcher.BeginInvoke((Action)delegate()
            {
                DrawInternal(factory);
            });
        }

        public void DrawInternal(IDiffAdornerFactory factory)
        {
            // The drawer is given the factory's result of Init over the current viewer before any
            // page is drawn.
            _drawer.SetFactory(factory.Init(Viewer));
            // Draws indices 0 to ComparedPageCount minus 1. For example, a count of 3 draws pages
            // 0, 1 and 2, and a count of 0 draws none.
            for (int i = 0; i < factory.ComparedPageCount; ++i)
                _drawer.Draw(Viewer.PageViews, i);

            // These subscriptions are undone only by RemoveDiffAdorner.
            Viewer.GetVerticalScrollBar().SizeChanged += OnVerticalScrollSizeChanged;
            Viewer.GetHorizontalScrollBar().SizeChanged += OnHorizontalScrollSizeChanged;
            DrawDifferenceOnScrollBars();
        }

        public MemoryStream GetXpsStreamCopy()
        {
            return _renderViewModel.GetXpsStreamCopy();
        }

        /// <summary>
        /// Shows a green "identical" message over the document. ShowAbsolutelyDifferenttInfo does
        /// the same in red with the "different" text.
        /// </summary>
        public void ShowIdenticalInfo()
        {
            _dispatcher.BeginInvoke((Action)delegate()
            {
                var pInfoTextBlock = new CompareInfoTextBlock
                                     {
                                         Text = LocalizationResources.CompareAbsolutelyIdentical,
                                         HorizontalAlignment = HorizontalAlignment.Left,
                                         Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green)
                                     };
                pInfoTextBlock.Resources.MergedDictionaries.Add(ApplicationGenericResources.Instance);
                pInfoTextBlock.Init();

                _renderViewModel.ShowInfo(pInfoTextBlock);
            });
        }

        public void ShowAbsolutelyDifferenttInfo()
        {
            _dispatcher.BeginInvoke((Action)delegate()
            {
                var pInfoTextBlock = new CompareInfoTextBlock
                {
                    Text = LocalizationResources.CompareAbsolutelyDiffrent,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red)
                };
                pInfoTextBlock.Resources.MergedDictionaries.Add(ApplicationGenericResources.Instance);
                pInfoTextBlock.Init();

                _renderViewModel.ShowInfo(pInfoTextBlock);
            });
        }

        #region Private Functions

        private void OnVerticalScrollSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            var pScrollBar = sender as ScrollBar;
            if (pScrollBar != null)
            {
                // The bar's viewport is set to its new height before the marks are redrawn against
                // the full document height.
                pScrollBar.ViewportSize = sizeChangedEventArgs.NewSize.Height;
                _drawer.DrawDifferenceOnVerticalScrollbar(pScrollBar, Viewer.GetDocumentHeight());
            }
        }

        private void OnHorizontalScrollSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            var pScrollBar = sender as ScrollBar;
            if (pScrollBar != null)
            {
                pScrollBar.ViewportSize = sizeChangedEventArgs.NewSize.Width;
                _drawer.DrawDifferenceOnHorizontalScrollbar(pScrollBar, Viewer.GetDocumentWidth());
            }
        }

        /// <summary>
        /// Redraws the marks on both bars against the document's current height and width.
        /// </summary>
        private void DrawDifferenceOnScrollBars()
        {
              _drawer.DrawDifferenceOnVerticalScrollbar(Viewer.GetVerticalScrollBar(),
                                                        Viewer.GetDocumentHeight());
              _drawer.DrawDifferenceOnHorizontalScrollbar(Viewer.GetHorizontalScrollBar(),
                                                         Viewer.GetDocumentWidth());
        }
#endregion

        /// <summary>
        /// Disposal only leaves comparison mode. It does not remove drawn adorners or scroll bar
        /// handlers.
        /// </summary>
        public void Dispose()
        {
            DisableComparisionMode();
        }
    }
}
