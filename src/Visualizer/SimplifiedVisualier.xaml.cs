/*
 * Hosts an XPS document viewer as a visual plugin and lets outside callers open a file, clear the
 * view and stamp a barcode and text block onto a document. The control's constructor sets the
 * theme, settings storage and culture, then builds or reuses a SimplifiedExternalViewerModel and
 * attaches it to the xpsRenderView from XAML. The model owns the render view model and turns
 * barcode requests into a labels factory, then saves positions through its modifier once stored
 * labels finish loading. SimplifiedViewerWrapper is the outward API: each call goes to the plugin
 * instance, and any exception becomes a false result plus a stored message.
 */
using Proxy.Net.CrossPlatform;
using Welletec.Pilot.Theme.ColorScheme;
using Welletec.Pilot.VisualElements.Tools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Visualizer.ExceptionDialog;
using Welletec.Pilot.XpsRender.Viewer;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.Signatures;
using System.Xml.Linq;
using Visualizer.Tools;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Tools;
using Color = System.Windows.Media.Color;

namespace Visualizer
{
    [Proxy.Net.VisualPlugin]
    [Proxy.Net.CrossPlatform.NeedsManagedWrapper(typeof(SimplifiedViewerWrapper))]
    [Proxy.Net.Plugin]
    public partial class SimplifiedVisualier : Proxy.Net.WPF.VisualPlugin, ISimplifiedViewerControl
    {
        /// <summary>
        /// Static, so every instance shares one service, and each new control replaces it in its
        /// constructor.
        /// </summary>
        private static IDialogService _dialogService;
        private SimplifiedExternalViewerModel _viewModel;

        public SimplifiedVisualier()
        {
            ColorScheme.Initialize(Color.FromArgb(255, 83, 184, 114));
            LayoutSerializer
                .SetApplicationSettingsSerializer(
                    new SettingsSerializer(new SettingsStoreFactory(null), new List<Type>(), "ExternalViewer"));
            // Created before the dispatcher handler below is attached, because ShowException sends
            // every unhandled dispatcher exception to this service.
            _dialogService = new DialogService();
            // Culture is set on the constructing thread only, so the Double.Parse calls in
            // AddBarcodeLabels must name InvariantCulture to read numbers with a dot.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru");
            // Marking the exception handled keeps the dispatcher running after the dialog appears,
            // so the host is not torn down by one failure.
            Dispatcher.UnhandledException += ShowException;
            InitializeComponent();
            // Must follow InitializeComponent, because InitViewModel reads the xpsRenderView field
            // that the XAML load creates.
            InitViewModel();
            
        }

        /// <summary>
        /// Uses the current DataContext rather than _viewModel, so it does nothing if DataContext
        /// has since been set to another type.
        /// </summary>
        public void LoadFile(string fileName)
        {
            var dataContext = DataContext as SimplifiedExternalViewerModel;
            dataContext?.OpenFile(fileName);
        }

        public void Clear()
        {
            _viewModel.Clear();
        }

        public void AddBarcodeLabels(string fileName, string textBlock, string barcode)
        {
            _viewModel.AddBarcodeLabels(fileName, textBlock, barcode);
        }

        private void ShowException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            _dialogService.ShowException(e.Exception);
        }

        private void InitViewModel()
        {
            // An existing SimplifiedExternalViewerModel in DataContext is reused, and a new one is
            // made only when none is there.
            _viewModel = DataContext as SimplifiedExternalViewerModel;
            if (_viewModel == null)
            {
                _viewModel = new SimplifiedExternalViewerModel(Dispatcher);
                DataContext = _viewModel;
            }
            // The render view is attached and initialised only once, so a reused model keeps its
            // existing XpsRenderModel.
            if (_viewModel.XpsRenderView == null)
            {
                _viewModel.XpsRenderView = xpsRenderView;
                _viewModel.InitRenderView();
            }
        }
    }

    /// <summary>
    /// Viewer state behind the plugin. InitRenderView must run before OpenFile, Clear or
    /// AddBarcodeLabels, since each of these dereferences XpsRenderModel.
    /// </summary>
    internal class SimplifiedExternalViewerModel : PropertyChangedBase, IRenderHostApp
    {
        private readonly Dispatcher _dispatcher;

        public SimplifiedExternalViewerModel(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public Welletec.Pilot.XpsRender.XpsRenderType AppType => Welletec.Pilot.XpsRender.XpsRenderType.NoApplication;

        /// <summary>
        /// Gives the render host the dispatcher of the control that created this model.
        /// </summary>
        public Dispatcher GetDispatcher()
        {
            return _dispatcher;
        }

        public System.Windows.Input.ICommand ToggleNavigationCommand { get; private set; }

        public string ToggleListViewText { get; private set; }

        private IPreviewModel _xpsRenderModel;

        public IPreviewModel XpsRenderModel
        {
            get => _xpsRenderModel;
            set
            {
                _xpsRenderModel = value;
                NotifyOfPropertyChange(() => XpsRenderModel);
            }
        }

        public XpsRenderView XpsRenderView;

        public void InitRenderView()
        {
            // The printer dialog factory gets a zero window handle, so it has no owner window.
            XpsRenderModel = new XpsRenderViewModel(new PrinterDialogFactory(new IntPtr()), this, new Welletec.Pilot.XpsRender.Viewer.Toolbar());
            // Sets up the edit-mode annotation and signature models, which let the user change the
            // document.
            XpsRenderModel.AnnotationViewModel = new EditModeAnnotationViewModel();
            XpsRenderModel.SignatureViewModel = new EditModeSignatureViewModel();
            ((DocumentUserControl)XpsRenderView).ViewModel = XpsRenderModel;
        }

        public void OpenFile(string fileName)
        {
            // The rotation saver is tied to this file before loading, so rotations made later in
            // the view are saved against the right path.
            XpsRenderModel.SetRotationSaver(new RotatorSaver(fileName));
            // The stream is closed as soon as Load returns.
            using (var fileStream = File.OpenRead(fileName))
            {
                XpsRenderModel.Load(fileStream);
            }
        }

        public void Clear()
        {
            // Clears the loaded document through the render model, passing false.
            XpsRenderModel.Clear(false);
        }

        public void AddBarcodeLabels(string fileName, string textBlock, string barcode)
        {
            var factory = new LoodsmanCreateBarcodeLabelsFactory(fileName, textBlock, barcode);
            // Only the third factory is set; the first two are passed as null.
            XpsRenderModel.SetFactories(null, null, factory);
            // если нет строки печати, то запишем ее в xps документ, для того чтоб модификатор потом ее нашел
            var printString = XpsTools.TryParseXml(barcode);
            // The barcode XML is parsed once up front, so malformed input throws here, before any
            // import starts.
            var barcodeForXps = BarcodeLabelsXpsWriter.GetBarcode(printString, printString.Value);

            var importer = new LoodsmanBarcodeLabelsImporter(fileName);
            var modifier = factory.GetModifier();

            // The handler runs after LoadAsync finishes, after this method has already returned.
            // It captures barcodeForXps and textBlock and may reassign both.
            importer.OnLoaded += (sender, args) =>
            {
                // If nothing is stored yet for this file, the new barcode and text block are saved
                // at their default positions.
                if (String.IsNullOrEmpty(args.Barcode) && String.IsNullOrEmpty(args.TextLabels))
                {
                    modifier.SaveBarcode(barcodeForXps);
                    modifier.SaveLabels(textBlock);
                }
                else
                {
                    // Otherwise the stored positions are kept: offsets from the saved barcode, if
                    // there is one, are moved onto the new one.
                    if (!String.IsNullOrEmpty(args.Barcode))
                    {
                        var barcodeOffsets = XpsTools.GetOffsetsOfBarcode(args.Barcode);
                        // The stored offsets come back as strings and are parsed with the
                        // invariant culture, so "12.5" reads as twelve and a half even under the
                        // "ru" culture, where a comma is the decimal separator. A non-numeric
                        // offset throws FormatException.
                        barcodeForXps = XpsTools.SetOffsetsToBarcode(barcodeForXps, Double.Parse(barcodeOffsets.Item1, CultureInfo.InvariantCulture), Double.Parse(barcodeOffsets.Item2, CultureInfo.InvariantCulture));

                        XElement storedBarcodeXml = XElement.Parse(args.Barcode);

                        XElement barcodeXml = XElement.Parse(barcodeForXps);
                        // ReplaceAttributes removes every attribute of the new element and copies
                        // in all attributes of the stored one. The element keeps its own child
                        // content.
                        barcodeXml.ReplaceAttributes(storedBarcodeXml.Attributes());
                        barcodeForXps = barcodeXml.ToString();
                    }

                    modifier.SaveBarcode(barcodeForXps);

                    // The new labels take their offsets from the stored ones, so labels the user
                    // moved keep their places.
                    textBlock = XpsTools.SetTextLabelsOffsets(args.TextLabels, textBlock);
                    modifier.SaveLabels(textBlock);
                }

            };
            importer.LoadAsync();
        }
    }

    /// <summary>
    /// Never lets an exception cross the external API. Each method returns true on success, or
    /// false with the message kept for GetLastError.
    /// </summary>
    public class SimplifiedViewerWrapper : Proxy.Net.WPF.Internal.VisualPluginWrapper, IExternalSimplifiedViewerApi
    {
        /// <summary>
        /// Holds the last failure message. It starts empty and is not reset by a later success, so
        /// read it only after a call returns false.
        /// </summary>
        private string _lastError = string.Empty;

        /// <summary>
        /// Null if the hosted plugin does not implement ISimplifiedViewerControl; the calls below
        /// then throw NullReferenceException, which the catch blocks turn into false.
        /// </summary>
        private ISimplifiedViewerControl PluginInstance => base.PluginInstance as ISimplifiedViewerControl;

        public string GetLastError()
        {
            return _lastError;
        }

        public bool LoadFile(string fileName)
        {
            try
            {
                PluginInstance.LoadFile(fileName);
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                return false;
            }
        }

        public bool Clear()
        {
            try
            {
                PluginInstance.Clear();
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                return false;
            }
        }

        public bool AddTextBlockAndBarcode(string fileName, string textBlock, string barcode)
        {
            try
            {
                PluginInstance.AddBarcodeLabels(fileName, textBlock, barcode);
                return true;
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                return false;
            }
        }
    }
}
