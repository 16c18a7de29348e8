// Stand-in for the enforcement passage service and the central host, which can't be had here.
//   HTTP 127.0.0.1:8090 (App.config's Url):
//     POST /api/passagens/{key}  multipart, parts "passage" (JSON) and "images[0]" (JPEG)
//     POST /api/passagens        ApiEsp JSON (FluxoSELVAFEN) with "Authorization: token <key>"
//     each passage is kept as Passagens/<n>_<key>.json and .jpg beside this exe.
//   TCP 127.0.0.1:8001-8004: the lanes' uplink; each line received is printed with its lane.
// Start it with `mono Central.exe` from its output folder; Ctrl+C ends it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Central
{
    public static class Program
    {
        private static readonly string sPasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Passagens");
        private static readonly object oTrava = new object();

        public static void Main()
        {
            Directory.CreateDirectory(sPasta);
            for (int iFaixa = 1; iFaixa <= 4; iFaixa++)
            {
                TcpListener tcp = new TcpListener(IPAddress.Loopback, 8000 + iFaixa);
                tcp.Start();
                int f = iFaixa;
                new Thread(() => { while (true) { TcpClient c = tcp.AcceptTcpClient(); new Thread(() => LeUplink(f, c)).Start(); } }) { IsBackground = true }.Start();
            }
            HttpListener http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:8090/");
            http.Start();
            Console.WriteLine("Central: http://127.0.0.1:8090/api/passagens, uplink TCP 127.0.0.1:8001-8004, Passagens em " + sPasta);
            while (true)
            {
                HttpListenerContext ctx = http.GetContext();
                new Thread(() => Atende(ctx)).Start();
            }
        }

        private static void LeUplink(int iFaixa, TcpClient c)
        {
            Console.WriteLine("Faixa " + iFaixa + ": conectada");
            using (StreamReader r = new StreamReader(c.GetStream(), Encoding.ASCII))
            {
                string sLinha;
                try { while ((sLinha = r.ReadLine()) != null) Console.WriteLine("Faixa " + iFaixa + ": " + sLinha); }
                catch (IOException) { }
            }
            Console.WriteLine("Faixa " + iFaixa + ": desconectada");
        }

        private static void Atende(HttpListenerContext ctx)
        {
            int iStatus = 400;
            string sResposta;
            try
            {
                string[] sCaminho = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
                if (ctx.Request.HttpMethod != "POST" || sCaminho.Length < 2 || sCaminho.Length > 3 || sCaminho[0] != "api" || sCaminho[1] != "passagens")
                {
                    iStatus = 404;
                    sResposta = Detalhe("not found");
                }
                else if (sCaminho.Length == 3)
                    sResposta = Multipart(ctx.Request, sCaminho[2], ref iStatus);
                else
                    sResposta = ApiEsp(ctx.Request, ref iStatus);
            }
            catch (Exception ex)
            {
                sResposta = Detalhe(ex.GetBaseException().Message);
            }
            byte[] b = Encoding.UTF8.GetBytes(sResposta);
            ctx.Response.StatusCode = iStatus;
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.Close();
        }

        private static string Multipart(HttpListenerRequest req, string sKey, ref int iStatus)
        {
            StreamContent corpo = new StreamContent(req.InputStream);
            corpo.Headers.TryAddWithoutValidation("Content-Type", req.ContentType);
            MultipartMemoryStreamProvider partes = corpo.ReadAsMultipartAsync().Result;
            HttpContent passage = Parte(partes, "passage"), imagem = Parte(partes, "images[0]");
            if (passage == null || imagem == null)
                return Detalhe("the parts passage and images[0] are required");
            string sJson = passage.ReadAsStringAsync().Result;
            JObject j = JObject.Load(new JsonTextReader(new StringReader(sJson)) { DateParseHandling = DateParseHandling.None });
            byte[] bImagem = imagem.ReadAsByteArrayAsync().Result;
            int n = Guarda(sKey, sJson, bImagem);
            Console.WriteLine("#" + n + " " + sKey + " plate=" + j["plate"] + " captureTime=" + j["captureTime"] + " imagem=" + bImagem.Length + " bytes");
            iStatus = 201;
            return new JObject { { "id", n } }.ToString();
        }

        private static string ApiEsp(HttpListenerRequest req, ref int iStatus)
        {
            string sAut = req.Headers["Authorization"] ?? "";
            if (!sAut.StartsWith("token ") || sAut.Length == 6)
            {
                iStatus = 401;
                return Detalhe("Authorization: token <key> is required");
            }
            string sJson = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            JObject j = JObject.Parse(sJson);
            string sPlaca = (string)j["placaveiculo"];
            if (string.IsNullOrEmpty(sPlaca))
                return Detalhe("placaveiculo is required");
            string sKey = sAut.Substring(6);
            int n = Guarda(sKey, sJson, Convert.FromBase64String((string)j["imagemcap"] ?? ""));
            Console.WriteLine("#" + n + " " + sKey + " placaveiculo=" + sPlaca + " velocidade=" + j["velocidade"] + " faixa=" + j["faixa"]);
            iStatus = 201;
            return new JObject { { "id", n }, { "placaveiculo_id", sPlaca } }.ToString();
        }

        private static HttpContent Parte(MultipartMemoryStreamProvider partes, string sNome)
        {
            return partes.Contents.FirstOrDefault(p => p.Headers.ContentDisposition != null && p.Headers.ContentDisposition.Name.Trim('"') == sNome);
        }

        /// <summary>Keeps the passage as Passagens/n_key.json and .jpg; n is the next free number.</summary>
        private static int Guarda(string sKey, string sJson, byte[] bImagem)
        {
            lock (oTrava)
            {
                int n = Directory.GetFiles(sPasta, "*.json").Length + 1;
                string sBase = Path.Combine(sPasta, n + "_" + string.Join("_", sKey.Split(Path.GetInvalidFileNameChars())));
                File.WriteAllText(sBase + ".json", sJson);
                File.WriteAllBytes(sBase + ".jpg", bImagem);
                return n;
            }
        }

        private static string Detalhe(string sTexto)
        {
            return new JObject { { "detail", sTexto } }.ToString();
        }
    }
}
