/*
 * Holds one occurrence report: location, date, plate, note, type, validators and a list of Imagen
 * entries. ToJson writes it out with these property names as keys, and an unset list is written as
 * null.
 */
using System.Collections.Generic;

namespace LibIntegracaoVelvitroApi
{
    public class Ocorrencia
    {
        public string orgaoid { get; set; }
        public string equiptoid { get; set; }
        public string localidade { get; set; }
        public string data { get; set; }
        public string placa { get; set; }
        public string obs { get; set; }
        public string tipo { get; set; }
        public string usuario_validador { get; set; }
        public string agente_validador { get; set; }
        public List<Imagen> imagens { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }



    }
}
