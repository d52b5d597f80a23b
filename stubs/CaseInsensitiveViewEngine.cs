// Stand-in for IIS's case-insensitive file lookups: finds a view in whatever case the URL spells it.
using System;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using System.Web.Mvc;

namespace myEADProject
{
    public class CaseInsensitiveViewEngine : RazorViewEngine
    {
        protected override bool FileExists(ControllerContext controllerContext, string virtualPath)
        {
            return base.FileExists(controllerContext, Match(virtualPath));
        }

        protected override IView CreateView(ControllerContext controllerContext, string viewPath, string masterPath)
        {
            return base.CreateView(controllerContext, Match(viewPath), masterPath);
        }

        protected override IView CreatePartialView(ControllerContext controllerContext, string partialPath)
        {
            return base.CreatePartialView(controllerContext, Match(partialPath));
        }

        static string Match(string virtualPath)
        {
            string root = HostingEnvironment.MapPath("~/"), path = HostingEnvironment.MapPath(virtualPath);
            string file = Directory.EnumerateFiles(root + "Views", "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => f.Equals(path, StringComparison.OrdinalIgnoreCase));
            return file == null ? virtualPath : "~/" + file.Substring(root.Length);
        }
    }
}
