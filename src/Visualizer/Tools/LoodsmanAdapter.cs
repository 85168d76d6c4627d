/*
 * Adapts an external Loodsman API, which reports results as booleans with out parameters, to the
 * ILoodsman interface, which returns values and throws on failure. The ApiCheck overloads do the
 * conversion: a false result becomes a LoodsmanException that carries the source's last error
 * text. Save start and finish instead cancel the save and throw ApplicationException. Document
 * change and sign notifications are sent synchronously to the dispatcher captured when the adapter
 * was built. UserCollectionAdapter wraps the user list the same way.
 */
using System.Windows.Threading;

namespace Visualizer.Tools
{
    public class LoodsmanAdapter : ILoodsman
    {
        private readonly ILoodsmanApi _loodsmanApi;
        private readonly Dispatcher _currentDispatcher;

        public LoodsmanAdapter(ILoodsmanApi loodsmanApiEx)
        {
            // A null API is replaced by EmptyLoodsmanApi, so later calls never dereference null.
            _loodsmanApi = loodsmanApiEx ?? new EmptyLoodsmanApi();
            // Captures the dispatcher of the constructing thread; the notifications below are
            // marshalled to it.
            _currentDispatcher = Dispatcher.CurrentDispatcher;
        }

        public IUserCollectionHolder GetUsersForSignatureDefinitions()
        {
            IUserCollectionHolderExternal holderExternal;
            ApiCheck(_loodsmanApi.GetUsersForSignatureDefinitions(out holderExternal), _loodsmanApi);
            return new UserCollectionAdapter(holderExternal, _loodsmanApi);
        }

        public int GetWindowHandle()
        {
            int winHandle;
            ApiCheck(_loodsmanApi.GetWindowHandle(out winHandle), _loodsmanApi);
            return winHandle;
        }

        public void StartSaveFile()
        {
            bool canceledByUser;
            // The canceledByUser value is not read, so a user cancel and a failure take the same
            // path.
            if (!_loodsmanApi.StartSaveFile(out canceledByUser))
            {
                // The error text is read before CancelSaveFile runs, and the cancel call's own
                // result is not checked.
                string lastError = _loodsmanApi.GetLastError();
                _loodsmanApi.CancelSaveFile();
                throw new System.ApplicationException(lastError);
            }
        }

        public void FinishSaveFile()
        {
            if (!_loodsmanApi.FinishSaveFile())
            {
                string lastError = _loodsmanApi.GetLastError();
                _loodsmanApi.CancelSaveFile();
                throw new System.ApplicationException(lastError);
            }
        }

        public void CancelSaveFile()
        {
            ApiCheck(_loodsmanApi.CancelSaveFile(), _loodsmanApi);
        }

        public string GetLastError()
        {
            return _loodsmanApi.GetLastError();
        }

        public TShowSignMode GetViewerSettings()
        {
            TShowSignMode mode;
            ApiCheck(_loodsmanApi.GetViewerSettings(out mode), _loodsmanApi);
            return mode;
        }
        
        public void OnDocumentChanged()
        {
            // Invoke blocks the caller until the notification has run on the captured dispatcher's
            // thread, and an exception from ApiCheck comes back through Invoke.
            _currentDispatcher.Invoke(() => ApiCheck(_loodsmanApi.OnDocumentChanged(), _loodsmanApi));
        }

        public void OnDocumentSigned(bool isContentChanged)
        {
            _currentDispatcher.Invoke(() => ApiCheck(_loodsmanApi.OnDocumentSigned(isContentChanged), _loodsmanApi));
        }


        public static void ApiCheck(bool res, ILoodsmanApi loodsmanApi)
        {
            if (!res)
            {
                throw new LoodsmanException(loodsmanApi.GetLastError());
            }
        }

        public static void ApiCheck(bool res, IUserExternal api)
        {
            if (!res)
            {
                throw new LoodsmanException(api.GetLastError());
            }
        }

        public static void ApiCheck(bool res, IFullScreenData loodsmanApi)
        {
            if (!res)
            {
                throw new LoodsmanException(loodsmanApi.GetLastError());
            }
        }
    }

    /// <summary>
    /// Wraps the external user list. Failures are reported with the main API's last error, not the
    /// holder's.
    /// </summary>
    class UserCollectionAdapter : IUserCollectionHolder
    {
        private readonly IUserCollectionHolderExternal _external;
        private readonly ILoodsmanApi _loodsmanApi;

        public UserCollectionAdapter(IUserCollectionHolderExternal holderExternal, ILoodsmanApi loodsmanApi)
        {
            _external = holderExternal;
            _loodsmanApi = loodsmanApi;
        }

        public int GetCount()
        {
            // A null holder counts as an empty list. GetUser has no such guard, so it is only safe
            // while the count is positive.
            if (_external == null)
                return 0;
            int count;
            LoodsmanAdapter.ApiCheck(_external.GetCount(out count), _loodsmanApi);
            return count;
        }

        public IUser GetUser(int index)
        {
            IUserExternal userExternal;
            LoodsmanAdapter.ApiCheck(_external.GetUser(index, out userExternal), _loodsmanApi);
            return new UserAdapter(userExternal, _loodsmanApi);
        }
    }
}
