/*
 * Serves the landing and sign-in pages and checks posted credentials through an IUserRepository,
 * which a dependency resolver must supply to the constructor. On a match the username goes into
 * session and the browser is sent to the admin index. A miss shows the sign-in form again with an
 * error message.
 */
using System.Web.Mvc;
using myEADProject.Models;

namespace myEADProject.Controllers
{
    public class HomeController : Controller
    {
        readonly IUserRepository users;

        public HomeController(IUserRepository users)
        {
            this.users = users;
        }

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult signin()
        {
            return View();
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult signin(string username, string password)
        {
            User user = users.Find(username, password);
            if (user == null)
            {
                ViewBag.Message = "Wrong username or password.";
                return View();
            }
            Session["username_admin"] = user.Username;
            return RedirectToAction("Index", "admin");
        }
    }
}
