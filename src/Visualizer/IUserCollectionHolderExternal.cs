/*
 * COM IUnknown user collection: GetCount and GetUser by index return bool and pass values through
 * out parameters, alongside GetLastError.
 */
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("334611EB-1747-40D7-AED3-4E0E235B732D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUserCollectionHolderExternal
    {
        string GetLastError();
        bool GetCount(out int count);
        bool GetUser(int index, out IUserExternal currentUser);
    }
}
