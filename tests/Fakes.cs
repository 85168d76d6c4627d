/*
 * Test doubles for the viewer's host interfaces, plus a disposable folder for file work.
 * RecordingLoodsman logs each host notification as a string, so tests can compare the exact order
 * of calls. FakeFullScreenData answers file and history queries from in-memory lists of version
 * file names. TempFolder gives each test instance its own directory. Failure is simulated only
 * through FakeFullScreenData.Fail, which makes every bool call return false while its out values
 * are still filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Visualizer;
using Visualizer.Tools;

namespace Visualizer.Tests
{
    /// <summary>
    /// Records the host calls in order; State, when set, is appended to each record.
    /// </summary>
    internal class RecordingLoodsman : ILoodsman
    {
        /// <summary>
        /// Append-only log in call order; tests compare it as a whole sequence, so any extra or
        /// missing host call fails the assertion.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Called at record time rather than when set, so a test can capture what a file holds at
        /// the moment each call arrives, giving records such as "StartSaveFile:original".
        /// </summary>
        public Func<string> State;

        private void Record(string call)
        {
            Calls.Add(State == null ? call : call + ":" + State());
        }

        public void OnDocumentChanged() { Record("OnDocumentChanged"); }
        /// <summary>
        /// A bool formats as True or False, so a signed-with-changes call is recorded as
        /// "OnDocumentSigned(True)".
        /// </summary>
        public void OnDocumentSigned(bool isContentChanged) { Record("OnDocumentSigned(" + isContentChanged + ")"); }
        /// <summary>
        /// The queries below are not recorded; they return fixed neutral values.
        /// </summary>
        public IUserCollectionHolder GetUsersForSignatureDefinitions() { return null; }
        public int GetWindowHandle() { return 0; }
        public void StartSaveFile() { Record("StartSaveFile"); }
        public void FinishSaveFile() { Record("FinishSaveFile"); }
        public void CancelSaveFile() { Record("CancelSaveFile"); }
        public string GetLastError() { return string.Empty; }
        public TShowSignMode GetViewerSettings() { return TShowSignMode.ssumFromDefinition; }
    }

    /// <summary>
    /// Full-screen data over a list of files, each with its versions (oldest first) dated a day
    /// apart; Fail makes every bool call fail with LastError.
    /// </summary>
    internal class FakeFullScreenData : IFullScreenData
    {
        /// <summary>
        /// One entry per file; its array lists that file's version names oldest first, so index 0
        /// is the first version and the last element is the current one.
        /// </summary>
        public readonly List<string[]> Versions = new List<string[]>();
        public bool Fail;
        public string LastError = "host failure";

        public string GetLastError() { return LastError; }
        public int GetFileCount() { return Versions.Count; }
        public int GetFileStartIndex() { return 0; }

        public bool GetFile(int index, out string fileName)
        {
            // The current file is the newest version: for { "v0.xps", "v1.xps", "v2.xps" } this
            // yields "v2.xps".
            fileName = Versions[index][Versions[index].Length - 1];
            return !Fail;
        }

        public bool GetFileInfo(int index, out string title, out bool readOnly)
        {
            // The title comes from the first version's name without its folder.
            title = Path.GetFileName(Versions[index][0]);
            readOnly = false;
            return !Fail;
        }

        public bool GetHistoryCount(int index, out int count)
        {
            count = Versions[index].Length;
            return !Fail;
        }

        public bool GetHistoryInfo(int index, int indexHistory, out string userName, out DateTime date, out string reason)
        {
            userName = "user" + indexHistory;
            // Each version is dated indexHistory days after a fixed day, so a higher index is
            // always newer.
            date = new DateTime(2020, 1, 1).AddDays(indexHistory);
            reason = "reason" + indexHistory;
            return !Fail;
        }

        public bool GetHistoryFile(int index, int indexHistory, out string fileName)
        {
            fileName = Versions[index][indexHistory];
            return !Fail;
        }

        public bool StartSaveFile(int index, out bool wasChanged)
        {
            wasChanged = false;
            return !Fail;
        }

        public bool FinishSaveFile(int index) { return !Fail; }
        public bool CancelSaveFile(int index) { return !Fail; }
        public bool Refresh() { return !Fail; }
        public bool OnDocumentSigned(int index) { return !Fail; }
    }

    /// <summary>
    /// A fresh temporary folder, deleted on dispose.
    /// </summary>
    public class TempFolder : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, making the folder name unique per
        /// instance.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string File(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose()
        {
            // Recursive, so it also removes subfolders and any files the test wrote.
            Directory.Delete(Path, true);
        }
    }
}
