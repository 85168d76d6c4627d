/*
 * XPS raster operations behind a Guid, with no base interface. Resterize writes an image file at a
 * double resolution, ExtractThumbnail writes a width-by-height thumbnail, and GetFirstPageFormat
 * returns a format string. Each returns bool, with GetLastError beside them.
 */
using Proxy.Net.CrossPlatform;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("8B402E15-EF3D-4352-B2ED-6ACB5F283FDE")]
    public interface IXpsRasterProcessor
    {
        string GetLastError();
        bool Resterize(string xpsFileName, string imageFileName, double resolution, bool isOriginalPreserved);
        bool ExtractThumbnail(string xpsFileName, string thumbnailFileName, int width, int height);
        bool GetFirstPageFormat(string filename, out string format);

    }
}
