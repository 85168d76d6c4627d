/*
 * Hosts a WPF document viewer as a plugin and exposes it to a caller through a wrapper whose calls
 * return true or false. The Plugin constructor sets up the color scheme, the settings serializer,
 * the dialog service and a Russian culture, hooks unhandled dispatcher exceptions, and binds an
 * empty-document model. Initialize then builds a ModelWorker from the host API and user, replaces
 * the bound model with one made by the factory, and makes the host window the parent of dialogs.
 * LoadFile and Clear go to the model, and the signature getters go to the worker.
 * ExternalViewerWrapper catches every exception from these calls, keeps its message for
 * GetLastError and returns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.Theme.ColorScheme;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender.Signatures;
using Proxy.Net;
using Proxy.Net.CrossPlatform;
using Proxy.Net.WPF;
using Proxy.Net.WPF.Internal;
using Visualizer.ExceptionDialog;
using Visualizer.Tools;

namespace Visualizer
{
    [Plugin]
    [VisualPlugin]
    [NeedsManagedWrapper(typeof(ExternalViewerWrapper))]
    public partial class Plugin : VisualPlugin, IViewerControl
    {
        /// <summary>
        /// This is static, so every Plugin instance shares one dialog service, and each new
        /// constructor replaces it; ShowException and Initialize use the one made last.
        /// </summary>
        private static IDialogService DialogService;

        private IExternalViewerModel _viewModel;
        private readonly Dispatcher _dispatcher;
        private readonly IExternalViewerModelFactory _factory;
        /// <summary>
        /// ShowEmpty sets this flag; while it is true, Initialize replaces the data context with a
        /// new document model even if a model is already bound.
        /// </summary>
        private bool _wasEmpty;
        private IModelWorker _modelWorker;

        public Plugin()
        {
            ColorScheme.Initialize(Color.FromArgb(255, 83, 184, 114));
            LayoutSerializer.SetApplicationSettingsSerializer(new SettingsSerializer(new SettingsStoreFactory(), new List<Type>(), "LoodsmanExternalViewer"));

            DialogService = new DialogService();

            // This affects only the thread that runs the constructor, so DateTime parsing in
            // Signature follows this culture only on that thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru"); //ru-ru если хочется региональных настроек
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru");

            // Unhandled exceptions from this control's dispatcher go to ShowException, which marks
            // them handled so the dispatcher loop keeps running.
            Dispatcher.UnhandledException += ShowException;

            _factory = new ExternalViewerModelFactory();
            InitializeComponent();
            // The dispatcher is kept so that Initialize can give this control's dispatcher to
            // ModelWorker.
            _dispatcher = Dispatcher;
            ShowEmpty();

        }

        public void Initialize(ILoodsmanApi loodsmanApi, IUserExternal user,
            IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, LoodsmanPreviewType type)
        {

            // A new worker is built on every call, so signature queries after a second Initialize
            // go to the latest host API and user.
            _modelWorker = new ModelWorker(user, loodsmanApi, _dispatcher);

            _viewModel = DataContext as IExternalViewerModel;
            // An existing model is reused only when one is bound and the empty view was never
            // shown; otherwise the factory builds one for the given preview type and adapter
            // holder.
            if (_viewModel == null || _wasEmpty)
            {
                _viewModel = _factory.GetDocumentView(_modelWorker, fullScreenDataAdapterHolder, type);
                DataContext = _viewModel;
            }

            // Dialogs from the shared service are owned by the host window, whose native handle
            // comes from the new worker's handler.
            DialogService.SetParentWindow( new IntPtr(_modelWorker.LoodsmanHandler.GetWindowHandle()));

        }

        public void LoadFile(string fileName, bool readOnly)
        {
            // This reads DataContext rather than _viewModel, and does nothing if the bound object
            // is not an IExternalViewerModel.
            var viewModel = DataContext as IExternalViewerModel;
            if (viewModel != null)
            {
                viewModel.OpenFile(fileName, readOnly);
            }
        }

        public void Clear()
        {
            // This uses the field, which holds the empty model until Initialize replaces it.
            _viewModel.Clear();
        }

        public int GetSignatureCount()
        {
            // Initialize must run first; until then _modelWorker is null and the call throws, and
            // the wrapper reports that through GetLastError.
            return _modelWorker.GetSignatureCount();
        }

        public ISignature GetSignature(int index)
        {
            return _modelWorker.GetSignature(index);
        }

        private void ShowEmpty()
        {
            // The flag makes the next Initialize build a real document model in place of the
            // placeholder.
            _wasEmpty = true;
            // If the bound context is already an ExternalViewerNormalModel, it is kept and no
            // empty model is created.
            _viewModel = DataContext as ExternalViewerNormalModel;
            if (_viewModel != null)
                return;
            
            _viewModel = _factory.GetEmptyDocumentView();
            DataContext = _viewModel;
        }

        private void ShowException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // The exception is marked handled before anything else, so every dispatcher exception
            // is swallowed, whether or not a dialog appears.
            e.Handled = true;

            var exception = e.Exception;
            // An error is suppressed without a dialog when its message, or its direct inner
            // exception's message, contains the text URI; deeper inner exceptions are not checked.
            var isUriError = exception.Message.Contains("URI") ||
                             exception.InnerException != null && exception.InnerException.Message.Contains("URI");
            if (!isUriError)
                DialogService.ShowException(e.Exception);
        }


    }

    /// <summary>
    /// Adapts IViewerControl calls to a bool result plus a last-error message: each method catches
    /// any exception, stores its message in _lastError and returns false, and on failure the out
    /// values are set to 0 or null.
    /// </summary>
    public class ExternalViewerWrapper : VisualPluginWrapper, IExternalViewerApi, IHYCrossPlatformInterface
    {
        private IViewerControl PluginInstance
        {
            get
            {
                // This is null when the base instance does not implement IViewerControl; every
                // call below then throws, and the catch reports it as an error.
                return base.PluginInstance as IViewerControl;
            }
        }

        /// <summary>
        /// Success does not clear this field, so GetLastError keeps returning the message of the
        /// most recent failure.
        /// </summary>
        private String _lastError = String.Empty;
        public string GetLastError()
        {
            return _lastError;
        }

        public bool Initialize(ILoodsmanApi handler, IUserExternal user)
        {
            try
            {
                // This entry point passes no full-screen adapter holder and always asks for normal
                // preview.
                PluginInstance.Initialize(handler, user, null, LoodsmanPreviewType.NormalPreview);
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        public bool LoadFile(String fileName, bool readOnly)
        {
            try
            {
                PluginInstance.LoadFile(fileName, readOnly);
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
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
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        public bool GetSignatureCount(out int res)
        {
            try
            {
                res = PluginInstance.GetSignatureCount();
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                res = 0;
                return false;
            }
        }

        public bool GetSignature(int index, out ISignature res)
        {
            try
            {
                res = PluginInstance.GetSignature(index);
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                res = null;
                return false;
            }
        }
    }
}

namespace Welletec.Pilot.LoodsmanViewer
{
    /// <summary>
    /// Carries the document the user picked in the preview list, with its adapter index, file path
    /// and read-only flag.
    /// </summary>
    internal class SelectedFromPreviewDocumentArgs : EventArgs
    {
        public int Index;
        public string FilePath;
        public bool IsReadOnly;
    }
}

namespace Visualizer
{
    /// <summary>
    /// A read-only view over one SignatureDisplayParams that exposes its values under the
    /// ISignature names; Fio is the requested signer and IsMine is whether the user can sign.
    /// </summary>
    [Serializable]
    internal sealed class Signature : ISignature
    {
        private readonly SignatureDisplayParams _signatureDisplayParam;

        public Signature(SignatureDisplayParams signatureDisplayParam)
        {
            _signatureDisplayParam = signatureDisplayParam;
        }

        public string Fio
        {
            get { return _signatureDisplayParam.RequestedSigner; }
        }

        public string Role
        {
            get { return _signatureDisplayParam.Role; }
        }

        public bool IsSigned
        {
            get { return _signatureDisplayParam.IsSigned; }
        }

        /// <summary>
        /// This is true whenever a date string is present, even one that SignDate cannot parse.
        /// </summary>
        public bool HaveSignDate
        {
            get { return _signatureDisplayParam.SignDate != null; }
        }

        public DateTime SignDate
        {
            get
            {
                DateTime signedDateTime;
                // A missing or unparsable string gives default(DateTime); parsing follows the
                // current culture of the calling thread.
                return DateTime.TryParse(_signatureDisplayParam.SignDate, out signedDateTime) ? signedDateTime : new DateTime();
            }
        }

        // is signature valid
        public bool IsValid
        {
            get { return _signatureDisplayParam.IsValid; }
        }

        public bool IsMine
        {
            get { return _signatureDisplayParam.CanUserSign; }
        }
    }
}
