/*
 * A bindable entry for one document in the preview list. Index is fixed at construction, and the
 * other values are dependency properties, so the list updates when the background loader sets Path
 * and Thumbnail through the dispatcher.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace Welletec.Pilot.LoodsmanViewer
{
    public class DocumentItem : DependencyObject
    {
        /// <summary>
        /// The item's position in the adapter's file list, used to fetch its path and to report
        /// which item was selected.
        /// </summary>
        public int Index { get; private set; }

        public DocumentItem(int index)
        {
            Index = index;
        }

        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        public BitmapSource Thumbnail
        {
            get { return (BitmapSource)GetValue(ThumbnailProperty); }
            set { SetValue(ThumbnailProperty, value); }
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// The default path is null, so an item has no path until the loader resolves it.
        /// </summary>
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register("Path", typeof(string), typeof(DocumentItem), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ThumbnailProperty =
            DependencyProperty.Register("Thumbnail", typeof(BitmapSource), typeof(DocumentItem), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty =
           DependencyProperty.Register("Name", typeof(string), typeof(DocumentItem), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// The default is true, so an item is read-only unless a caller sets it otherwise.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
           DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(DocumentItem), new UIPropertyMetadata(true));
    }
}
