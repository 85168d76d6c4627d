/*
 * COM annotation reader deriving from IHYCrossPlatformInterface: Open a file, read annotations as
 * a count plus indexed IAnnotation items, and Close.
 */
using Proxy.Net.CrossPlatform;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("34F01379-8674-4EFC-BA49-9E64D5FEB81A")]
    public interface IXpsAnnotations: IHYCrossPlatformInterface
    {
        void Open(string fileName);
        void Close();
        int GetAnnotationsCount();
        IAnnotation GetAnnotation(int index);
    }
}
