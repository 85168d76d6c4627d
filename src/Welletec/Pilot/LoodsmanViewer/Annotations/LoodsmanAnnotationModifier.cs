/*
 * Wraps another annotation modifier so each save or delete runs under a shared lock, between the
 * service's StartSaveFile and FinishSaveFile calls. If the inner modifier throws, CancelSaveFile
 * is called instead of FinishSaveFile and the exception is rethrown. Saves run on the dispatcher
 * thread; deletes run on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Annotations;
using System.Windows.Threading;
using Welletec.Pilot.XpsRender.Annotations;
using Visualizer.Tools;
using LocalizationResources = Welletec.Pilot.XpsRender.LocalizationResources;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    public class LoodsmanAnnotationModifier : IAnnotationModifier
    {
        private readonly object _lockObject;
        private readonly ILoodsman _loodsman;
        private readonly Dispatcher _dispatcher;
        private readonly IAnnotationModifier _saver;

        public LoodsmanAnnotationModifier(IAnnotationModifier embeddedModifier, object lockObject,
            ILoodsman loodsman, Dispatcher dispatcher)
        {
            _lockObject = lockObject;
            _loodsman = loodsman;
            _dispatcher = dispatcher;
            _saver = embeddedModifier;
        }

        #region Implementation of IAnnotationModifier

        public void SaveToDb(IEnumerable<Annotation> annotations)
        {
            // Invoke is synchronous, so the caller waits for the save, and any exception from it
            // reaches the caller.
            _dispatcher.Invoke(() => SaveToDbInternal(annotations));
        }

        private void SaveToDbInternal(IEnumerable<Annotation> annotations)
        {
            // The lock object is shared through the factory, so saves and deletes taking it don't
            // overlap.
            lock (_lockObject)
            {
                _loodsman.StartSaveFile();
                try
                {
                    _saver.SaveToDb(annotations);
                }
                catch (Exception)
                {
                    _loodsman.CancelSaveFile();
                    throw;
                }
                // This call is outside the try, so if FinishSaveFile itself throws, CancelSaveFile
                // is not called.
                _loodsman.FinishSaveFile();
            }
        }

        public void DeleteFromDb(Annotation annotation)
        {
            lock (_lockObject)
            {
                _loodsman.StartSaveFile();
                try
                {
                    _saver.DeleteFromDb(annotation);
                }
                catch (Exception)
                {
                    _loodsman.CancelSaveFile();
                    throw;
                }
                _loodsman.FinishSaveFile();
            }
        }

        #endregion
    }
}
