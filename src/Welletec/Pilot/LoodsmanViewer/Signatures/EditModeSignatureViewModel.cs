/*
 * Signature view model for editing that always reports the document as editable and unsigned,
 * whatever its content.
 */
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.LoodsmanViewer.Signatures
{
    class EditModeSignatureViewModel : SignatureViewModel
    {
        public EditModeSignatureViewModel() : base(new SignatureHandler(), new EmptyLoadingChanger(), null)
        {
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsSigned
        {
            get
            {
                return false;
            }
        }
    }
}
