/*
 * Extends IPreviewModel with version handling: a history entry chosen by index, a current version
 * set by file path, and an info message shown with ShowInfo and hidden with HideInfo.
 */
using Welletec.Pilot.XpsRender.Viewer;

namespace Visualizer
{
    public interface IComparablePreviewModel: IPreviewModel
    {
        void ReloadHistory(int index);
        void SetCurrentVersion(string filePath);

        XpsRenderViewModel XpsRenderViewModel { get; }
        string GetPreviousVersion();
        void ShowInfo(string message);
        void HideInfo();
    }
}
