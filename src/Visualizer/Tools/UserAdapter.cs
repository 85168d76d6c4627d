/*
 * Adapts IUserExternal to IUser. Each getter calls the matching external method and passes its
 * boolean status and the external user to LoodsmanAdapter.ApiCheck. It then returns the string
 * read through the out parameter.
 */
namespace Visualizer.Tools
{
    public class UserAdapter : IUser
    {
        private readonly IUserExternal _userExternal;
        private readonly ILoodsmanApi _loodsmanApi;

        public UserAdapter(IUserExternal user, ILoodsmanApi loodsmanApi)
        {
            _userExternal = user;
            _loodsmanApi = loodsmanApi;
        }

        public string GetLogin()
        {
            string login;
            LoodsmanAdapter.ApiCheck(_userExternal.GetLogin(out login), _userExternal);
            return login;
        }

        public string GetFio()
        {
            string fio;
            LoodsmanAdapter.ApiCheck(_userExternal.GetFio(out fio), _userExternal);
            return fio;
        }

        public string GetRole()
        {
            string role;
            LoodsmanAdapter.ApiCheck(_userExternal.GetRole(out role), _userExternal);
            return role;
        }
    }
}
