/*
 * Adds a user name, taken from the constructor argument, to an AssetsFilter.
 */
namespace GarleRen 
{
    public class UserLocksFilter : AssetsFilter
    {
        public string User {get;set;}

        public UserLocksFilter(string _user) : base()
        {
            User = _user;
        }
    }
}
