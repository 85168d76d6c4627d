// Plain stand-in for the maker's document comparer (Welletec.Pilot.DocumentComparer, .UI), not
// that library: nothing is compared, synchronised or drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.DocumentComparer
{
    public class ZoomEventArgs : EventArgs
    {
        public double Zoom { get; set; }
    }

    public interface IComparableRenderAdapter : IDisposable
    {
        event EventHandler<ZoomEventArgs> ZoomChangedSync;
        ScrollViewer ScrollViewer { get; }
        void EnableComparisionMode();
        void DisableComparisionMode();
        void StartComparison(bool isAuto, bool needHideNavigation);
        void EndComparison();
        void RemoveDiffAdorner();
    }

    public interface IDiffAdornerFactory
    {
        int ComparedPageCount { get; }
        IDiffAdornerFactory Init(IDocumentViewer documentViewer);
    }

    public interface IDifferenceDrawer
    {
        void SetFactory(IDiffAdornerFactory factory);
        void Draw(ReadOnlyCollection<DocumentPageView> pageViews, int pageIndex);
        void DrawDifferenceOnVerticalScrollbar(ScrollBar scrollBar, double documentHeight);
        void DrawDifferenceOnHorizontalScrollbar(ScrollBar scrollBar, double documentWidth);
        void RemoveDiffAdorners();
    }

    public interface IDiffrenceDrawerFactory
    {
        IDifferenceDrawer CreateDrawer(AdornerLayer renderLayer, AdornerLayer syncLayer, AdornerLayer externalLayer);
    }

    public interface IPageAnalyser
    {
    }

    public class PageAnalyser : IPageAnalyser
    {
    }

    public class CompareWorker
    {
        public CompareWorker(IPageAnalyser pageAnalyser)
        {
        }

        public void Compare(List<IComparableRenderAdapter> documents, BackgroundWorker worker, ExceptionInvoker exceptionInvoker)
        {
        }

        public void SynchronizeScroll(ScrollViewer source, List<IComparableRenderAdapter> documents)
        {
        }

        public void SynchronizeZoom(IComparableRenderAdapter source, List<IComparableRenderAdapter> documents, ZoomEventArgs e)
        {
        }
    }
}

namespace Welletec.Pilot.DocumentComparer.UI
{
    public class CompareInfoTextBlock : TextBlock
    {
        public void Init()
        {
        }
    }

    public class DifferenceDrawerFactory : IDiffrenceDrawerFactory
    {
        public DifferenceDrawerFactory(bool drawOnScrollBars)
        {
        }

        public IDifferenceDrawer CreateDrawer(AdornerLayer renderLayer, AdornerLayer syncLayer, AdornerLayer externalLayer)
        {
            return null;
        }
    }
}
