// Plain stand-in for the maker's signing layer (Welletec.Pilot.XpsRender.Signatures, .External),
// not that library: nothing is signed, verified or written; the helpers read no signatures and
// hand the streams back as they are.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.XpsRender.External
{
    public interface IRotationSaver
    {
        void SaveRotation(Stream rotatedStream);
    }

    public interface ISignaturesLoadedListener
    {
        void OnSignaturesLoaded();
    }

    public interface ISigningListener
    {
        void OnSigningCompleted(bool isCancelled, List<Signatures.DigitalSignature> digitalSignature, Stream stream = null);
    }

    public interface ISignatureProxy
    {
        bool CanSign(XpsSignatureDefinition signatureDefinition);
        bool CanSign(Signatures.SignatureDisplayParams signatureDisplayParams);
        string GetPersonTitleForDefinition(XpsSignatureDefinition signatureDefinition);
        string GetPersonTitleForSignature(XpsSignatureDefinition signatureDefinition, string signerName);
        Collection<Signatures.SignatureDisplayParams> GetSignableCollection(Collection<Signatures.SignatureDisplayParams> signatureDisplayParams);
    }
}

namespace Welletec.Pilot.XpsRender.Signatures
{
    public enum SignResult
    {
        Ok,
        SignedOk
    }

    public class SignatureException : Exception
    {
        public SignatureException(string message) : base(message)
        {
        }
    }

    public class DigitalSignature
    {
    }

    public class SignatureDisplayParams
    {
        public Guid SignerId { get; set; }
        public string RequestedSigner { get; set; }
        public string Role { get; set; }
        public string SignDate { get; set; }
        public bool IsSigned { get; set; }
        public bool IsValid { get; set; }
        public bool IsChecked { get; set; }
        public bool CanUserSign { get; set; }
    }

    public interface ISignatureFactory
    {
        ISignatureProxy GetProxy();
        ISignatureBuilder GetBuilder(ISignatureManager signatureManager, IExceptionListener exceptionListener, ISignaturesLoadedListener loadedListener);
        ISignatureDefinitionDlgPicker GetDefinitionDlgPicker();
        ISigningListener GetSigningListener(ISignaturesLoadedListener onSignaturesLoadedListener);
    }

    public interface ISignatureManager
    {
    }

    public interface ISignatureBuilder
    {
    }

    public interface ISignatureDefinitionDlgPicker
    {
        void ShowDialog();
    }

    public interface ISignatureViewModel
    {
    }

    public class EmbeddedSignatureBuilder : ISignatureBuilder
    {
        public EmbeddedSignatureBuilder(ISignatureManager signatureManager, ISignaturesLoadedListener loadedListener)
        {
        }
    }

    public class SignatureHandler
    {
        public SignatureHandler(ISignatureFactory factory = null)
        {
        }

        public void SetFactory(ISignatureFactory factory)
        {
        }

        public void Load(Stream stream)
        {
        }

        public void Clear()
        {
        }
    }

    public class SignatureViewModel : ISignatureViewModel
    {
        private bool _isReadOnly;

        public SignatureViewModel(SignatureHandler signatureHandler, ILoadingChanger loadingChanger, object owner)
        {
        }

        public ObservableCollection<SignatureDisplayParams> SignaturesCollection { get; } = new ObservableCollection<SignatureDisplayParams>();

        public virtual bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public virtual bool IsSigned
        {
            get { return false; }
        }

        public void SetIsReadOnly(bool isReadOnly)
        {
            _isReadOnly = isReadOnly;
        }
    }

    /// <summary>
    /// Reads no signatures or slots and writes none.
    /// </summary>
    public class XpsSignaturesHelper
    {
        public XpsSignaturesHelper(ISignatureProxy signatureProxy = null)
        {
        }

        public SignResult MergeDigitalSignatures(List<DigitalSignature> digitalSignatures, Stream stream)
        {
            return SignResult.Ok;
        }

        public void RemoveSignaturesAndDefinitions(Stream stream)
        {
        }

        public void AddDefinitions(List<XpsSignatureDefinition> signatureDefinitions, Stream stream)
        {
        }

        public Collection<SignatureDisplayParams> GetSignatureDisplayParams(Stream stream)
        {
            return new Collection<SignatureDisplayParams>();
        }

        public void SignAs(Collection<SignatureDisplayParams> signatures, Stream stream)
        {
        }
    }

    public static class XpsSignatureManager
    {
        /// <summary>
        /// Injects nothing and hands the same stream back.
        /// </summary>
        public static Stream InjectBarcodeLabel(Stream stream, BarcodeLabelContent content)
        {
            return stream;
        }

        public static void MakeCompatibleWithDefaultWindowsViewer(Stream original, Stream injected)
        {
        }
    }
}
