using System.Collections.Generic;
using System.ComponentModel;
using Welletec.Pilot.DocumentComparer;
using Welletec.Pilot.XpsRender.Tools;
using System.Windows.Controls;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    /// <summary>
    /// Менеджер сравнения
    /// </summary>
    public class CompareManager : ICompareManager
    {
        private readonly List<IComparableRenderAdapter> _documentsInComparing;
        private bool _isAuto;

        /// <summary>
        /// Автоматическое сравнение
        /// </summary>
        public bool IsAuto
        {
            get { return _isAuto; }
            set
            {
                _isAuto = value;

                // Turning auto off only removes the marks. The documents stay in comparison mode.
                if (!_isAuto)
                {
                    RemoveAdornersFromDocs();
                    return;
                }

                // Turning auto on starts a run at once, once two documents are in comparison; a
                // run already in progress is left to finish.
                StartAutoCompare();
            }
        }

        private readonly ExceptionInvoker _exceptionInvoker;
        private readonly BackgroundWorker _compareBackgroundWorker;
        private readonly CompareWorker _compareWorker;

        public CompareManager(IPageAnalyser pageAnalyser)
        {
            _exceptionInvoker = new ExceptionInvoker();
            
            _compareBackgroundWorker = new BackgroundWorker {WorkerSupportsCancellation = true};
            _documentsInComparing = new List<IComparableRenderAdapter>(2);
            // DoWork runs on a worker thread, and RunWorkerCompleted comes back on the thread that
            // started the worker when that thread has a synchronisation context.
            _compareBackgroundWorker.DoWork += (sender, args) => Compare();
            _compareBackgroundWorker.RunWorkerCompleted += (sender, args) => EndCompareProcess();
            _compareWorker = new CompareWorker(pageAnalyser);
        }

        ~CompareManager()
        {
            _compareBackgroundWorker.Dispose();
        }

        /// <summary>
        /// Добавляет ComparableRender в набор документов для сравнения
        /// </summary>
        /// <param name="xpsComparable"></param>
        public void AddToCompare(IComparableRenderAdapter xpsComparable)
        {
            // Adding the same adapter again counts it twice, and compare starts only when the
            // count is exactly 2. A third document starts nothing.
            _documentsInComparing.Add(xpsComparable);

            //когда в наборе 2 документа - начинаем сравнение
            if (_documentsInComparing.Count == 2)
                StartCompareProcess();
        }

        /// <summary>
        /// Убирает ComparableRender из набора документов для сравнения
        /// </summary>
        /// <param name="xpsComparable"></param>
        public void RemoveFromCompare(IComparableRenderAdapter xpsComparable)
        {
            if (_documentsInComparing.Contains(xpsComparable))
            {
                // Removing either document clears the marks on both, since the differences no
                // longer apply.
                RemoveAdornersFromDocs();
                xpsComparable.ZoomChangedSync -= SynchronizeZoom;
                xpsComparable.ScrollViewer.ScrollChanged -= SynchronizeScroll;
                _documentsInComparing.Remove(xpsComparable);
            }
        }

        /// <summary>
        /// Первоначальная логика, выполняемая при начале сравнения (страница пересчитана, отключена навигация)
        /// </summary>
        public void StartCompareProcess()
        {
            //запускаем сравнение листов
            foreach (var pDoc in _documentsInComparing)
            {
                // Subscriptions are added here for each document and must be matched by the
                // removals in ExitFromCompareMode or RemoveFromCompare. A document still in
                // comparison after a removal is subscribed already, so it is detached first.
                pDoc.EnableComparisionMode();
                pDoc.ZoomChangedSync -= SynchronizeZoom;
                pDoc.ScrollViewer.ScrollChanged -= SynchronizeScroll;
                pDoc.ZoomChangedSync += SynchronizeZoom;
                pDoc.ScrollViewer.ScrollChanged += SynchronizeScroll;
                pDoc.StartComparison(IsAuto, true);
            }

            //если включено автоматическое сравнение, то начать его немедленно после перехода в режим сравнения
            if (IsAuto && !IsBusy)
                _compareBackgroundWorker.RunWorkerAsync();
        }

        public void RemoveAdornersFromDocs()
        {
            foreach (var pDoc in _documentsInComparing)
            {
                pDoc.RemoveDiffAdorner();
            }
        }

        /// <summary>
        /// Вывод из режима сравнения
        /// </summary>
        public void ExitFromCompareMode()
        {
            // CancelAsync only requests cancellation, and Compare must poll for it.
            // EndCompareProcess runs right away to hide the progress without waiting.
            _compareBackgroundWorker.CancelAsync();
            EndCompareProcess();
            foreach (var pDoc in _documentsInComparing)
            {
                pDoc.DisableComparisionMode();
                pDoc.RemoveDiffAdorner();
                pDoc.ScrollViewer.ScrollChanged -= SynchronizeScroll;
                pDoc.ZoomChangedSync -= SynchronizeZoom;
            }

            // The list is cleared last, because the loop above needs it to detach each document.
            _documentsInComparing.Clear();
        }


        public bool IsInCompare(IComparableRenderAdapter xpsComparable)
        {
            return _documentsInComparing.Contains(xpsComparable);
        }


        public bool IsBusy
        {
            get { return _compareBackgroundWorker.IsBusy; }
        }

        public void SavePreferences()
        {
        }

        public bool WaitingForDocument()
        {
            return false;
        }

        /// <summary>
        /// Запустить автоматическое сравнение
        /// </summary>
        private void StartAutoCompare()
        {
            if (_documentsInComparing.Count < 2 || IsBusy)
                return;

            foreach (var pDoc in _documentsInComparing)
            {
                 pDoc.StartComparison(true, true);
            }

            _compareBackgroundWorker.RunWorkerAsync();
        }

        private void EndCompareProcess()
        {
            foreach (var doc in _documentsInComparing)
            {
                doc.EndComparison();
            }
        }

        /// <summary>
        /// Синхронизация скроллинга
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SynchronizeScroll(object sender, ScrollChangedEventArgs e)
        {
            // Both viewers raise ScrollChanged, so the worker gets the sender to tell the source
            // from the target.
            _compareWorker.SynchronizeScroll(sender as ScrollViewer, _documentsInComparing);
        }

        /// <summary>
        /// Синхронизация зума
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SynchronizeZoom(object sender, ZoomEventArgs e)
        {
            _compareWorker.SynchronizeZoom(sender as IComparableRenderAdapter, _documentsInComparing, e);
        }

        private void Compare()
        {
            _compareWorker.Compare(_documentsInComparing, _compareBackgroundWorker, _exceptionInvoker);
        }
    }
}
