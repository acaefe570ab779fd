/*
 * Hosts the application lifecycle hooks. At startup it configures log4net, hooks authentication
 * cookie creation, starts a periodic SPC extraction timer, starts the DataHub session and
 * initializes the auto line, in that order. Every request passes a CORS filter that echoes the
 * Origin only when it is listed in configuration, and it answers preflight OPTIONS requests
 * directly. The session, authentication, error and end handlers are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.ApplicationServices;
using System.Web.Security;
using PrilaRo.Mes.WebServer;
using PrilaRo.Mes.Business.Service;
using PrilaRo.Mes.Business.Service.AutoLineSupport;
using AspNet.Credential;
using System.Threading;
using PrilaRo.Mes.WebServer.Services.SPCSupport;
using System.Configuration;
using System.Timers;

namespace PrilaRo.Mes.WebServer
{
	public class Global : System.Web.HttpApplication
	{
		protected void Application_Start(Object sender, EventArgs e)
		{
			//超级管理员用户名
			var superName = CredentialService.SuperAdministratorUserName;
			//加载log4net配置文件
			log4net.Config.XmlConfigurator.Configure();
			// The handler builds the forms authentication cookie itself instead of letting the
			// authentication service create it.
			AuthenticationService.CreatingCookie += AuthenticationService_CreatingCookie;
            InitializeSPCExtractor();
            // 第一次接收Message
            DataHubSession.Current.Start(DataHubConfiguration.GetDataHubConfiguration());
            AutoLineUtils.InitializeAutoLine();
		}

		private void AuthenticationService_CreatingCookie(object sender, CreatingCookieEventArgs e)
		{
			// Drops any session-id cookie already queued on this response before the forms cookie
			// is added.
			HttpContext.Current.Response.Cookies.Remove("ASP.NET_SessionId");
			var cookie = FormsAuthentication.GetAuthCookie(e.UserName, e.IsPersistent, FormsAuthentication.FormsCookiePath);
			//打开cookie的WEB客户端访问权限，否则ForceLogoff不工作
			cookie.HttpOnly = false;
			HttpContext.Current.Response.Cookies.Add(cookie);
			// Tells the authentication service that the cookie has been set, so it does not add
			// its own.
			e.CookieIsSet = true;
		}

		protected void Session_Start(Object sender, EventArgs e)
		{

		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
			var req = HttpContext.Current.Request;
			// 仅对Web.config中CorsAllowedOrigins列出的来源（逗号分隔）开放跨域访问
			var allowedOrigins = (ConfigurationManager.AppSettings["CorsAllowedOrigins"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (req.Headers.AllKeys.Contains("Origin") && allowedOrigins.Contains(req.Headers["Origin"]))
			{
				HttpContext.Current.Response.AddHeader("Access-Control-Allow-Origin", req.Headers["Origin"]);
				HttpContext.Current.Response.AddHeader("Access-Control-Allow-Credentials", "true");

				// Preflight requests are answered here and never reach a page or service handler.
				if (req.HttpMethod == "OPTIONS")
				{
					string allowedHeader = req.Headers["Access-Control-Request-Headers"];

					HttpContext.Current.Response.AddHeader("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
					// 86400 seconds lets browsers cache the preflight result for 24 hours.
					HttpContext.Current.Response.AddHeader("Access-Control-Max-Age", "86400");

					// The requested headers are echoed back. Without them, a fixed list covering
					// SOAP calls is allowed.
					if (!string.IsNullOrEmpty(allowedHeader))
					{
						HttpContext.Current.Response.AddHeader("Access-Control-Allow-Headers", allowedHeader);
					}
					else
					{
						HttpContext.Current.Response.AddHeader("Access-Control-Allow-Headers", "Content-Type,SOAPAction,Accept,Origin");
					}

					HttpContext.Current.Response.ContentType = "text/plain";
					// Clears any buffered body so the empty 200 response matches the
					// Content-Length of 0.
					HttpContext.Current.Response.Clear();
					HttpContext.Current.Response.AddHeader("Content-Length", "0");
					// Skips the rest of the pipeline for this request.
					HttpContext.Current.ApplicationInstance.CompleteRequest();
				}
			}
		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		protected void Session_End(Object sender, EventArgs e)
		{

		}

		protected void Application_End(Object sender, EventArgs e)
		{

		}

        /// <summary>
        /// 初始化SPC数据采集器
        /// </summary>
        private void InitializeSPCExtractor()
        {
            // A missing, non-numeric or too-small value falls back to 900000 ms. For example,
            // "5000" becomes 900000, while "60000" stays 60000.
            double interval = 0;

            //从web.config中获取SPC接口抽取数据库的间隔（单位：ms）
            string spcExtracterInterval = ConfigurationManager.AppSettings["SPCDataExtractionInterval"];
            if (!string.IsNullOrEmpty(spcExtracterInterval))
                double.TryParse(spcExtracterInterval, out interval);

            if(interval <= 10000)
                interval = 15 * 60 * 1000;   //默认时间为15分钟

            // The timer repeats and raises Elapsed on a thread-pool thread, so a tick can overlap
            // the previous one if extraction takes longer than the interval.
            System.Timers.Timer t = new System.Timers.Timer();
            t.Elapsed += new ElapsedEventHandler(SPCExtractorTick); 
            t.Interval = interval;    
            t.Enabled = true;   
        }

        /// <summary>
        /// 采集SPC数据库
        /// </summary>
        private void SPCExtractorTick(object source, ElapsedEventArgs e)
        {
            //1. 采集SPC的IQC数据
            var spcExtracter = new SPCExtracter();
            // The three extractions run in sequence on one instance with no catch, so an exception
            // in one skips the rest for that tick.
            spcExtracter.ExtractInspectIQCData();

            //2. 采集SPC的PQC数据
            spcExtracter.ExtractInspectPQCData();

            //3. 采集SPC的BPQC数据
            spcExtracter.ExtractInspectBPQCData();            
        }
    }
}
