// A plain stand-in for the game's server: the HTTP listener on 127.0.0.1 under /darklord/web/, one request at a time against one account.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        public const string BasePath = "/darklord/web/";

        private static Dictionary<string, MethodInfo> handlers;
        private HttpListener listener;
        private Thread thread;
        private readonly object gate = new object();

        public Account Account { get; private set; }
        public int Port { get; private set; }
        public string Prefix { get { return "http://127.0.0.1:" + Port + BasePath; } }

        // Every request answered so far, as "Method" (a notice image as "Notice/<file>"), for tests and the console.
        public readonly List<string> Log = new List<string>();
        // Handler failures (the request was refused with -1).
        public readonly List<string> Errors = new List<string>();

        public void Start(int port, string seedPath)
        {
            Start(port, Account.Load(seedPath));
        }

        public void Start(int port, Account account)
        {
            Account = account;
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(Prefix);
            listener.Start();
            thread = new Thread(Loop);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            if (listener == null)
                return;
            HttpListener l = listener;
            listener = null;
            try { l.Stop(); l.Close(); } catch (Exception) { }
            if (thread != null)
                thread.Join(2000);
        }

        private void Loop()
        {
            while (true)
            {
                HttpListener l = listener;
                if (l == null)
                    return;
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Serve(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: " + e);
                }
            }
        }

        private void Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string method = path.StartsWith(BasePath) ? path.Substring(BasePath.Length).Trim('/') : string.Empty;
            if (method.StartsWith("Notice/"))
            {
                ServeNotice(context, method.Substring("Notice/".Length));
                return;
            }
            Dictionary<string, string> fields = Request.ReadFields(context.Request);

            int status = 200;
            string body;
            lock (gate)
            {
                Log.Add(method);
                MethodInfo handler;
                if (!Handlers().TryGetValue(method, out handler))
                {
                    status = 404;
                    body = "no such method: " + method;
                }
                else
                {
                    try
                    {
                        body = (string)handler.Invoke(null, new object[] { new Request(method, fields, Account) });
                    }
                    catch (TargetInvocationException e)
                    {
                        // A request the handler can't read (a missing or malformed field) is refused as a whole.
                        Errors.Add(method + ": " + e.InnerException);
                        Console.WriteLine("GameServer: " + method + " failed: " + e.InnerException);
                        body = Reply.Code(GameServer.Handlers.Refused);
                    }
                }
            }
            Console.WriteLine("GameServer: " + method + " -> " + status + " " + (body.Length > 200 ? body.Substring(0, 200) + "…" : body));
            Respond(context, status, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(body));
        }

        // Notice images (GET ServerURL + "Notice/<file>"): a file of a listed notice (GetNotice) gets its bytes from
        // NoticeFiles.Get(fileName); any other name, 404.
        private void ServeNotice(HttpListenerContext context, string fileName)
        {
            byte[] bytes;
            lock (gate)
            {
                string name = WebUtility.UrlDecode(fileName);
                bytes = Account.Notices.Exists(delegate (Notice n) { return n.FileName == name; }) ? NoticeFiles.Get(name) : null;
                if (bytes != null)
                    Log.Add("Notice/" + fileName);
            }
            Console.WriteLine("GameServer: Notice/" + fileName + " -> " + (bytes == null ? "404" : bytes.Length + " bytes"));
            Respond(context, bytes == null ? 404 : 200, "image/png", bytes ?? new byte[0]);
        }

        private static void Respond(HttpListenerContext context, int status, string contentType, byte[] bytes)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }

        // Each handler is a static method of Handlers named after the request's method, taking a Request and returning the reply.
        public static Dictionary<string, MethodInfo> Handlers()
        {
            if (handlers == null)
            {
                Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();
                foreach (MethodInfo m in typeof(Handlers).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.ReturnType == typeof(string) && ps.Length == 1 && ps[0].ParameterType == typeof(Request))
                        found[m.Name] = m;
                }
                handlers = found;
            }
            return handlers;
        }
    }
}
