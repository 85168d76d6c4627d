/*
 * Declares control of a document compare mode: starting and leaving it, adding, removing and
 * checking comparable renders, saving preferences, and busy and auto flags.
 */
using Welletec.Pilot.DocumentComparer;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    public interface ICompareManager
    {
        void StartCompareProcess();

        void ExitFromCompareMode();

        void AddToCompare(IComparableRenderAdapter xpsComparable);

        void RemoveFromCompare(IComparableRenderAdapter xpsComparable);

        void SavePreferences();

        bool WaitingForDocument();

        bool IsInCompare(IComparableRenderAdapter xpsComparable);

        bool IsBusy { get; }

        bool IsAuto { get; set; }
    }
}
