/*
 * Entity stored through the NewsLetters set, holding a name, whole-number price and picture
 * string.
 */
namespace myEADProject.Models
{
    public class NewsLetter
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Price { get; set; }
        public string Picture { get; set; }
    }
}
