/*
 * Holds one file's title and read-only flag for the preview list.
 */
namespace Welletec.Pilot.LoodsmanViewer.Tools
{
    public class FileItem
    {
        public string Title;
        public bool IsReadOnly;
    }
}
