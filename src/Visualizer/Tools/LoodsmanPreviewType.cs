/*
 * Preview modes: empty, normal, and full-screen master or slave.
 */
namespace Visualizer.Tools
{
    public enum LoodsmanPreviewType
    {
        EmptyPreview,
        NormalPreview,
        FullscreenMasterPreview,
        FullscreenSlavePreview
    }
}
