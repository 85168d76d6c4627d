// Plain stand-in for the maker's core libraries (Welletec.Pilot, .Core, .Common, .Theme), not
// those libraries: only the members that src/ uses.
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Threading;

namespace Welletec.Pilot
{
    public static class DispatcherHolder
    {
        public static Dispatcher Dispatcher { get; set; }
    }
}

namespace Welletec.Pilot.Core
{
    public static class FileExtensionHelper
    {
        public static bool IsXpsAlike(this string filePath)
        {
            var extension = Path.GetExtension(filePath);
            return string.Equals(extension, ".xps", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(extension, ".oxps", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsPdfAlike(this string filePath)
        {
            return string.Equals(Path.GetExtension(filePath), ".pdf", StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace Welletec.Pilot.Common
{
    public interface IExceptionListener
    {
    }
}

namespace Welletec.Pilot.Theme
{
    public class Icons
    {
        public static Icons Instance { get; } = new Icons();

        public ImageSource FullScreenIcon { get; }
        public ImageSource FullScreenExitIcon { get; }
        public ImageSource DownArrowIcon { get; }
        public ImageSource LeftArrow { get; }
        public ImageSource RightArrow { get; }
        public ImageSource CompareMode { get; }
        public ImageSource CompareModeAuto { get; }
        public ImageSource CompareBrowse { get; }
    }
}

namespace Welletec.Pilot.Theme.ColorScheme
{
    public static class ColorScheme
    {
        public static void Initialize(Color accentColor)
        {
        }
    }
}
