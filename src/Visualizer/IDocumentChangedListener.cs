/*
 * Callback contract for document changes: signatures arrive with the document Stream and a
 * contentChanged flag, and signature definitions arrive as XpsSignatureDefinition lists.
 */
using Welletec.Pilot.XpsRender.Signatures;
using System.Collections.Generic;
using System.IO;
using System.Windows.Xps.Packaging;

namespace Visualizer
{
    public interface IDocumentChangedListener
    {
        void OnSignaturesChanged(List<DigitalSignature> digitalSignatures, Stream stream, bool contentChanged);
        void OnDefinitionChanged(List<XpsSignatureDefinition> signatureDefinitions);
    }
}
