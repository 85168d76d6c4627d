// Plain stand-in for the maker's annotation layer (Welletec.Pilot.XpsRender.Annotations), not that
// library: the store keeps annotations in one part of the package through WPF's XmlStreamStore,
// and nothing is drawn or merged.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows.Annotations;
using System.Windows.Annotations.Storage;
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

    /// <summary>
    /// Writes the annotations into the store of the file it is given.
    /// </summary>
    public class EmbeddedAnnotationModifier : IAnnotationModifier
    {
        private readonly string _filePath;

        public EmbeddedAnnotationModifier(string filePath)
        {
            _filePath = filePath;
        }

        public void SaveToDb(IEnumerable<Annotation> annotations)
        {
            using (var package = Package.Open(_filePath, FileMode.Open, FileAccess.ReadWrite))
            using (var annotationsStore = new AnnotationsStore(package))
            {
                foreach (var annotation in annotations)
                {
                    annotationsStore.DeleteAnnotation(annotation, false);
                    annotationsStore.AddAnnotation(annotation, true);
                }
            }
        }

        public void DeleteFromDb(Annotation annotation)
        {
            using (var package = Package.Open(_filePath, FileMode.Open, FileAccess.ReadWrite))
            using (var annotationsStore = new AnnotationsStore(package))
            {
                annotationsStore.DeleteAnnotation(annotation, true);
            }
        }
    }

    public class EmbeddedAnnotationBuilder : IAnnotationBuilder
    {
        public EmbeddedAnnotationBuilder(IOnAnnotationLoadListener listener)
        {
        }
    }

    /// <summary>
    /// Keeps the annotations in one part of the package; the part is made when the first
    /// annotation is added. A package opened here on a stream is closed on Dispose, the stream
    /// is left open.
    /// </summary>
    public class AnnotationsStore : IDisposable
    {
        private static readonly Uri PartUri = new Uri("/Annotations/Annotations.xml", UriKind.Relative);

        private readonly Package _package;
        private readonly Package _ownPackage;
        private Stream _partStream;
        private XmlStreamStore _store;

        public AnnotationsStore(Stream stream, FileAccess access) : this(Package.Open(stream, FileMode.Open, access))
        {
            _ownPackage = _package;
        }

        public AnnotationsStore(Package package)
        {
            _package = package;
        }

        public IList<Annotation> GetAnnotations()
        {
            return Store(false) == null ? new List<Annotation>() : _store.GetAnnotations();
        }

        public Annotation GetAnnotation(Annotation annotation)
        {
            return Store(false) == null ? null : _store.GetAnnotation(annotation.Id);
        }

        public void AddAnnotation(Annotation annotation, bool flush)
        {
            Store(true).AddAnnotation(annotation);
            if (flush)
                _store.Flush();
        }

        public void DeleteAnnotation(Annotation annotation, bool flush)
        {
            if (Store(false) == null)
                return;
            _store.DeleteAnnotation(annotation.Id);
            if (flush)
                _store.Flush();
        }

        public void Dispose()
        {
            if (_store != null)
            {
                if (_partStream.CanWrite)
                    _store.Flush();
                _store.Dispose();
                _partStream.Close();
            }
            if (_ownPackage != null)
                _ownPackage.Close();
        }

        private XmlStreamStore Store(bool create)
        {
            if (_store == null && (create || _package.PartExists(PartUri)))
            {
                var part = _package.PartExists(PartUri) ? _package.GetPart(PartUri)
                    : _package.CreatePart(PartUri, "application/vnd.ms-package.annotations+xml");
                _partStream = part.GetStream(FileMode.Open, _package.FileOpenAccess);
                _store = new XmlStreamStore(_partStream);
            }
            return _store;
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
