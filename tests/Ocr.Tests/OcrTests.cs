using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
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

    [Fact]
    public void J19_Jidosha_reads_plate()
    {
        string[] sPlacas = new string[1];
        new clsOcrLPR3().processaLista(Pista.Program.DesenhaPlaca("ABC1D23"), ref sPlacas);
        Assert.Equal("ABC1D23", sPlacas[0]);
    }

    [Fact]
    public void J19_text_not_a_plate_is_dropped()
    {
        clsOcrLPR3 ocr = new clsOcrLPR3();
        Assert.Equal("", ocr.lerOcrJ(Pista.Program.DesenhaPlaca("12ABCDE")));
        Assert.Null(ocr.sErro);
    }

    [Fact]
    public void J19_SimpleLPR3_without_key_is_not_licensed()
    {
        File.WriteAllBytes("placa.jpg", Pista.Program.DesenhaPlaca("ABC1234"));
        clsOcrLPR3 ocr = new clsOcrLPR3();
        Assert.Equal("Erro:\r\nNão Licenciado!", ocr.sErro);
        Assert.False(ocr.bInicializado);
        Assert.Equal("", ocr.lerOcr(Path.Combine(sPasta, "placa.jpg"))[0]);
    }

    [Fact]
    public void J19_lerOcr_leaves_the_bitmap_unlocked()
    {
        // a picture 640 wide or more is read through its locked bits; the caller can lock it again afterwards
        using (Bitmap bmp = new Bitmap(640, 480, PixelFormat.Format24bppRgb))
        {
            new clsOcrLPR3().lerOcr(bmp);
            bmp.UnlockBits(bmp.LockBits(new Rectangle(0, 0, 640, 480), ImageLockMode.ReadOnly, bmp.PixelFormat));
        }
    }

    [Fact]
    public void J20_SimpleLPR3_without_key_stays_off()
    {
        // with no licence file the class writes one from this machine's MAC addresses, then finds no key file
        clsOcrV3 ocr = new clsOcrV3();
        Assert.Null(ocr.sErro);
        Assert.False(ocr.bInicializado);
        Assert.Equal("", ocr.lerOcr(Pista.Program.DesenhaPlaca("ABC1234")));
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
