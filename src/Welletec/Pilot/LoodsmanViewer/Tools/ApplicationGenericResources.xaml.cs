/*
 * Shared resource dictionary whose single instance is created once; the private constructor stops
 * any others being made.
 */
using System.Windows;

namespace Welletec.Pilot.LoodsmanViewer.Tools
{
    public partial class ApplicationGenericResources : ResourceDictionary
    {
        private ApplicationGenericResources()
        {
            InitializeComponent();
        }

        public static ApplicationGenericResources Instance = new ApplicationGenericResources();
    }
}
