/*
 * Indexed user collection: GetCount gives the size, and GetUser fetches a user by index.
 */
namespace Visualizer.Tools
{
    public interface IUserCollectionHolder
    {
        int GetCount();
        IUser GetUser(int index);
    }
}
