/*
 * Mirrors the ILoodsmanApi calls except GetFullScreenData. Values come back directly instead of
 * through bool plus out parameters, an IUserCollectionHolder replaces the external user
 * collection, and the save calls are void with no WasChanged value.
 */
namespace Visualizer.Tools
{
    public interface ILoodsman
    {
        void OnDocumentChanged();

        void OnDocumentSigned(bool isContentChanged);

        IUserCollectionHolder GetUsersForSignatureDefinitions();

        int GetWindowHandle();

        void StartSaveFile();

        void FinishSaveFile();

        void CancelSaveFile();

        string GetLastError();

        Visualizer.TShowSignMode GetViewerSettings();
    }
}
