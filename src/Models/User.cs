/*
 * Sign-in account stored through the Users set; Find compares both string fields for equality.
 */
namespace myEADProject.Models
{
    public class User
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
