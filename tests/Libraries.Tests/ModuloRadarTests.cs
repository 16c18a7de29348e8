/*
 * Checks ModuloRadar's upload of a passage in two ways. The first is clsEnvioMw posting one
 * multipart request. The second is clsMultWay keeping a failed passage as a .flu file in OffLineMW
 * and resending it once the server answers 200. That second part runs in a child mono process
 * whose exe this class emits into a temp folder; the exe's Main only calls Filho. The test steers
 * the child through the server's status and its stdin, then reads its folders and LOGMW logs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using Xunit;

namespace Libraries.Tests
{
    public class ModuloRadarTests
    {
        /// <summary>
        /// 201 must count as success with an empty sLog, and 500 as failure with Codigo: 500 in
        /// sLog; both still send exactly one request.
        /// </summary>
        [Theory]
        [InlineData(201, true)]
        [InlineData(500, false)]
        public void EnviaImagens(int status, bool esperado)
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                srv.Status = status;
                string sLog = "";
                ModuloRadar.clsEnvioMw envio = new ModuloRadar.clsEnvioMw(srv.Url + "/passagem");
                bool ok = envio.enviaImagens("FAIXA01", "ABC1234", new DateTime(2024, 5, 6, 14, 5, 9, 120), Encoding.ASCII.GetBytes("JPEG-BYTES"), ref sLog);
                Assert.Equal(esperado, ok);
                Assert.True(ok ? sLog == "" : sLog.Contains("Codigo: 500"), sLog);
                ServidorTeste.Pedido p = Assert.Single(srv.Pedidos);
                // The lane id is appended to the URL as a path segment.
                Assert.Equal("/passagem/FAIXA01", p.Url);
                Assert.Matches("name=\"?passage\"?", p.Corpo);
                Assert.Matches("name=\"?images\\[0\\]\"?", p.Corpo);
                // captureTime keeps the DateTime's milliseconds: 120 ms gives .120 after the
                // seconds.
                Assert.Contains("\"captureTime\": \"2024-05-06T14:05:09.120", p.Corpo);
                Assert.Contains("\"plate\": \"ABC1234\"", p.Corpo);
                Assert.Contains("JPEG-BYTES", p.Corpo);
            }
        }

        // clsMultWay keeps OffLineMW and Log beside Application.ExecutablePath with "\" paths, so it
        // runs in a child mono process (MONO_IOMAP=all, as the program is run) whose exe is in a temp folder.
        [Fact]
        public void MultWay_FalhaGuardaFluEReenvia()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "MultWay_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            Process filho = null;
            try
            {
                using (ServidorTeste srv = new ServidorTeste())
                {
                    srv.Status = 500;
                    // The exe path is quoted so a folder with spaces stays one argument; the
                    // server URL becomes args[0] in Filho.
                    ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + CriaExecutavel(pasta) + "\" " + srv.Url + "/passagem");
                    psi.UseShellExecute = false;
                    psi.RedirectStandardInput = true;
                    psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                    // The emitted exe sits alone in the temp folder, so MONO_PATH points mono at
                    // this test assembly's folder to load it and the libraries it calls.
                    psi.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(new Uri(typeof(ModuloRadarTests).Assembly.CodeBase).LocalPath);
                    filho = Process.Start(psi);

                    string offLine = Path.Combine(pasta, "OffLineMW");
                    Assert.True(Espera(() => Directory.Exists(offLine) && Directory.GetFiles(offLine, "*.flu").Length == 1), "sem .flu");
                    // A short pause so the file just created is read after the child has finished
                    // writing it.
                    Thread.Sleep(200);
                    string[] linhas = File.ReadAllLines(Directory.GetFiles(offLine, "*.flu")[0]);
                    Assert.Equal("FAIXA01", linhas[0]);
                    Assert.Equal("ABC1234", linhas[3]);

                    // Once the server answers 200, the child's resend must remove the .flu and log
                    // Sucesso MWOff with the plate.
                    srv.Status = 200;
                    Assert.True(Espera(() => Directory.GetFiles(offLine, "*.flu").Length == 0), ".flu nao reenviado");
                    Assert.True(Espera(() => LeLog(pasta).Contains("#Sucesso MWOff: ABC1234")), LeLog(pasta));
                    // Earlier 500 attempts are recorded too, so the check takes the last request
                    // that got 200.
                    ServidorTeste.Pedido p = srv.Pedidos.Last(x => x.Status == 200);
                    Assert.Equal("/passagem/FAIXA01", p.Url);
                    Assert.Contains("image/jpeg", p.Corpo);

                    // This line ends the child's ReadLine; exit code 0 means the sending thread
                    // stopped within 5 s of bSair.
                    filho.StandardInput.WriteLine("sair");
                    Assert.True(filho.WaitForExit(10000));
                    Assert.Equal(0, filho.ExitCode);
                }
            }
            finally
            {
                if (filho != null && !filho.HasExited)
                    filho.Kill();
                Directory.Delete(pasta, true);
            }
        }

        /// <summary>Entry of the child process: one passage through clsMultWay, stop on a line from stdin.</summary>
        public static int Filho(string[] args)
        {
            ModuloRadar.clsMultWay mw = new ModuloRadar.clsMultWay(args[0]);
            // A blank 16x16 JPEG is enough, since the test checks only the lane, the plate and the
            // image/jpeg part.
            using (Bitmap bmp = new Bitmap(16, 16))
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                mw.enviaMw("FAIXA01", ms.ToArray(), "1", "ABC1234", DateTime.Now);
            }
            Console.In.ReadLine();
            mw.bSair = true;
            // Setting bSair asks thEnvioD to end; 1 is returned if it is still running after 5000
            // ms.
            return mw.thEnvioD.Join(5000) ? 0 : 1;
        }

        private static string CriaExecutavel(string pasta)
        {
            // Save access is needed for ab.Save. The exe is written to the given folder, so the
            // child's Application.ExecutablePath points into it.
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("MultWayFilho"), AssemblyBuilderAccess.Save, pasta);
            ModuleBuilder mb = ab.DefineDynamicModule("MultWayFilho", "MultWayFilho.exe");
            TypeBuilder tb = mb.DefineType("Programa", TypeAttributes.Public | TypeAttributes.Class);
            MethodBuilder main = tb.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(int), new[] { typeof(string[]) });
            ILGenerator il = main.GetILGenerator();
            // Main pushes its string[] argument, calls Filho with it and returns Filho's int as
            // the exit code.
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, typeof(ModuloRadarTests).GetMethod(nameof(Filho)));
            il.Emit(OpCodes.Ret);
            tb.CreateType();
            ab.SetEntryPoint(main, PEFileKinds.ConsoleApplication);
            ab.Save("MultWayFilho.exe");
            return Path.Combine(pasta, "MultWayFilho.exe");
        }

        private static string LeLog(string pasta)
        {
            try
            {
                // Any failure, such as Log not existing yet, gives an empty string, so Espera
                // keeps polling instead of throwing.
                return string.Concat(Directory.GetFiles(Path.Combine(pasta, "Log"), "LOGMW_*.txt").Select(File.ReadAllText));
            }
            catch
            {
                return "";
            }
        }

        private static bool Espera(Func<bool> condicao)
        {
            // 300 tries 100 ms apart, about 30 s before giving up.
            for (int i = 0; i < 300; i++)
            {
                if (condicao())
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }
    }
}
