// Plain stand-in for the maker's XPS viewer (Welletec.Pilot.XpsRender, .Viewer, .Printer,
// .Adorners, .RenderToImage), not that library. Nothing is drawn or printed by hand: the loaded
// document is shown in WPF's DocumentViewer, with the toolbar's commands as buttons above it and
// the kept tabs beside it; the models keep what is handed to them, the toolbar calls its
// behaviour back, and every other member does nothing and returns its type's default.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender.Adorners;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Tools;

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

    /// <summary>
    /// Keeps the buttons in the order they are added; the side asked for is not kept.
    /// </summary>
    public class ToolbarManager
    {
        public ObservableCollection<ToolbarItem> Items { get; } = new ObservableCollection<ToolbarItem>();

        public void AddToolbarButton(ToolbarItem item, bool isRight)
        {
            Items.Add(item);
        }

        public void AddToolbarButtonPrelast(ToolbarItem item)
        {
            Items.Insert(Math.Max(Items.Count - 1, 0), item);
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
    /// The render model: keeps its settings and view models and opens the loaded document.
    /// </summary>
    public class XpsRenderViewModel : PropertyChangedBase, IPreviewModel, IXpsRenderViewModel
    {
        private Uri _packageUri;
        private XpsDocument _xpsDocument;

        public XpsRenderViewModel(IPrintDialogFactory printDialogFactory, IRenderHostApp hostApp, IToolbar toolbar)
        {
        }

        public event EventHandler OnDocumentLoaded;
        public event EventHandler OnPageViewLoaded;
        public event RoutedEventHandler ZoomChanged;

        public ToolbarManager ToolbarManager { get; } = new ToolbarManager();
        public FixedDocumentSequence Document { get; private set; }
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

        /// <summary>
        /// Opens the document from a copy of the stream, so the caller may close the stream.
        /// </summary>
        public void Load(Stream stream)
        {
            Clear();
            var package = Package.Open(IoUtils.CreateMemoryStream(stream));
            _packageUri = new Uri("memorystream://" + Guid.NewGuid() + ".xps");
            PackageStore.AddPackage(_packageUri, package);
            _xpsDocument = new XpsDocument(package, CompressionOption.NotCompressed, _packageUri.AbsoluteUri);
            Document = _xpsDocument.GetFixedDocumentSequence();
            NotifyOfPropertyChange(() => Document);
        }

        public void Clear(bool isClose = false)
        {
            Document = null;
            NotifyOfPropertyChange(() => Document);
            if (_packageUri == null)
                return;
            var package = PackageStore.GetPackage(_packageUri);
            PackageStore.RemovePackage(_packageUri);
            _xpsDocument.Close();
            package.Close();
            _packageUri = null;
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
        private readonly SignatureHandler _signatureHandler;

        public XpsPreviewModel(AnnotationHandler annotationHandler, SignatureHandler signatureHandler,
            IPrintDialogFactory printDialogFactory, IRenderHostApp hostApp, IToolbar toolbar)
        {
            _signatureHandler = signatureHandler;
            XpsRenderViewModel = new XpsRenderViewModel(printDialogFactory, hostApp, toolbar);
            SignatureViewModel = new SignatureViewModel(signatureHandler, new EmptyLoadingChanger(), this);
            AnnotationViewModel = new AnnotationViewModel(annotationHandler, new EmptyLoadingChanger());
        }

        public XpsRenderViewModel XpsRenderViewModel { get; }

        public ObservableCollection<TabItem> Tabs { get; } = new ObservableCollection<TabItem>();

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
            _signatureHandler.Clear();
            _signatureHandler.Load(stream);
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
            Tabs.Add(tab);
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

    /// <summary>
    /// The toolbar's commands as buttons above the document, and the kept tabs beside it; a tab
    /// header shows its Title.
    /// </summary>
    public class XpsPreview : DocumentUserControl
    {
        public XpsPreview()
        {
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetBinding(Button.CommandProperty, new Binding("Command"));
            button.SetBinding(ContentProperty, new Binding("Command.Hint"));
            var toolbar = new ItemsControl
            {
                ItemTemplate = new DataTemplate { VisualTree = button },
                ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)))
            };
            toolbar.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("XpsRenderViewModel.ToolbarManager.Items"));
            DockPanel.SetDock(toolbar, Dock.Top);

            var title = new FrameworkElementFactory(typeof(TextBlock));
            title.SetBinding(TextBlock.TextProperty, new Binding("Title"));
            var tabs = new TabControl { ItemContainerStyle = new Style(typeof(TabItem)) };
            tabs.ItemContainerStyle.Setters.Add(new Setter(HeaderedContentControl.HeaderTemplateProperty, new DataTemplate { VisualTree = title }));
            tabs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Tabs"));
            tabs.SetBinding(Selector.SelectedIndexProperty, new Binding("SelectedTabIndex"));
            DockPanel.SetDock(tabs, Dock.Right);

            var viewer = new DocumentViewerEx();
            viewer.SetBinding(DocumentViewer.DocumentProperty, new Binding("XpsRenderViewModel.Document"));

            var panel = new DockPanel { Children = { toolbar, tabs, viewer } };
            panel.SetBinding(DataContextProperty, new Binding("ViewModel") { Source = this });
            Content = panel;
        }
    }

    /// <summary>
    /// The document of its render model.
    /// </summary>
    public class XpsRenderView : DocumentUserControl
    {
        public XpsRenderView()
        {
            var viewer = new DocumentViewerEx();
            viewer.SetBinding(DocumentViewer.DocumentProperty, new Binding("ViewModel.Document") { Source = this });
            Content = viewer;
        }
    }
}
