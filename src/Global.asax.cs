/*
 * Sets up the MVC application at startup by registering areas, a global error-handling filter and
 * the URL routes. The default route maps controller/action/id and falls back to Home and Index, so
 * a bare site root reaches HomeController.Index.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace RouteFilter
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            // Requests for .axd handler resources are kept out of MVC routing so their own
            // handlers serve them.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            routes.MapRoute(
                "Default", // Route name
                "{controller}/{action}/{id}", // URL with parameters
                new { controller = "Home", action = "Index", id = UrlParameter.Optional } // Parameter defaults
            );
        }

        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();

            RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
