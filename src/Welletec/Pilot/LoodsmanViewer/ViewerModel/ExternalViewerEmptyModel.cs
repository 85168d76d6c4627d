/*
 * Viewer model whose document, toolbar and history members are all empty, so it can fill the
 * IExternalViewerModel slot without loading anything. It still owns a real XpsPreviewModel, built
 * with fresh annotation and signature handlers, no third argument and itself as host. It exposes
 * that model as Preview, so callers that clear the preview still reach a live object. The two
 * factory methods are the only members that do real work: they build Loodsman annotation and
 * signature factories for the given user, file, lock and Loodsman adapter.
 */
using System.IO;
using System.Windows.Input;
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.XpsRender.Viewer;
using Visualizer;
using Visualizer.Signatures;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    internal class ExternalViewerEmptyModel : PropertyChangedBase, ISignatureLoader, IRenderHostApp, IExternalViewerModel, IToolbarBehaviour
    {
        private readonly Dispatcher _dispatcher;
        private XpsPreviewModel _xpsPreviewModel;

        /// <summary>
        /// Fixed value: this model reports itself as a Loodsman render host whatever its state.
        /// </summary>
        public XpsRenderType AppType
        {
            get { return XpsRenderType.Loodsman; }
        }

        public ICommand ToggleNavigationCommand { get; private set; }
        public string ToggleListViewText { get; private set; }

        public XpsPreviewModel XpsPreviewModel
        {
            get { return _xpsPreviewModel; }
            set
            {
                _xpsPreviewModel = value;
                NotifyOfPropertyChange(() => XpsPreviewModel);
            }
        }

        public IPreviewModel Preview
        {
            get { return XpsPreviewModel; }
        }

        public ExternalViewerEmptyModel()
        {
            XpsPreviewModel = new XpsPreviewModel(new AnnotationHandler(),
                    new SignatureHandler(),
                    null,
                    this,
                    new Toolbar());
        }

        public Dispatcher GetDispatcher()
        {
            return _dispatcher;
        }

        /// <summary>
        /// Ignores the handlers and dispatcher passed in; the preview keeps the ones built in the
        /// constructor.
        /// </summary>
        public void InitModel(AnnotationHandler annotationHandler, SignatureHandler signatureHandler, PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher)
        {
        }

        public IAnnotationFactory GetAnnotationFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher)
        {
            return new LoodsmanAnnotationFactory(user, filepath, lockObject, loodsman, dispatcher);
        }


        public ISignatureFactory GetSignatureFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher)
        {
            // The listener gets this model as its signature loader, and this model's Load is
            // empty.
            var changeListener = new LoodsmanDocumentChangeListener(loodsman, lockObject, filepath, this);

            // Viewer settings are read from loodsman at the moment the factory is made.
            return new LoodsmanSignatureFactory(user, loodsman, changeListener, loodsman.GetViewerSettings());
        }

        public void ReloadCurrentFile()
        {
        }

        public void SaveAnnotations()
        {
        }

        public void OpenFile(string filePath, bool readOnly)
        {
        }

        public void Reload()
        {
        }

        public void ReloadHistory(int index)
        {
        }

        public void RaiseToolbarButtonsCanExecute()
        {
        }

        public void ReloadHistory()
        {
        }

        public void InitToolbar()
        {
        }

        public void Load(Stream stream)
        {
        }

        public void Clear()
        {
        }
    }
}
