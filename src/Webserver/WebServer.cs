/*
 * Serves one URL prefix with an HttpListener. Run starts listening and returns at once; each
 * request is answered on the thread pool with the responder's string as UTF-8 HTML, and a
 * responder that throws only loses its own request. Stop ends the listener.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace FenroTia.Webserver
{
    public class WebServer
    {
        HttpListener listener = new HttpListener();
        Func<HttpListenerRequest, string> responder;

        public WebServer(Func<HttpListenerRequest, string> responder, string prefix)
        {
            this.responder = responder;
            listener.Prefixes.Add(prefix);
        }

        public void Run()
        {
            listener.Start();
            ThreadPool.QueueUserWorkItem(o =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(c => Respond((HttpListenerContext)c), context);
                    }
                    catch (Exception)
                    {
                        // Stop ends a waiting GetContext with an exception.
                    }
                }
            });
        }

        void Respond(HttpListenerContext context)
        {
            try
            {
                try
                {
                    byte[] buffer = Encoding.UTF8.GetBytes(responder(context.Request));
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.ContentLength64 = buffer.Length;
                    context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client has gone.
            }
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
