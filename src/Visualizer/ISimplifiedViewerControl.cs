/*
 * Internal contract, since the interface has no access modifier: load or clear a file and add
 * barcode labels.
 */
using Visualizer.Tools;

namespace Visualizer
{
    interface ISimplifiedViewerControl
    {
        void LoadFile(string fileName);
        void Clear();

        void AddBarcodeLabels(string fileName, string textBlock, string barcode);
    }
}
