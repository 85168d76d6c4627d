// Plain stand-in for the maker's signing layer (Welletec.Pilot.XpsRender.Signatures, .External),
// not that library. Signature slots are read and written through System.Windows.Xps.Packaging;
// signing needs the user's signing certificate and is not rebuilt, so SignAs and
// MergeDigitalSignatures do nothing, and barcode labels are not injected.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Tools;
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

    /// <summary>
    /// Keeps the signature slots read from the streams it is given, through its factory's proxy.
    /// </summary>
    public class SignatureHandler
    {
        private ISignatureFactory _factory;

        public SignatureHandler(ISignatureFactory factory = null)
        {
            _factory = factory;
        }

        internal ObservableCollection<SignatureDisplayParams> Signatures { get; } = new ObservableCollection<SignatureDisplayParams>();

        public void SetFactory(ISignatureFactory factory)
        {
            _factory = factory;
        }

        public void Load(Stream stream)
        {
            foreach (var signature in new XpsSignaturesHelper(_factory == null ? null : _factory.GetProxy()).GetSignatureDisplayParams(stream))
                Signatures.Add(signature);
        }

        public void Clear()
        {
            Signatures.Clear();
        }
    }

    public class SignatureViewModel : ISignatureViewModel
    {
        private bool _isReadOnly;

        public SignatureViewModel(SignatureHandler signatureHandler, ILoadingChanger loadingChanger, object owner)
        {
            SignaturesCollection = signatureHandler.Signatures;
        }

        public ObservableCollection<SignatureDisplayParams> SignaturesCollection { get; }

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
    /// Each call opens an XPS document over a package on the caller's stream and closes it again,
    /// leaving the stream open.
    /// </summary>
    public class XpsSignaturesHelper
    {
        private readonly ISignatureProxy _signatureProxy;

        public XpsSignaturesHelper(ISignatureProxy signatureProxy = null)
        {
            _signatureProxy = signatureProxy;
        }

        public SignResult MergeDigitalSignatures(List<DigitalSignature> digitalSignatures, Stream stream)
        {
            return SignResult.Ok;
        }

        public void RemoveSignaturesAndDefinitions(Stream stream)
        {
            using (var package = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite))
            using (var document = new XpsDocument(package))
            {
                foreach (var signature in document.Signatures.ToList())
                    document.RemoveSignature(signature);
                foreach (var fixedDocument in document.FixedDocumentSequenceReader.FixedDocuments)
                {
                    foreach (var definition in fixedDocument.SignatureDefinitions.ToList())
                        fixedDocument.RemoveSignatureDefinition(definition);
                    fixedDocument.CommitSignatureDefinition();
                }
            }
        }

        public void AddDefinitions(List<XpsSignatureDefinition> signatureDefinitions, Stream stream)
        {
            using (var package = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite))
            using (var document = new XpsDocument(package))
            {
                var fixedDocument = document.FixedDocumentSequenceReader.FixedDocuments[0];
                foreach (var definition in signatureDefinitions)
                    fixedDocument.AddSignatureDefinition(definition);
                fixedDocument.CommitSignatureDefinition();
            }
        }

        /// <summary>
        /// One entry per slot; a stream that is not an XPS package has none.
        /// </summary>
        public Collection<SignatureDisplayParams> GetSignatureDisplayParams(Stream stream)
        {
            var result = new Collection<SignatureDisplayParams>();
            var package = XpsTools.TryOpenPackage(stream);
            if (package == null)
                return result;
            using (package)
            using (var document = new XpsDocument(package))
            {
                if (document.FixedDocumentSequenceReader == null)
                    return result;
                foreach (var definition in document.FixedDocumentSequenceReader.FixedDocuments.SelectMany(fixedDocument => fixedDocument.SignatureDefinitions))
                {
                    var signature = document.Signatures.FirstOrDefault(signed => signed.Id == definition.SpotId);
                    var requestedSigner = _signatureProxy == null ? definition.RequestedSigner
                        : signature == null ? _signatureProxy.GetPersonTitleForDefinition(definition)
                        : _signatureProxy.GetPersonTitleForSignature(definition, new X509Certificate2(signature.SignerCertificate).GetNameInfo(X509NameType.SimpleName, false));
                    result.Add(new SignatureDisplayParams
                    {
                        SignerId = definition.SpotId.GetValueOrDefault(),
                        Role = definition.Intent,
                        IsSigned = signature != null,
                        SignDate = signature == null ? null : signature.SigningTime.ToString(),
                        IsValid = signature != null && signature.Verify() == VerifyResult.Success,
                        RequestedSigner = requestedSigner,
                        CanUserSign = signature == null && _signatureProxy != null && _signatureProxy.CanSign(definition)
                    });
                }
            }
            return result;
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
