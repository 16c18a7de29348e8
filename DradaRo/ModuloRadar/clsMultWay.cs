/*
 * Sends vehicle passages (capture time, optional plate and a JPEG image) as multipart POSTs to a
 * lane-specific URL, and keeps a disk queue for sends that fail. clsMultWay.enviaMw hands each
 * capture to a new background thread that re-encodes the image and tries clsEnvioMw.enviaImagens
 * at once. On failure the capture is written to OffLineMW beside the executable as a four-line
 * .flu file holding key, timestamp, base64 image and plate. A background thread started by the
 * constructor polls that folder newest-first and resends each file, deleting it once the server
 * answers 200, 201 or 202. Progress and errors go to a daily log under Log and to OnErroMW
 * subscribers, and bSair stops the polling.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Drawing;
using System.Threading;
using Newtonsoft.Json.Linq;
using RestSharp;
using System.Windows.Forms;

namespace ModuloRadar
{
    public class clsEnvioMw
    {
        /// <summary>
        /// Only PostSELVAFEN uses this field; passage declares its own HttpClient.
        /// </summary>
        private RestClient client;
        /// <summary>
        /// Last exception message seen by passage. It is kept across calls so that a repeated
        /// failure is reported once in full and then as "-1". One instance serves the retry loop
        /// and every gravaArquivo thread, so it tracks whichever call failed last.
        /// </summary>
        private String sErrOld = "";
        /// <summary>
        /// Base URL; passage appends "/" and the lane key to it.
        /// </summary>
        private string sUrl = "";

        public clsEnvioMw(string _sUrl)
        {
            sUrl = _sUrl;
        }

        /// <summary>
        /// POSTs sBody as a JSON body and returns "Retorno: codigo : mensagem" from the reply, plus
        /// a Status line with the status description and RestSharp's ResponseStatus. The status
        /// code is not checked. An empty reply returns only the status description, and a reply
        /// lacking codigo or mensagem returns "Erro: ".
        /// </summary>
        public String PostSELVAFEN(String apiUrl, string sBody) // Exemplo com BODY
        {
            sBody = sBody.Replace(@"\", "").Replace("\r", "").Replace("\n", "");
            client = new RestClient(apiUrl);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");
            // Parsing only validates the cleaned body and throws to the caller when it is not a
            // JSON object.
            JObject jo = JObject.Parse(sBody);
            request.AddJsonBody(sBody);
  
            IRestResponse response = client.Execute(request);

            if (!string.IsNullOrEmpty(response.Content))
            {
                try
                {
                    string content = response.Content.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                    JObject joResponse = JObject.Parse(content);
                    content = "Retorno: " + joResponse["codigo"].ToString() + " : " + joResponse["mensagem"].ToString();
                    return content + "\r\nStatus: " + response.StatusDescription + " - " + response.ResponseStatus.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }
            }
            else
                return response.StatusDescription;
        }

        /// <summary>
        /// Returns true only when passage returns "1", meaning a 200, 201 or 202 reply. Otherwise
        /// sLog receives passage's text, which is "-1" for a repeated exception.
        /// </summary>
        public bool enviaImagens(string lane_key, string sPlaca, DateTime sDataHora, Byte[] bImagem, ref string sLog)
        {
            // Local time with milliseconds and UTC offset, e.g. a capture at 14:05:09.123 at
            // offset -03:00 ends in T14:05:09.123-03:00.
            string captime = sDataHora.ToString(@"yyyy-MM-ddTHH\:mm\:ss.fffzzz");
            string sRet = passage(captime, sPlaca, bImagem, lane_key);
            if (sRet != "1")
            {
                sLog = sRet;
                return false;
            }
            return true;
        }


        private string passage(string captime, string strPlate, byte[] bImagem, string lane_key)
        {
            try
            {
                // plate is left out when strPlate is empty; ntpSync and triggerType are fixed.
                JObject jsonObject = new JObject();
                jsonObject.Add("captureTime", captime);
                jsonObject.Add("ntpSync", true);
                if (strPlate != "")
                    jsonObject.Add("plate", strPlate);
                jsonObject.Add("triggerType", "INDUCTIVE");

                byte[] jsonBytes = Encoding.UTF8.GetBytes(jsonObject.ToString());
                using var client = new HttpClient();

                using MultipartFormDataContent form = new MultipartFormDataContent();
                // The form has two parts: the JSON as a part named passage with file name passage,
                // and the image bytes as images[0] with file name image and type image/jpeg.
                ByteArrayContent fd = new ByteArrayContent(jsonBytes);
                form.Add(fd, "passage", "passage");

                var content = new ByteArrayContent(bImagem);
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
                    form.Add(content, "images[0]", "image");
                
                // Result blocks the calling thread until the POST completes; PostAsync failures
                // surface as an AggregateException, whose message is what the catch compares.
                var task = client.PostAsync(sUrl + "/"+ lane_key, form);
                using var result = task.Result;
                string sRet = "";
                if (result.StatusCode == HttpStatusCode.OK || result.StatusCode == HttpStatusCode.Created || result.StatusCode == HttpStatusCode.Accepted)
                {
                    // Each success code returns "1"; the thread first pauses 100 ms after a 201
                    // and 400 ms after a 202.
                    if (result.StatusCode == HttpStatusCode.Created)
                        Thread.Sleep(100);
                    if (result.StatusCode == HttpStatusCode.Accepted)
                        Thread.Sleep(400);
                    return "1";
                
                }else
                {
                    // Other statuses give text with the request description, the numeric code and
                    // the enum name, e.g. 404 and NotFound.
                    int StatusCode = Convert.ToInt32(result.StatusCode);
                    sRet = "Erro (post): " + result.RequestMessage?.ToString() + "/ Codigo: " + StatusCode .ToString() + "- Mensagem: " + result.StatusCode;
                }
                return sRet;
            }
            catch (Exception ex)
            {
                // A message that differs from sErrOld is kept in sErrOld and returned in full with
                // its stack trace; a repeat of it returns "-1".
                if (sErrOld != ex.Message)
                {
                    sErrOld = ex.Message;
                    return "Erro (passage): " + ex.Message + "/" + ex.StackTrace;
                }
                else
                {
                    sErrOld = ex.Message;
                    return "-1";
                }
            }
        }
    }

    public class clsMultWay
    {
        /// <summary>
        /// Runs the parameterless enviaMw retry loop; as a background thread it does not keep the
        /// process alive.
        /// </summary>
        public Thread thEnvioD;
        public delegate void ErroHandler(string ErroMsg);
        /// <summary>
        /// Raised with every line addLog writes, progress lines as well as errors, on whichever
        /// thread did the logging.
        /// </summary>
        public event ErroHandler OnErroMW;
        /// <summary>
        /// Checked once per pass; setting it true ends the loop after the current pass and its
        /// sleeps.
        /// </summary>
        public bool bSair = false;
        private clsEnvioMw cmdw;

        private string _URL = "";
        /// <summary>
        /// When true, the retry loop scales images to 800 pixels wide before resending them.
        /// </summary>
        private bool _Reduz = false;
        /// <summary>
        /// Because the loop starts here, .flu files already in OffLineMW are resent as soon as an
        /// instance exists.
        /// </summary>
        public clsMultWay(string sUrl, bool Reduz = false)
        {
            _Reduz = Reduz;
            _URL = sUrl;
            cmdw = new clsEnvioMw(_URL);
            thEnvioD = new Thread(() => enviaMw());
            thEnvioD.Priority = ThreadPriority.Normal;
            thEnvioD.IsBackground = true;
            thEnvioD.Start();
        }

        /// <summary>
        /// Appends Line to Log\LOGMW_yyyyMMdd.txt beside the executable with an HH:mm:ss.mmm
        /// prefix, then passes Line to OnErroMW. Any failure, including one inside a handler, is
        /// swallowed.
        /// </summary>
        private void addLog(string Line)
        {
            try
            {
                String Arquivo = "LOGMW_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string Montagem = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\Log\";

                if (!Directory.Exists(Montagem))
                    Directory.CreateDirectory(Montagem);

                Montagem += Arquivo;
                // Pads milliseconds to three digits: 7 gives "0007", whose last three characters
                // are "007"; 123 stays "123".
                String Hora = "000" + DateTime.Now.Millisecond.ToString();
                Hora = Hora.Substring(Hora.Length-3, 3);
                Hora = String.Format("{0:HH:mm:ss}", DateTime.Now) + "." + Hora + " - " + Line;
                using (System.IO.StreamWriter oWrite = new System.IO.StreamWriter(Montagem, true, Encoding.Default))
                {
                    // WriteLine after the added \r\n leaves a blank line after each entry.
                    oWrite.WriteLine(Hora + "\r\n");
                    oWrite.Close();
                }
                if (OnErroMW != null)
                    OnErroMW(Line);
            }
            catch { }
        }

        /// <summary>
        /// Entry point for a new capture: packs key, timestamp, base64 image and plate into four
        /// strings and starts a background thread running gravaArquivo, so the caller does not wait
        /// on the network. The catch here covers only the packing and the thread start.
        /// </summary>
        public void enviaMw(string sKey, Byte[] bImagem, string sCanal, string sPlaca, DateTime DtHr)
        {
            try
            {
                string sPasta = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\OffLineMW\";
                string[] sDados = new string[4];
                sDados[0] = sKey;
                sDados[1] = DtHr.ToString("yyyy-MM-dd HH:mm:ss.fff");
                sDados[2] = Convert.ToBase64String(bImagem);
                sDados[3] = sPlaca;
                DateTime dSist = DateTime.Now;
                // Four-digit millisecond field: 45 becomes "00045", which is cut to "0045".
                string sMilis = "0000" + dSist.Millisecond.ToString();
                sMilis = sMilis.Substring(sMilis.Length - 4, 4);
                // The zero-padded date and time at the start of the name make the retry loop's
                // sort follow creation time; sCanal keeps apart captures from different channels
                // made in the same millisecond.
                string sNome = sPasta + @"Fluxo_" + DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss_") + sMilis + sCanal + @".flu";
                Thread thEnviaOFL = new Thread(() => gravaArquivo(sNome, sDados));
                thEnviaOFL.Priority = ThreadPriority.Normal;
                thEnviaOFL.IsBackground = true;
                thEnviaOFL.Start();
            }
            catch (Exception ex)
            {
                addLog("Erro (OffLineMW) : " + ex.Message);
            }
        }

        /// <summary>
        /// Creates the OffLineMW folder if needed, re-encodes the image as JPEG through a Bitmap
        /// and tries to send it at once. The four original strings are written to sNome for the
        /// retry loop only when the send fails; a success leaves nothing on disk.
        /// </summary>
        private void gravaArquivo(string sNome, string[] sLista)
        {
            try
            {
                string sFilePath = Path.GetDirectoryName(sNome);
                if (!Directory.Exists(sFilePath))
                    Directory.CreateDirectory(sFilePath);
                string sKey = sLista[0];
                DateTime sDataHora = Convert.ToDateTime(sLista[1]);
                byte[] bImagem = Convert.FromBase64String(sLista[2]);

                using (MemoryStream m = new MemoryStream())
                {
                    using MemoryStream mi = new MemoryStream(bImagem);
                    using Image image = new Bitmap(mi);
                    image.Save(m, System.Drawing.Imaging.ImageFormat.Jpeg);
                    bImagem = m.ToArray();
                    string sLog = "";
                    if (!cmdw.enviaImagens(sKey, sLista[3], sDataHora, bImagem, ref sLog))
                    {
                        // "-1" means the same exception as the previous failure, so it is not
                        // logged again.
                        if (sLog != "-1")
                            addLog(sLog);
                        StringBuilder sConteudo = new StringBuilder();
                        // The file keeps the original base64 image rather than the re-encoded
                        // JPEG, one value per line, in the order the retry loop reads them.
                        sConteudo.AppendLine(sLista[0]);
                        sConteudo.AppendLine(sLista[1]);
                        sConteudo.AppendLine(sLista[2]);
                        sConteudo.AppendLine(sLista[3]);
                        try
                        {
                            // A file already at sNome is replaced.
                            if (File.Exists(sNome))
                                File.Delete(sNome);
                        }
                        catch { }
                        File.WriteAllText(sNome, sConteudo.ToString());
                    }
                    m.Close();
                }
            }
            catch (Exception ex)
            {
                addLog("Erro (gravaArquivo): " + ex.Message);
                addLog("Erro (gravaArquivo): " + Path.GetFileName(sNome));
            }
        }

        /// <summary>
        /// Retry loop run by thEnvioD: while bSair is false it scans OffLineMW for .flu files,
        /// resends each and deletes those that succeed. It pauses 250 ms after each file, and 1 s
        /// per pass when the folder exists or 500 ms when it does not.
        /// </summary>
        private void enviaMw()
        {
            string sPasta = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\OffLineMW";
            string strErroOld = "";
            while (!bSair)
            {
                if (Directory.Exists(sPasta))
                {
                    string[] sArquivos = System.IO.Directory.GetFiles(sPasta, "*.flu");
                    if ((sArquivos != null) && (sArquivos.Length > 0))
                    {
                        // Names are sorted ascending and walked from the end, so the newest
                        // captures are sent first.
                        Array.Sort(sArquivos);
                        for (int i = 0; i < sArquivos.Length; i++)
                        {
                            string file = sArquivos[sArquivos.Length - (i + 1)];
                            try
                            {
                                if(System.IO.File.Exists(file))
                                {
                                    string[] sLista = File.ReadAllLines(file);
                                    string sKey = sLista[0];
                                    DateTime sDataHora = Convert.ToDateTime(sLista[1]);
                                    byte[] bImagem = Convert.FromBase64String(sLista[2]);

                                    using (MemoryStream m = new MemoryStream())
                                    {
                                        {
                                            try
                                            {
                                                using MemoryStream mi = new MemoryStream(bImagem);
                                                using Image image = new Bitmap(mi);
                                                int img_width = image.Width;
                                                int img_height = image.Height;
                                                // GetThumbnailImage draws a new image in both
                                                // branches: at the original size when _Reduz is
                                                // false, or scaled otherwise; the result is saved as
                                                // JPEG.
                                                if (!_Reduz)
                                                   using (Image thumb = image.GetThumbnailImage(img_width, img_height, null, new System.IntPtr())) thumb.Save(m, System.Drawing.Imaging.ImageFormat.Jpeg);
                                                else
                                                {
                                                    img_width = 800;
                                                    // Keeps the aspect ratio: 1600x1200 gives 800 / 1600
                                                    // * 1200 = 600, so 800x600; a 640x480 image is
                                                    // enlarged to 800x600.
                                                    img_height = (int)((double)img_width / (double)image.Width * img_height);
                                                    using (Image thumb = image.GetThumbnailImage(img_width, img_height, null, new System.IntPtr())) thumb.Save(m, System.Drawing.Imaging.ImageFormat.Jpeg);
                                                }

                                                bImagem = m.ToArray();
                                                string sLog = "";
                                                addLog("#Enviando MWOff: " + sLista[3]);
                                                if (cmdw.enviaImagens(sKey, sLista[3], sDataHora, bImagem, ref sLog))
                                                {
                                                    try
                                                    {
                                                        File.Delete(file);
                                                    }
                                                    catch { }
                                                    // The placeholder appears only in the success log;
                                                    // the file is already deleted by then.
                                                    if (sLista[3] == "")
                                                        sLista[3] = "XXX9999";
                                                    addLog("#Sucesso MWOff: " + sLista[3]);
                                                }
                                                else
                                                {
                                                    // A failure is logged unless passage returned "-1"
                                                    // or the text equals this loop's previous failure,
                                                    // so a server that stays down yields one entry
                                                    // rather than one per file and pass. strErroOld is
                                                    // updated even for "-1".
                                                    if (sLog != "-1")
                                                        if (strErroOld != sLog)
                                                        {
                                                            addLog("Falha    : " + sLista[3]);
                                                            addLog(file);
                                                            addLog(sLog);
                                                        }
                                                    strErroOld = sLog;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Image or send errors are logged and the file stays
                                                // for the next pass.
                                                addLog("Erro (mem-enviaMw): " + ex.Message);
                                            }
                                                m.Close();
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors in reading the file itself, such as too few lines or a
                                // bad date or base64 value, land here. If the message contains
                                // "matriz" the file is deleted so it is not retried; otherwise it
                                // stays and is tried again on the next pass.
                                try
                                {
                                    if (ex.Message.Contains("matriz"))
                                        File.Delete(file);
                                }
                                catch { }
                                addLog("Erro (For-enviaMw): " + ex.Message);
                            }
                            Thread.Sleep(250);
                        }
                    }
                    Thread.Sleep(500);
                }
                Thread.Sleep(500);
            }
            try
            {
                thEnvioD.Abort();
            }
            catch { }
        }
    }
}
