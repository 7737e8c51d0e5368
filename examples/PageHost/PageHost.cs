using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

/// <summary>
/// Does the web server's part for the Configuration page: creates an ASP.NET application host on
/// the page's folder (site/ beside this program), processes the page and prints its HTML.
/// </summary>
public class PageHost : MarshalByRefObject
{
    public static void Main(string[] args)
    {
        string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
        PageHost host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", site);
        Console.Write(host.Render(args.Length > 0 ? args[0] : "Configuration.aspx"));
    }

    public string Render(string page)
    {
        StringWriter writer = new StringWriter();
        HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, "", writer));
        return writer.ToString();
    }
}
