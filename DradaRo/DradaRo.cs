/*
 * Wraps REST calls made with RestSharp: a GET plate check (validaPlaca over GetRest), a POST plate
 * authorization to the constructor's URL (checaPlaca), and generic POST and GET helpers. Each
 * request method builds a fresh RestClient for its URL into the shared client field, sets JSON
 * headers and flattens the reply. Flattening removes backslashes, unwraps quoted objects and then
 * picks out chosen fields. Failures come back as strings, many starting with "Erro: ", rather than
 * as exceptions, though parsing a request body can throw to the caller. validaPlaca is the only
 * method that records into sErro and turns the reply into a bool.
 */
using System;
using RestSharp;
using Newtonsoft.Json.Linq;
using System.Net;

namespace DradaRo
{
    public class DradaRo
    {
        /// <summary>
        /// Base URL that checaPlaca posts to; only the URL constructor sets it, so after the
        /// parameterless constructor it stays null.
        /// </summary>
        public string apiUrlFull;
        /// <summary>
        /// Every request method overwrites this with a new RestClient for its own URL, so it holds
        /// whichever client the last call built.
        /// </summary>
        private RestClient client;
        /// <summary>
        /// Message from the last validaPlaca call: null when the reply was a plain code, otherwise
        /// the reply text or an "Erro: " line. No other method writes it.
        /// </summary>
        public string sErro = "";
        public DradaRo()
        {
        }
        public DradaRo(string sURL)
        {
            apiUrlFull = sURL;
            client = new RestClient(apiUrlFull);
        }

        /// <summary>
        /// Asks the Placas endpoint about sPlaca for today's date, sent as yyyy-MM-dd, and returns
        /// true only when GetRest yields exactly "1". The default base URL applies unless apiUrl is
        /// given.
        /// </summary>
        public bool validaPlaca(string sPlaca, string apiUrl = "http://127.0.0.1/webnewtesc/Api")
        {
            try
            {
                sErro = null;
                // sPlaca is inserted as is, so the caller must supply text that is already fit for
                // a query string.
                apiUrl = apiUrl + "/Placas?sPlaca=" + sPlaca + "&sData=" + String.Format("{0:yyyy-MM-dd}", DateTime.Now);
                string sRetorno = GetRest(apiUrl);
                // On a normal reply GetRest returns a bare code such as "1" or "0"; anything
                // longer is taken as error text, e.g. "Erro: Not Found" or the whole reply when it
                // had no codigo field. An empty reply, or a one-character reply other than "1",
                // returns false with sErro left null.
                if (sRetorno.Length > 1)
                {
                    sErro = sRetorno;
                    return false;
                }
                return sRetorno == "1";
            } catch (Exception ex)
            {
                // Any exception from GetRest, including a request body that fails to parse, ends
                // here as false with the message kept in sErro.
                sErro = "Erro: " + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Sends a GET to apiUrl and reduces the JSON reply to one string: the codigo value, or the
        /// mensagem value when codigo is "-1". A non-200 status, an empty body or an unparsable
        /// reply gives "Erro: " plus the reason.
        /// </summary>
        public string GetRest(string apiUrl, string sBody = null) // Exemplo com BODY
        {
            client = new RestClient(apiUrl);
            var request = new RestRequest(Method.GET);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");

            if (sBody != null)
            {
                // Backslashes and line breaks are stripped first; JObject.Parse only checks the
                // text and throws to the caller, before any request is sent, when it is not a JSON
                // object.
                sBody = sBody.Replace(@"\", "").Replace("\r", "").Replace("\n", "");
                JObject jo = JObject.Parse(sBody);
                request.AddParameter("application/json", sBody, ParameterType.RequestBody);
            }

            IRestResponse response = client.Execute(request);

            if(response.StatusCode == HttpStatusCode.OK)
            {
                if (!string.IsNullOrEmpty(response.Content))
                {
                    try
                    {
                        // Unwraps a reply whose JSON arrives as an escaped string:
                        // "{\"codigo\":\"1\"}" with its outer quotes loses its backslashes and
                        // then its quote-brace pairs, giving {"codigo":"1"}. Backslashes inside
                        // values are lost as well.
                        string content = response.Content.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                        JObject joResponse = JObject.Parse(content);
                        try
                        {
                            // A missing key makes ToString throw on null and the empty catch
                            // returns content unchanged: the whole cleaned reply when codigo is
                            // absent, or "-1" when codigo is -1 but mensagem is absent.
                            content = joResponse["codigo"].ToString();
                            if(content == "-1")
                                content = joResponse["mensagem"].ToString();
                        }
                        catch { }
                        return content;
                    }
                    catch (Exception ex)
                    {
                        return "Erro: " + ex.Message;
                    }
                }
                else
                    return  "Erro: " + response.StatusDescription;
            }
            else
                return "Erro: " + response.StatusDescription;
        }

        /// <summary>
        /// Posts sPlaca, sData and sRadar with a fixed orgaoid as JSON to apiUrlFull and returns
        /// the reply's autorizacao field, or its erro field when autorizacao is absent. If neither
        /// exists, the outer catch returns "Erro: " with the null-reference message. A non-200 or
        /// empty reply returns only the status description, without the "Erro: " prefix.
        /// </summary>
        public string checaPlaca(string sPlaca, string sData, string sRadar)
        {

            // Values are concatenated unescaped, so they must contain no double quote or
            // backslash; otherwise the Parse call below throws to the caller.
            string sBody = "";
            sBody += "{";
            sBody += "\"orgaoid\": \"268610\",";
            sBody += "\"equiptoid\": \"" + sRadar + "\",";
            sBody += "\"placa\": \"" + sPlaca + "\",";
            sBody += "\"data\": \"" + sData + "\"";
            sBody += "}";

            // Other methods replace the client with one for their own URL, so it is built again
            // for apiUrlFull.
            client = new RestClient(apiUrlFull);

            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");
            JObject jo = JObject.Parse(sBody);
            request.AddParameter("application/json", jo, ParameterType.RequestBody);

            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                if (!string.IsNullOrEmpty(response.Content))
                {
                    try
                    {
                        string content = response.Content.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                        JObject joResponse = JObject.Parse(content);
                        try
                        {
                            content = joResponse["autorizacao"].ToString();
                            return content;
                        }
                        catch { }
                        content = joResponse["erro"].ToString();
                        return content;
                    }
                    catch (Exception ex)
                    {
                        return "Erro: " + ex.Message;
                    }
                }
                else
                    return response.StatusDescription;
            }
            else
                return response.StatusDescription;
        }
        /// <summary>
        /// POSTs sBody to apiUrl, cleaned and checked as in GetRest. On a 200 reply with content it
        /// returns the result field, or else the codigo, mensagem and placa fields. Each value goes
        /// on its own line, followed by the status description and RestSharp's ResponseStatus, e.g.
        /// "ok\r\nOK\r\nCompleted".
        /// </summary>
        public String PostRest3(String apiUrl, string sBody) // Exemplo com BODY
        {
            sBody = sBody.Replace(@"\", "").Replace("\r", "").Replace("\n", "");
            client = new RestClient(apiUrl);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");
            JObject jo = JObject.Parse(sBody);
            request.AddParameter("application/json", jo, ParameterType.RequestBody);

            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                if (!string.IsNullOrEmpty(response.Content))
                {
                    try
                    {
                        string content = response.Content.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                        JObject joResponse = JObject.Parse(content);
                        try
                        {
                            content = joResponse["result"].ToString();
                            return content + "\r\n" + response.StatusDescription + "\r\n" + response.ResponseStatus.ToString();
                        }
                        catch { }
                        // Reached only when result is missing; if any of these three fields is
                        // also missing, this line throws and the catch below returns "Erro: ".
                        content = joResponse["codigo"].ToString() + "\r\n" + joResponse["mensagem"].ToString() + "\r\n" + joResponse["placa"].ToString();
                        return content + "\r\n" + response.StatusDescription + "\r\n" + response.ResponseStatus.ToString();
                    }
                    catch (Exception ex)
                    {
                        return "Erro: " + ex.Message;
                    }
                }
                else
                    return response.StatusDescription;
            }
            else
                return response.StatusDescription;
        }

        /// <summary>
        /// POSTs content as the JSON request body to url; the Uri constructor throws when url is
        /// malformed.
        /// </summary>
        public string BasicPost(string url, object content)
        {
            Uri uri = new Uri(url);
            // Like the other methods, it builds a new client for its URL.
            client = new RestClient(uri);
            client.Timeout = -1;
            RestRequest request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");
            request.AddParameter("application/json", content, ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);

            return "-1";
        }

        /// <summary>
        /// Same request and reply handling as PostRest3, except the status code is not checked: any
        /// reply with content, including one with an error status, is parsed the same way.
        /// </summary>
        public String PostRest4(String apiUrl, string sBody) // Exemplo com BODY
        {
            sBody = sBody.Replace(@"\", "").Replace("\r", "").Replace("\n", "");
            client = new RestClient(apiUrl);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");
            JObject jo = JObject.Parse(sBody);
            request.AddParameter("application/json", jo, ParameterType.RequestBody);

            IRestResponse response = client.Execute(request);
            if (!string.IsNullOrEmpty(response.Content))
            {
                try
                {
                    string content = response.Content.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                    JObject joResponse = JObject.Parse(content);
                    try
                    {
                        content = joResponse["result"].ToString();
                        return content + "\r\n" + response.StatusDescription + "\r\n" + response.ResponseStatus.ToString();
                    }
                    catch { }
                    content = joResponse["codigo"].ToString() + "\r\n" + joResponse["mensagem"].ToString() + "\r\n" + joResponse["placa"].ToString();
                    return content + "\r\n" + response.StatusDescription + "\r\n" + response.ResponseStatus.ToString();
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
        /// Same reply handling as PostRest4, with an explicit empty resource and the JSON request
        /// format set.
        /// </summary>
        public String PostRest2(String apiUrl, string sBody) // Exemplo com body
        {
            // Only backslashes are removed, so line breaks stay in the body that is parsed and
            // sent.
            sBody = sBody.Replace(@"\", "");
            client = new RestClient(apiUrl);
            var request = new RestRequest("", Method.POST);
            request.RequestFormat = RestSharp.DataFormat.Json;
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");
            JObject jo = JObject.Parse(sBody);
            request.AddParameter("application/json", jo, ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            if (!string.IsNullOrEmpty(response.Content))
            {
                try
                {
                    string content = response.Content.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                    JObject joResponse = JObject.Parse(content);
                    try
                    {
                        content = joResponse["result"].ToString();
                        return content + "\r\n" + response.StatusDescription + "\r\n" + response.ResponseStatus.ToString();
                    }
                    catch { }
                    content = joResponse["codigo"].ToString() + "\r\n" + joResponse["mensagem"].ToString() + "\r\n" + joResponse["placa"].ToString();
                    return content + "\r\n" + response.StatusDescription + "\r\n" + response.ResponseStatus.ToString();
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
        /// Sends sBody as the form field data of a multipart POST with an optional extra header,
        /// and reads the reply as PostRest4 does. An empty sBody sends no data field.
        /// </summary>
        public String PostRest(String apiUrl, string sBody, string[] sTokenP) // Exemplo com Multi parte
        {
            sBody = sBody.Replace(@"\", "");
            client = new RestClient(apiUrl);
            var request = new RestRequest("", Method.POST);
            request.RequestFormat = RestSharp.DataFormat.Json;
            request.AlwaysMultipartFormData = true;
            // The boundary is a run of dashes followed by the current tick count in hex, so each
            // call gets a new value; it is sent as a separate header named boundary.
            String boundary = "------------------------" + DateTime.Now.Ticks.ToString("x");
            request.AddHeader("Content-Type", "multipart/form-data");
            request.AddHeader("boundary", boundary);
            // sTokenP holds a header name and its value; an empty name skips the header. The array
            // needs at least one element, and two when the first is non-empty, or indexing throws
            // to the caller.
            if (sTokenP[0] != "")
                request.AddHeader(sTokenP[0], sTokenP[1]);
            if (sBody != "")
                request.AddParameter("data", sBody);

            IRestResponse response = client.Execute(request);
            if (!string.IsNullOrEmpty(response.Content))
            {
                try
                {
                    string content = response.Content.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                    JObject joResponse = JObject.Parse(content);
                    try
                    {
                        content = joResponse["result"].ToString();
                        return content + "\r\n" + response.StatusDescription + "\r\n" + response.ResponseStatus.ToString();
                    }
                    catch { }
                    content = joResponse["codigo"].ToString() + "\r\n" + joResponse["mensagem"].ToString() + "\r\n" + joResponse["placa"].ToString();
                    return content + "\r\n" + response.StatusDescription + "\r\n" + response.ResponseStatus.ToString();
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
        /// GET with the same optional header as PostRest, and sBody added through AddBody when it
        /// is non-empty. The status code is not checked, and unlike the other GetRest the reply is
        /// returned unchanged. Parsing only confirms that the reply is a JSON object, otherwise
        /// "Erro: " comes back; an empty reply gives an empty string.
        /// </summary>
        public String GetRest(String apiUrl, string sBody, string[] sTokenP) // Exemplo com body
        {
            sBody = sBody.Replace(@"\", "");
            client = new RestClient(apiUrl);
            var request = new RestRequest("", Method.GET);
            request.RequestFormat = RestSharp.DataFormat.Json;
            if (sTokenP[0] != "")
                request.AddHeader(sTokenP[0], sTokenP[1]);
            if (sBody != "")
                request.AddBody(sBody);
            IRestResponse response = client.Execute(request);
            if (!string.IsNullOrEmpty(response.Content))
            {
                try
                {
                    JObject joResponse = JObject.Parse(response.Content);
                    return response.Content;
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }
            }
            else
                return "";
        }
    }
}
