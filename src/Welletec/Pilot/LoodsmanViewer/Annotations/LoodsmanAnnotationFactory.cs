/*
 * Creates the viewer's annotation parts: a manager bound to the user's proxy and the viewer's
 * adorner layer, a modifier that saves into the file at the stored path, and a builder that
 * reports loaded annotations to a listener. The path, lock, service and dispatcher are protected
 * so a subclass can build another modifier from them.
 */
using System.Windows.Documents;
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Viewer;
using ExternalViewer.Annotations;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    internal class LoodsmanAnnotationFactory : IAnnotationFactory
    {
        private readonly IUser _mUser;

        protected readonly string _filePath;
        protected readonly object _lockObject;
        protected readonly ILoodsman _loodsman;
        protected readonly Dispatcher _dispatcher;

        public LoodsmanAnnotationFactory(IUser user,
            string filePath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher)
        {
            _filePath = filePath;
            _mUser = user;
            _lockObject = lockObject;
            _loodsman = loodsman;
            _dispatcher = dispatcher;
        }

        #region Implementation of IAnnotationFactory

        public IAnnotationManager GetManager(IDocumentViewer documentViewerEx)
        {
            var proxy = new LoodsmanAnnotationProxy(_mUser);
            // The adorner layer is taken from the viewer's content host, whose content must be a
            // FrameworkElement or the cast throws.
            var adornerLayer = AdornerLayer.GetAdornerLayer((System.Windows.FrameworkElement)documentViewerEx.GetPartContentHost().Content);
            // The viewer is cast with as, so a viewer that isn't a DocumentViewerEx reaches both
            // helpers as null.
            var helper = new AnnotationServiceHelper(documentViewerEx as DocumentViewerEx, adornerLayer);
            var annotationHelper = new AnnotationAdornerHelper(documentViewerEx as DocumentViewerEx, adornerLayer);
            return new AnnotationManager(documentViewerEx, proxy, helper, annotationHelper, new AnnotationMerger(true));
        }

        public virtual IAnnotationModifier GetModifier()
        {
            // The embedded modifier writes the file, and the wrapper adds the lock and the
            // service's start, finish and cancel calls around it.
            return new LoodsmanAnnotationModifier(new EmbeddedAnnotationModifier(_filePath),
                _lockObject, _loodsman, _dispatcher);
        }

        public IAnnotationBuilder GetBuilder(IOnAnnotationLoadListener listener)
        {
            return new EmbeddedAnnotationBuilder(listener);
        }

        public void UpdateCurrentObject(IAnnotationBuilder annotationBuilder, IAnnotationModifier annotationModifier)
        {
        }

        #endregion
    }
}
