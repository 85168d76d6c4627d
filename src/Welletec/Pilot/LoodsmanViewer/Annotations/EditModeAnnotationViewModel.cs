/*
 * An edit-mode annotation view model that loads nothing and reports no annotations and hidden
 * annotations, while saying the annotation service is started.
 */
using System.Windows.Annotations;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    class EditModeAnnotationViewModel : AnnotationViewModel
    {
        public EditModeAnnotationViewModel()
            : base(new AnnotationHandler(), new EmptyLoadingChanger())
        {
        }

        /// <summary>
        /// Left empty, so no annotations are read from the viewer in this mode.
        /// </summary>
        public override void Load(IDocumentViewer documentViewer)
        {
        }

        public override bool HasAnnotations
        {
            get { return false; }
        }

        public override bool AnnotationsVisible
        {
            get { return false; }
        }

        public override bool IsAnnotationServiceStarted
        {
            get { return true; }
        }
    }
}
