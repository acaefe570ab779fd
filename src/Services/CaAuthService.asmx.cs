/*
 * Reads the caller's certificate subject from the "dnname" request header and returns either one
 * part of it or the whole subject, Base64 encoded; a missing value or any error yields "Unknown"
 * encoded the same way. Two further methods map an identity number or a card id to a staff STF_ID
 * in STF_STAFF.
 */
using PrilaRo.Mes.CustomDataModel;
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// CA登录认证
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class CaAuthService : System.Web.Services.WebService
    {
        [WebMethod]
        public string GetIdentify()
        {
            try
            {
                // HttpContext.Current is null outside a request, and any exception here falls to
                // the catch and yields encoded "Unknown".
                var request = System.Web.HttpContext.Current.Request;
                var subject = request.Headers["dnname"];
                if (string.IsNullOrEmpty(subject))
                {
                    return ConvertToBase64String("Unknown");
                }
                // The subject is split on commas and the first part beginning with "T=" is taken,
                // so "CN=abc,T=12345" yields "12345". A part with a space after the comma, such as
                // " T=12345", does not match.
                var strs = subject.Split(',');
                var str = strs.Where(f => f.StartsWith("T=")).FirstOrDefault();
                // Length 2 means "T=" with nothing after it, which is treated the same as absent.
                if (str == null || str.Length <= 2)
                {
                    return ConvertToBase64String("Unknown");
                }
                var final = str.Substring(2, str.Length - 2);
                return ConvertToBase64String(final);
            }
            catch
            {
                return ConvertToBase64String("Unknown");
            }
        }
        [WebMethod]
        public string GetIdentifyWE()
        {
            try
            {
                var request = System.Web.HttpContext.Current.Request;
                var subject = request.Headers["dnname"];
                if (string.IsNullOrEmpty(subject))
                {
                    return ConvertToBase64String("Unknown");
                }
                // Unlike GetIdentify, this returns the entire subject string, encoded.
                return ConvertToBase64String(subject);
            }
            catch
            {
                return ConvertToBase64String("Unknown");
            }
        }
        [WebMethod]
        public string GetUserNameByIdentity(string identity)
        {
            if (string.IsNullOrEmpty(identity)) return string.Empty;
            using (var ctx = new CustomEntities())
            {
                var emp = ctx.STF_STAFF.Where(p => p.CITIZEN_ID == identity).FirstOrDefault();
                if (emp == null)
                {
                    // When no staff matches, the identity itself comes back, whereas
                    // GetUserNameByCardID returns an empty string in that case.
                    return identity;
                }
                else
                {
                    return emp.STF_ID;
                }
            }

        }
        [WebMethod]
        public string GetUserNameByCardID(string cardId)
        {
            if (string.IsNullOrEmpty(cardId)) return string.Empty;
            using (var ctx = new CustomEntities())
            {
                // The card id is matched against EXT_VALUE04; if several rows match,
                // FirstOrDefault takes one with no defined order.
                var emp = ctx.STF_STAFF.Where(p => p.EXT_VALUE04 == cardId).FirstOrDefault();
                if (emp == null)
                {
                    return string.Empty;
                }
                else
                {
                    return emp.STF_ID;
                }
            }

        }

        private string ConvertToBase64String(string content)
        {
            if (string.IsNullOrEmpty(content))
                return string.Empty;
            // On .NET Framework, Encoding.Default is the server's system code page, so non-ASCII
            // text can encode to different bytes on different machines.
            var bytes = System.Text.Encoding.Default.GetBytes(content);
            return Convert.ToBase64String(bytes);
        }
    }
}
