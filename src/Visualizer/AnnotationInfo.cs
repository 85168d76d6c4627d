/*
 * Wraps a WPF Annotation in the renderer's AnnotationInfo and exposes its user name, text and date
 * through IAnnotation; Login returns that wrapper's UserName.
 */
using System;
using System.Windows.Annotations;

namespace Visualizer
{
    public sealed class AnnotationInfo : IAnnotation
    {
        private readonly Welletec.Pilot.XpsRender.Annotations.AnnotationInfo _annotationInfo;
        
        public AnnotationInfo(Annotation annotation)
        {
            _annotationInfo = new Welletec.Pilot.XpsRender.Annotations.AnnotationInfo(annotation);
        }
        
        public string Login
        {
            get { return _annotationInfo.UserName; }
        }

        public string Text
        {
            get { return _annotationInfo.AnnotationText; }
        }

        public DateTime Date
        {
            get { return _annotationInfo.AnnotationDate; }
        }
    }
}
