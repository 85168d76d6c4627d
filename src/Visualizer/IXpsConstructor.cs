/*
 * COM builder deriving from IHYCrossPlatformInterface that creates a file, adds pages given as
 * image strings, and closes it.
 */
using Proxy.Net.CrossPlatform;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("95176B24-61A2-4904-B8FB-711A88CBE3AB")]
    public interface IXpsConstructor: IHYCrossPlatformInterface
    {
        void Create(string fileName);
        void AddPage(string image);
        void Close();
    }
}
