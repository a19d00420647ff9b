//$&lt;#@ template language="C#" #> The wizard runs this file through T4 and drops the lines marked //$.
//$&lt;#@ SampleVars processor="SampleVarsDirective" #> Params holds the choices made in the wizard.
using System;
using System.Net;

namespace WebDAVServer
{
    /// <summary>Serves WebDAV requests with HttpListener, without a web server.</summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:8080/");
//$&lt;# if (Params.AuthenticationType == AuthenticationType.Basic) { #> authenticated users only, by the scheme chosen: Basic
            listener.AuthenticationSchemes = AuthenticationSchemes.Basic;
//$&lt;# } else if (Params.AuthenticationType == AuthenticationType.Digest) { #> Digest
            listener.AuthenticationSchemes = AuthenticationSchemes.Digest;
//$&lt;# } else if ((Params.AuthenticationType & AuthenticationType.Anonymous) == 0) { #> Windows
            listener.AuthenticationSchemes = AuthenticationSchemes.IntegratedWindowsAuthentication;
//$&lt;# } #> end
            listener.Start();
            Console.WriteLine("WebDAV server listens on http://localhost:8080/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                context.Response.AppendHeader("DAV", "1");
                context.Response.Close();
            }
        }
    }
}
