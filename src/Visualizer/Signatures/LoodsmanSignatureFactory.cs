/*
 * Supplies the signature parts the renderer asks for, all bound to the user, service,
 * document-changed listener and display mode given at construction. The proxy judges who may sign,
 * the picker adds definitions, and the signing listener reports finished signings to the same
 * document-changed listener the picker notifies.
 */
using System.Windows.Xps.Packaging;
using Welletec.Pilot.Common;
using Visualizer.Tools;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using ExternalViewer.Signatures;

namespace Visualizer.Signatures
{
    internal class LoodsmanSignatureFactory : ISignatureFactory
    {
        private readonly IUser _mUser;
        private readonly ILoodsman _mLoodsman;
        private readonly IDocumentChangedListener _mDocumentChangedListener;
        private readonly TShowSignMode _displaySignatureMode;

        public LoodsmanSignatureFactory(
            IUser user,
            ILoodsman loodsman,
            IDocumentChangedListener documentChangedListener,
            TShowSignMode displaySignatureMode)
        {
            _mUser = user;
            _mLoodsman = loodsman;
            _mDocumentChangedListener = documentChangedListener;
            _displaySignatureMode = displaySignatureMode;
        }

        public ISignatureProxy GetProxy()
        {
            // Each call makes a new proxy, and its checks read the user's login afresh.
            return new LoodsmanSignatureProxy(_mUser, _displaySignatureMode);
        }

        public ISignatureBuilder GetBuilder(
            ISignatureManager signatureManager,
            IExceptionListener exceptionListener,
            ISignaturesLoadedListener loadedListener)
        {
            return new EmbeddedSignatureBuilder(signatureManager, loadedListener);
        }

        public ISignatureDefinitionDlgPicker GetDefinitionDlgPicker()
        {
            return new LoodsmanAddDefinitionDlgPicker(_mLoodsman, _mDocumentChangedListener);
        }

        public ISigningListener GetSigningListener(ISignaturesLoadedListener onSignaturesLoadedListener)
        {
            // The loaded listener comes with each call, unlike the document listener shared from
            // construction.
            return new LoodsmanSigningListener(onSignaturesLoadedListener, _mDocumentChangedListener);
        }
    }
}
