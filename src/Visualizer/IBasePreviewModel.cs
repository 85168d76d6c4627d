/*
 * Exposes three view models for signatures, annotations and the XPS renderer, plus Load from a
 * Stream, Clear and an injected IRotationSaver. A caller reads the document's view models from the
 * getters and changes content through Load and Clear.
 */
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;
using System.IO;

namespace Visualizer
{
    public interface IBasePreviewModel
    {
        ISignatureViewModel SignatureViewModel { get; }
        IAnnotationViewModel AnnotationViewModel { get; }
        XpsRenderViewModel XpsRenderViewModel { get; }
        void SetRotationSaver(IRotationSaver rotatorSaver);
        void Load(Stream stream);
        void Clear();
    }
}
