/*
 * Supplies helpers for the request-logging pipeline. It reads a logger type name from an XML
 * config file, then creates one instance of that type and caches it. It also turns an HttpRequest
 * into a text block or a small dictionary. The cached instance sits in HttpRuntime.Cache under a
 * fixed key tied to the config file, so editing the file drops it and the next call rebuilds it
 * from the new type name. ReadXmlDocument serves both this factory and the config fields of the
 * log writer classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Xml;
using NLog;

namespace RouteFilter.Models
{
    public class Common
    {
        /// <summary>
        /// Shared NLog logger used by the module and the text log writer; its name is taken from
        /// this class.
        /// </summary>
        public static Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 根据写日志的方式，创建写日志类型的对象
        /// </summary>
        /// <param name="httpRequest"></param>
        /// <returns></returns>
        public static object CreateLogTypeObject(HttpRequest httpRequest)
        {
            string XMLWriteLogPath = HttpContext.Current.Server.MapPath("~/XMLWriteLog.xml");
            // The config file is loaded on every call, even when a cached instance exists, so each
            // request pays for one XML load.
            string writelogWay = ReadXmlDocument(XMLWriteLogPath, "WriteLog/WriteLogWay");

            object obj = CacheUtility.RetrieveCacheValueByKey("WriteLogTypeKey");
            // A miss happens on the first call or after the config file changed; the instance is
            // then rebuilt from the configured name.
            if (obj == null)
            {
                // Type.GetType needs an assembly-qualified name unless the type is in the calling
                // assembly or mscorlib; an empty or unknown name gives null.
                Type type = Type.GetType(writelogWay);
                if (type == null)
                {
                    return null;
                }

                // The type needs a public parameterless constructor, otherwise this throws.
                obj = Activator.CreateInstance(type);

                // Binding the entry to the config file means a new WriteLogWay value takes effect
                // on the next request without restarting the application.
                CacheDependency cacheDependency = new CacheDependency(XMLWriteLogPath);
                CacheUtility.SetCache("WriteLogTypeKey", obj, cacheDependency);
            }

            return obj;
        }

        /// <summary>
        /// 读取XML配置文件
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        public static string ReadXmlDocument(string xmlPath, string nodePath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);

            // nodePath is an XPath from the document root; for example, "WriteLog/WriteLogWay"
            // selects the WriteLogWay child of the root WriteLog element.
            var xmlNode = xmlDoc.SelectSingleNode(nodePath);
            if (xmlNode == null)
            {
                // An absent node yields an empty string rather than null, so callers never have to
                // check for null.
                return string.Empty;
            }

            return xmlNode.InnerText;
        }

        /// <summary>
        /// 解析HttpRequest对象到dictionary(name-value)
        /// </summary>
        /// <param name="httpRequest"></param>
        /// <returns></returns>
        public static Dictionary<string, string> AnalysisObjectDic(HttpRequest httpRequest)
        {
            // The ContextType entry takes its value from ContentType, which can be null and is
            // then stored as a null value.
            Dictionary<string, string> dict = new Dictionary<string, string>()
            {
                {"IsLocal", httpRequest.IsLocal.ToString()},
                {"HttpMethod", httpRequest.HttpMethod},
                {"RequestType", httpRequest.RequestType},
                {"ContextType", httpRequest.ContentType}
            };

            return dict;
        }

        /// <summary>
        /// 解析HttpRequest对象到string
        /// </summary>
        /// <param name="httpRequest"></param>
        /// <returns></returns>
        public static string AnalysisObjectStr(HttpRequest httpRequest)
        {
            StringBuilder sbBuilder = new StringBuilder();
            // Formats a collection as tab-separated text: a NameValueCollection becomes key:value
            // pairs, any other collection is written item by item, and null gives an empty string.
            Func<IEnumerable, string> analysisFunc = argCollection =>
            {
                StringBuilder stringBuilder = new StringBuilder();
                if (argCollection == null)
                {
                    return string.Empty;
                }

                var tempNameCol = argCollection as NameValueCollection;
                if (tempNameCol != null)
                {
                    // Enumerating a NameValueCollection yields its keys; the indexer joins
                    // multiple values for one key with commas.
                    foreach (string argCoKey in argCollection)
                    {
                        // Credential-bearing headers are masked, matched without regard to case,
                        // so a Cookie header is written as "Cookie:***".
                        bool isSecret = string.Equals(argCoKey, "Authorization", StringComparison.OrdinalIgnoreCase)
                            || string.Equals(argCoKey, "Proxy-Authorization", StringComparison.OrdinalIgnoreCase)
                            || string.Equals(argCoKey, "Cookie", StringComparison.OrdinalIgnoreCase);
                        stringBuilder.Append(argCoKey + ":" + (isSecret ? "***" : tempNameCol[argCoKey]) + "\t");
                    }

                    return stringBuilder.ToString();
                }

                foreach (var item in argCollection)
                {
                    stringBuilder.Append(item + "\t");
                }

                return stringBuilder.ToString();
            };

            // Local time formatted with the invariant culture, so the layout does not change with
            // the server's locale.
            sbBuilder.AppendLine(DateTime.Now.ToString(CultureInfo.InvariantCulture));
            sbBuilder.AppendLine("HttpMethod:" + httpRequest.HttpMethod);
            sbBuilder.AppendLine("AcceptTypes:" + analysisFunc(httpRequest.AcceptTypes));
            sbBuilder.AppendLine("AnonymousID:" + httpRequest.AnonymousID);
            sbBuilder.AppendLine("ApplicationPath:" + httpRequest.ApplicationPath);
            sbBuilder.AppendLine("AppRelativeCurrentExecutionFilePath:" + httpRequest.AppRelativeCurrentExecutionFilePath);
            sbBuilder.AppendLine("Client Support Cookies:" + httpRequest.Browser.Cookies);
            sbBuilder.AppendLine("Encoding:" + httpRequest.ContentEncoding.EncodingName);
            sbBuilder.AppendLine("ContentLength:" + httpRequest.ContentLength);
            sbBuilder.AppendLine("ContentType:" + httpRequest.ContentType);
            sbBuilder.AppendLine("CurrentExecutionFilePath:" + httpRequest.CurrentExecutionFilePath);
            sbBuilder.AppendLine("CurrentExecutionFilePathExtension:" + httpRequest.CurrentExecutionFilePathExtension);
            sbBuilder.AppendLine("FilePath:" + httpRequest.FilePath);
            sbBuilder.AppendLine("IsSecureConnection:" + httpRequest.IsSecureConnection.ToString());

            var files = httpRequest.Files;
            StringBuilder tempSb = new StringBuilder();
            for (int i = 0; i < files.Count; i++)
            {
                // Fetched by index, since Get by field name returns the first file posted under it.
                var httpPostedFile = files[i];
                if (httpPostedFile != null)
                {
                    // Only each posted file's extension is recorded, not its name or contents; a
                    // file without an extension adds just a tab.
                    tempSb.Append(Path.GetExtension(httpPostedFile.FileName) + "\t");
                }
            }

            sbBuilder.AppendLine("File Extensions:" + tempSb);
            sbBuilder.AppendLine("Headers:" + analysisFunc(httpRequest.Headers));
            
            // The separator line divides one request's entry from the next in the log output.
            sbBuilder.AppendLine("----------------------------------------");
            return sbBuilder.ToString();
        }
    }
}
