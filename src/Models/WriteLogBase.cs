/*
 * Defines the log-writer contract and a text-based writer. The base fields read their values from
 * the same XML config file that selects the writer. WriteLogTxt formats the request with
 * Common.AnalysisObjectStr and sends it to NLog at Trace level, so where it ends up depends on the
 * NLog configuration.
 */
using System.Web;
using NLog;

namespace RouteFilter.Models
{
    /// <summary>
    /// 写日志的抽象基类
    /// </summary>
    public abstract class WriteLogBase
    {
        /// <summary>
        /// This static initializer runs on the type's first use and needs an active HttpContext;
        /// the path is resolved once per application domain.
        /// </summary>
        public static string XmlConfigPath = HttpContext.Current.Server.MapPath("~/XMLWriteLog.xml");
        /// <summary>
        /// Read per instance, and the factory caches one instance, so these values reflect the
        /// config as it was when that instance was created.
        /// </summary>
        public string WriteLogPath = Common.ReadXmlDocument(XmlConfigPath, "WriteLog/WriteLogPath");
        public string ErrorlogPath = Common.ReadXmlDocument(XmlConfigPath, "WriteLog/ErrorLog");

        public abstract void WriteLog(HttpRequest httpRequest);
    }

    /// <summary>
    /// 写日志(txt)方式
    /// </summary>
    public class WriteLogTxt : WriteLogBase
    {
        public override void WriteLog(HttpRequest httpRequest)
        {
            string reqQueryStr = Common.AnalysisObjectStr(httpRequest); //解析请求参数

            //使用NLog写日志
            try
            {
                // Exceptions from the logging call are caught and reported at Debug, so a logging
                // failure does not abort the request.
                Common.Log.Trace(reqQueryStr);
            }
            catch (System.Exception ex)
            {
                Common.Log.Debug(ex.Message);
            }

        }
    }
}
