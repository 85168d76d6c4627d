/*
 * COM IUnknown host interface for the viewer. It receives document-changed and document-signed
 * notices and supplies the users for signature definitions, the window handle as an int,
 * full-screen data and viewer settings. It also takes the Start, Finish and Cancel save calls.
 * TShowSignMode, declared here, is what GetViewerSettings returns through its out parameter.
 */
using System.Runtime.InteropServices;

namespace Visualizer
{
    public enum TShowSignMode { ssumFromDefinition, ssumFromCertificate, ssumCompareName };

    [Guid("E11B172A-6FC4-4F28-86B3-DFE625535645"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILoodsmanApi
    {
        string GetLastError();

        bool OnDocumentChanged();

        bool OnDocumentSigned(bool isContentChanged);

        bool GetUsersForSignatureDefinitions(out IUserCollectionHolderExternal userCollectionHolder);

        bool GetWindowHandle(out int windowHandler);

        IFullScreenData GetFullScreenData();

        bool StartSaveFile(out bool WasChanged);

        bool FinishSaveFile();

        bool CancelSaveFile();

        bool GetViewerSettings(out TShowSignMode showSignUserMode);
    }
}
