/*
 * Checks that every write into a document file is bracketed by host notifications: StartSaveFile
 * before writing, then FinishSaveFile on success or CancelSaveFile on failure. Signing goes
 * through a LoodsmanDocumentChangeListener placed behind a LoodsmanSignatureFactory, and rotation
 * goes through RotatorSaver. A path inside a folder that does not exist makes the write fail,
 * showing how each saver reports errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Visualizer.Signatures;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using Xunit;

namespace Visualizer.Tests
{
    /// <summary>
    /// Writes into the document file, bracketed by the host's start, finish and cancel calls.
    /// </summary>
    public class SavingTests : IDisposable
    {
        /// <summary>
        /// The factory needs a loaded-signatures listener; these tests do not depend on its
        /// callback.
        /// </summary>
        private class LoadedListener : ISignaturesLoadedListener
        {
            public void OnSignaturesLoaded()
            {
            }
        }

        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so every test
        /// gets its own folder and an empty call log.
        /// </summary>
        private readonly TempFolder _folder = new TempFolder();
        private readonly RecordingLoodsman _loodsman = new RecordingLoodsman();

        private string Document(string content)
        {
            var path = _folder.File("document.xps");
            File.WriteAllText(path, content);
            return path;
        }

        private string Missing()
        {
            // The "missing" subfolder is never created, so writing here throws
            // DirectoryNotFoundException.
            return _folder.File(Path.Combine("missing", "document.xps"));
        }

        private static MemoryStream Stream(string content)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(content));
        }

        /// <summary>
        /// As the viewer models join them: a change listener on the file behind the factory.
        /// </summary>
        private ISigningListener SigningListener(string path)
        {
            var changeListener = new LoodsmanDocumentChangeListener(_loodsman, new object(), path, null);
            return new LoodsmanSignatureFactory(null, _loodsman, changeListener, TShowSignMode.ssumFromDefinition)
                .GetSigningListener(new LoadedListener());
        }

        [Fact]
        public void Signing_ReplacesTheFileWithTheSignedStreamAndTellsTheHost()
        {
            var path = Document("unsigned");

            SigningListener(path).OnSigningCompleted(false, new List<DigitalSignature>(), Stream("signed"));

            Assert.Equal("signed", File.ReadAllText(path));
            // The host hears of the signing while the save is still open, between start and
            // finish.
            Assert.Equal(new[] { "StartSaveFile", "OnDocumentSigned(True)", "FinishSaveFile" }, _loodsman.Calls);
        }

        [Fact]
        public void Signing_CancelledWritesNothingAndAFailedWriteIsCancelledAndThrown()
        {
            var path = Document("unsigned");
            SigningListener(path).OnSigningCompleted(true, new List<DigitalSignature>(), Stream("signed"));
            Assert.Equal("unsigned", File.ReadAllText(path));
            // A cancelled signing neither starts a save nor tells the host anything.
            Assert.Empty(_loodsman.Calls);

            Assert.Throws<DirectoryNotFoundException>(() =>
                SigningListener(Missing()).OnSigningCompleted(false, new List<DigitalSignature>(), Stream("signed")));
            // The failed write is cancelled with the host and the exception still reaches the
            // caller.
            Assert.Equal(new[] { "StartSaveFile", "CancelSaveFile" }, _loodsman.Calls);
        }

        [Fact]
        public void RotatorSaver_WritesTheRotatedStreamBetweenStartAndFinish()
        {
            var path = Document("original");
            // Each record now carries the file's content at that moment, which proves the new
            // content is written after StartSaveFile and before FinishSaveFile.
            _loodsman.State = () => File.ReadAllText(path);

            new RotatorSaver(path, _loodsman).SaveRotation(Stream("rotated"));

            Assert.Equal(new[] { "StartSaveFile:original", "FinishSaveFile:rotated" }, _loodsman.Calls);
        }

        [Fact]
        public void RotatorSaver_FailedWriteIsCancelledWithAHostAndThrownWithout()
        {
            // With a host, the failure is reported by cancelling the save and no exception
            // escapes.
            new RotatorSaver(Missing(), _loodsman).SaveRotation(Stream("rotated"));
            Assert.Equal(new[] { "StartSaveFile", "CancelSaveFile" }, _loodsman.Calls);

            // Without a host, the same failure is thrown to the caller.
            Assert.Throws<DirectoryNotFoundException>(() => new RotatorSaver(Missing()).SaveRotation(Stream("rotated")));
        }

        public void Dispose()
        {
            _folder.Dispose();
        }
    }
}
