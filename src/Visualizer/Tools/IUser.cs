/*
 * User login, fio and role returned directly as strings, without out parameters.
 */
namespace Visualizer.Tools
{
    public interface IUser
    {
        string GetLogin();
        string GetFio();
        string GetRole();

    }
}
