/*
 * One signature over COM: signer Fio and Role, IsSigned, IsValid and IsMine flags, and a SignDate.
 * Because SignDate is a non-nullable DateTime, HaveSignDate is the separate flag beside it.
 */
using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    [Guid("A87F0BC0-CC06-42B7-893E-1852BB7D32AB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISignature
    {
        string Fio { get; }

        string Role { get; }

        bool IsSigned { get; }

        bool HaveSignDate { get; }

        DateTime SignDate { get; }

        bool IsValid { get; }

        bool IsMine { get; }
    }
}
