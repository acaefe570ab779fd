// Stand-in for System.Web.ApplicationServices.AuthenticationService and CreatingCookieEventArgs
// of System.Web.Extensions: Mono's runtime lacks them. The WCF login service that raises
// CreatingCookie, with users checked against the forms credentials of Web.config. Mono's WCF does
// not hand the ASP.NET request on to the operation (aspNetCompatibilityEnabled), so Login takes it
// from the WCF request context.
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Security;

namespace System.Web.ApplicationServices
{
    [ServiceContract(Namespace = "http://asp.net/ApplicationServices/v200")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(Namespace = "http://asp.net/ApplicationServices/v200", InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AuthenticationService
    {
        /// <summary>Raised after a user is validated, before the forms cookie is set.</summary>
        public static event EventHandler<CreatingCookieEventArgs> CreatingCookie;

        /// <summary>Validates the user and issues the forms authentication cookie.</summary>
        [OperationContract]
        public bool Login(string username, string password, string customCredential, bool isPersistent)
        {
            bool flowed = HttpContext.Current == null;
            if (flowed)
                HttpContext.Current = RequestHttpContext();
            try
            {
                if (!FormsAuthentication.Authenticate(username, password))
                    return false;

                var e = new CreatingCookieEventArgs(username, isPersistent);
                var handler = CreatingCookie;
                if (handler != null)
                    handler(this, e);
                if (!e.CookieIsSet)
                {
                    // 与.NET的FormsAuthentication.SetAuthCookie一样，票据cookie不给脚本读取
                    var cookie = FormsAuthentication.GetAuthCookie(username, isPersistent);
                    cookie.HttpOnly = true;
                    HttpContext.Current.Response.Cookies.Add(cookie);
                }
                return true;
            }
            finally
            {
                if (flowed)
                    HttpContext.Current = null;
            }
        }

        /// <summary>The ASP.NET request behind Mono's WCF request context (RequestContext.Context.Source).</summary>
        private static HttpContext RequestHttpContext()
        {
            object requestContext = OperationContext.Current.RequestContext;
            object contextInfo = requestContext.GetType().GetProperty("Context").GetValue(requestContext);
            return (HttpContext)contextInfo.GetType().GetProperty("Source").GetValue(contextInfo);
        }
    }

    public class CreatingCookieEventArgs : EventArgs
    {
        internal CreatingCookieEventArgs(string userName, bool isPersistent)
        {
            UserName = userName;
            IsPersistent = isPersistent;
        }

        public string UserName { get; private set; }
        public bool IsPersistent { get; private set; }
        public bool CookieIsSet { get; set; }
    }
}
