/*
 * Returns the first user whose username and password both equal the given values, or null when
 * none does. Each repository keeps one context for its whole lifetime.
 */
using System.Linq;

namespace myEADProject.Models
{
    public class UserRepository : IUserRepository
    {
        Online_BookStoreEntities db = new Online_BookStoreEntities();

        public User Find(string username, string password)
        {
            return db.Users.FirstOrDefault(x => x.Username == username && x.Password == password);
        }
    }
}
