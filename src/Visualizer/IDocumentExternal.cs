/*
 * Host-side access to a set of documents addressed by integer index. Most methods return bool and
 * pass results through out parameters, with GetLastError returning a string beside them. Saving is
 * split into Start, Finish and Cancel calls per index, and Start also reports wasChanged.
 */
using System.Windows;

namespace Visualizer
{
    public interface IDocumentExternal
    {
        string GetLastError();
        bool GetDocumentsCount(out int count);
        bool GetDocunentSelectedIndex(out int startIndex);
        bool GetDocumentActualVersion(int index, out string fileName);
        bool GetDocumentInfo(int index, out string title, out bool readOnly);
        bool StartSaveDocument(int index, out bool wasChanged);
        bool FinishSaveDocument(int index);
        bool CancelSaveDocument(int index);
        void Refresh();       
    }
}
