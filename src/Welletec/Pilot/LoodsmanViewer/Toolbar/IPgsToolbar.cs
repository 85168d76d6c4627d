/*
 * Declares a toolbar built from a preview model and refreshed by Update, which raises a
 * full-screen toggle event.
 */
using System;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.LoodsmanViewer.Toolbars
{
    public interface IPgsToolbar
    {
        event EventHandler OnToggleFullscreenMode;

        void Create(XpsPreviewModel xpsPreviewModel, bool isFullScreen);

        void Update();
    }
}
