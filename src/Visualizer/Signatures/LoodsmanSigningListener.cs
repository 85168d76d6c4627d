/*
 * Forwards a finished signing. Unless it was cancelled, it first tells the loaded listener, then
 * passes the signatures and the optional stream to the document-changed listener.
 */
using System.Collections.Generic;
using System.IO;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;

namespace Visualizer.Signatures
{
    internal class LoodsmanSigningListener : ISigningListener
    {
        private readonly ISignaturesLoadedListener _mOnSignaturesLoadedListener;
        private readonly IDocumentChangedListener _mDocChangedListener;

        public LoodsmanSigningListener(
            ISignaturesLoadedListener signaturesLoadedListener,
            IDocumentChangedListener docChangedListener)
        {
            _mOnSignaturesLoadedListener = signaturesLoadedListener;
            _mDocChangedListener = docChangedListener;
        }

        public void OnSigningCompleted(bool isCancelled, List<DigitalSignature> digitalSignature, Stream stream = null)
        {
            // A cancelled signing notifies neither listener.
            if (isCancelled) return ;

            _mOnSignaturesLoadedListener.OnSignaturesLoaded();
            // The flag is true only when a stream was passed; the default null stream gives false.
            _mDocChangedListener.OnSignaturesChanged(digitalSignature, stream, (stream != null));
        }
    }
}
