/*
 * COM text block and barcode operations on XPS files, deriving from IHYCrossPlatformInterface.
 * AddTextBlockAndBarcode adds them to one file, MergeTextBlockAndBarcode takes a source and
 * destination file name, and UpdateTextBlockAndBarcode takes text descriptions. Each returns bool,
 * with GetLastError beside them.
 */
using Proxy.Net.CrossPlatform;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("7B4847E3-9AFC-47C3-BBA5-251A1257B319")]
    public interface IXpsTextBlockAndBarcode: IHYCrossPlatformInterface
    {
        string GetLastError();
        bool AddTextBlockAndBarcode(string fileName, string textBlock, string barCode);
        bool MergeTextBlockAndBarcode(string sourceXpsFileName, string destXpsFileName);
        bool UpdateTextBlockAndBarcode(string sourceXpsFileName, string textLabelsDescription, string barcodeTextDescription);
    }
}
