/*
 * Sends vehicle checks, occurrences and flow records as JSON POSTs, and looks up a plate with a
 * GET, turning each reply into a string or a bool. Each public POST method adds an endpoint
 * segment to its URL, serializes its argument and calls BasicPost. The reply is then read into the
 * reused Result or ResultFluxo field. Most failures come back as text marked with "-1", not as
 * exceptions. Calls share the client and result fields, so one instance handles one request at a
 * time.
 */
using System;
using System.Net;
using System.Linq;
using System.Text;


namespace LibIntegracaoVelvitroApi
{
    public class Requisicao
    {
        /// <summary>
        /// BasicPost resets its BaseUrl on every call, and GetRest replaces it outright.
        /// </summary>
        private RestSharp.RestClient client;
        /// <summary>
        /// Reused by ValidaOcr and RegistraOcorrencia. ToObject overwrites every field, so no value
        /// carries over from an earlier reply.
        /// </summary>
        private Result result;
        private ResultFluxo resultFluxo;
        /// <summary>
        /// Set only by validaPlaca: null when there is no error, otherwise the error text.
        /// </summary>
        public string sErro = "";
        public Requisicao()
        {
            client = new RestSharp.RestClient();
            result = new Result();
            resultFluxo = new ResultFluxo();
        }

        /// <summary>
        /// Objeto para retornar o status da pesquisa na nossa base
        /// </summary>
        /// <param name="infoVeiculo"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public string ValidaOcr(InfoVeiculo infoVeiculo, string url = "http://www2.traffic-admin.example/api/cvc/")
        {
            // Outcomes are: the erro text plus "#-1: ", the autorizacao value, the raw reply plus
            // "#-1: " when it cannot be read, or "-1".
            try
            {
                url += @"ocorvalida/";

                // A null key means no authorization header is sent, and a failed HTTP status
                // returns just "-1".
                var retPost = BasicPost(url, infoVeiculo.ToJson(), null);

                if (!string.Equals(retPost, "-1"))
                {
                    try
                    {
                        // A transport error such as "Erro (BasicPost): x#-1" is not "-1", so it
                        // reaches this line, fails to parse as JSON, and falls to the catch.
                        result.ToObject(retPost);

                        if (result.erro != null)
                            return result.erro + "#-1: ";
                        if (result.autorizacao != null)
                            return result.autorizacao;
                    }
                    catch
                    {
                        return retPost + "#-1: ";
                    }
                }
                return "-1";
            }
            catch (Exception e)
            {
                return "Erro: " + e.Message + "#-1: ";
            }
        }

        /// <summary>
        /// Objeto para registro do movimento
        /// </summary>
        /// <param name="movimento"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public string RegistraFluxo(Movimento movimento,string url= @"https://flow-monitor.example:9997/")
        {
            url += @"movimento/";

            var sContent = Newtonsoft.Json.JsonConvert.SerializeObject(movimento);
            // Key "S" sends Basic authorization and makes an HTTP failure come back as "-1#"
            // followed by the body.
            var retPost = BasicPost(url, movimento.ToJson(),"S");

            // BasicPost marks a failure with a leading "-1#" or a trailing "#-1".
            if (!retPost.StartsWith("-1#") && !retPost.EndsWith("#-1"))
            {
                // A success body that is not valid JSON throws here, and the exception reaches the
                // caller.
                resultFluxo.ToObject(retPost);
                if (resultFluxo.error == null)
                    return resultFluxo.message;
                else
                    return retPost + "#" + resultFluxo.error + "#-1";
            }
            else
                return retPost + "#-1";

        }

        private string SetAut()
        {

            var username = "YOUR_USERNAME";
            var password = "YOUR_PASSWORD";
            return Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(username + ":" + password));
        }

        /// <summary>
        /// Objeto para Registrar uma ocorrencia.
        /// </summary>
        /// <param name="ocorrencia"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public string RegistraOcorrencia(Ocorrencia ocorrencia, string url = "http://www2.traffic-admin.example/api/cvc/")
        {
            url += @"ocorrencia/";

            var retPost = BasicPost(url, ocorrencia.ToJson(), null);

            if (!string.Equals(retPost, "-1"))
            {
                // There is no catch here, so a reply that is not JSON throws to the caller. A
                // plain "-1" reply returns "-1#-1".
                result.ToObject(retPost);
                if (!string.IsNullOrEmpty(result.ok))
                    return result.ok;
            }

            return retPost + "#-1";
        }

        private string BasicPost(string url, object content, string sKey = "")
        {
            if (string.IsNullOrEmpty(url))
                throw new ArgumentException("Parameter cannot be null or empty", "url");

            if (content == null)
                throw new ArgumentException("Parameter cannot be null", "content");

            // The shared client is pointed at this call's URL before each request.
            client.BaseUrl = new Uri(url);
            // -1 disables the request timeout, so a call waits until the server answers or the
            // connection fails.
            client.Timeout = -1;

            var request = new RestSharp.RestRequest(RestSharp.Method.POST);

            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");

            // The default "" still counts as a key; only an explicit null skips the header.
            if (sKey != null)
            {
                var username = "YOUR_USERNAME";
                var password = "YOUR_PASSWORD";
                var authorization = Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(username + ":" + password));

                request.AddHeader("authorization", "Basic " + authorization);
            }

            request.AddParameter("application/json", content, RestSharp.ParameterType.RequestBody);

            try
            {
                var response = client.Execute(request);

                // Any 2xx status returns the body exactly as received.
                if (response.IsSuccessful)
                    return (response.Content); //RESPOSTA OK
                else
                {
                    // With no key, a failed status falls through to the plain "-1" below.
                    if (sKey != null)
                        return "-1#" + response.Content;
                }
            }
            catch (Exception erro)
            {


                return "Erro (BasicPost): " + erro.Message + "#-1";
            }

            // Reached only when there is no key and the status is not successful.
            return "-1";


        }

        /// <summary>
        /// Retorna se a placa está presente no cvc 1 = sim 2 = não
        /// </summary>
        /// <param name="sPlaca"></param>
        /// <param name="apiUrl"></param>
        /// <returns></returns>
        public bool validaPlaca(string sPlaca, string apiUrl = "http://127.0.0.1/webnewtesc/Api")
        {
            try
            {
                this.sErro = null;
                apiUrl = apiUrl + "/Placas?sPlaca=" + sPlaca;
                var sRetorno = this.GetRest(apiUrl);

                // GetRest returns "Erro: ..." or a mensagem as long text, so anything over one
                // character is treated as an error. "1" gives true, and another single character
                // such as "2" gives false with sErro null.
                if (sRetorno.Length > 1)
                {
                    this.sErro = sRetorno;
                    return false;
                }
                return (sRetorno.Equals("1"));
            }
            catch (Exception erro)
            {
                this.sErro = "Erro: " + erro.Message;
                return false;
            }

        }

        public string GetRest(string apiUrl, string sBody = null)
        {
            // Replaces the shared client with one bound to this URL. BasicPost later sets its own
            // URL again, so that is unaffected.
            client = new RestSharp.RestClient(apiUrl);
            var request = new RestSharp.RestRequest(RestSharp.Method.GET);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");

            if (sBody != null)
            {
                sBody = sBody.Replace(@"\", "").Replace("\r", "").Replace("\n", "");
                var body = Newtonsoft.Json.Linq.JObject.Parse(sBody);
                request.AddParameter("application/json", sBody, RestSharp.ParameterType.RequestBody);
            }

            var response = client.Execute(request);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // An empty reply is reported as an error even with status 200.
                if (!string.IsNullOrEmpty(response.Content))
                {
                    try
                    {
                        // Strips backslashes and the quotes around embedded objects, so a reply
                        // encoded as a JSON string can be parsed. Example: "{\"codigo\":\"1\"}"
                        // inside quotes becomes {"codigo":"1"}, and "1" is returned.
                        var sRetorno = response.Content.Replace("\\", "").Replace("\"{", "{").Replace("}\"", "}");
                        var jsonDoc = Newtonsoft.Json.Linq.JObject.Parse(sRetorno);

                        try
                        {
                            // If codigo is missing, the indexer gives null and ToString throws.
                            // The empty catch then returns the cleaned JSON text instead. When
                            // codigo is "-1", mensagem is returned.
                            sRetorno = jsonDoc["codigo"].ToString();
                            if (sRetorno == "-1")
                                sRetorno = jsonDoc["mensagem"].ToString();
                        }
                        catch
                        {

                        }
                        return sRetorno;
                    }
                    catch (Exception ex)
                    {
                        return "Erro: " + ex.Message;
                    }
                }
                else
                    return "Erro: " + response.StatusDescription;
            }
            else return "Erro: " + response.StatusDescription;

        }

    }
}
