/*
 * Application startup registers Web API, the filters and the routes, and replaces every view
 * engine with a case-insensitive Razor engine. It then creates the SQLite database and its tables
 * if they are absent.
 */
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using myEADProject.Models;

namespace myEADProject
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            WebApiConfig.Register(GlobalConfiguration.Configuration);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new CaseInsensitiveViewEngine());
            new Online_BookStoreEntities().Database.EnsureCreated();
        }
    }
}
