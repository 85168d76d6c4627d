/*
 * Plugin exposing signature operations on one XPS file held open as a stream. Open must run first:
 * it opens the file, creates an XpsSignaturesHelper around a permissive proxy, and caches the
 * signature list. Removing signatures and definitions, adding a definition and signing each go
 * through the helper against that same stream. Each then re-reads the cache, so GetSignatureCount
 * and GetSignature reflect the latest change. Close closes the stream.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Tools;
using Proxy.Net;
using Proxy.Net.CrossPlatform;
using Visualizer.Tools;

namespace Visualizer
{
    [Plugin]
    public class XpsSignatures : NonVisualPlugin, IXpsSignatures, IHYCrossPlatformInterface
    {
        /// <summary>
        /// Shared by every operation; Open opens it read-only or read/write, and changes to the
        /// file need the read/write form.
        /// </summary>
        private Stream _fileStream;
        /// <summary>
        /// Snapshot of the file's signatures, refreshed after Open and after each change.
        /// </summary>
        private Collection<SignatureDisplayParams> _signatures;

        internal XpsSignaturesHelper SignaturesHelper { get; private set; }

        public void Open(string fileName, bool isReadonly)
        {
            var access = isReadonly ? FileAccess.Read : FileAccess.ReadWrite;
            _fileStream = File.Open(fileName, FileMode.Open, access);
            SignaturesHelper = new XpsSignaturesHelper(new SignatureProxy());
            ReadSignatures();
        }


        /// <summary>
        /// Approves everything: both CanSign overloads return true, and titles come straight from
        /// the definition or the signer name. The signable collection is the input unchanged.
        /// </summary>
        private class SignatureProxy : ISignatureProxy
        {
            public bool CanSign(XpsSignatureDefinition sd)
            {
                return true;
            }

            public bool CanSign(SignatureDisplayParams signatureDisplayParam)
            {
                return true;
            }

            public string GetPersonTitleForDefinition(XpsSignatureDefinition signatureDefinition)
            {
                return signatureDefinition.RequestedSigner;
            }

            public string GetPersonTitleForSignature(XpsSignatureDefinition signatureDefinition, string signerName)
            {
                return signerName;
            }

            public Collection<SignatureDisplayParams> GetSignableCollection(Collection<SignatureDisplayParams> signatureDisplayParams)
            {
                return signatureDisplayParams;
            }
        }

        public void Close()
        {
            _fileStream.Close();
        }

        public void RemoveSignaturesAndDefinitions()
        {
            SignaturesHelper.RemoveSignaturesAndDefinitions(_fileStream);
            ReadSignatures();
        }

        /// <summary>
        /// A null name or role is stored as an empty string. The spot id is derived from login with
        /// Utils.LoginToGuid, the same conversion SignAs uses to find matching entries.
        /// </summary>
        public void AddDefinition(string login, string fio, string role, DateTime signBy)
        {
            var defList = new List<XpsSignatureDefinition>();
            defList.Add(new XpsSignatureDefinition
            {
                RequestedSigner = NotNull(fio),
                Intent = NotNull(role),
                SignBy = signBy,
                SpotId = Utils.LoginToGuid(login)
            });
            SignaturesHelper.AddDefinitions(defList, _fileStream);
            ReadSignatures();
        }

        public void SignAs(string login)
        {
            // Barcode and text labels are merged into the stream before any signing.
            MergeBarcodeLabels();
            // Reads entries fresh from the stream rather than the cache, and signs each entry
            // whose SignerId equals the login's GUID, one at a time; with no match, nothing is
            // signed.
            foreach (SignatureDisplayParams signature in SignaturesHelper.GetSignatureDisplayParams(_fileStream))
            {
                if (signature.SignerId == Utils.LoginToGuid(login))
                {
                    SignaturesHelper.SignAs(new Collection<SignatureDisplayParams> { signature }, _fileStream);
                }
            }
            ReadSignatures();
        }

        private void MergeBarcodeLabels()
        {
            // The labels importer reads from a path, so the stream is first copied into a
            // temporary file.
            var pathToTempFile = Path.GetTempFileName();
            try
            {
                using (var stream = File.Create(pathToTempFile, 8096))
                {
                    IoUtils.CopyStream(_fileStream, stream);
                }
                var importer = new LoodsmanBarcodeLabelsImporter(pathToTempFile);
                var barcodeLabels = importer.Load();

                var content = new BarcodeLabelContent
                {
                    BarcodeDescription = BarcodeLabelsXpsWriter.GetConstantBarcode(barcodeLabels.Barcode),
                    TextLabelsDescription = BarcodeLabelsXpsWriter.GetConstantTextLabel(barcodeLabels.TextLabels)
                };
                Stream newStream = XpsSignatureManager.InjectBarcodeLabel(_fileStream, content);
                // InjectBarcodeLabel may hand back the original stream; only when it returns a
                // different one is the result adjusted and copied back over _fileStream.
                if (_fileStream != newStream)
                {
                    XpsSignatureManager.MakeCompatibleWithDefaultWindowsViewer(_fileStream, newStream);
                    IoUtils.CopyStream(newStream, _fileStream);
                }
            }
            finally
            {
                // Runs even when importing or injecting fails, so the temporary file does not
                // remain.
                if (File.Exists(pathToTempFile))
                {
                    File.Delete(pathToTempFile);
                }
            }
        }

        public int GetSignatureCount()
        {
            return _signatures.Count();
        }

        public ISignature GetSignature(int index)
        {
            // Wraps the cached entry; an index outside 0 to count-1 throws from the collection
            // indexer.
            return new Signature(_signatures[index]);
        }

        private string NotNull(string origin)
        {
            return origin ?? string.Empty;
        }

        private void ReadSignatures()
        {
            _signatures = SignaturesHelper.GetSignatureDisplayParams(_fileStream);
        }
    }
}
