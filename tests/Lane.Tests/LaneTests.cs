/*
 * Drives the lane form for lane 1 end to end. Packets and camera captures go in through
 * ModuloRadar's client on the lane's ports. The tests read the results back from shared-memory
 * segments, from the form's controls on its UI thread, from its txtLog text and from requests
 * caught by ServidorTeste. Abrir must run before any check of the form. Config records each
 * setting's first value so Dispose can restore it after closing the lane and deleting its log. The
 * portas collection stops these tests running in parallel with others in that collection that use
 * the same fixed ports.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ClienteNMetrologico;
using Libraries.Tests;
using ServerSockets.Synchronous.UsingByteArray;
using Torteto.MMS;
using Xunit;

[Collection("portas")]
public class LaneTests : IDisposable
{
    /// <summary>
    /// Set by Abrir; Dispose closes it only when a test opened it.
    /// </summary>
    private FormServer lane;
    private readonly StringBuilder log = new StringBuilder();
    /// <summary>
    /// First value of each setting a test changed, kept by Config for Dispose to put back.
    /// </summary>
    private readonly Dictionary<string, string> configOriginal = new Dictionary<string, string>();
    /// <summary>
    /// Segments opened by Mem, kept across tests so each name is opened once and reused by later
    /// reads.
    /// </summary>
    private static readonly Dictionary<string, SharedMemory> segmentos = new Dictionary<string, SharedMemory>();

    [Fact]
    public void J6_LaneStartsSegmentsAndEightPorts()
    {
        Abrir();
        Assert.Equal("Sevidor V: 2 -> Faixa: 1", Host.NaTela(lane, () => lane.Text));
        // Lane 1 owns ports 8000 + 1*10 + 0..7, that is 8010 to 8017, the same rule Pista uses for
        // its packets.
        for (int porta = 8010; porta <= 8017; porta++)
            Assert.True(Aceita(porta), "porta " + porta);
        Assert.Equal("009999", Mem("IdxA1"));
    }

    [Fact]
    public void J7_LoopE1S1_TimingInShareFx()
    {
        Abrir();
        Pacote("#F1#E1#000100#");
        // The lane rewrites the loop packet before sharing it: #F1#E1#000100# becomes
        // #F1#E1#0#000100#, with a 0 inserted ahead of the index, and the onL1 indicator turns on.
        Assert.True(Host.Esperar(() => Mem("shareFx1").StartsWith("#F1#E1#0#000100#") && (bool)Tela("onL1", c => c.Visible)), Mem("shareFx1"));
        Pacote("#F1#S1#000100#");
        Assert.True(Host.Esperar(() => Mem("shareFx1").StartsWith("#F1#S1#")), Mem("shareFx1"));
        // On S1 that field holds a number above 0 in place of the 0, so the pair E1 then S1 yields
        // a timing for index 000100; onL1 then goes off.
        Match m = Regex.Match(Mem("shareFx1"), "^#F1#S1#(\\d+)#000100#$");
        Assert.True(m.Success && int.Parse(m.Groups[1].Value) > 0, Mem("shareFx1"));
        Assert.True(Host.Esperar(() => !(bool)Tela("onL1", c => c.Visible)));
    }

    [Fact]
    public void J8_TrafficLightFromShareSema()
    {
        Abrir();
        // Same text as the datagram Pista sends to UDP 1210, here written straight into the lane's
        // shareSema1 segment; the default picture must give way to the VD one.
        SharedMemory sema = new SharedMemory("shareSema1", 1024);
        sema.Write(Encoding.ASCII.GetBytes("x#S1#VD1#"));
        Assert.True(Host.Esperar(() => !(bool)Tela("pcbDefaultFx1", c => c.Visible)));
        Assert.True((bool)Tela("pcbVdFx1", c => c.Visible) && !(bool)Tela("pcbVmFx1", c => c.Visible));
        sema.Write(Encoding.ASCII.GetBytes("x#S1#VM1#"));
        Assert.True(Host.Esperar(() => (bool)Tela("pcbVmFx1", c => c.Visible) && !(bool)Tela("pcbVdFx1", c => c.Visible)));
    }

    [Fact]
    public void J9_StatusLoggedAndSpeedSentWithPlate()
    {
        using (ServidorTeste srv = new ServidorTeste())
        {
            srv.Resposta = "{\"id\":1,\"placaveiculo_id\":\"ABC1234\"}";
            Config("multway", "true");
            Config("ApiEsp", "true");
            Config("Url", srv.Url);
            Abrir();
            // LC_OK is a status text, not a loop or speed packet, and must simply reach the log.
            new ModuloRadar.ClienteNMetrologico().SendFileToServer1eD(Encoding.ASCII.GetBytes("LC_OK"));
            Assert.True(NoLog("LC_OK"), log.ToString());
            new ModuloRadar.ClienteNMetrologico().SendFileToServer1eD(Encoding.ASCII.GetBytes("#F1#87#000100#0#"));
            Assert.True(NoLog("Velocidade: 87"), log.ToString());
            // Same index 000100 as the speed packet, so the upload must carry the plate ABC1234
            // drawn in the picture together with speed 87.
            byte[] b = Camera("000100");
            new ModuloRadar.ClienteNMetrologico().SendFileToServer1A(ref b);
            Assert.True(Host.Esperar(() => srv.Pedidos.Length > 0 && log.ToString().Contains("#Sucesso")), log.ToString());
            // Exactly one request: the status text and the speed packet add no requests of their
            // own.
            Assert.Single(srv.Pedidos);
            Assert.Contains("\"placaveiculo\":\"ABC1234\"", srv.Pedidos[0].Corpo);
            Assert.Contains("\"velocidade\":87", srv.Pedidos[0].Corpo);
        }
    }

    [Fact]
    public void J10_CameraAImageSharedUploadedOrKeptOffline()
    {
        string offLine = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "OffLineMW");
        // criou and antes limit the cleanup to what this test added: only new files are deleted,
        // and the folder only if it did not exist before.
        bool criou = !Directory.Exists(offLine);
        Directory.CreateDirectory(offLine);
        string[] antes = Directory.GetFiles(offLine);
        try
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                Config("multway", "true");
                Config("Url", srv.Url);
                Abrir();
                byte[] b = Camera("000123");
                new ModuloRadar.ClienteNMetrologico().SendFileToServer1A(ref b);
                Assert.True(Host.Esperar(() => srv.Pedidos.Length > 0), log.ToString());
                // Without ApiEsp the upload goes to /faixa1 as multipart, with passage data
                // holding the plate and the picture as images[0].
                Assert.Equal("/faixa1", srv.Pedidos[0].Url);
                Assert.Contains("\"plate\": \"ABC1234\"", srv.Pedidos[0].Corpo);
                Assert.Matches("name=\"?images\\[0\\]\"?", srv.Pedidos[0].Corpo);
                Assert.Equal("000123", Mem("IdxA1"));
                // The capture is a 6-byte index followed by the JPEG; the lane stores the index in
                // IdxA1 and only the JPEG bytes in ImagemA1.
                byte[] jpeg = b.Skip(6).ToArray();
                string erro = null;
                Assert.Equal(jpeg, new SharedMemory("ImagemA1", (uint)jpeg.Length).getMem(ref erro));

                // With the server failing, the passage for 000124 must be kept as a new .flu file
                // in OffLineMW.
                srv.Status = 500;
                b = Camera("000124");
                new ModuloRadar.ClienteNMetrologico().SendFileToServer1A(ref b);
                Assert.True(Host.Esperar(() => Directory.GetFiles(offLine, "*.flu").Except(antes).Any()), log.ToString());
            }
        }
        finally
        {
            foreach (string f in Directory.GetFiles(offLine).Except(antes)) File.Delete(f);
            if (criou) Directory.Delete(offLine);
        }
    }

    [Fact]
    public void J10_CompressUploadsPictureAt800Wide()
    {
        using (ServidorTeste srv = new ServidorTeste())
        {
            srv.Resposta = "{\"id\":1,\"placaveiculo_id\":\"ABC1234\"}";
            Config("multway", "true");
            Config("ApiEsp", "true");
            Config("Compress", "true");
            Config("Url", srv.Url);
            Abrir();
            byte[] b = Camera("000100");
            new ModuloRadar.ClienteNMetrologico().SendFileToServer1A(ref b);
            Assert.True(Host.Esperar(() => srv.Pedidos.Length > 0), log.ToString());
            // DesenhaPlaca draws 640 wide, so a width of 800 shows that Compress resizes the
            // picture before sending it base64 in imagemcap.
            string imagem = Regex.Match(srv.Pedidos[0].Corpo, "\"imagemcap\":\"([^\"]+)\"").Groups[1].Value;
            using (System.Drawing.Image enviada = System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(imagem))))
                Assert.Equal(800, enviada.Width);
        }
    }

    [Fact]
    public void J11_CameraBAndCImagesShown()
    {
        Abrir();
        byte[] b = Camera("000201"), c = Camera("000301");
        new ModuloRadar.ClienteNMetrologico().SendFileToServer1B(ref b);
        new ModuloRadar.ClienteNMetrologico().SendFileToServer1C(ref c);
        // Cameras B and C each fill their own box and label with the 6-digit index of their
        // capture.
        Assert.True(Host.Esperar(() => Imagem("pbcCamB") && (string)Tela("img2", x => x.Text) == "000201"));
        Assert.True(Host.Esperar(() => Imagem("pbcCamC") && (string)Tela("img3", x => x.Text) == "000301"));
    }

    [Fact]
    public void J12_S2WithoutImageClosesLane()
    {
        Abrir();
        // An S2 for index 000300, which never had a camera picture, shows pbxOn and then closes
        // the form within 6 s.
        Pacote("#F1#S2#000300#");
        Assert.True(Host.Esperar(() => (bool)Tela("pbxOn", c => c.Visible)), log.ToString());
        Assert.True(Host.Esperar(() => lane.IsDisposed, 6000));
    }

    [Fact]
    public void J13_UplinkGetsLoopPacket()
    {
        // Stands in for the central the lane connects to when Socket is 1; Pending becomes true
        // once that connection arrives.
        TcpListener central = new TcpListener(IPAddress.Loopback, 8001);
        central.Start();
        try
        {
            Config("Socket", "1");
            Abrir();
            Assert.True(Host.Esperar(central.Pending));
            using (TcpClient c = central.AcceptTcpClient())
            {
                Assert.True(NoLog("Online Canal 1"), log.ToString());
                Pacote("#F1#E1#000100#");
                c.GetStream().ReadTimeout = 10000;
                // The loop packet is forwarded as one line, in the same rewritten form as in
                // shareFx1. The 10 s read timeout makes a silent lane fail the test instead of
                // hanging it.
                Assert.Equal("#F1#E1#0#000100#", new StreamReader(c.GetStream(), Encoding.ASCII).ReadLine());
            }
        }
        finally { central.Stop(); }
    }

    [Fact]
    public void J14_TestButtonSendsTesteXmlImage()
    {
        Abrir();
        // pbxOn_Click is private, so it is found by reflection and run on the UI thread with
        // Invoke, as a click would be.
        MethodInfo clique = typeof(FormServer).GetMethod("pbxOn_Click", BindingFlags.Instance | BindingFlags.NonPublic);
        lane.Invoke(new Action(() => clique.Invoke(lane, new object[] { null, EventArgs.Empty })));
        Assert.True(Host.Esperar(() => Imagem("pbcCamA") && (string)Tela("img1", x => x.Text) == "000100"), log.ToString());
    }

    [Fact]
    public void J15_OcrSelfTestAtStart()
    {
        Config("multway", "true");
        Abrir();
        Assert.True(NoLog("LAP/OCR Jidosha Ok", "Placa: XYZ9876", "LAP/OCR TORVOTIA Off"), log.ToString());
    }

    [Fact]
    public void J16_CloseWritesFinalS2AndFreesPort()
    {
        Abrir();
        Host.Fechar(lane);
        // Closing writes a final S2 with zero fields into shareFx1.
        Assert.Equal("#F1#S2#00000#00000#", Mem("shareFx1"));
        // Start throws if the lane still holds 8010, so reaching Stop proves the port was
        // released.
        TcpListener l = new TcpListener(IPAddress.Any, 8010);
        l.Start();
        l.Stop();
    }

    [Fact]
    public void J17_FileReachesServerByteForByte()
    {
        // 200 KB of random bytes, so any dropped, reordered or altered chunk breaks the
        // comparison.
        byte[] enviado = new byte[200 * 1024], recebido = null;
        new Random().NextBytes(enviado);
        // 8022 is lane 2's port 2 by the 8000 + lane*10 + n rule; SendFileToServer2B must reach it
        // for the test to pass.
        SyncSocketServerMulClient srv = new SyncSocketServerMulClient(8022, 8022, 10, ".\\");
        srv.onHandleConsumerReceiveEvent += item => recebido = item;
        srv.StartServer();
        try
        {
            new ModuloRadar.ClienteNMetrologico().SendFileToServer2B(ref enviado);
            Assert.True(Host.Esperar(() => recebido != null));
            Assert.Equal(enviado, recebido);
        }
        finally { srv.StopServer(); }
    }

    [Fact]
    public void J18_ApiEspJsonWithTokenAndSpeed()
    {
        using (ServidorTeste srv = new ServidorTeste())
        {
            clsEnvioMw envio = new clsEnvioMw(srv.Url + "/fluxo");
            string sLog = "";
            srv.Resposta = "{\"id\":7,\"placaveiculo_id\":\"ABC1234\"}";
            Assert.True(envio.enviaImagens("tk1", "ABC1234", DateTime.Now, new byte[] { 1, 2 }, ref sLog, true, new[] { "1", "87", "0" }, "-23.5;-46.6"), sLog);
            // The token goes in the Authorization header as token tk1. A reply holding detail
            // makes the call return false and puts that detail in sLog.
            Assert.Equal("token tk1", srv.Pedidos[0].Headers["Authorization"]);
            Assert.Contains("\"velocidade\":87", srv.Pedidos[0].Corpo);
            srv.Resposta = "{\"detail\":\"placa invalida\"}";
            Assert.False(envio.enviaImagens("tk1", "ABC1234", DateTime.Now, new byte[] { 1, 2 }, ref sLog, true, new[] { "1", "87", "0" }, ""));
            Assert.Contains("placa invalida", sLog);
        }
    }

    [Fact]
    public void SharedMemoryAcrossProcesses()
    {
        // Seeds IdxA3 so the wait below passes only once the child lane has written 009999 into it
        // and listens on 8030, lane 3's port 0.
        new SharedMemory("IdxA3", 1024).Write(Encoding.ASCII.GetBytes("000000"));
        SharedMemory fx = new SharedMemory("shareFx3", 1024);
        string recebido = "";
        // The handler runs in this process, so receiving the child's write proves the segment is
        // shared between processes.
        fx.ReceiveHandler += item => recebido += Encoding.ASCII.GetString(item);
        ProcessStartInfo psi = new ProcessStartInfo("mono", "ClienteNMetrologico.exe 3");
        psi.UseShellExecute = false;
        psi.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        Process filho = Process.Start(psi);
        try
        {
            Assert.True(Host.Esperar(() => Mem("IdxA3") == "009999" && Aceita(8030), 30000));
            new ModuloRadar.ClienteNMetrologico().SendFileToServer3aD(Encoding.ASCII.GetBytes("#F3#E1#000100#"));
            Assert.True(Host.Esperar(() => recebido.Contains("#F3#E1#0#000100#")), recebido);
            Assert.Equal("#F3#E1#0#000100#", Mem("shareFx3"));
        }
        finally
        {
            // Kill and wait for the child before deleting lane 3's log, which it writes under this
            // test's base folder.
            filho.Kill();
            filho.WaitForExit();
            ApagaLog(AppDomain.CurrentDomain.BaseDirectory, 3);
        }
    }

    public void Dispose()
    {
        // Only when a test opened the lane: close it and delete lane 1's log. Then every setting
        // Config changed is put back to its first value.
        if (lane != null)
        {
            Host.Fechar(lane);
            ApagaLog(Path.GetDirectoryName(Application.ExecutablePath), 1);
        }
        foreach (var c in configOriginal) Host.Config(c.Key, c.Value);
    }

    /// <summary>Opens lane 1 and keeps every line its txtLog shows (the box is cleared every 20 lines).</summary>
    private void Abrir()
    {
        // txtLog is a private field of the form, so it is read through Host.Campo.
        lane = Host.Abrir(() => new FormServer(new[] { "1" }));
        Control txt = (Control)Host.Campo(lane, "txtLog");
        int visto = 0;
        // When the box has grown, only the new tail is appended. When it is shorter than last seen
        // it was cleared, so all of it is new. Example: 50 chars seen and the box now holds abc,
        // so abc is appended and 3 becomes the mark. The lock keeps NoLog from reading mid-append.
        Action le = () => { lock (log) { string t = txt.Text; log.Append(t.Length >= visto ? t.Substring(visto) : t); visto = t.Length; } };
        // Reading once and subscribing in the same Invoke on the UI thread catches text written
        // during start-up and leaves no UI-thread change between the two.
        lane.Invoke(new Action(() => { le(); txt.TextChanged += (s, e) => le(); }));
    }

    private void Config(string chave, string valor)
    {
        // Only the first value per key is kept, so a second Config on the same key still restores
        // the value from before the test.
        if (!configOriginal.ContainsKey(chave)) configOriginal[chave] = ConfigurationManager.AppSettings[chave];
        Host.Config(chave, valor);
    }

    private bool NoLog(params string[] textos)
    {
        // Waits until every given text is in the log, each check made under the lock.
        return Host.Esperar(() => { lock (log) return textos.All(log.ToString().Contains); });
    }

    private object Tela(string controle, Func<Control, object> ler)
    {
        // Control fields are private; both finding the field and reading it run on the UI thread.
        return Host.NaTela(lane, () => ler((Control)Host.Campo(lane, controle)));
    }

    private bool Imagem(string caixa)
    {
        return (bool)Tela(caixa, c => ((PictureBox)c).Image != null);
    }

    private static void Pacote(string dados)
    {
        new ModuloRadar.ClienteNMetrologico().SendFileToServer1aD(Encoding.ASCII.GetBytes(dados));
    }

    /// <summary>6-digit index + a picture of plate ABC1234 drawn for the OCR stand-in.</summary>
    private static byte[] Camera(string idx)
    {
        return Encoding.ASCII.GetBytes(idx).Concat(Pista.Program.DesenhaPlaca("ABC1234")).ToArray();
    }

    private static string Mem(string nome)
    {
        string erro = null;
        lock (segmentos)
        {
            if (!segmentos.ContainsKey(nome)) segmentos[nome] = new SharedMemory(nome, 1024);
            // The segment is 1024 bytes, so its unused tail comes back as NULs; 009999 followed by
            // 1018 NUL bytes reads as 009999.
            return Encoding.ASCII.GetString(segmentos[nome].getMem(ref erro)).Replace("\0", "").Trim();
        }
    }

    /// <summary>Deletes the lane's log file, which FormServer keeps in Log beside the running exe.</summary>
    private static void ApagaLog(string pasta, int faixa)
    {
        pasta = Path.Combine(pasta, "Log");
        if (Directory.Exists(pasta))
            foreach (string f in Directory.GetFiles(pasta, "LOG_" + faixa + "_*.txt")) File.Delete(f);
    }

    private static bool Aceita(int porta)
    {
        try
        {
            // A successful connect means a listener is up; only a SocketException counts as
            // closed, and any other exception propagates.
            using (TcpClient c = new TcpClient()) c.Connect("127.0.0.1", porta);
            return true;
        }
        catch (SocketException) { return false; }
    }
}
