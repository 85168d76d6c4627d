/*
 * Single-method contract for loading signatures from a Stream.
 */
using System.IO;

namespace Visualizer
{
    public interface ISignatureLoader
    {
        void Load(Stream stream);
    }
}
