// Stand-in for the maker's feedback (problem report) server, which can't be had. It takes each
// report, a form POST to any path under its prefix, and keeps its fields as report-<n>.txt in a
// folder (one "name: value" line a field); it answers the solution lookup (a GET) with "no solution".
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace FeedbackServer
{
    public class FeedbackServer : IDisposable
    {
        private readonly string mFolder;
        private readonly HttpListener mListener = new HttpListener();
        private int mCount;

        /// <param name="prefix">e.g. http://127.0.0.1:8733/</param>
        public FeedbackServer(string folder, string prefix)
        {
            mFolder = Directory.CreateDirectory(folder).FullName;
            mListener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: FeedbackServer.exe <folder> <prefix, e.g. http://127.0.0.1:8733/>");
                Environment.Exit(2);
            }
            new FeedbackServer(args[0], args[1]).Start();
            Console.WriteLine("Keeping reports in " + Path.GetFullPath(args[0]) + " from " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            mListener.Start();
            new Thread(() =>
            {
                while (mListener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = mListener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Serve(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            mListener.Close();
        }

        private void Serve(HttpListenerContext context)
        {
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
            string answer = "no solution";
            if (context.Request.HttpMethod == "POST")
            {
                NameValueCollection fields;
                using (var body = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    fields = HttpUtility.ParseQueryString(body.ReadToEnd());
                }
                string file = Path.Combine(mFolder, "report-" + Interlocked.Increment(ref mCount) + ".txt");
                File.WriteAllLines(file, fields.AllKeys.Select(name => name + ": " + fields[name]));
                answer = Path.GetFileName(file);
            }
            byte[] content = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/plain";
            context.Response.OutputStream.Write(content, 0, content.Length);
            context.Response.Close();
        }
    }
}
