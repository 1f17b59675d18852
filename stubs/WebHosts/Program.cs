// Stand-in for the outside web services whose address the program reads from its settings. One HTTP
// server on 127.0.0.1 answers each host under its own path prefix:
//   /misa/    MISA meInvoice REST API   (S04T_EInvoice_Config.BaseUrl = http://127.0.0.1:PORT/misa)
//   /vnpt/    VNPT e-invoice SOAP .asmx (S04T_EInvoice_Config.BaseUrl = http://127.0.0.1:PORT/vnpt)
//   /vcb/     Vietcombank rates XML     (setting URL_TYGIA_VCB = http://127.0.0.1:PORT/vcb/rates.xml)
//   /lazada/  Lazada open platform      (sys_OmniConfig.Data: RestUrl .../lazada/rest, AuthRestUrl .../lazada/auth)
//   /sendo/   Sendo shop API            (sys_OmniConfig.Data: RestUrl .../sendo/shop)
// Accounts are given on the command line; what callers send is kept in memory for the life of the process.
//
//   dotnet WebHostsStandIn.dll [--port 8080] [--rates rates.xml] [--user demo] [--password demo]
//       [--admin admin] [--admin-password admin] [--app-key KEY] [--app-secret SECRET]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace WebHostsStandIn
{
    /// <summary>The accounts the hosts accept, from the command line.</summary>
    sealed class Accounts
    {
        public string User = "demo";
        public string Password = "demo";
        public string Admin = "admin";
        public string AdminPassword = "admin";
        public string AppKey = "appkey";
        public string AppSecret = "appsecret";
    }

    static class Program
    {
        static int Main(string[] args)
        {
            int port = 8080;
            string rates = "rates.xml";
            var accounts = new Accounts();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--rates": rates = args[++i]; break;
                    case "--user": accounts.User = args[++i]; break;
                    case "--password": accounts.Password = args[++i]; break;
                    case "--admin": accounts.Admin = args[++i]; break;
                    case "--admin-password": accounts.AdminPassword = args[++i]; break;
                    case "--app-key": accounts.AppKey = args[++i]; break;
                    case "--app-secret": accounts.AppSecret = args[++i]; break;
                    default:
                        Console.Error.WriteLine("usage: WebHostsStandIn [--port N] [--rates FILE] [--user U] [--password P] [--admin A] [--admin-password P] [--app-key K] [--app-secret S]");
                        return 2;
                }
            }
            var hosts = new Dictionary<string, Action<Exchange>>(StringComparer.OrdinalIgnoreCase)
            {
                ["misa"] = new Misa(accounts).Handle,
                ["vnpt"] = new Vnpt(accounts).Handle,
                ["vcb"] = new Rates(Path.GetFullPath(rates)).Handle,
                ["lazada"] = new Lazada(accounts).Handle,
                ["sendo"] = new Sendo(accounts).Handle,
            };
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"Web hosts stand-in listening on http://127.0.0.1:{port}/ (misa, vnpt, vcb, lazada, sendo)");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx, hosts));
            }
        }

        static void Serve(HttpListenerContext ctx, Dictionary<string, Action<Exchange>> hosts)
        {
            var ex = new Exchange(ctx);
            try
            {
                if (hosts.TryGetValue(ex.Host, out var handle)) handle(ex);
                else ex.Text(404, "text/plain", "no host " + ex.Host);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { ex.Text(500, "text/plain", e.Message); } catch (Exception) { }
            }
            Console.WriteLine($"{ctx.Request.HttpMethod} {ctx.Request.Url.PathAndQuery} -> {ctx.Response.StatusCode}");
        }
    }

    /// <summary>One request: the host prefix, the path after it, the query, the body; and the reply.</summary>
    sealed class Exchange
    {
        private readonly HttpListenerContext ctx;
        public readonly string Host;
        /// <summary>Path below the host prefix, without leading slash, as sent (case kept).</summary>
        public readonly string Path;
        public readonly string Body;

        public Exchange(HttpListenerContext ctx)
        {
            this.ctx = ctx;
            string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
            int slash = path.IndexOf('/');
            Host = slash < 0 ? path : path.Substring(0, slash);
            Path = slash < 0 ? "" : path.Substring(slash + 1);
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                Body = reader.ReadToEnd();
        }

        public string Method => ctx.Request.HttpMethod;
        public string Query(string name) => ctx.Request.QueryString[name];
        public System.Collections.Specialized.NameValueCollection QueryAll => ctx.Request.QueryString;
        public string Header(string name) => ctx.Request.Headers[name];

        public void Text(int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType + "; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }

        /// <summary>Form fields of an application/x-www-form-urlencoded body.</summary>
        public Dictionary<string, string> Form()
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in Body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }
    }
}
