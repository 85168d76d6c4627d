/*
 * Code-behind for the preview grid. Initialize binds a DocumentsPreviewModel, creating one when
 * the data context has none, and gives it the list box whose dispatcher the thumbnail loader uses.
 * A selection change passes the newly selected item's index, path and read-only flag to the
 * model's LoadDocument.
 */
using System.Windows.Controls;

namespace Welletec.Pilot.LoodsmanViewer
{
    /// <summary>
    /// Логика взаимодействия для DocumentsPreview.xaml
    /// </summary>
    public partial class DocumentsPreview : Grid
    {
        public DocumentsPreview()
        {
            InitializeComponent();
        }

        private void OnDocumentChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection reports index -1, and nothing is loaded.
            if (documentsList.SelectedIndex == -1)
            {
                return;
            }

            if (this.DataContext != null )
            {
                var documentPreview = this.DataContext as DocumentsPreviewModel;
                if(documentPreview != null)
                {
                    // Only the first added item is used, and only when it is a DocumentItem.
                    if (e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] is DocumentItem)
                    {
                        var documentItem = e.AddedItems[0] as DocumentItem;
                        // Path can still be null here if the loader has not yet resolved it.
                        documentPreview.LoadDocument(documentItem.Index, documentItem.Path, documentItem.IsReadOnly);
                    }
                }
            }
        }

        public void Initialize()
        {
            var documentsPreviewModel = this.DataContext as DocumentsPreviewModel;
            if(documentsPreviewModel == null)
            {
                documentsPreviewModel = new DocumentsPreviewModel();
                this.DataContext = documentsPreviewModel;
            }
            if (documentsList != null)
            {
                documentsPreviewModel.SetDocumentList(documentsList);
            }
        }
    }
}
