/*
 * Reads the physical application path of the current HTTP request once, in the constructor. An
 * instance must therefore be created while HttpContext.Current is available.
 */
using System.Web;

namespace SyleTec.Runtime.Classes
{
    public class RequestServerInfo : IRequestServerInfo
    {
        private string applicationDir;

        public RequestServerInfo()
        {
            applicationDir = HttpContext.Current.Request.PhysicalApplicationPath;
        }

        public static IRequestServerInfo GetRequestServerInfo()
        {
            return new RequestServerInfo();
        }

        public string ApplicationDir
        {
            get { return applicationDir; }
        }
    }
}
