// Stand-in for the collection server's host (not the real server): runs the ASMX site in
// site/ through ASP.NET on 127.0.0.1. Usage: mono DscsServer.exe PORT DATADIR
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace DscsServer
{
    /// <summary>
    /// Serves the ASP.NET site two directories above the assembly on 127.0.0.1. Main creates an
    /// ASP.NET application domain rooted at that site and calls Run through it. Run sets
    /// DSCSClientDataDeal.DataDir and loops on HttpListener, handing each request to HttpRuntime
    /// through a Worker that reads the whole body up front and writes status, headers and content
    /// back to the listener response. A request that throws is logged, its connection is aborted,
    /// and the loop goes on.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        public static void Main(string[] args)
        {
            string site = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Host).Assembly.Location));
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
            host.Run(int.Parse(args[0]), Path.GetFullPath(args[1]), site);
        }

        public override object InitializeLifetimeService() { return null; }

        public void Run(int port, string dataDir, string site)
        {
            DSCSClientDataDeal.DataDir = dataDir;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("dscs-server listening on 127.0.0.1:" + port + ", data " + dataDir);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    HttpRuntime.ProcessRequest(new Worker(ctx, site));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    ctx.Response.Abort();
                }
            }
        }
    }

    /// <summary>Hands one HttpListener request to ASP.NET and its answer back.</summary>
    internal class Worker : SimpleWorkerRequest
    {
        private readonly HttpListenerContext _ctx;
        private readonly string _site;
        private readonly byte[] _body;

        public Worker(HttpListenerContext ctx, string site)
            : base(ctx.Request.Url.AbsolutePath.TrimStart('/'), ctx.Request.Url.Query.TrimStart('?'), null)
        {
            _ctx = ctx;
            _site = site;
            MemoryStream ms = new MemoryStream();
            ctx.Request.InputStream.CopyTo(ms);
            _body = ms.ToArray();
        }

        public override string GetHttpVerbName() { return _ctx.Request.HttpMethod; }
        public override string GetUriPath() { return _ctx.Request.Url.AbsolutePath; }
        public override string GetFilePath() { return _ctx.Request.Url.AbsolutePath; }
        public override string GetPathInfo() { return ""; }
        public override string GetFilePathTranslated()
        {
            return Path.Combine(_site, Uri.UnescapeDataString(_ctx.Request.Url.AbsolutePath.TrimStart('/')));
        }
        public override string GetKnownRequestHeader(int index)
        {
            if (index == HeaderContentType) return _ctx.Request.ContentType;
            if (index == HeaderContentLength) return _body.Length.ToString();
            return _ctx.Request.Headers[GetKnownRequestHeaderName(index)];
        }
        public override string[][] GetUnknownRequestHeaders()
        {
            string action = _ctx.Request.Headers["SOAPAction"];
            return action == null ? new string[0][] : new[] { new[] { "SOAPAction", action } };
        }
        public override byte[] GetPreloadedEntityBody() { return _body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override void SendStatus(int statusCode, string statusDescription)
        {
            _ctx.Response.StatusCode = statusCode;
        }
        public override void SendKnownResponseHeader(int index, string value)
        {
            if (index == HeaderContentType) _ctx.Response.ContentType = value;
            else if (index != HeaderContentLength) _ctx.Response.Headers[GetKnownResponseHeaderName(index)] = value;
        }
        public override void SendUnknownResponseHeader(string name, string value)
        {
            _ctx.Response.Headers[name] = value;
        }
        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _ctx.Response.OutputStream.Write(data, 0, length);
        }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                byte[] buffer = new byte[length < 0 ? fs.Length - offset : length];
                int read = fs.Read(buffer, 0, buffer.Length);
                _ctx.Response.OutputStream.Write(buffer, 0, read);
            }
        }
        public override void FlushResponse(bool finalFlush) { _ctx.Response.OutputStream.Flush(); }
        public override void EndOfRequest() { _ctx.Response.Close(); }
    }
}
