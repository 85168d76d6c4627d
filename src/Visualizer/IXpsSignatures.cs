/*
 * COM signature editor for an XPS file. It opens the file with a read-only flag and removes the
 * existing signatures and definitions. It adds a definition from login, fio, role and a sign-by
 * DateTime, then SignAs signs under a login. Signatures are read by count and index, and Close
 * ends the session.
 */
using Proxy.Net.CrossPlatform;
using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("F8D2E66E-1969-4B2F-A63E-D9F473A34DB4")]
    public interface IXpsSignatures: IHYCrossPlatformInterface
    {
        void Open(string fileName, bool isReadonly);
        void Close();
        void RemoveSignaturesAndDefinitions();
        void AddDefinition(string login, string fio, string role, DateTime signBy);
        void SignAs(string login);
        int GetSignatureCount();
        ISignature GetSignature(int index);
    }
}
