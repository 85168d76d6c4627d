/*
 * Shows a modal exception dialog for a given exception, owned by the native window handle stored
 * earlier through SetParentWindow.
 */
using System;
using System.Reflection;
using System.Windows.Interop;
using Welletec.Pilot.VisualElements.Dialogs;

namespace Visualizer.ExceptionDialog
{
    internal class DialogService : IDialogService
    {
        private IntPtr _windowHandler;

        public void ShowException(Exception exception)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var dialog = new Welletec.Pilot.VisualElements.Dialogs.ExceptionDialog
            {
                DataContext = new ExceptionDialogViewModelBuilder(assembly)
                    .Exception(exception, null)
            };
            // Setting Owner parents the WPF dialog to the native window. Until SetParentWindow is
            // called the handle is zero, and the dialog has no owner.
            var windowInteropHelper = new WindowInteropHelper(dialog) { Owner = _windowHandler };
            dialog.ShowDialog();
        }

        public void SetParentWindow(IntPtr windowHandler)
        {
            _windowHandler = windowHandler;
        }
    }
}
