// Plain stand-in for the maker's annotation layer (Welletec.Pilot.XpsRender.Annotations), not that
// library: the store keeps annotations in memory only, and nothing is drawn or merged.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows.Annotations;
using System.Windows.Documents;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.XpsRender.Annotations
{
    public interface IAnnotationFactory
    {
        IAnnotationManager GetManager(IDocumentViewer documentViewer);
        IAnnotationModifier GetModifier();
        IAnnotationBuilder GetBuilder(IOnAnnotationLoadListener listener);
        void UpdateCurrentObject(IAnnotationBuilder annotationBuilder, IAnnotationModifier annotationModifier);
    }

    public interface IAnnotationManager
    {
    }

    public interface IAnnotationModifier
    {
        void SaveToDb(IEnumerable<Annotation> annotations);
        void DeleteFromDb(Annotation annotation);
    }

    public interface IAnnotationBuilder
    {
    }

    public interface IOnAnnotationLoadListener
    {
    }

    public interface IAnnotationProxy
    {
        string GetUserName();
        string GetUserMark();
        Guid GetUserId();
        bool CanUserEdit(Annotation annotation);
    }

    public interface IAnnotationViewModel
    {
    }

    public class AnnotationHandler
    {
        public AnnotationHandler(IAnnotationFactory factory = null)
        {
        }

        public void SetFactory(IAnnotationFactory factory)
        {
        }

        public void Save()
        {
        }
    }

    public class AnnotationViewModel : IAnnotationViewModel
    {
        public AnnotationViewModel(AnnotationHandler annotationHandler, ILoadingChanger loadingChanger)
        {
        }

        public virtual bool HasAnnotations { get; }
        public virtual bool AnnotationsVisible { get; }
        public virtual bool IsAnnotationServiceStarted { get; }

        public virtual void Load(IDocumentViewer documentViewer)
        {
        }

        public void SetIsReadOnly(bool isReadOnly)
        {
        }
    }

    public class AnnotationServiceHelper
    {
        public AnnotationServiceHelper(DocumentViewerEx documentViewer, AdornerLayer adornerLayer)
        {
        }
    }

    public class AnnotationAdornerHelper
    {
        public AnnotationAdornerHelper(DocumentViewerEx documentViewer, AdornerLayer adornerLayer)
        {
        }
    }

    public class AnnotationMerger
    {
        public AnnotationMerger(bool mergeAll)
        {
        }
    }

    public class AnnotationManager : IAnnotationManager
    {
        public AnnotationManager(IDocumentViewer documentViewer, IAnnotationProxy proxy, AnnotationServiceHelper serviceHelper,
            AnnotationAdornerHelper adornerHelper, AnnotationMerger merger)
        {
        }
    }

    public class EmbeddedAnnotationModifier : IAnnotationModifier
    {
        public EmbeddedAnnotationModifier(string filePath)
        {
        }

        public void SaveToDb(IEnumerable<Annotation> annotations)
        {
        }

        public void DeleteFromDb(Annotation annotation)
        {
        }
    }

    public class EmbeddedAnnotationBuilder : IAnnotationBuilder
    {
        public EmbeddedAnnotationBuilder(IOnAnnotationLoadListener listener)
        {
        }
    }

    /// <summary>
    /// Keeps the annotations added to it in memory; nothing is read from or written to the package.
    /// </summary>
    public class AnnotationsStore : IDisposable
    {
        private readonly List<Annotation> _annotations = new List<Annotation>();

        public AnnotationsStore(Stream stream, FileAccess access)
        {
        }

        public AnnotationsStore(Package package)
        {
        }

        public IList<Annotation> GetAnnotations()
        {
            return _annotations;
        }

        public Annotation GetAnnotation(Annotation annotation)
        {
            return _annotations.FirstOrDefault(stored => stored.Id == annotation.Id);
        }

        public void AddAnnotation(Annotation annotation, bool flush)
        {
            _annotations.Add(annotation);
        }

        public void DeleteAnnotation(Annotation annotation, bool flush)
        {
            _annotations.RemoveAll(stored => stored.Id == annotation.Id);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Reads the first author, the creation time and the text of the first cargo.
    /// </summary>
    public class AnnotationInfo
    {
        public AnnotationInfo(Annotation annotation)
        {
            UserName = annotation.Authors.FirstOrDefault();
            AnnotationDate = annotation.CreationTime;
            AnnotationText = annotation.Cargos.SelectMany(cargo => cargo.Contents).Select(content => content.InnerText).FirstOrDefault();
        }

        public string UserName { get; }
        public string AnnotationText { get; }
        public DateTime AnnotationDate { get; }
    }
}
