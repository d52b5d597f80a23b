/*
 * Entity stored through the Reports set: a sender name and the message text.
 */
namespace myEADProject.Models
{
    public class Report
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
    }
}
