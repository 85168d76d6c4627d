/*
 * COM IUnknown interface with per-file data for full-screen viewing. Files are addressed by an int
 * index, GetFileStartIndex supplies a starting index, and each file's history is addressed by
 * index plus indexHistory. GetFileCount and GetFileStartIndex return int directly, while the other
 * queries return bool with data in out parameters. Saving per file is split into Start, Finish and
 * Cancel calls, and OnDocumentSigned takes one file index.
 */
using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("45987FC6-2B4F-4EFB-ABA5-31681804C637"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFullScreenData
    {
        string GetLastError();
        int GetFileCount();

        int GetFileStartIndex();

        bool GetFile(int index, out string fileName);

        bool GetFileInfo(int index, out string title, out bool readOnly);

        bool GetHistoryCount(int index, out int count);

        bool GetHistoryInfo(int index, int indexHistory, out string userName, out DateTime date, out string reason);
        bool GetHistoryFile(int index, int indexHistory, out string fileName);

        bool StartSaveFile(int index, out bool wasChanged);
        bool FinishSaveFile(int index);
        bool CancelSaveFile(int index);

        bool Refresh();

        bool OnDocumentSigned(int index);
    }
}
