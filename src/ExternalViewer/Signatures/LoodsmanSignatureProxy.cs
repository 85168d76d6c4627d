/*
 * Decides whether the current user may sign and how a signer's name is shown. Signing rights come
 * from comparing the user's login, turned into a Guid, with a definition's SpotId or a display
 * entry's SignerId. Name display follows the TShowSignMode given at construction.
 */
using System.Collections.ObjectModel;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using Visualizer;
using Visualizer.Tools;
using LocalizationResources = Welletec.Pilot.XpsRender.LocalizationResources;

namespace ExternalViewer.Signatures
{
    internal class LoodsmanSignatureProxy : ISignatureProxy
    {
        private readonly IUser _mUser;
        private readonly TShowSignMode _displaySignatureMode;

        public LoodsmanSignatureProxy(IUser user, TShowSignMode displaySignatureMode)
        {
            _mUser = user;
            _displaySignatureMode = displaySignatureMode;
        }

        public bool CanSign(XpsSignatureDefinition sd)
        {
            return Utils.LoginToGuid(_mUser.GetLogin()).Equals(sd.SpotId);
        }

        public bool CanSign(SignatureDisplayParams signatureDisplayParam)
        {
            // All four conditions must hold: the entry is this user's, the user may sign, the
            // entry is checked, and it isn't signed yet.
            return
                Utils.LoginToGuid(_mUser.GetLogin()).Equals(signatureDisplayParam.SignerId)
                && signatureDisplayParam.CanUserSign
                && signatureDisplayParam.IsChecked
                && !signatureDisplayParam.IsSigned;
        }

        public string GetPersonTitleForDefinition(XpsSignatureDefinition signatureDefinition)
        {
            // Falls back to the localized unknown-author text when the definition names no
            // requested signer.
            return signatureDefinition.RequestedSigner ?? LocalizationResources.UnknownAuthor;
        }

        public string GetPersonTitleForSignature(XpsSignatureDefinition xpsSignatureDefinition, string signerName)
        {
            // Without a definition or its SpotId, the certificate name is returned whatever the
            // mode.
            if (xpsSignatureDefinition == null || !xpsSignatureDefinition.SpotId.HasValue)
            {
                return signerName;
            }

            switch (_displaySignatureMode)
            {
                case TShowSignMode.ssumFromCertificate:
                {
                    return signerName;
                }
                case TShowSignMode.ssumFromDefinition:
                {
                    return GetPersonTitleForDefinition(xpsSignatureDefinition);
                }
                case TShowSignMode.ssumCompareName:
                {
                    // The trimmed names are compared case-sensitively. For example, signer "A" for
                    // definition "B" gives "A за B", while signer "A " for definition "A" gives
                    // just "A ".
                    var definition = GetPersonTitleForDefinition(xpsSignatureDefinition);
                    if (signerName.Trim().Equals(definition.Trim())) return signerName;
                    return signerName + " за " + definition;
                }
                default:
                    return signerName;
            }
        }

        public Collection<SignatureDisplayParams> GetSignableCollection(Collection<SignatureDisplayParams> signatureDisplayParams)
        {
            // Returns the given collection itself, so every entry stays offered.
            return signatureDisplayParams;
        }
    }
}
