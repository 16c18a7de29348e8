/*
 * Drives the real supervisor end to end. `Supervisor` points three appSettings at test values,
 * wipes the temp segment and heartbeat files and today's log, then opens `FrmCliente` from the
 * program's build folder. On dispose it closes the form, waits for or kills the lanes, restores
 * the settings and removes what the run created. `SupervisorTests` share one such instance across
 * J1–J4, while `SupervisorFechaTests` builds its own. Both belong to collection `portas` so they
 * never run at once on the same ports and temp files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using ClienteNMetrologico;
using Libraries.Tests;
using Torteto.MMS;
using Xunit;

/// <summary>
/// One supervisor run: FrmCliente in this process, started from the program's output folder, its
/// four lanes as child processes; multway on, the watchdog every second, uploads to a local listener.
/// </summary>
public class Supervisor : IDisposable
{
    public static readonly string Pasta = Path.GetDirectoryName(Application.ExecutablePath);
    /// <summary>
    /// Computed once at type load from the current date.
    /// </summary>
    public static readonly string ArquivoLog = Path.Combine(Pasta, "Log", "NMT_" + DateTime.Now.ToString("yyyyMMdd") + ".Log");
    public static readonly string OffLine = Path.Combine(Pasta, "OffLineMW");
    /// <summary>
    /// Segments opened once per name and kept for the process's lifetime. The size passed on the
    /// first open of a name is the one used afterwards.
    /// </summary>
    private static readonly Dictionary<string, SharedMemory> segmentos = new Dictionary<string, SharedMemory>();
    /// <summary>
    /// Eight names: `shareSema1`, `shareFx1` through `shareSema4`, `shareFx4`.
    /// </summary>
    public static readonly string[] Segmentos = Enumerable.Range(1, 4).SelectMany(n => new[] { "shareSema" + n, "shareFx" + n }).ToArray();
    public static readonly string[] Batidas = { "Watch1", "Watch2", "MonitorRadar" };
    private static readonly string[] chaves = { "multway", "TimeoutProcess", "Url" };
    /// <summary>
    /// Read before the constructor changes them, so `Dispose` can put back the values from
    /// App.config.
    /// </summary>
    private readonly string[] originais = chaves.Select(c => ConfigurationManager.AppSettings[c]).ToArray();
    /// <summary>
    /// Remembers whether the folder existed beforehand, so `Dispose` deletes it only when this run
    /// created it.
    /// </summary>
    private readonly bool bOffLine = Directory.Exists(OffLine);
    public readonly ServidorTeste Servidor = new ServidorTeste();
    public FrmCliente Form;

    public Supervisor()
    {
        Host.Config("multway", "true");
        Host.Config("TimeoutProcess", "1");
        Host.Config("Url", Servidor.Url + "/passagens");
        foreach (string s in Segmentos.Concat(Batidas))
            File.Delete(Path.Combine(Path.GetTempPath(), s));
        File.Delete(ArquivoLog);
        // Four levels up from the test output folder to the program's `bin/Debug`.
        string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../ClienteNMetrologico/bin/Debug"));
        try
        {
            // The directory is set inside the creator because `Host.Abrir` first resets it to the
            // test folder.
            Host.Abrir(() => { Environment.CurrentDirectory = bin; return Form = new FrmCliente(); });
        }
        catch
        {
            // A failed constructor leaves no object for xUnit to dispose, so settings and the
            // server are restored here before rethrowing.
            Dispose();
            throw;
        }
    }

    public Process[] Lanes
    {
        // Reads the form's private `pCam` array, takes at most the first four slots and skips
        // empty ones. Returns an empty array before the form exists.
        get { return Form == null ? new Process[0] : ((Process[])Host.Campo(Form, "pCam")).Take(4).Where(p => p != null).ToArray(); }
    }

    public string Tela()
    {
        return (string)Host.NaTela(Form, () => ((TextBox)Host.Campo(Form, "txtLog")).Text);
    }

    public void Fechar()
    {
        if (Form != null) Host.Fechar(Form);
    }

    public void Dispose()
    {
        Fechar();
        // Gives each lane 5 s to exit after the form closes, then kills it. Exceptions for
        // processes already gone or not accessible are ignored.
        foreach (Process p in Lanes)
            try { if (!p.WaitForExit(5000)) p.Kill(); } catch (Exception e) when (e is InvalidOperationException || e is Win32Exception) { }
        for (int i = 0; i < chaves.Length; i++) Host.Config(chaves[i], originais[i]);
        Servidor.Dispose();
        try { File.Delete(ArquivoLog); } catch (IOException) { }
        if (!bOffLine && Directory.Exists(OffLine)) Directory.Delete(OffLine, true);
    }

    /// <summary>Text of a shared segment, as the program's readers take it.</summary>
    public static string Ler(string nome, uint tamanho = 1024)
    {
        lock (segmentos)
        {
            if (!segmentos.ContainsKey(nome)) segmentos[nome] = new SharedMemory(nome, tamanho);
            string erro = null;
            // Decoded as ASCII, with NUL padding stripped and whitespace trimmed.
            return Encoding.ASCII.GetString(segmentos[nome].getMem(ref erro)).Replace("\0", "").Trim();
        }
    }

    public static bool Conecta(int porta)
    {
        try
        {
            // A completed connect means some process is listening on that port.
            using (var c = new TcpClient()) c.Connect("127.0.0.1", porta);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    public static string Arquivo(string caminho)
    {
        // Sharing read/write and delete lets the file be read while the program still holds it
        // open for logging.
        using (var r = new StreamReader(new FileStream(caminho, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            return r.ReadToEnd();
    }
}

[Collection("portas")]
public class SupervisorTests : IClassFixture<Supervisor>
{
    /// <summary>
    /// Lane ports in order, lane 1 first.
    /// </summary>
    private static readonly int[] portas = { 8010, 8020, 8030, 8040 };
    private readonly Supervisor s;

    public SupervisorTests(Supervisor s)
    {
        this.s = s;
    }

    [Fact]
    public void J1_StartLogsSegmentsLanesAndWatchdog()
    {
        string tela = s.Tela();
        Assert.All(new[] { "Iniciando Sistema...", "Server 1...", "Server 2...", "Server 3...", "Server 4..." }, l => Assert.Contains(l, tela));
        Assert.Equal(4, s.Lanes.Length);
        Assert.True(Host.Esperar(() => portas.All(Supervisor.Conecta)));
        Assert.All(Supervisor.Segmentos, n => Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), n)), n));
        Assert.All(Supervisor.Batidas, n =>
        {
            // `MonitorRadar` is first opened with 20 bytes. Later reads reuse that cached segment
            // even though they pass the default size.
            string batida = Supervisor.Ler(n, n == "MonitorRadar" ? 20u : 1024u);
            Assert.True(DateTime.TryParse(batida, out DateTime dt), n + ": " + batida);
            // Each heartbeat must change within 5 s, showing it is still being rewritten.
            Assert.True(Host.Esperar(() => Supervisor.Ler(n) != batida, 5000), n);
        });

        Process velho = s.Lanes[0];
        velho.Kill();
        // `Lanes` is re-read on every poll, so this passes only once a new live process fills slot
        // 0 and port 8010 accepts again.
        Assert.True(Host.Esperar(() => s.Lanes[0] != velho && !s.Lanes[0].HasExited && Supervisor.Conecta(8010), 20000));
    }

    [Fact]
    public void J2_TrafficLightDatagramReachesLaneSegments()
    {
        using (var u = new UdpClient())
        {
            // The same text is expected to appear in both lane-2 segments.
            byte[] b = Encoding.ASCII.GetBytes("x#S2#VD1#");
            u.Send(b, b.Length, "127.0.0.1", 1210);
        }
        Assert.True(Host.Esperar(() => Supervisor.Ler("shareSema2") == "x#S2#VD1#" && Supervisor.Ler("shareFx2") == "x#S2#VD1#", 5000));
    }

    [Fact]
    public void J3_OfflineFileIsResentThenDeleted()
    {
        string flu = Path.Combine(Supervisor.OffLine, "teste.flu");
        // A 500 reply makes the upload fail, so the offline file must stay and a failure line must
        // be logged.
        s.Servidor.Status = 500;
        try
        {
            File.WriteAllLines(flu + ".tmp", new[] { "faixa1", "2024-01-31 10:00:00", Convert.ToBase64String(Pista.Program.DesenhaPlaca("TST1234")) });
            // Writing to `.tmp` and then moving keeps the program from ever seeing a half-written
            // `.flu` file.
            File.Move(flu + ".tmp", flu);
            Assert.True(Host.Esperar(() => Supervisor.Arquivo(Supervisor.ArquivoLog).Contains("Falha    : TST1234"), 15000));
            Assert.True(File.Exists(flu));

            s.Servidor.Status = 200;
            Assert.True(Host.Esperar(() => !File.Exists(flu), 15000));
            ServidorTeste.Pedido ok = s.Servidor.Pedidos.Last();
            Assert.Equal(200, ok.Status);
            // The path is the configured `Url` followed by the file's first line.
            Assert.Equal("/passagens/faixa1", ok.Url);
            Assert.Contains("\"plate\": \"TST1234\"", ok.Corpo);
        }
        finally
        {
            // Runs even on failure, so the shared fixture leaves no stray file and a healthy
            // server for later tests.
            File.Delete(flu);
            s.Servidor.Status = 200;
        }
    }

    [Fact]
    public void J4_LogFileHoldsTheStart()
    {
        // Checks that the start lines also reach the log file on disk, not only the on-screen log.
        string log = Supervisor.Arquivo(Supervisor.ArquivoLog);
        Assert.All(new[] { "Iniciando Sistema...", "Server 1...", "Server 4..." }, l => Assert.Contains(l, log));
    }
}

[Collection("portas")]
public class SupervisorFechaTests
{
    [Fact]
    public void J5_CloseEndsTheLanes()
    {
        // Uses its own instance because closing the form would break the shared fixture. `Dispose`
        // later calls `Fechar` again, which skips an already disposed form.
        using (var s = new Supervisor())
        {
            Process[] lanes = s.Lanes;
            Assert.Equal(4, lanes.Length);
            s.Fechar();
            Assert.All(lanes, p => Assert.True(p.WaitForExit(5000)));
            // None of the four ports may accept connections once the lanes are gone.
            Assert.True(Host.Esperar(() => !new[] { 8010, 8020, 8030, 8040 }.Any(Supervisor.Conecta), 5000));
        }
    }
}
