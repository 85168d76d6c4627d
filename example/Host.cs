/*
 * Answers a viewer plug-in's host callbacks with fixed results: every bool callback on Host, User
 * and Users returns true, and each GetLastError gives an empty string. Host builds a new Users
 * around its single user and a new FullScreenData over its own file array on each call, so both
 * share what Host was constructed with. FullScreenData treats each path as a document with exactly
 * one history entry, the file itself, dated by its last write time. Save callbacks report no
 * change and accept both finishing and cancelling.
 */
using System;
using System.IO;
using Visualizer;

namespace Example
{
    /// <summary>
    /// The host's callbacks: every save is allowed, changes are printed, and the full-screen data
    /// are the files given on the command line.
    /// </summary>
    internal class Host : ILoodsmanApi
    {
        /// <summary>
        /// The array is passed by reference to each FullScreenData that GetFullScreenData creates,
        /// so changes to it would show in all of them.
        /// </summary>
        private readonly string[] _files;
        /// <summary>
        /// Becomes the only member of every Users collection handed out for signature definitions.
        /// </summary>
        private readonly IUserExternal _user;
        private readonly IntPtr _windowHandle;

        public Host(string[] files, IUserExternal user, IntPtr windowHandle)
        {
            _files = files;
            _user = user;
            _windowHandle = windowHandle;
        }

        /// <summary>
        /// No callback here ever fails, so there is never an error text to return.
        /// </summary>
        public string GetLastError() { return string.Empty; }

        public bool OnDocumentChanged()
        {
            Console.WriteLine("Host: document changed");
            return true;
        }

        public bool OnDocumentSigned(bool isContentChanged)
        {
            Console.WriteLine("Host: document signed, content changed: " + isContentChanged);
            return true;
        }

        /// <summary>
        /// A new Users is built on each call, but it always holds the same user, so the plug-in
        /// sees exactly one possible signer.
        /// </summary>
        public bool GetUsersForSignatureDefinitions(out IUserCollectionHolderExternal userCollectionHolder)
        {
            userCollectionHolder = new Users(_user);
            return true;
        }

        public bool GetWindowHandle(out int windowHandler)
        {
            windowHandler = _windowHandle.ToInt32();
            return true;
        }

        /// <summary>
        /// Each call gives a fresh object over the same file list.
        /// </summary>
        public IFullScreenData GetFullScreenData() { return new FullScreenData(_files); }

        /// <summary>
        /// Reporting false tells the caller nothing was changed during the save; both
        /// FinishSaveFile and CancelSaveFile then accept the outcome.
        /// </summary>
        public bool StartSaveFile(out bool WasChanged)
        {
            WasChanged = false;
            return true;
        }

        public bool FinishSaveFile() { return true; }

        public bool CancelSaveFile() { return true; }

        public bool GetViewerSettings(out TShowSignMode showSignUserMode)
        {
            showSignUserMode = TShowSignMode.ssumCompareName;
            return true;
        }
    }

    /// <summary>
    /// GetLogin and GetFio both return Environment.UserName, so they give the same string; the role
    /// is the fixed text "Reviewer".
    /// </summary>
    internal class User : IUserExternal
    {
        public string GetLastError() { return string.Empty; }

        public bool GetLogin(out string login)
        {
            login = Environment.UserName;
            return true;
        }

        public bool GetFio(out string fio)
        {
            fio = Environment.UserName;
            return true;
        }

        public bool GetRole(out string role)
        {
            role = "Reviewer";
            return true;
        }
    }

    /// <summary>
    /// GetCount is fixed at 1 and GetUser ignores its index, so any index, even one past the count,
    /// yields the same user.
    /// </summary>
    internal class Users : IUserCollectionHolderExternal
    {
        private readonly IUserExternal _user;

        public Users(IUserExternal user) { _user = user; }

        public string GetLastError() { return string.Empty; }

        public bool GetCount(out int count)
        {
            count = 1;
            return true;
        }

        public bool GetUser(int index, out IUserExternal currentUser)
        {
            currentUser = _user;
            return true;
        }
    }

    /// <summary>
    /// Each file is its own single version.
    /// </summary>
    internal class FullScreenData : IFullScreenData
    {
        private readonly string[] _files;

        public FullScreenData(string[] files) { _files = files; }

        public string GetLastError() { return string.Empty; }
        /// <summary>
        /// The count comes straight from the array, so an empty command line gives 0 files.
        /// </summary>
        public int GetFileCount() { return _files.Length; }
        /// <summary>
        /// Start index 0 opens the first command-line file first.
        /// </summary>
        public int GetFileStartIndex() { return 0; }

        /// <summary>
        /// The index is not range-checked; one outside 0..count-1 throws IndexOutOfRangeException
        /// from the array.
        /// </summary>
        public bool GetFile(int index, out string fileName)
        {
            fileName = _files[index];
            return true;
        }

        public bool GetFileInfo(int index, out string title, out bool readOnly)
        {
            // Only the name part is shown; for example, C:\docs\a.xps is titled a.xps. readOnly
            // false lets each file be edited.
            title = Path.GetFileName(_files[index]);
            readOnly = false;
            return true;
        }

        public bool GetHistoryCount(int index, out int count)
        {
            count = 1;
            return true;
        }

        public bool GetHistoryInfo(int index, int indexHistory, out string userName, out DateTime date, out string reason)
        {
            userName = Environment.UserName;
            // indexHistory is ignored. The file's own last write time, in local time, serves as
            // its only version date.
            date = File.GetLastWriteTime(_files[index]);
            reason = string.Empty;
            return true;
        }

        public bool GetHistoryFile(int index, int indexHistory, out string fileName)
        {
            // The single history version is the current file itself.
            fileName = _files[index];
            return true;
        }

        public bool StartSaveFile(int index, out bool wasChanged)
        {
            wasChanged = false;
            return true;
        }

        public bool FinishSaveFile(int index) { return true; }
        public bool CancelSaveFile(int index) { return true; }
        public bool Refresh() { return true; }
        public bool OnDocumentSigned(int index) { return true; }
    }
}
