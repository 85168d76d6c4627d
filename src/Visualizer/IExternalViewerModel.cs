/*
 * Model behind the external viewer: it exposes an IPreviewModel, opens or reloads files, saves
 * annotations and clears. InitModel takes the annotation and signature handlers, a printer dialog
 * factory and a WPF Dispatcher. The two factory getters build annotation and signature factories
 * for a user, file path, lock object, ILoodsman and Dispatcher. Both getters take the same
 * parameter list, so a caller can pass the same lock object and Dispatcher to each.
 */
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;
using System.Windows.Threading;
using Visualizer.Tools;

namespace Visualizer
{
    public interface IExternalViewerModel
    {
        IPreviewModel Preview { get; }
        void Clear();
        void SaveAnnotations();
        void OpenFile(string filePath, bool readOnly);
        void InitModel(AnnotationHandler annotationHandler,SignatureHandler signatureHandler, PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher);
        IAnnotationFactory GetAnnotationFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher);
        ISignatureFactory GetSignatureFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher);
        void ReloadCurrentFile();
    }

}
