/*
 * Credential lookup used by sign-in, where HomeController treats a null User as no match.
 */
namespace myEADProject.Models
{
    public interface IUserRepository
    {
        User Find(string username, string password);
    }
}
