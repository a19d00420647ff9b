//$&lt;#@ template language="C#" #> The wizard runs this file through T4 and drops the lines marked //$.
//$&lt;#@ SampleVars processor="SampleVarsDirective" #> Params holds the choices made in the wizard.
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using WebDAVServer.FileSystemStorage.Authentication;

namespace WebDAVServer.FileSystemStorage
{
    //$ Lines starting with a //! comment are commented out here and enabled on generation.
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Configuration.AddJsonFile("appsettings.webdav.json");
            var app = builder.Build();
            var settings = app.Configuration.GetSection("DavEngine");
//$&lt;# if (Params.AuthenticationType.HasFlag(AuthenticationType.Basic)) { #> Basic authentication
            app.UseMiddleware<BasicAuthMiddleware>();
//$&lt;# } #> end
//$&lt;# if (Params.AuthenticationType.HasFlag(AuthenticationType.Digest)) { #> Digest authentication
            app.UseMiddleware<DigestAuthMiddleware>();
//$&lt;# } #> end
//!            app.UseHttpsRedirection();
            app.UseWebDav(new FileSystemStore(settings["RepositoryPath"]), settings["License"]);
            app.Run();
        }
    }
}
