/*
 * Shares one CompareManager among all holders through a static field. The first holder constructed
 * creates it, and after ClearManager the next holder constructed creates a fresh one.
 */
using Welletec.Pilot.DocumentComparer;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    public class CompareManagerHolder
    {
        private static CompareManager _compareManager;

        public CompareManagerHolder()
        {
            if (_compareManager == null)
                _compareManager = new CompareManager(new PageAnalyser());
        }

        public CompareManager GetCompareManagerInstance()
        {
            return _compareManager;
        }

        public void ClearManager()
        {
            _compareManager = null;
        }
    }
}
