//$&lt;#@ template language="C#" #> The wizard runs this file through T4 and drops the lines marked //$.
//$&lt;#@ SampleVars processor="SampleVarsDirective" #> Params holds the choices made in the wizard.
using System.Web;

namespace WebDAVServer
{
    /// <summary>Serves WebDAV requests in ASP.NET.</summary>
    public class DavHandler : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
//$&lt;# if ((Params.AuthenticationType & AuthenticationType.Anonymous) == 0) { #> authenticated users only
            if (!context.User.Identity.IsAuthenticated)
            {
                context.Response.StatusCode = 401;
                return;
            }
//$&lt;# } #> end
            context.Response.AppendHeader("DAV", "1");
        }
    }
}
