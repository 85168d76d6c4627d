/*
 * Writes signature and signature-definition changes back to the current document file, and
 * brackets each write with start, finish or cancel notifications to the host. Both public handlers
 * take the shared lock and call StartSaveFile. They then write the file and call a finish hook; if
 * anything fails, they call CancelSaveFile and rethrow the exception. The protected virtual hooks
 * let a subclass send these notifications elsewhere while keeping the locking and writing here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.XpsRender.Signatures;
using Visualizer.Tools;

namespace Visualizer
{
    public class LoodsmanDocumentChangeListener : IDocumentChangedListener
    {
        protected readonly ILoodsman _loodsman;
        protected readonly ISignatureLoader _loader;
        /// <summary>
        /// The caller supplies this lock, so listeners given the same object write one at a time.
        /// </summary>
        protected readonly object _lockObject;
        protected readonly string _currentFileName;

        public LoodsmanDocumentChangeListener(ILoodsman loodsman, object locker, string fileName, ISignatureLoader loader)
        {
            _loodsman = loodsman;
            _lockObject = locker;
            _currentFileName = fileName;
            _loader = loader;
        }
        /// <summary>
        /// Each hook runs inside the lock held by the public handlers.
        /// </summary>
        protected virtual void StartSaveFile()
        {
            _loodsman.StartSaveFile();
        }
        protected virtual void FinishDefinitionsSaving()
        {
            // A definition edit is reported as signed with no content change.
            _loodsman.OnDocumentSigned(false);
            _loodsman.FinishSaveFile();
        }
        protected virtual void CancelSaveFile()
        {
            _loodsman.CancelSaveFile();
        }
        protected virtual void FinishSignaturesSaving(bool isContentChanged)
        {
            _loodsman.OnDocumentSigned(isContentChanged);
            _loodsman.FinishSaveFile();
        }

        public virtual void OnSignaturesChanged(List<DigitalSignature> digitalSignatures, Stream docStream, bool isContentChanged)
        {
            lock (_lockObject)
            {
                // StartSaveFile runs before the try block, so an exception from it is not followed
                // by CancelSaveFile.
                StartSaveFile();
                try
                {
                    if (docStream == null) // если документ не XPS, то потока нет - просто добавляем в файл поток с подписями в конец.
                    {
                        // The helper gets the existing file open for both reading and writing; if
                        // the file is missing, it is created empty.
                        using (var stream = File.Open(_currentFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                        {
                            var res = new XpsSignaturesHelper().MergeDigitalSignatures(digitalSignatures, stream);

                            // Both Ok and SignedOk count as success; any other result goes to the
                            // catch and cancels the save.
                            if (res != SignResult.Ok && res != SignResult.SignedOk)
                                throw new SignatureException("Error when signing: " + res);
                        }
                    }
                    else
                    {
                        // FileMode.Create truncates the file, so the file ends up holding only
                        // what is copied.
                        using (Stream destinationStream = File.Open(_currentFileName, FileMode.Create))
                        {
                            // CopyTo starts at docStream's current position, so any bytes before
                            // that position are not written.
                            docStream.CopyTo(destinationStream); //записываем в файл измененный поток
                        }

                    }
                    // The finish hook is inside the try block, so a failure while notifying the
                    // host also cancels the save.
                    FinishSignaturesSaving(isContentChanged);
                }
                catch (Exception)
                {
                    // Cancel runs while the lock is still held, and then the original exception
                    // goes up to the caller.
                    CancelSaveFile();
                    throw;
                }
            }
        }

        public virtual void OnDefinitionChanged(List<XpsSignatureDefinition> signatureDefinitions)
        {
            lock (_lockObject)
            {
                StartSaveFile();
                try
                {
                    // One open stream is used for the removal, the addition and then the loader,
                    // so all three act on the same handle before it closes.
                    using (var stream = File.Open(_currentFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        var sigHelper = new XpsSignaturesHelper();
                        sigHelper.RemoveSignaturesAndDefinitions(stream);
                        sigHelper.AddDefinitions(signatureDefinitions, stream);
                        _loader.Load(stream);
                    }

                    FinishDefinitionsSaving();
                }
                catch (Exception)
                {
                    CancelSaveFile();
                    throw;
                }
            }
        }
    }
}
