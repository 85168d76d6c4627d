/*
 * Bridges a document viewer model and the Loodsman host. It wraps the host user and API in
 * adapters, builds annotation and signature handlers, binds factories to the current file and
 * loads that file into an IPreviewModel. Reload must run before LoadFile, SetFactoriesForModels,
 * Load or SaveAnnotation, because it is the only place here that creates the two handlers; the
 * later calls only swap the factories inside them. One lock object is handed to every annotation
 * factory, signature factory and change listener built here, so they all share it. The signature
 * count and lookup read the view model captured by the last LoadFile or SetFactoriesForModels
 * call.
 */
using System;
using System.IO;
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.XpsRender.Viewer;
using Visualizer.Signatures;
using Visualizer.Tools;
using DrawingPoint = System.Windows.Point;

namespace Visualizer
{
    // класс, реализующий комуникацию между Моделью плагина Просмотрщика документов и Хостом Предпросмотра
    public class ModelWorker : IModelWorker, ISignatureLoader
    {
        private readonly ILoodsman _loodsman;
        private readonly ILoodsmanApi _loodsmanApi;
        private readonly IUser _user;
        private readonly IUserExternal _userExternal;
        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// Null until MakeFullscreenDataAdapter runs, and the FullScreenDataAdapter property
        /// returns it as is.
        /// </summary>
        private IFullScreenDataAdapter _fullScreenDataAdapter;

        private SignatureHandler _signatureHandler;
        private AnnotationHandler _annotationHandler;
        private SignatureViewModel _signatureViewModel;
        private readonly object _lockObject = new object();

        /// <summary>
        /// Path of the document whose factories are current: LoadFile and SetFactoriesForModels set
        /// it, and Reload clears it.
        /// </summary>
        private string _currentFileName;

        public ILoodsman LoodsmanHandler { get { return _loodsman; } }
        public ILoodsmanApi LoodsmanApiHandler { get { return _loodsmanApi; } }
        public IFullScreenDataAdapter FullScreenDataAdapter { get { return _fullScreenDataAdapter; } }
        public IUserExternal UserExternal { get { return _userExternal; } }

        public ModelWorker(IUserExternal user, ILoodsmanApi loodsmanApiHandler, Dispatcher dispatcher)
        {
            // The host user is wrapped together with the API into the IUser that every factory
            // receives, while the raw IUserExternal stays available through UserExternal.
            _user = new UserAdapter(user, loodsmanApiHandler);
            _userExternal = user;
            _loodsmanApi = loodsmanApiHandler;
            _loodsman = new LoodsmanAdapter(_loodsmanApi);
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Binds both handlers to factories from the external viewer for filePath and passes the
        /// read-only flag to whichever view models are the concrete local types. It then installs
        /// rotation saving and a barcode label factory, and finally reads the file into the
        /// preview.
        /// </summary>
        public void LoadFile(string filePath, bool readOnly, IPreviewModel previewModel, IExternalViewerModel externalViewer)
        {
            _currentFileName = filePath;
            previewModel.IsReadOnly = readOnly;

            // З А Г Р У З К А  А Н Н О Т А Ц И Й (заранее получаем из внешнего кода)
            IAnnotationFactory annotationFactory = externalViewer.GetAnnotationFactory(_user, filePath, _lockObject, _loodsman, _dispatcher);
            _annotationHandler.SetFactory(annotationFactory);

            // З А Г Р У З К А  П О Д П И С Е Й (заранее получаем из внешнего кода)
            ISignatureFactory signatureFactory = externalViewer.GetSignatureFactory(_user, filePath, _lockObject, _loodsman, _dispatcher);
            _signatureHandler.SetFactory(signatureFactory);

            // The cast yields null for any other view model type, and in that case the read-only
            // flag is not forwarded.
            _signatureViewModel = previewModel.SignatureViewModel as SignatureViewModel;
            if (_signatureViewModel != null)
                _signatureViewModel.SetIsReadOnly(readOnly);

            var annotationViewModel = previewModel.AnnotationViewModel as AnnotationViewModel;
            if (annotationViewModel != null)
                annotationViewModel.SetIsReadOnly(readOnly);

            previewModel.SetRotationSaver(new RotatorSaver(_currentFileName, _loodsman));
            // The preview gets the same factory instances that were set on the handlers, so both
            // work against the same objects.
            previewModel.SetFactories(signatureFactory, annotationFactory, new LoodsmanBarcodeLabelsFactory(filePath, _loodsman, externalViewer, readOnly));

            // The file stream is disposed as soon as previewModel.Load returns.
            using (var stream = File.OpenRead(filePath))
                previewModel.Load(stream);       
        }

        /// <summary>
        /// Recreates both handlers without a document and clears the preview. It then passes the
        /// fresh handlers to the external viewer's InitModel together with a printer dialog
        /// factory.
        /// </summary>
        public void Reload(IExternalViewerModel externalViewer)
        {
            // Cleared first, so the change listener below is built without the previous file's
            // path.
            _currentFileName = String.Empty;

            _annotationHandler = new AnnotationHandler(externalViewer.GetAnnotationFactory(_user, String.Empty, _lockObject, _loodsman, _dispatcher));

            // The listener receives this worker as its signature loader, which exposes Load.
            var signatureChangeListener = new LoodsmanDocumentChangeListener(_loodsman, _lockObject, _currentFileName, this);
            var signatureFactory = new LoodsmanSignatureFactory(_user, _loodsman, signatureChangeListener, _loodsman.GetViewerSettings());
            _signatureHandler = new SignatureHandler(signatureFactory);

            if (externalViewer.Preview != null)
                externalViewer.Preview.Clear(false);

            // Stays zero unless a Loodsman adapter is present to supply the host window handle for
            // PrinterDialogFactory.
            IntPtr parentWindowHandle = default(IntPtr);

            if (_loodsman != null)
                parentWindowHandle = new IntPtr(_loodsman.GetWindowHandle());

            externalViewer.InitModel(_annotationHandler, _signatureHandler, new PrinterDialogFactory(parentWindowHandle), _dispatcher);
        }

        public void Clear(IExternalViewerModel externalViewer)
        {
            if (externalViewer.Preview != null)
            {
                externalViewer.Preview.Clear(false);
            }
            // Forces a full garbage collection right after the preview drops its content.
            GC.Collect();
        }

        public Dispatcher GetDispatcher()
        {
            return _dispatcher;
        }

        /// <summary>
        /// Works like LoadFile but uses locally built Loodsman factories instead of the external
        /// viewer's, and does not load the file. It first flags the preview to update everything.
        /// </summary>
        public void SetFactoriesForModels(IPreviewModel previewModel, string filePath, bool readOnly)
        {
            previewModel.AddUpdateMask(EUpdateFlag.UpdateAll);
            _currentFileName = filePath;

            _annotationHandler.SetFactory(new LoodsmanAnnotationFactory(_user, filePath, _lockObject, _loodsman, _dispatcher));

            var signatureChangeListener = new LoodsmanDocumentChangeListener(_loodsman, _lockObject, _currentFileName, this);
            _signatureHandler.SetFactory(new LoodsmanSignatureFactory(_user, _loodsman, signatureChangeListener, _loodsman.GetViewerSettings()));

            _signatureViewModel = previewModel.SignatureViewModel as SignatureViewModel;
            if (_signatureViewModel != null)
                _signatureViewModel.SetIsReadOnly(readOnly);

            var annotationViewModel = previewModel.AnnotationViewModel as AnnotationViewModel;
            if (annotationViewModel != null)
                annotationViewModel.SetIsReadOnly(readOnly);
        }

        /// <summary>
        /// Entry point of ISignatureLoader: clears the handler's signatures, then loads them again
        /// from stream.
        /// </summary>
        public void Load(Stream stream)
        {
            _signatureHandler.Clear();
            _signatureHandler.Load(stream);
        }

        public int GetSignatureCount()
        {
            return _signatureViewModel.SignaturesCollection.Count;
        }

        public ISignature GetSignature(int index)
        {
            // Wraps the view model's entry at index in a new Signature on each call, so index must
            // be below GetSignatureCount.
            return new Signature(_signatureViewModel.SignaturesCollection[index]);
        }

        public void SaveAnnotation()
        {
            _annotationHandler.Save();
        }

        public void MakeFullscreenDataAdapter()
        {
            // Replaces any earlier adapter with one built from the API's current fullscreen data.
            _fullScreenDataAdapter = new FullScreenDataAdapter(_loodsmanApi.GetFullScreenData());
        }
    }
}
