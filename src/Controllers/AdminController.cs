/*
 * Serves the admin area of a book store, where four kinds of item are listed, created, edited and
 * deleted: text books, cook books, magazines and newsletters. Every action except textbook_form
 * first checks Session["username_admin"] and sends the browser to home/signin when it is null, so
 * the admin sign-in must set that key. All reads and writes go through the one Entity Framework
 * context held by the controller. Create actions save uploaded images under ~/images and store the
 * file name on the item. Delete and edit posts redirect back to the listing for that kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using myEADProject.Models;
using System.Web.Security;

namespace myEADProject.Controllers
{
    
    public class AdminController : Controller
    {
        /// <summary>
        /// One context per controller instance, and MVC creates a controller per request, so
        /// entities loaded here are tracked only within that request.
        /// </summary>
        Online_BookStoreEntities db = new Online_BookStoreEntities();

        public ActionResult Index()
        {
            // A null key means no admin is signed in; this same guard opens the actions below.
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            return View();
        }

        public ActionResult Reports()
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            return View(db.Reports.ToList());
        }

        public ActionResult Signout()
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            // Clearing the key makes every later admin action fail the guard until sign-in sets it
            // again.
            Session["username_admin"] = null;
            return RedirectToAction("Index", "home");
        }

        public ActionResult Contacts()
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            return View();
        }

        public ActionResult addbooks()
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            return View();
        }

        public PartialViewResult textbook_form()
        {
            return PartialView();
        }
        
        [HttpPost]
        public ActionResult saveTextBook() 
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            // The fields are read one by one from the posted form instead of through model
            // binding, so each value arrives as a string.
            TextBook tb = new TextBook();
            tb.Name = Request["name"];
            tb.Subject = Request["subject"];
            tb.Author = Request["author"];
            // int.Parse throws FormatException for text such as 12.50 and ArgumentNullException
            // when the price field is missing, so the request fails before anything is saved.
            tb.Price = int.Parse(Request["price"]);
            // Every posted file is examined, and Picture holds the name of the last image in the
            // loop. With a.png then b.jpg, both files are written but only b.jpg is stored; with
            // no image, Picture stays null.
            for (int j = 0; j < Request.Files.Count; j++)
            {
                var file = Request.Files[j];
                // The client's file name is URL-encoded, so my cover.png becomes my+cover.png, and
                // that encoded name is used both on disk and in the database.
                var fileName = Server.UrlEncode(file.FileName);
                // GetMimeMapping judges by extension only, so a file is kept when its extension
                // maps to an image type and skipped otherwise.
                if (!MimeMapping.GetMimeMapping(fileName).StartsWith("image/")) continue;
                file.SaveAs(Server.MapPath("~/images/" + fileName));
                tb.Picture = fileName;
                
            }
            db.TextBooks.Add(tb);
            db.SaveChanges();
            // Renders the Index view directly instead of redirecting, so the browser stays on the
            // saveTextBook URL.
            return View("Index");
        }

        [HttpPost]
        public ActionResult saveCookBook(CookBook cb)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            for (int j = 0; j < Request.Files.Count; j++)
            {
                var file = Request.Files[j];
                var fileName = Server.UrlEncode(file.FileName);
                if (!MimeMapping.GetMimeMapping(fileName).StartsWith("image/")) continue;
                file.SaveAs(Server.MapPath("~/images/" + fileName));
                cb.Picture = fileName;

            }
            db.CookBooks.Add(cb);
            db.SaveChanges();
            return View("Index");
        }

        [HttpPost]
        public ActionResult saveMagzine(Magzine cb)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            for (int j = 0; j < Request.Files.Count; j++)
            {
                var file = Request.Files[j];
                var fileName = Server.UrlEncode(file.FileName);
                if (!MimeMapping.GetMimeMapping(fileName).StartsWith("image/")) continue;
                file.SaveAs(Server.MapPath("~/images/" + fileName));
                cb.Picture = fileName;

            }
            db.Magzines.Add(cb);
            db.SaveChanges();
            return View("Index");
        }

        [HttpPost]
        public ActionResult saveNewsLetters(NewsLetter nl)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }

            for (int j = 0; j < Request.Files.Count; j++)
            {
                var file = Request.Files[j];
                var fileName = Server.UrlEncode(file.FileName);
                if (!MimeMapping.GetMimeMapping(fileName).StartsWith("image/")) continue;
                file.SaveAs(Server.MapPath("~/images/" + fileName));
                nl.Picture = fileName;

            }
            db.NewsLetters.Add(nl);
            db.SaveChanges();
            return View("Index");
        }

        public ActionResult Magzines()
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            return View(db.Magzines.ToList());
        }
        public ActionResult Newsletters()
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            return View(db.NewsLetters.ToList());
        }

        public ActionResult Textgallery()
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            return View(db.TextBooks.ToList());
        }

        public ActionResult Gallery()
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            return View(db.CookBooks.ToList());
        }

        public ActionResult EditTextBook(int id)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            // First throws InvalidOperationException when no text book has this id, so an unknown
            // id ends in an error instead of an empty form.
            TextBook tb = db.TextBooks.First(x => x.Id == id);
            return View(tb);
        }

        public ActionResult EditCookBook(int id)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            CookBook cb = db.CookBooks.First(x => x.Id == id);
            return View(cb);
        }

        public ActionResult EditMagzine(int id)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            Magzine cb = db.Magzines.First(x => x.Id == id);
            return View(cb);
        }

        public ActionResult EditNewsletter(int id)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            NewsLetter cb = db.NewsLetters.First(x => x.Id == id);
            return View(cb);
        }

        /// <summary>
        /// Deletes accept only a POST with a matching anti-forgery token, so a plain link or GET
        /// cannot remove an item.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteCookBook(int id)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            // The item is loaded first because Remove needs a tracked entity; an unknown id throws
            // here before any change is made.
            CookBook cb = db.CookBooks.First(x => x.Id == id);
            db.CookBooks.Remove(cb);
            db.SaveChanges();
            // Redirecting after the POST shows the cook book listing, so refreshing the page does
            // not repeat the delete.
            return RedirectToAction("gallery", "admin");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteTextBook(int id)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            TextBook cb = db.TextBooks.First(x => x.Id == id);
            db.TextBooks.Remove(cb);
            db.SaveChanges();
            return RedirectToAction("textgallery", "admin");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteMagzine(int id)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            Magzine cb = db.Magzines.First(x => x.Id == id);
            db.Magzines.Remove(cb);
            db.SaveChanges();
            return RedirectToAction("magzines", "admin");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteNewsletter(int id)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            NewsLetter cb = db.NewsLetters.First(x => x.Id == id);
            db.NewsLetters.Remove(cb);
            db.SaveChanges();
            return RedirectToAction("newsletters", "admin");
        }

        /// <summary>
        /// This shares its name with the GET action above, and the HttpPost attribute makes MVC
        /// choose this overload for form posts.
        /// </summary>
        [HttpPost]
        public ActionResult EditCookBook(CookBook cb)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            // Setting the state to Modified attaches the posted object and marks all its
            // properties changed. SaveChanges then writes every column for the row with the posted
            // Id, and any field absent from the form is written as its default value.
            db.Entry(cb).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            db.SaveChanges();
            return RedirectToAction("gallery", "admin");
        }

        [HttpPost]
        public ActionResult EditTextBook(TextBook cb)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            // As with cook books, the posted TextBook replaces the stored row as a whole.
            db.Entry(cb).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            db.SaveChanges();
            return RedirectToAction("textgallery", "admin");
        }

        [HttpPost]
        public ActionResult EditMagzine(Magzine cb)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            db.Entry(cb).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            db.SaveChanges();
            return RedirectToAction("magzines", "admin");
        }

        [HttpPost]
        public ActionResult EditNewsletter(NewsLetter cb)
        {
            if (Session["username_admin"] == null)
            {
                return RedirectToAction("signin", "home");
            }
            db.Entry(cb).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            db.SaveChanges();
            return RedirectToAction("newsletters", "admin");
        }
        
    }
}
