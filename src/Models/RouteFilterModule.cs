/*
 * Hooks every request at BeginRequest and hands it to whichever WriteLogBase subclass the XML
 * config names. Common.CreateLogTypeObject supplies the cached instance. If that instance is null
 * or is not a WriteLogBase, a debug message is logged and the request continues without being
 * logged.
 */
using System;
using System.Web;
using NLog;

namespace RouteFilter.Models
{
    public class RouteFilterModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.BeginRequest += DealHttpRequestNLog;
        }

        public void Dispose()
        {
        }
        /// <summary>
        /// HttpModules(NLog)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DealHttpRequestNLog(object sender, EventArgs e)
        {
            HttpRequest httpRequest = HttpContext.Current.Request;

            //根据写日志的方式，创建写日志类型的对象
            object objType = Common.CreateLogTypeObject(httpRequest);

            if (objType == null)
            {
                // Reached when the configured type name is empty or cannot be resolved.
                Common.Log.Debug("反射写日志类型对象失败！");
                return;
            }

            WriteLogBase tempWriteBase = objType as WriteLogBase;
            if (tempWriteBase == null)
            {
                // Reached when the configured type loads but does not derive from WriteLogBase.
                Common.Log.Debug("转换写日志类型失败！");
                return;
            }

            //写日志
            tempWriteBase.WriteLog(httpRequest);
        }
    }
}
