/*
 * Entity stored through the TextBooks set; besides a name, price and picture, it adds a subject
 * and an author.
 */
namespace myEADProject.Models
{
    public class TextBook
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string Author { get; set; }
        public int Price { get; set; }
        public string Picture { get; set; }
    }
}
