using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    /// <summary>
    /// IUnknown-only COM interface for one stored annotation; property order defines the vtable.
    /// </summary>
    [Guid("9F25FB36-157B-4A1C-BA8B-187932EB42E4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAnnotation
    {
        string Login { get; }

        string Text { get; }

        DateTime Date { get; }
    }
}
