/*
 * Defines the reply shapes the API returns, the image entry that an occurrence holds, and the
 * one-letter infraction type codes.
 */
namespace LibIntegracaoVelvitroApi
{
    public class Result
    {

        public string autorizacao { get; set; }
        public string erro { get; set; }
        public string ok { get; set; }

        /// <summary>
        /// Deserializes into a new instance and copies the fields onto this one, so a single object
        /// can be reused. A key missing from the reply leaves its field null.
        /// </summary>
        public Result ToObject(string json)
        {
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject<Result>(json);
            this.autorizacao = result.autorizacao;
            this.erro = result.erro;
            this.ok = result.ok;

            return this;
        }
    }

    public class ResultFluxo
    {

        public int code { get; set; }
        public string message { get; set; }
        public string error { get; set; }

        /// <summary>
        /// Works the same as Result.ToObject. A missing code becomes 0, and a reply of "null"
        /// throws a NullReferenceException when the fields are copied.
        /// </summary>
        public ResultFluxo ToObject(string json)
        {
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultFluxo>(json);
            this.code = result.code;
            this.message = result.message;
            this.error = result.error;

            return this;
        }
    }

    public class Imagen
    {
        public string tipo { get; set; }
        public string imagem { get; set; }
    }

    /// <summary>
    /// Pedagio and Imagem.Panoramica both return "P", so the letter alone does not tell which set a
    /// value came from.
    /// </summary>
    public static class TipoInfracao
    {
        public static string Pedagio
        {
            get { return "P"; }
        }

        public static string AreaRestrita
        {
            get { return "A"; }
        }

        public static string Teste
        {
            get { return "X"; }
        }
    }
}
