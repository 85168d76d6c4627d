/*
 * Contract for showing an Exception to the user and setting the parent window from an IntPtr
 * handle.
 */
using System;




namespace Visualizer.ExceptionDialog
{
    public interface IDialogService
    {
        void ShowException(Exception exception);
        void SetParentWindow(IntPtr windowHandler);
    }
}
