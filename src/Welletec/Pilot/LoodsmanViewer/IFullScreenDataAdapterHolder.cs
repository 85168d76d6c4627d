/*
 * Declares one accessor that supplies an IFullScreenDataAdapter.
 */
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer
{
    public interface IFullScreenDataAdapterHolder
    {
        IFullScreenDataAdapter GetFullScreenDataAdapter();
    }
}
