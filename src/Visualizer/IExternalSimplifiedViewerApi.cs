/*
 * COM interface, identified by its Guid, that derives from IHYCrossPlatformInterface and serves a
 * simplified viewer. It loads or clears a file and adds a text block and barcode, each call
 * returning bool, with GetLastError as a string.
 */
using Proxy.Net.CrossPlatform;
using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("258107AA-7D01-4F08-98D2-761F4DA4CE68")]
    public interface IExternalSimplifiedViewerApi : IHYCrossPlatformInterface
    {
        string GetLastError();
        bool LoadFile(string fileName);
        bool Clear();
        bool AddTextBlockAndBarcode(string fileName, string textBlock, string barcode);
    }
}
