/*
 * Serves the Index view for GET requests to Index, and the same Index view for POST requests to
 * About.
 */
using System.Web.Mvc;

namespace RouteFilter.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult About()
        {
            return View("Index");
        }
    }
}
