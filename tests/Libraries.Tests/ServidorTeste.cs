/*
 * Runs a tiny HTTP server on a free loopback port so tests can see exactly what a client sent. A
 * background thread takes one request at a time, records its raw URL, headers, body and the status
 * it was answered with, then replies with whatever `Status` and `Resposta` hold at that moment.
 * Tests may change those two fields between requests, and `Pedidos` hands back a snapshot of the
 * recorded list. `Dispose` closes the listener, which ends the serving loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Libraries.Tests
{
    /// <summary>
    /// HTTP listener on 127.0.0.1 (free port): records every request and answers Status / Resposta.
    /// </summary>
    public class ServidorTeste : IDisposable
    {
        public class Pedido
        {
            public string Url;
            public System.Collections.Specialized.NameValueCollection Headers;
            public string Corpo;
            public int Status;
        }

        /// <summary>
        /// A loopback prefix can usually be registered on Windows without administrator rights,
        /// unlike a wildcard host.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        private readonly List<Pedido> pedidos = new List<Pedido>();
        private readonly Thread thAtende;
        /// <summary>
        /// Volatile so the serving thread sees a new value written by the test thread without any
        /// lock.
        /// </summary>
        public volatile int Status = 200;
        public volatile string Resposta = "";
        public string Url;

        public ServidorTeste()
        {
            // Binding to port 0 lets the OS pick an unused port. The TCP listener is stopped at
            // once so `HttpListener` can take that port.
            TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int porta = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            Url = "http://127.0.0.1:" + porta;
            // `HttpListener` prefixes must end with a slash, so every path under this base URL is
            // served here.
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            thAtende = new Thread(Atende);
            thAtende.IsBackground = true;
            thAtende.Start();
        }

        public Pedido[] Pedidos
        {
            get
            {
                lock (pedidos)
                {
                    // Returns a copy so callers can iterate it while the serving thread keeps
                    // adding under the same lock.
                    return pedidos.ToArray();
                }
            }
        }

        private void Atende()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch
                {
                    // `GetContext` throws once `Dispose` has closed the listener, and returning
                    // here ends the thread. Any other failure also ends serving.
                    return;
                }
                Pedido p = new Pedido();
                p.Url = ctx.Request.RawUrl;
                p.Headers = ctx.Request.Headers;
                using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    p.Corpo = r.ReadToEnd();
                // Captured once per request, so the record keeps the status actually sent even if
                // a test changes `Status` afterwards.
                p.Status = Status;
                lock (pedidos)
                    pedidos.Add(p);
                byte[] b = Encoding.UTF8.GetBytes(Resposta);
                ctx.Response.StatusCode = p.Status;
                // The length is set before writing the body; an empty `Resposta` sends a
                // zero-length body.
                ctx.Response.ContentLength64 = b.Length;
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
            // Waits at most 2 s; a request still being answered will not block disposal longer.
            thAtende.Join(2000);
        }
    }
}
