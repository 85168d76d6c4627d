/*
 * View model for a thumbnail list of every document the full-screen adapter provides. ShowPreview
 * turns preview mode on and, while the list is not marked loaded, fills DocumentsPreview with one
 * item per file. It then starts a background STA thread that gets each path on the list box's
 * dispatcher, renders a thumbnail off the UI thread, and hands the thumbnail back through the
 * dispatcher. The adapter and the list box must both be set before ShowPreview. Selecting an item
 * reaches LoadDocument, which raises OnDocumentSelected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Welletec.Pilot.Core;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender.Tools;
using Microsoft.Practices.Prism.Commands;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer
{
    class DocumentsPreviewModel : PropertyChangedBase
    {
        private ObservableCollection<DocumentItem> _documentsPreview;
        /// <summary>
        /// Receives the exceptions caught in ShowPreview and, item by item, in LoadFiles, so they
        /// do not escape either thread.
        /// </summary>
        private readonly ExceptionInvoker _exceptionInvoker = new ExceptionInvoker();

        private readonly ICommand _exitFromPreviewMode;
        private BitmapSource _emptyBitmapSource;
        /// <summary>
        /// The thumbnail size is in device-independent units; rendered at 96 DPI, it is also 285 by
        /// 200 pixels.
        /// </summary>
        private const int THUMBNAIL_WIDTH = 285;
        private const int THUMBNAIL_HEIGHT = 200;
        private bool _isPreviewMode;
        private IFullScreenDataAdapter _fullScreenDataAdapter;
        private ListBox _documentListBox;

        public ICommand ExitFromDocumentsPreview
        {
            get { return _exitFromPreviewMode; }
        }

        /// <summary>
        /// The public setter lets a caller set this back to false, so that the next ShowPreview
        /// rebuilds the list.
        /// </summary>
        public bool IsDocumentListLoaded { get; set; }

        /// <summary>
        /// This is a delegate property rather than an event, so an assignment replaces any handler
        /// set before it.
        /// </summary>
        public EventHandler<SelectedFromPreviewDocumentArgs> OnDocumentSelected { get; set; }

        public ObservableCollection<DocumentItem> DocumentsPreview
        {
            get { return _documentsPreview; }
            set
            {
                _documentsPreview = value;
                NotifyOfPropertyChange(() => DocumentsPreview);
            }
        }

        public bool IsPreviewMode
        {
            get { return _isPreviewMode; }
            set
            {
                _isPreviewMode = value;
                NotifyOfPropertyChange(() => IsPreviewMode);
            }
        }

        public DocumentsPreviewModel()
        {
            _exitFromPreviewMode = new DelegateCommand(ExitFromPreviewModeCommand);
        }

        public void SetCurrentLoodsmanAdapter(IFullScreenDataAdapter fullScreenDataAdapter)
        {
            _fullScreenDataAdapter = fullScreenDataAdapter;
        }

        public void LoadDocument(int index, string filePath, bool isReadOnly)
        {
            // The delegate is copied to a local so that the null check and the call use the same
            // delegate.
            var handler = OnDocumentSelected;
            if (handler != null)
            {
                handler(this, new SelectedFromPreviewDocumentArgs { Index = index, FilePath = filePath, IsReadOnly = isReadOnly });
            }
        }

        public void ShowPreview()
        {
            // Preview mode is switched on even when the list is already loaded.
            IsPreviewMode = true;
            if (IsDocumentListLoaded)
            {
                return;
            }
            try
            {
                var files = new ObservableCollection<DocumentItem>();
                // The empty collection is published before it is filled, so the view sees items as
                // they are added.
                DocumentsPreview = files;

                // If the adapter was never set, this throws; the catch reports it, and
                // IsDocumentListLoaded stays false, so the next call tries again.
                var count = _fullScreenDataAdapter.GetFileCount();
                for (int i = 0; i < count; i++)
                {
                    var fileInfo = _fullScreenDataAdapter.GetFileInfo(i);
                    files.Add(new DocumentItem(i) { Name = fileInfo.Title, IsReadOnly = fileInfo.IsReadOnly });
                }

                var documentsGetter = new Thread(() => LoadFiles(files))
                {
                    IsBackground = true,
                    Name = GetType().Name,
                };
                // The thread needs the STA apartment because the loader creates WPF elements such
                // as Grid and TextBlock and renders them.
                documentsGetter.SetApartmentState(ApartmentState.STA);
                // Set as the loader starts, so a second call starts no other loader and a change
                // made while it runs still marks the list stale. Failed thumbnails are never
                // retried.
                IsDocumentListLoaded = true;
                documentsGetter.Start();
            }
            catch (Exception ex)
            {
                _exceptionInvoker.HandleError(ex);
            }
        }

        /// <summary>
        /// Runs on the loader thread. Each item has its own try block, so a failed file keeps no
        /// thumbnail and the loop moves on to the next item.
        /// </summary>
        private void LoadFiles(IEnumerable<DocumentItem> files)
        {
            foreach (var documentItem in files)
            {
                try
                {
                    var filePath = string.Empty;
                    // The adapter is queried on the UI thread through a synchronous Invoke, so
                    // filePath is set before the check below; an exception thrown inside reaches
                    // this item's catch.
                    _documentListBox.Dispatcher.Invoke(new ThreadStart(() =>
                    {
                        filePath = _fullScreenDataAdapter.GetFile(documentItem.Index);
                        documentItem.Path = filePath;
                    }), DispatcherPriority.Background);

                    // An item with no path keeps a null thumbnail.
                    if (string.IsNullOrEmpty(filePath))
                        continue;

                    // The shared blank image is used as it is when a non-XPS file has no
                    // extension.
                    var bitmap = CreateEmptyBitmapSource();

                    if (!filePath.IsXpsAlike())
                    {
                        // For example, for a path ending in plan.dwg the extension is .dwg, the
                        // leading dot is removed, and the tile shows dwg.
                        var ext = Path.GetExtension(filePath);
                        if (!string.IsNullOrEmpty(ext))
                        {
                            ext = ext.Remove(0, 1);


                            var run = new Run(ext) { FontSize = 20 };
                            var textBlock = new TextBlock(run) { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };


                            var grid = new Grid {Background = new SolidColorBrush(Colors.White)};
                            grid.Children.Add(textBlock);

                            // Measure, Arrange and UpdateLayout are needed because the grid is
                            // never placed in a window, so nothing else lays it out before
                            // rendering.
                            grid.Measure(new System.Windows.Size(THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT));
                            grid.Arrange(new Rect(0, 0, THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT));
                            grid.UpdateLayout();



                            // Rendering at 96 DPI makes one device-independent unit equal one
                            // pixel of the 285 by 200 image.
                            RenderTargetBitmap bmp = new RenderTargetBitmap(THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT,
                                                                    96, 96, PixelFormats.Pbgra32);
                            bmp.Render(grid);

                            bitmap = BitmapFrame.Create(bmp);
                            // The bitmap is frozen so the UI thread can use a bitmap created on
                            // the loader thread.
                            bitmap.Freeze();
                        }
                    }
                    else
                    {
                        using (Stream stream = File.OpenRead(filePath))
                        {
                            // Extraction reads from an in-memory copy of the file rather than from
                            // the file stream itself.
                            using (var memStream = IoUtils.CreateMemoryStream(stream))
                            {
                                bitmap = XpsThumbnailExtractor.GetThumbnailBitMap(memStream, THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT);
                            }
                        }
                    }

                    // The thumbnail is set on the UI thread, since Thumbnail is a dependency
                    // property of an item created there.
                    _documentListBox.Dispatcher.Invoke(new ThreadStart(() =>
                    {
                        documentItem.Thumbnail = bitmap;
                    }), DispatcherPriority.Background);
                }
                catch (Exception ex)
                {
                    _exceptionInvoker.HandleError(ex);
                }
            }
        }

        private BitmapSource CreateEmptyBitmapSource()
        {
            // The blank image is built on first use and reused for every later item.
            if (_emptyBitmapSource == null)
            {
                int width = 128;
                int height = width;
                // A 1-bit indexed image needs width/8 bytes per row: 128/8 = 16, so 128 rows take
                // 2048 zero bytes, and each pixel selects palette entry 0, which is white.
                int stride = width / 8;
                var pixels = new byte[height * stride];

                var myPalette = new List<Color> { Colors.White };
                var bitmapPalette = new BitmapPalette(myPalette);

                _emptyBitmapSource = BitmapSource.Create(width, height, 96, 96, PixelFormats.Indexed1, bitmapPalette, pixels, stride);
                // Frozen, since it is made on the loader thread and shown on the UI thread.
                _emptyBitmapSource.Freeze();
            }

            return _emptyBitmapSource;
        }

        /// <summary>
        /// Bound through ExitFromDocumentsPreview. The loaded list is kept, so reopening the
        /// preview shows it without reloading.
        /// </summary>
        public void ExitFromPreviewModeCommand()
        {
            IsPreviewMode = false;
        }

        public void SetDocumentList(ListBox documentsList)
        {
            // The loader uses this list box only for its dispatcher, so it must be set before
            // ShowPreview starts the loader.
            _documentListBox = documentsList;
        }
    }
}
