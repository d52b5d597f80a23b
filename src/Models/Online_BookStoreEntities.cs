/*
 * EF Core context over a SQLite file in the site's App_Data folder, with one set per entity. Each
 * instance builds the file path through HostingEnvironment.MapPath when it configures itself.
 * Global.asax creates the tables through this context, and UserRepository queries its Users.
 */
using System.Web.Hosting;
using Microsoft.EntityFrameworkCore;

namespace myEADProject.Models
{
    public class Online_BookStoreEntities : DbContext
    {
        public DbSet<TextBook> TextBooks { get; set; }
        public DbSet<CookBook> CookBooks { get; set; }
        public DbSet<Magzine> Magzines { get; set; }
        public DbSet<NewsLetter> NewsLetters { get; set; }
        public DbSet<Report> Reports { get; set; }
        public DbSet<User> Users { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite("Data Source=" + HostingEnvironment.MapPath("~/App_Data/Online_BookStore.db"));
        }
    }
}
