// Plain stand-in for the maker's XPS viewer (Welletec.Pilot.XpsRender, .Viewer, .Printer,
// .Adorners, .RenderToImage), not that library. Nothing is rendered or printed: the models keep
// what is handed to them, the toolbar calls its behaviour back, and every other member does
// nothing and returns its type's default.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender.Adorners;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Signatures;

namespace Welletec.Pilot.XpsRender
{
    public enum XpsRenderType
    {
        NoApplication,
        Loodsman,
        ComparisionVersions
    }

    public static class LocalizationResources
    {
        public static string Fullscreen => "Full screen";
        public static string ExitFullscreen => "Exit full screen";
        public static string CompareAbsolutelyIdentical => "The documents are identical";
        public static string CompareAbsolutelyDiffrent => "The documents are completely different";
        public static string PathIsNullOrEmpty => "The path is null or empty";
        public static string UnknownAuthor => "Unknown author";
    }
}

namespace Welletec.Pilot.XpsRender.Adorners
{
    public enum AdornerLayerType
    {
        Render,
        Sync,
        External
    }
}

namespace Welletec.Pilot.XpsRender.Printer
{
    public interface IXpsPrintable
    {
    }

    public interface IPrintDialogFactory
    {
    }

    public class UsualPrintDialogFactory : IPrintDialogFactory
    {
        /// <summary>
        /// An empty window in place of the print dialog.
        /// </summary>
        public virtual Window CreateView(IXpsPrintable xpsPrintable)
        {
            return new Window();
        }
    }
}

namespace Welletec.Pilot.XpsRender.RenderToImage
{
    public class ImageRenderer
    {
        public void Init(string directory, string prefix, string extension, int pageCount)
        {
        }

        public void SaveWithTileManager(MemoryStream stream, string fileName)
        {
        }
    }
}

namespace Welletec.Pilot.XpsRender.Viewer
{
    public enum EUpdateFlag
    {
        UpdateAll,
        Images
    }

    public interface IRenderHostApp
    {
        XpsRenderType AppType { get; }
        ICommand ToggleNavigationCommand { get; }
        string ToggleListViewText { get; }
        Dispatcher GetDispatcher();
    }

    public interface IToolbarBehaviour
    {
        void InitToolbar();
        void RaiseToolbarButtonsCanExecute();
    }

    public interface IToolbar
    {
        void InitToolbar(IToolbarBehaviour behaviour);
    }

    public class Toolbar : IToolbar
    {
        public void InitToolbar(IToolbarBehaviour behaviour)
        {
            behaviour.InitToolbar();
        }
    }

    public class ToolbarItem
    {
        public ToolbarItem()
        {
        }

        public ToolbarItem(ICommand command)
        {
            Command = command;
        }

        public ICommand Command { get; set; }
        public bool IsChecked { get; set; }
        public bool IsEnabled { get; set; } = true;
    }

    public class ToolbarManager
    {
        public void AddToolbarButton(ToolbarItem item, bool isRight)
        {
        }

        public void AddToolbarButtonPrelast(ToolbarItem item)
        {
        }
    }

    public interface ILoadingChanger
    {
    }

    public class EmptyLoadingChanger : ILoadingChanger
    {
    }

    public interface IDocumentViewer
    {
        int PageCount { get; }
        int ViewPageNumber { get; }
        ReadOnlyCollection<DocumentPageView> PageViews { get; }
        ScrollViewer GetPartContentHost();
        ScrollBar GetVerticalScrollBar();
        ScrollBar GetHorizontalScrollBar();
        double GetDocumentHeight();
        double GetDocumentWidth();
        void UpdateTiles();
    }

    public class DocumentViewerEx : DocumentViewer
    {
    }

    public interface IPreviewModel
    {
        bool IsReadOnly { get; set; }
        int SelectedTabIndex { get; set; }
        ISignatureViewModel SignatureViewModel { get; set; }
        IAnnotationViewModel AnnotationViewModel { get; set; }
        void SetRotationSaver(IRotationSaver rotationSaver);
        void SetFactories(ISignatureFactory signatureFactory, IAnnotationFactory annotationFactory, IBarcodeLabelsFactory barcodeLabelsFactory);
        void AddUpdateMask(EUpdateFlag flag);
        void Load(Stream stream);
        void Clear(bool isClose = false);
    }

    public interface IXpsRenderViewModel
    {
        event EventHandler OnDocumentLoaded;
        event EventHandler OnPageViewLoaded;
        event RoutedEventHandler ZoomChanged;
        IDocumentViewer DocumentViewer { get; }
        ScrollViewer ScrollViewer { get; }
        double Zoom { get; set; }
        bool IsRotationAllowed { get; set; }
        AdornerLayer GetAdornerLayer(AdornerLayerType type);
        void ShowBlockingProgress(string message);
        void HideBlockingProgress();
        void ResetNavigation();
        void ShowInfo(UIElement info);
        void HideInfo();
        MemoryStream GetXpsStreamCopy();
    }

    /// <summary>
    /// The render model: keeps its settings and view models; loading renders nothing.
    /// </summary>
    public class XpsRenderViewModel : PropertyChangedBase, IPreviewModel, IXpsRenderViewModel
    {
        public XpsRenderViewModel(IPrintDialogFactory printDialogFactory, IRenderHostApp hostApp, IToolbar toolbar)
        {
        }

        public event EventHandler OnDocumentLoaded;
        public event EventHandler OnPageViewLoaded;
        public event RoutedEventHandler ZoomChanged;

        public ToolbarManager ToolbarManager { get; } = new ToolbarManager();
        public FixedDocumentSequence Document { get; }
        public bool IsDocumentLoaded { get; }
        public IDocumentViewer DocumentViewer { get; }
        public ScrollViewer ScrollViewer { get; }
        public double Zoom { get; set; }
        public bool IsRotationAllowed { get; set; }
        public bool IsReadOnly { get; set; }
        public int SelectedTabIndex { get; set; }
        public ISignatureViewModel SignatureViewModel { get; set; }
        public IAnnotationViewModel AnnotationViewModel { get; set; }

        public void SetRotationSaver(IRotationSaver rotationSaver)
        {
        }

        public void SetFactories(ISignatureFactory signatureFactory, IAnnotationFactory annotationFactory, IBarcodeLabelsFactory barcodeLabelsFactory)
        {
        }

        public void AddUpdateMask(EUpdateFlag flag)
        {
        }

        public void Load(Stream stream)
        {
        }

        public void Clear(bool isClose = false)
        {
        }

        public AdornerLayer GetAdornerLayer(AdornerLayerType type)
        {
            return null;
        }

        public void ShowBlockingProgress(string message)
        {
        }

        public void HideBlockingProgress()
        {
        }

        public void ResetNavigation()
        {
        }

        public void ShowInfo(UIElement info)
        {
        }

        public void HideInfo()
        {
        }

        public MemoryStream GetXpsStreamCopy()
        {
            return null;
        }
    }

    /// <summary>
    /// The preview model: creates its render model and hands the calls on to it.
    /// </summary>
    public class XpsPreviewModel : PropertyChangedBase, IPreviewModel
    {
        public XpsPreviewModel(AnnotationHandler annotationHandler, SignatureHandler signatureHandler,
            IPrintDialogFactory printDialogFactory, IRenderHostApp hostApp, IToolbar toolbar)
        {
            XpsRenderViewModel = new XpsRenderViewModel(printDialogFactory, hostApp, toolbar);
        }

        public XpsRenderViewModel XpsRenderViewModel { get; }

        public virtual int SelectedTabIndex { get; set; }

        public bool IsReadOnly
        {
            get { return XpsRenderViewModel.IsReadOnly; }
            set { XpsRenderViewModel.IsReadOnly = value; }
        }

        public ISignatureViewModel SignatureViewModel
        {
            get { return XpsRenderViewModel.SignatureViewModel; }
            set { XpsRenderViewModel.SignatureViewModel = value; }
        }

        public IAnnotationViewModel AnnotationViewModel
        {
            get { return XpsRenderViewModel.AnnotationViewModel; }
            set { XpsRenderViewModel.AnnotationViewModel = value; }
        }

        public void SetRotationSaver(IRotationSaver rotationSaver)
        {
            XpsRenderViewModel.SetRotationSaver(rotationSaver);
        }

        public void SetFactories(ISignatureFactory signatureFactory, IAnnotationFactory annotationFactory, IBarcodeLabelsFactory barcodeLabelsFactory)
        {
            XpsRenderViewModel.SetFactories(signatureFactory, annotationFactory, barcodeLabelsFactory);
        }

        public void AddUpdateMask(EUpdateFlag flag)
        {
            XpsRenderViewModel.AddUpdateMask(flag);
        }

        public void Load(Stream stream)
        {
            XpsRenderViewModel.Load(stream);
        }

        public virtual void Clear(bool isClose = false)
        {
            XpsRenderViewModel.Clear(isClose);
        }

        public virtual void LoadSettings()
        {
        }

        public virtual void SaveSettings()
        {
        }

        protected void AddTab(TabItem tab)
        {
        }
    }

    public class DocumentUserControl : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(IPreviewModel), typeof(DocumentUserControl));

        public IPreviewModel ViewModel
        {
            get { return (IPreviewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }
    }

    public class XpsPreview : DocumentUserControl
    {
    }

    public class XpsRenderView : DocumentUserControl
    {
    }
}
