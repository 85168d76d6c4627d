/*
 * COM IUnknown user description: login, fio and role come back through out parameters, and each
 * getter returns bool alongside GetLastError.
 */
using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("24833CD7-07E9-47A0-B17E-ADAD7B5B646F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]

    public interface IUserExternal
    {
        string GetLastError();
        bool GetLogin(out string login);
        bool GetFio(out string fio);
        bool GetRole(out string role);
    }
}
