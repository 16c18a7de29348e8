// Stand-in for the jidoshaNET plate-recognition engine (not available here).
// The "recognised" plate is read from the picture's pixels, so it survives decoding, re-encoding,
// JPEG quality and resizing: the picture is a grid of 7 rows x 8 columns of equal cells over the
// whole image; row r is the ASCII code of the plate's r-th character, bit 7 in the left column, and a
// dark cell (brightness at the cell's centre below half) is a 1. The plate is those 7 characters when
// all are letters or digits, else "" (an ordinary photo has no plate).
using System.Drawing;
using System.IO;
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
            StringBuilder placa = new StringBuilder();
            using (Bitmap bmp = new Bitmap(new MemoryStream(image)))
            {
                for (int r = 0; r < 7; r++)
                {
                    int codigo = 0;
                    for (int c = 0; c < 8; c++)
                    {
                        Color cor = bmp.GetPixel((2 * c + 1) * bmp.Width / 16, (2 * r + 1) * bmp.Height / 14);
                        codigo = (codigo << 1) | (cor.GetBrightness() < 0.5f ? 1 : 0);
                    }
                    if (!char.IsLetterOrDigit((char)codigo) || codigo > 127)
                        return rec;
                    placa.Append((char)codigo);
                }
            }
            rec.placa = placa.ToString();
            return rec;
        }
    }
}
