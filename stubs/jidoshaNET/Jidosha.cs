// Stand-in for the jidoshaNET plate-recognition engine (not available here).
// The "recognised" plate is the text of the image's JPEG comment segment (FF FE), "" when there is none.
using System.Text;

namespace jidoshaNET
{
    public enum TipoPlaca
    {
        brasil
    }

    public class JidoshaConfig
    {
        public TipoPlaca tipoPlaca;
    }

    public class Reconhecimento
    {
        public string placa = "";
    }

    public static class Jidosha
    {
        public static Reconhecimento reconhecePlaca(byte[] image, JidoshaConfig config)
        {
            Reconhecimento rec = new Reconhecimento();
            int i = 2;
            while (i + 4 <= image.Length && image[i] == 0xFF)
            {
                byte marker = image[i + 1];
                if (marker == 0xDA || marker == 0xD9)
                    break;
                int len = (image[i + 2] << 8) | image[i + 3];
                if (marker == 0xFE)
                {
                    rec.placa = Encoding.ASCII.GetString(image, i + 4, len - 2);
                    break;
                }
                i += 2 + len;
            }
            return rec;
        }
    }
}
