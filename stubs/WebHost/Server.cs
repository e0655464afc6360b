// Part of the xsp4 stand-in: lives in the application's domain, takes the requests from an
// HttpListener and hands each one to HttpRuntime as a ListenerWorkerRequest.
using System;
using System.Net;
using System.Threading;
using System.Web;

namespace WebHost
{
    public class Server : MarshalByRefObject
    {
        private HttpListener listener;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>Serves until the application's domain goes down.</summary>
        public void Run(string prefix)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            AppDomain.CurrentDomain.DomainUnload += (s, e) => { try { listener.Close(); } catch { } };
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(Process, context);
            }
        }

        private static void Process(object state)
        {
            HttpListenerContext context = (HttpListenerContext)state;
            try
            {
                HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context));
            }
            catch (Exception ex)
            {
                try
                {
                    context.Response.StatusCode = 500;
                    byte[] body = System.Text.Encoding.UTF8.GetBytes(ex.ToString());
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch
                {
                }
            }
        }
    }
}
