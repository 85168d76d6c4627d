using System;
using Welletec.Pilot.LoodsmanViewer.Tools;

namespace Visualizer.Tools
{
    /// <summary>
    /// Host-side access to the full-screen document set.
    /// </summary>
    public interface IFullScreenDataAdapter
    {
        event EventHandler<PreviousVersionEventArgs> OnPreviousFileVersionRequested;

        event EventHandler<AfterLoadHandlingArgs> OnAfterLoadInFullScreen;

        event EventHandler OnCurrentDocChanged;

        void ReloadCurrentFile();

        string GetPreviousFileVersion();

        void StartSaveFile();

        void OnDocumentSigned(int index);

        void FinishSaveFile();

        void CancelSaveFile();

        bool IsViewerPanelExpanded { get; set; }

        /// <summary>
        /// Indices used by the methods below run from zero to GetFileCount() minus one.
        /// </summary>
        int GetFileCount();

        FileItem GetFileInfo(int index);
        /// <summary>
        /// May return null or an empty path; the preview then skips the item.
        /// </summary>
        string GetFile(int index);

        void CancelSaveFile(int index);

        void FinishSaveFile(int index);

        void StartSaveFile(int index);

        string GetPreviousFileVersion(int index);

        void ZoomIn();

        void ZoomOut();
    }
}
