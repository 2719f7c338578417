// Prints Common.AnalysisObjectDic's entries for a GET request made from SimpleWorkerRequest (run by tests/run).
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using RouteFilter.Models;

class AnalysisObjectDicCheck
{
    static void Main()
    {
        var context = new HttpContext(new SimpleWorkerRequest("Home/Index", "", TextWriter.Null));
        foreach (var entry in Common.AnalysisObjectDic(context.Request))
        {
            Console.Write(entry.Key + "=" + entry.Value + ";");
        }
    }
}
