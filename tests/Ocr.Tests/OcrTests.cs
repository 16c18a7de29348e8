using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using ClientAPI32ocr;
using Xunit;

public class OcrTests : IDisposable
{
    readonly string sPasta = Path.Combine(Path.GetTempPath(), "OcrTests_" + Guid.NewGuid().ToString("N"));
    readonly string sAnterior = Directory.GetCurrentDirectory();

    public OcrTests()
    {
        // the classes read their licence and key files from the working directory
        Directory.CreateDirectory(sPasta);
        Directory.SetCurrentDirectory(sPasta);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(sAnterior);
        Directory.Delete(sPasta, true);
    }

    // JPEG with an FF FE comment segment right after the SOI marker
    static byte[] Jpeg(string sComentario)
    {
        byte[] bJpg;
        using (Bitmap bmp = new Bitmap(320, 240))
        using (MemoryStream ms = new MemoryStream())
        {
            bmp.Save(ms, ImageFormat.Jpeg);
            bJpg = ms.ToArray();
        }
        byte[] bTexto = Encoding.ASCII.GetBytes(sComentario);
        using (MemoryStream ms = new MemoryStream())
        {
            ms.Write(bJpg, 0, 2);
            ms.Write(new byte[] { 0xFF, 0xFE, (byte)((bTexto.Length + 2) >> 8), (byte)(bTexto.Length + 2) }, 0, 4);
            ms.Write(bTexto, 0, bTexto.Length);
            ms.Write(bJpg, 2, bJpg.Length - 2);
            return ms.ToArray();
        }
    }

    [Fact]
    public void J19_Jidosha_reads_plate()
    {
        string[] sPlacas = new string[1];
        new clsOcrLPR3().processaLista(Jpeg("ABC1D23"), ref sPlacas);
        Assert.Equal("ABC1D23", sPlacas[0]);
    }

    [Fact]
    public void J19_text_not_a_plate_is_dropped()
    {
        clsOcrLPR3 ocr = new clsOcrLPR3();
        Assert.Equal("", ocr.lerOcrJ(Jpeg("12ABCDE")));
        Assert.Null(ocr.sErro);
    }

    [Fact]
    public void J19_SimpleLPR3_without_key_is_not_licensed()
    {
        File.WriteAllBytes("placa.jpg", Jpeg("ABC1234"));
        clsOcrLPR3 ocr = new clsOcrLPR3();
        Assert.Equal("Erro:\r\nNão Licenciado!", ocr.sErro);
        Assert.False(ocr.bInicializado);
        Assert.Equal("", ocr.lerOcr(Path.Combine(sPasta, "placa.jpg"))[0]);
    }

    [Fact]
    public void J20_SimpleLPR3_without_key_stays_off()
    {
        // with no licence file the class writes one from this machine's MAC addresses, then finds no key file
        clsOcrV3 ocr = new clsOcrV3();
        Assert.Null(ocr.sErro);
        Assert.False(ocr.bInicializado);
        Assert.Equal("", ocr.lerOcr(Jpeg("ABC1234")));
    }

    [Fact]
    public void CryDec_round_trip()
    {
        ClsMD5.CryDecry cry = new ClsMD5.CryDecry();
        string sCod = cry.CryDec("02FC00000001", 0);
        Assert.NotEqual("02FC00000001", sCod);
        Assert.Equal("02FC00000001", cry.CryDec(sCod, 1));
    }
}
