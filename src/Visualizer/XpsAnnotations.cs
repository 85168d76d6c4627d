/*
 * A plugin that reads the annotations stored in an XPS file into a list of AnnotationInfo
 * wrappers, then serves their count and items by index. Open must run before the other members,
 * because only Open creates the list; Close empties it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Proxy.Net;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    [Plugin]
    public class XpsAnnotations : NonVisualPlugin, IXpsAnnotations, IHYCrossPlatformInterface
    {
        private List<AnnotationInfo> _annotationsList;

        public void Open(string fileName)
        {
            // The file is opened read-write, and both the stream and the store are disposed once
            // the list is built.
            using (var fs = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite))
            using (var annotations = new Welletec.Pilot.XpsRender.Annotations.AnnotationsStore(fs, FileAccess.ReadWrite))
            {
                LoadAnnotationList(annotations.GetAnnotations());
            }
        }

        public void Close()
        {
            _annotationsList.Clear();
        }

        public int GetAnnotationsCount()
        {
            return _annotationsList.Count();
        }

        public IAnnotation GetAnnotation(int index)
        {
            // Any index outside 0 to count minus one throws from the list.
            return _annotationsList[index];
        }

        private void LoadAnnotationList(IEnumerable<System.Windows.Annotations.Annotation> annotations)
        {
            _annotationsList = new List<AnnotationInfo>();
            foreach (var annotation in annotations)
            {
                _annotationsList.Add(new AnnotationInfo(annotation));
            }
        }
    }
}
