/*
 * Sends one vehicle capture (plate, capture time and JPEG bytes) to an HTTP service in one of two
 * formats, chosen by enviaImagens through its bApiEsp flag. When bApiEsp is false, passage posts a
 * multipart form (a JSON passage part plus the image) to sUrl followed by the lane key and waits
 * for the reply. When bApiEsp is true, a FluxoSELVAFEN is filled, serialized to JSON and posted by
 * PostSELVAFEN with a token header. The only shared state is the sUrl given to the constructor,
 * the reused RestClient field and sErroOld.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using RestSharp;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace ClienteNMetrologico
{
    /// <summary>
    /// Serialized by JsonConvert in enviaImagens, so each property name becomes a JSON key exactly
    /// as spelled.
    /// </summary>
    public class FluxoSELVAFEN
    {
        public String placaveiculo { get; set; } // geradas pelo OCR
        public String posicao { get; set; } // geradas pelo OCR
        public String comprimentoveiculo { get; set; }
        public String datahora { get; set; }
        public String observacao { get; set; } // Texto livre
        public int velocidade { get; set; } // Gerado externamente
        public String faixa { get; set; } // CODIGO DA FAIXA NO API
        public String imagemcap { get; set; } // IMAGEM EM BASE64
    }
    public class clsEnvioMw
    {
        private RestClient client = null;
        public bool bPostSELVAFEN = false; // define se posta ou nao nos serviccos SELVAFEN

        string sErroOld = "";
        string sUrl = "";
        public string sLatLong;
        /// <summary>
        /// The URL is used two ways: as the base that passage appends the lane key to, and
        /// unchanged as the endpoint for PostSELVAFEN.
        /// </summary>
        public clsEnvioMw(string _sUrl)
        {
            sUrl = _sUrl;
        }
        public bool PostSELVAFEN(string apiUrl, string sBody, string sKey, ref string sLog, string sPlaca) {
            // Strips every backslash, CR and LF from the body before sending.
            sBody = sBody.Replace("\\", "").Replace("\r", "").Replace("\n", "");
            // Cria o cliente RestSharp
            client = new RestClient(apiUrl);

            // Cria a requisição POST
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Authorization", "token " + sKey);
            request.AddHeader("User-Agent", "Insomnia/2023.5.0");
            request.AddParameter("application/json", sBody, ParameterType.RequestBody);

            // Envia a requisição
            var response = client.Execute(request);
            bool bRet = false;
            // Processa a resposta
            if (response.ContentLength > 0) { 
                try
                {
                    // Unwraps a JSON object returned inside a string: removing backslashes and the
                    // quotes around the braces turns "{\"id\":5}" (quoted) into {"id":5}.
                    string sJson = response.Content.Replace("\\", "").Replace("\"{", "{").Replace("}\"", "}");
                    JObject retMw = JObject.Parse(sJson);
                    // A missing id or placaveiculo_id makes ToString throw, which drops into the
                    // catch below to read "detail"; if that key is missing too, the outer catch
                    // logs the error.
                    try { 
                        sJson = "Retorno: " + retMw["id"].ToString() + " : " +
                                              retMw["placaveiculo_id"].ToString();
                        sLog = sJson + "\r\n" +
                                "Status: " + response.StatusDescription + " - " + response.ResponseStatus.ToString();
                        // Success means the service echoed back exactly the plate that was sent.
                        bRet = sPlaca == retMw["placaveiculo_id"].ToString();
                    }
                    catch {
                        sJson = "Retorno: " + retMw["detail"].ToString();
                        sLog = sJson + "\r\n" +
                                "Status: " + response.StatusDescription + " - " + response.ResponseStatus.ToString();
                    }
                }catch (Exception e) {
                    
                    sLog = "Erro: " + response.ResponseStatus.ToString() + "\r\n" + e.Message;
                }
            }
            else
                sLog = "Erro: " + response.ResponseStatus.ToString();

            return bRet;
        }
        public bool enviaImagens(String lane_key,
                                string sPlaca,
                                DateTime sDataHora,
                                Byte[] bImagem,
                                ref String sLog, bool bApiEsp,
                                string[] sCompl,
                                string sLatLong)
        {
            if (bApiEsp == false)
            {
                // Round-trip style timestamp with milliseconds and the local UTC offset, as the
                // passage service expects.
                String strCaptureTime = sDataHora.ToString("yyyy-MM-ddTHH\\:mm\\:ss.fffzzz"); // data Hora

                String resP = passage(strCaptureTime, sPlaca, bImagem, lane_key);
                // passage returns "1" on success; any other text, or null, is copied to sLog and
                // reported as failure.
                if (resP != "1")
                {
                    sLog = resP;
                    return false;
                }
            }
            else
            {
                // With no plate, nothing is posted and the capture still counts as sent.
                if (sPlaca == null || sPlaca == "")
                    return true;
                string body = "";
                FluxoSELVAFEN fluxo = new FluxoSELVAFEN();
                fluxo.placaveiculo = sPlaca;
                fluxo.imagemcap = Convert.ToBase64String(bImagem);
                // sCompl needs at least three items: lane code, speed and vehicle length.
                fluxo.faixa = sCompl[0];
                fluxo.datahora = sDataHora.ToString("yyyy-MM-dd HH:mm:ss"); // data Hora
                // The speed text must fit an Int16, or Convert throws here and the exception
                // reaches the caller.
                fluxo.velocidade = Convert.ToInt16(sCompl[1]);
                fluxo.comprimentoveiculo = sCompl[2];
                // Uses the sLatLong parameter, not the field of the same name.
                fluxo.posicao = sLatLong;
                fluxo.observacao = "";

                body = JsonConvert.SerializeObject(fluxo);
                return PostSELVAFEN(sUrl, body, lane_key, ref sLog, sPlaca);
            }
            return true;
        }
        private String passage(String captime, String strPlate, Byte[] bImagem, String lane_key)
        {
            try
            {
                byte[] data;
                JObject json = new JObject();
                json.Add("captureTime", captime);
                json.Add("ntpSync", true);
                // The "plate" key is left out when the plate is an empty string.
                if (strPlate != "")
                    json.Add("plate", strPlate);
                json.Add("triggerType", "INDUCTIVE");
                data = Encoding.UTF8.GetBytes(json.ToString());

                using HttpClient client = new HttpClient();

                using MultipartFormDataContent form = new MultipartFormDataContent();
                ByteArrayContent contentdata;
                contentdata = new ByteArrayContent(data);
                // The service gets two form parts: the JSON under the name "passage" and the JPEG
                // under "images[0]".
                form.Add(contentdata, "passage", "passage");

                ByteArrayContent imgoverview = new ByteArrayContent(bImagem);
                imgoverview.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
                //Flagship camera index 0 is the only camera index required.
                form.Add(imgoverview, "images[0]", "image");

                // Reading Result blocks the calling thread until the POST finishes; a send failure
                // surfaces as an exception caught below.
                Task<HttpResponseMessage> postTask = client.PostAsync((sUrl + "/" + lane_key), form);

                try {
                    using HttpResponseMessage response = postTask.Result;

                    // True for 200, 201 or 202. For example, 201 sleeps 100 ms and returns "1",
                    // while 404 returns "Erro: …/ Codigo: 404- Mensagem: NotFound".
                    if (!(response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created) || response.StatusCode == HttpStatusCode.Accepted)
                    {
                        if (response.StatusCode == HttpStatusCode.Created)
                            System.Threading.Thread.Sleep(100);
                        if (response.StatusCode == HttpStatusCode.Accepted)
                            System.Threading.Thread.Sleep(400);


                        return "1"; // Sucesso
                    }
                    int stsCode = Convert.ToInt32(response.StatusCode);
                    return "Erro: " + response.RequestMessage?.ToString() + "/ Codigo: " + stsCode.ToString() + "- Mensagem: " + response.StatusCode.ToString();
                }
                catch (Exception e) {
                    return "Erro (PostAsync): " + e.Message + "/" + e.StackTrace + "/" + e.Source + "/" + e.InnerException?.ToString();
                }
            }
            catch (Exception e)
            {
                // A message equal to sErroOld skips this return, stores it and falls through to
                // return null.
                if (sErroOld != e.Message)
                    return "Erro (passage): " + e.Message + "/" + e.TargetSite?.ToString() + "/" + e.StackTrace + "/" + e.Source + "/" + e.InnerException?.ToString();
                sErroOld = e.Message;
            }
            return null;
        }
    }
}
