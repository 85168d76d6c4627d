/*
 * Declares a supplier of comparable render adapters, with a hook for leaving compare mode.
 */
using Welletec.Pilot.DocumentComparer;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    public interface IModelComparator
    {
        IComparableRenderAdapter ComparableRender { get; }

        IComparableRenderAdapter CreateComparableRender();

        void OnExitCompareMode();
    }
}
