/*
 * Builds the base print dialog window, adds the shared application resources to it, and makes the
 * native window given at construction its owner.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.XpsRender.Printer;

namespace Visualizer.Tools
{
    public class PrinterDialogFactory : UsualPrintDialogFactory
    {
        private readonly IntPtr _handler;

        public PrinterDialogFactory(IntPtr handler)
        {
            _handler = handler;
        }

        public override Window CreateView(IXpsPrintable xpsPrintable)
        {
            var view = base.CreateView(xpsPrintable);
            view.Resources.MergedDictionaries.Add(ApplicationGenericResources.Instance);
            var interopHelper = new WindowInteropHelper(view);
            // The owner is a native handle, which Window.Owner cannot take, so WindowInteropHelper
            // sets it instead.
            interopHelper.Owner = _handler;
            return view;
        }
    }
}
