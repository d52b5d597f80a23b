/*
 * Entity stored through the Magzines set, holding a name, whole-number price and picture.
 */
namespace myEADProject.Models
{
    public class Magzine
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Price { get; set; }
        public string Picture { get; set; }
    }
}
