/*
 * Saves and deletes annotations directly in the package file at the given path, and reports each
 * write to the fullscreen data adapter under the master model's current document index. Each
 * operation holds the shared lock, calls StartSaveFile, writes, then calls FinishSaveFile, or
 * calls CancelSaveFile and rethrows if the write fails. Saves are marshalled to the dispatcher
 * thread; deletes run on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Windows.Annotations;
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Annotations;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    internal class LoodsmanAnnotationModifierFullscreen : IAnnotationModifier
    {
        private readonly string _filePath;
        private readonly object _lockObject;
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;
        private readonly Dispatcher _dispatcher;
        private readonly ExternalViewerComparableMasterModel _masterModel;

        public LoodsmanAnnotationModifierFullscreen(string filePath, object lockObject,
            IFullScreenDataAdapter fullScreenDataAdapter, Dispatcher dispatcher, ExternalViewerComparableMasterModel masterModel)
        {
            // A null or empty path is rejected at construction rather than when the first save
            // opens the file.
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentException(LocalizationResources.PathIsNullOrEmpty);

            _filePath = filePath;
            _lockObject = lockObject;
            _fullScreenDataAdapter = fullScreenDataAdapter;
            _dispatcher = dispatcher;
            _masterModel = masterModel;
        }

        #region Implementation of IAnnotationModifier

        public void SaveToDb(IEnumerable<Annotation> annotations)
        {
            _dispatcher.Invoke(() => SaveToDbInternal(annotations));
        }

        private void SaveToDbInternal(IEnumerable<Annotation> annotations)
        {
            lock (_lockObject)
            {
                // The index is read once inside the lock. Start, cancel and finish all report the
                // same document, even if the master model moves to another one during the write.
                int currentIndex = _masterModel.CurrentDocIndex;
                _fullScreenDataAdapter.StartSaveFile(currentIndex);
                // The file must already exist. The store and package are disposed, flushing the
                // changes, before FinishSaveFile is reported; a failed write is cancelled.
                try
                {
                    using (var package = Package.Open(_filePath, FileMode.Open, FileAccess.ReadWrite))
                    using (var annotationsStore = new AnnotationsStore(package))
                    {
                        foreach (var annotation in annotations)
                        {
                            // An annotation not yet in the store is added. One already present is
                            // deleted and added again, so the given copy replaces the stored one.
                            if (annotationsStore.GetAnnotation(annotation) == null)
                            {
                                annotationsStore.AddAnnotation(annotation, true);
                                continue;
                            }
                            annotationsStore.DeleteAnnotation(annotation, true);
                            annotationsStore.AddAnnotation(annotation, true);
                        }
                    }
                }
                catch (Exception)
                {
                    _fullScreenDataAdapter.CancelSaveFile(currentIndex);
                    throw;
                }
                _fullScreenDataAdapter.FinishSaveFile(currentIndex);
            }
        }

        public void DeleteFromDb(Annotation annotation)
        {
            lock (_lockObject)
            {
                // As in the save, the index is read once so all adapter calls name the same
                // document.
                int currentIndex = _masterModel.CurrentDocIndex;
                _fullScreenDataAdapter.StartSaveFile(currentIndex);
                try
                {
                    using (var package = Package.Open(_filePath, FileMode.Open, FileAccess.ReadWrite))
                    using (var annotations = new AnnotationsStore(package))
                    {
                        // Disposing the store and package before FinishSaveFile means the deletion
                        // is written before it is reported.
                        annotations.DeleteAnnotation(annotation, true);
                    }
                }
                catch (Exception)
                {
                    _fullScreenDataAdapter.CancelSaveFile(currentIndex);
                    throw;
                }
                _fullScreenDataAdapter.FinishSaveFile(currentIndex);
            }
        }

        #endregion
    }
}
