/*
 * Event arguments that carry only a file path.
 */
using System;

namespace Welletec.Pilot.LoodsmanViewer.Tools
{
    public class PreviousVersionEventArgs : EventArgs
    {
        public string FilePath;
    }
}
