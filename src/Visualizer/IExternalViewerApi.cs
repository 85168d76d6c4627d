/*
 * COM viewer API identified by its Guid. Initialize takes the ILoodsmanApi and IUserExternal, and
 * LoadFile takes a readOnly flag. Signatures are read as a count plus indexed ISignature items
 * through out parameters, and every call except GetLastError returns bool.
 */
using Proxy.Net.CrossPlatform;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("94124407-ABD5-490C-A278-5615BD122E04")]
    public interface IExternalViewerApi : IHYCrossPlatformInterface
    {
        string GetLastError();
        bool Initialize(ILoodsmanApi handler, IUserExternal user);
        bool LoadFile(string fileName, bool readOnly);
        bool Clear();
        bool GetSignatureCount(out int res);
        bool GetSignature(int index, out ISignature res);
    }  
}
