/*
 * Hosts four copies of ClienteNMetrologicoC.exe, started with the arguments "1" to "4", and embeds
 * each one's main window into one of four panels with SetParent. A timer restarts any copy that
 * has exited. Packets from the traffic-signal link, arriving over UDP or through the TCP
 * ServerSocket handler, are routed by their second '#'-separated field into per-lane named shared
 * memory segments. When multway or ApiEsp mode is configured, a background thread drains .flu
 * files from the OffLineMW folder: it decodes each image, runs OCR, recompresses it and sends it
 * through clsEnvioMw, deleting the file on success. Load must run before Shown, since Load creates
 * the shared memory and child processes and Shown starts OCR and the sender. Every log line goes
 * through atualizaLog, which marshals to the UI thread and also writes a daily file.
 */
namespace ClienteNMetrologico
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.IO.Compression;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Torteto.MMS;
    using ClientAPI32ocr;
    using TServerSocket;
    using ServerSockets.Synchronous.UsingByteArray;


    public partial class FrmCliente : Form
    {
        /// <summary>
        /// UDP socket bound by Server and read by Receive; its callbacks run off the UI thread.
        /// </summary>
        private Socket _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        /// <summary>
        /// One receive buffer reused by every BeginReceiveFrom call.
        /// </summary>
        private State state = new State();
        /// <summary>
        /// Overwritten by each completed receive with the sender's address; starts as Any:0 only
        /// because a value is required.
        /// </summary>
        private EndPoint epFrom = new IPEndPoint(IPAddress.Any, 0);
        /// <summary>
        /// Holds the receive callback so the lambda can pass itself back to BeginReceiveFrom when
        /// it re-arms.
        /// </summary>
        private AsyncCallback recv = null;
        public clsOcrLPR3 _OCR = null;
        /// <summary>
        /// Stop flag for the enviaMw loop; set by FormClosing.
        /// </summary>
        private bool bSair = false;

        private DateTime dwdtOnOff;

        /// <summary>
        /// Defaults to true, so if the "Radar" setting is missing (the read throws before
        /// assignment) radar mode stays on.
        /// </summary>
        private bool bModoRadar = true;
        private bool bmultway = false;

        private bool bApiEsp = false;
        private string sLatLong = "";

        /// <summary>
        /// Created only in Shown, and only when multway or ApiEsp is enabled; enviaMw depends on
        /// it.
        /// </summary>
        private clsEnvioMw cmdw;
        private Thread thEnvioD;
        private string url = "";

        /// <summary>
        /// Daily log writer, swapped by checaLog whenever the date-based file name in sLogOld
        /// changes.
        /// </summary>
        private StreamWriter swLog;
        private string sLogOld = "";

        private DateTime dFaixa1;
        private DateTime dFaixa2;
        private DateTime dFaixa3;
        private DateTime dFaixa4;

        /// <summary>
        /// Chosen in Shown from the "Compress" setting and passed to enviaMw to pick the
        /// 800-pixel-wide resize path.
        /// </summary>
        private bool _Reduz = false;
        private int iMax = 10;


        #region SharedMemoryOcrLPR

        /// <summary>
        /// Lane segments, 1024 bytes each, cleared at Load and later overwritten with raw signal
        /// packets for lanes S1..S4.
        /// </summary>
        private SharedMemory shareFx1;

        private SharedMemory shareFx2;

        private SharedMemory shareFx3;

        private SharedMemory shareFx4;

        /// <summary>
        /// Per-lane signal segments; each one receives the same bytes as the matching shareFx
        /// segment.
        /// </summary>
        private SharedMemory shareSema1;

        private SharedMemory shareSema2;

        private SharedMemory shareSema3;

        private SharedMemory shareSema4;

        /// <summary>
        /// Heartbeat segments holding a date-time string; created at Load and refreshed on every
        /// timer tick, but only in multway or ApiEsp mode.
        /// </summary>
        private SharedMemory shareDados1;

        private SharedMemory shareDados2;

        private SharedMemory shareMonitorRadar;

        #endregion

        private ServerSocket serverSk;
        /// <summary>
        /// The lane-1 server objects below are declared without an instance and stay null here;
        /// lanes 2 to 4 are constructed at field initialisation.
        /// </summary>
        private SyncSocketServerMulClient servObjDados1A;
        private SyncSocketServerMulClient servObjDados1B;
        private SyncSocketServerMulClient servObjDados1C;
        private SyncSocketServerMulClient servObj1A;
        public static int receivePort1A = 0;
        public static int sendPort1A = 0;
        private SyncSocketServerMulClient servObj1B;
        public static int receivePort1B = 0;
        public static int sendPort1B = 0;
        private SyncSocketServerMulClient servObj1C;
        public static int receivePort1C = 0;
        public static int sendPort1C = 0;


        private SyncSocketServerMulClient servObjDados2A = new SyncSocketServerMulClient();
        private SyncSocketServerMulClient servObjDados2B = new SyncSocketServerMulClient();
        private SyncSocketServerMulClient servObjDados2C = new SyncSocketServerMulClient();
        private SyncSocketServerMulClient servObj2A = new SyncSocketServerMulClient();
        public static int receivePort2A = 0;
        public static int sendPort2A = 0;
        private SyncSocketServerMulClient servObj2B = new SyncSocketServerMulClient();
        public static int receivePort2B = 0;
        public static int sendPort2B = 0;
        private SyncSocketServerMulClient servObj2C = new SyncSocketServerMulClient();
        public static int receivePort2C = 0;
        public static int sendPort2C = 0;



        private SyncSocketServerMulClient servObjDados3A = new SyncSocketServerMulClient();
        private SyncSocketServerMulClient servObjDados3B = new SyncSocketServerMulClient();
        private SyncSocketServerMulClient servObjDados3C = new SyncSocketServerMulClient();
        private SyncSocketServerMulClient servObj3A = new SyncSocketServerMulClient();
        public static int receivePort3A = 0;
        public static int sendPort3A = 0;
        private SyncSocketServerMulClient servObj3B = new SyncSocketServerMulClient();
        public static int receivePort3B = 0;
        public static int sendPort3B = 0;
        private SyncSocketServerMulClient servObj3C = new SyncSocketServerMulClient();
        public static int receivePort3C = 0;
        public static int sendPort3C = 0;


        private SyncSocketServerMulClient servObjDados4A = new SyncSocketServerMulClient();
        private SyncSocketServerMulClient servObjDados4B = new SyncSocketServerMulClient();
        private SyncSocketServerMulClient servObjDados4C = new SyncSocketServerMulClient();
        private SyncSocketServerMulClient servObj4A = new SyncSocketServerMulClient();
        public static int receivePort4A = 0;
        public static int sendPort4A = 0;
        private SyncSocketServerMulClient servObj4B = new SyncSocketServerMulClient();
        public static int receivePort4B = 0;
        public static int sendPort4B = 0;
        private SyncSocketServerMulClient servObj4C = new SyncSocketServerMulClient();
        public static int receivePort4C = 0;
        public static int sendPort4C = 0;





        private FormServer frmServerFx1;
        private FormServer frmServerFx2;
        private FormServer frmServerFx3;
        private FormServer frmServerFx4;

        /// <summary>
        /// Set true when a lane's child process is started and cleared by its Exited handler; the
        /// timer restarts the lane when it is false.
        /// </summary>
        private bool bProcessFx1 = false;
        private bool bProcessFx2 = false;
        private bool bProcessFx3 = false;
        private bool bProcessFx4 = false;

        /// <summary>
        /// Set by the first TCP client connection; FormClosing calls Deactive on serverSk only when
        /// this is true.
        /// </summary>
        private bool bSoConectado = false;

        private int maxClientReceived = 10000;

        /// <summary>
        /// Eight slots, but the code here uses only indices 0 to 3, one per lane and panel.
        /// </summary>
        private System.Diagnostics.Process[] pCam = new System.Diagnostics.Process[8];

        public FrmCliente()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Signature used with BeginInvoke so AddLog can be called on the UI thread.
        /// </summary>
        private delegate void SetSkDeleg(string sDisplay);

        /// <summary>
        /// Receive state passed as AsyncState; its buffer is bufSize (4096) bytes, the most a
        /// single datagram read can return.
        /// </summary>
        public class State
        {
            public byte[] buffer = new byte[bufSize];
        }
        const int bufSize = 4096;

        ////**********************COMPRESSÃO BEGIN******************
        public static byte[] Decompress(byte[] data)
        {
            try
            {
                MemoryStream input = new MemoryStream(data);
                MemoryStream output = new MemoryStream();
                using (DeflateStream dstream = new DeflateStream(input, CompressionMode.Decompress))
                {
                    dstream.CopyTo(output);
                }
                return output.ToArray();
            }
            catch
            {
                return data;
            }
        }
        ////**********************COMPRESSÃO END******************

        private void iniOCR()
        {
            _OCR = new clsOcrLPR3();

            _OCR.bMelhorPlaca = true;

            // IntPtr.Size times 8 reports 32 or 64 for the running process's bitness.
            atualizaLog("LAP/OCR Ativo " + (IntPtr.Size * 8).ToString() + "bits");
            try
            {
                atualizaLog("------------------------------------");
                atualizaLog("Teste LAP/OCR TORVOTIA");

                String[] sRetorno = _OCR.lerOcr(".\\native\\x86\\Placa06.jpg");
                sRetorno = _OCR.lerOcr(".\\native\\x86\\Placa09.jpg");

                // lerOcr returns an array whose first element is the plate; an empty string means
                // nothing was read.
                if (sRetorno[0] != "")
                {
                    atualizaLog("LAP/OCR TORVOTIA Ok");
                    atualizaLog("Placa: " + sRetorno[0]);
                }
                else
                    atualizaLog("LAP/OCR TORVOTIA Off");




                atualizaLog("------------------------------------");
            }
            catch (Exception e)
            {
                atualizaLog("Erro (LAP): " + e.Message);
            }

            try
            {
                atualizaLog("Teste OCR Jidosha");

                String sRetorno = _OCR.lerOcrJ(".\\native\\x86\\Placa06.jpg");
                sRetorno = _OCR.lerOcrJ(".\\native\\x86\\Placa09.jpg");

                if (sRetorno != "")
                {
                    atualizaLog("LAP/OCR Jidosha Ok");
                    atualizaLog("Placa: " + sRetorno);
                }
                else
                {
                    atualizaLog("LAP/OCR Jidosha Off");
                }
                atualizaLog("------------------------------------");
            }
            catch (Exception e)
            {
                atualizaLog("Erro (JDS): " + e.Message);
                atualizaLog("------------------------------------");
            }



        }


        /// <summary>
        /// Prepares shared state before the servers start. It writes Cam.png into the "ImagemA5"
        /// segment and reads it back, loads mode flags from app settings, clears the lane and
        /// signal segments, creates heartbeat segments when needed, docks the window and makes sure
        /// OffLineMW exists. Only then does it call iniServidores, so arriving packets find the
        /// segments already allocated.
        /// </summary>
        private void FrmCliente_Load(object sender, EventArgs e)
        {

            SharedMemory smcheck = new SharedMemory("ImagemA5", 6231040);

            smcheck.Write(File.ReadAllBytes(".\\Cam.png"));
            string sErro = null;
            byte[] bImgControleD = smcheck.getMem(ref sErro);

            atualizaLog("Iniciando Sistema...");
            try
            {
                // A missing key makes ToString throw; the outer catch logs it and the remaining
                // settings in this block are skipped, leaving their defaults.
                bModoRadar = ConfigurationManager.AppSettings["Radar"].ToString().ToLower() == "true";
                if (bModoRadar)
                {
                    atualizaLog("Modo Radar Ativo...");
                }



                bmultway = ConfigurationManager.AppSettings["multway"].ToString().ToLower() == "true";
                if (bmultway)
                {
                    atualizaLog("Modo Multway Ativo...");
                }
                // ApiEsp and LatLong are optional; if either is missing, the error is ignored and
                // bApiEsp stays false.
                try
                {
                    bApiEsp = ConfigurationManager.AppSettings["ApiEsp"].ToString().ToLower() == "true";
                    sLatLong = ConfigurationManager.AppSettings["LatLong"].ToString();
                    if (bApiEsp)
                        atualizaLog("Modo Api-Esp Ativo...");
                }
                catch
                {

                }


            }
            catch (Exception ex)
            {
                atualizaLog("Erro (iniOCR): " + ex.Message);
            }

            // Each signal segment is 1024 bytes and is cleared with spaces so readers see no
            // leftover packet from an earlier run.
            shareSema1 = new SharedMemory("shareSema1", 1024);
            shareSema1.Write(Encoding.ASCII.GetBytes("                                           "));
            shareSema2 = new SharedMemory("shareSema2", 1024);
            shareSema2.Write(Encoding.ASCII.GetBytes("                                           "));
            shareSema3 = new SharedMemory("shareSema3", 1024);
            shareSema3.Write(Encoding.ASCII.GetBytes("                                           "));
            shareSema4 = new SharedMemory("shareSema4", 1024);
            shareSema4.Write(Encoding.ASCII.GetBytes("                                           "));

            // The heartbeat segments exist only in these modes; tmrChecaProcess_Tick writes to
            // them under the same multway/ApiEsp condition.
            if ((bmultway) || (bApiEsp) || (bApiEsp))
            {
                shareDados1 = new SharedMemory("Watch1", 1024);
                shareDados1.Write(Encoding.ASCII.GetBytes(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()));

                shareDados2 = new SharedMemory("Watch2", 1024);
                shareDados2.Write(Encoding.ASCII.GetBytes(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()));

                shareMonitorRadar = new SharedMemory("MonitorRadar", 20);
                shareMonitorRadar.Write(Encoding.ASCII.GetBytes(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()));
            }

            shareFx1 = new SharedMemory("shareFx1", 1024);
            shareFx1.Write(Encoding.ASCII.GetBytes("                                           "));


            shareFx2 = new SharedMemory("shareFx2", 1024);
            shareFx2.Write(Encoding.ASCII.GetBytes("                                           "));


            shareFx3 = new SharedMemory("shareFx3", 1024);
            shareFx3.Write(Encoding.ASCII.GetBytes("                                           "));


            shareFx4 = new SharedMemory("shareFx4", 1024);
            shareFx4.Write(Encoding.ASCII.GetBytes("                                           "));


            // Puts the window at the bottom-right of the primary working area, 20 pixels above the
            // bottom edge.
            this.Left = Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            this.Top = Screen.PrimaryScreen.WorkingArea.Height - this.Height - 20;


            // enviaMw only scans this folder if it exists, so it is created up front.
            string sDir = Path.GetDirectoryName(Application.ExecutablePath) + "\\OffLineMW";
            if (!Directory.Exists(sDir))
                Directory.CreateDirectory(sDir);


            iniServidores();
        }
        /// <summary>
        /// Starts the UDP signal listener when configured, kills leftover child processes, then
        /// starts the four lane children in order and arms the watchdog timer. Each start blocks
        /// the UI thread for about a second or more because of WaitForInputIdle and Sleep.
        /// </summary>
        private void iniServidores()
        {
            Boolean FocoETH = true;

            try
            {
                // The match uses Contains, so any value that includes "true" in any case enables
                // it; a missing key falls back to true.
                FocoETH = ConfigurationManager.AppSettings["FocoETH"].ToString().ToLower().Contains("true");
            }
            catch
            {
                FocoETH = true;
            }




            // The UDP listener on HostCentral port 1210 starts only when radar mode and FocoETH
            // are both on; otherwise only the log line changes.
            if (bModoRadar)
            {
                if (FocoETH)
                {
                    atualizaLog("Servidor UDP SEMAFORO...");
                    Server(ConfigurationManager.AppSettings["HostCentral"], 1210);
                }
            }
            else
                atualizaLog("Servidor MultWay...");

            // Kills every process whose name contains "ClienteNMetrologicoC", so children left
            // over from an earlier run do not stay alongside the new ones.
            string sProc = "ClienteNMetrologicoC";
            var AllProcesses = System.Diagnostics.Process.GetProcesses();
            for (int a = 0; a < AllProcesses.Length; a++)
            {

                if (AllProcesses[a].ProcessName.Contains(sProc))
                    AllProcesses[a].Kill();
            }

            //**** Processo 1 ******
            String sParam = "1";
            // On the first call the slot is null, so nothing is killed; later calls replace the
            // previous child.
            if (pCam[0] != null)
                pCam[0].Kill();
            pCam[0] = System.Diagnostics.Process.Start(".\\ClienteNMetrologicoC.exe", sParam);
            bProcessFx1 = true;
            // EnableRaisingEvents must be set for Exited to fire, and that event is what clears
            // bProcessFx1.
            pCam[0].EnableRaisingEvents = true;
            pCam[0].Exited += new EventHandler(FrmCliente_Exited1);
            // Waiting for input idle plus one second gives the child time to create its main
            // window, so MainWindowHandle is valid for SetParent.
            pCam[0].WaitForInputIdle();
            Thread.Sleep(1000);
            // Re-parents the child's top-level window into pCam1 so it is drawn inside this form.
            SetParent(pCam[0].MainWindowHandle, this.pCam1.Handle);
            atualizaLog("Server 1...");

            //**** Processo 2 ******


            sParam = "2";
            if (pCam[1] != null)
                pCam[1].Kill();
            pCam[1] = System.Diagnostics.Process.Start(".\\ClienteNMetrologicoC.exe", sParam);
            bProcessFx2 = true;
            pCam[1].EnableRaisingEvents = true;
            pCam[1].Exited += new EventHandler(FrmCliente_Exited2);
            pCam[1].WaitForInputIdle();
            Thread.Sleep(1000);
            SetParent(pCam[1].MainWindowHandle, this.pCam2.Handle);

            atualizaLog("Server 2...");


            //Fx3
            sParam = "3";
            if (pCam[2] != null)
                pCam[2].Kill();
            pCam[2] = System.Diagnostics.Process.Start(".\\ClienteNMetrologicoC.exe", sParam);
            bProcessFx3 = true;
            pCam[2].EnableRaisingEvents = true;
            pCam[2].Exited += new EventHandler(FrmCliente_Exited3);
            pCam[2].WaitForInputIdle();
            Thread.Sleep(1000);
            SetParent(pCam[2].MainWindowHandle, this.pCam3.Handle);

            atualizaLog("Server 3...");




            //Fx4
            sParam = "4";
            if (pCam[3] != null)
                pCam[3].Kill();
            pCam[3] = System.Diagnostics.Process.Start(".\\ClienteNMetrologicoC.exe", sParam);

            bProcessFx4 = true;
            pCam[3].EnableRaisingEvents = true;
            pCam[3].Exited += new EventHandler(FrmCliente_Exited4);
            pCam[3].WaitForInputIdle();
            Thread.Sleep(1000);
            SetParent(pCam[3].MainWindowHandle, this.pCam4.Handle);

            atualizaLog("Server 4...");

            // TimeoutProcess is read as whole seconds with a 10-second default. For example "5"
            // gives 5000 ms, while a missing or non-numeric value, or one above 32767 (Int16
            // overflow), throws and keeps 10000 ms.
            int iTime = 10 * 1000;
            try
            {
                iTime = Convert.ToInt16(ConfigurationManager.AppSettings["TimeoutProcess"].ToString());
                iTime = iTime * 1000;
            }
            catch
            {

            }
            // This interval replaces the designer's 1000 ms, and enabling the timer here starts
            // the watchdog only after all four children exist.
            tmrChecaProcess.Interval = iTime;
            tmrChecaProcess.Enabled = true;



        }


        /// <summary>
        /// Process.Exited runs on a thread-pool thread; it only clears the flag, and the timer acts
        /// on it later.
        /// </summary>
        private void FrmCliente_Exited4(object sender, EventArgs e)
        {
            bProcessFx4 = false;
        }

        private void FrmCliente_Exited3(object sender, EventArgs e)
        {
            bProcessFx3 = false;
        }

        private void FrmCliente_Exited2(object sender, EventArgs e)
        {
            bProcessFx2 = false;
        }

        private void FrmCliente_Exited1(object sender, EventArgs e)
        {
            bProcessFx1 = false;
        }


        /// <summary>
        /// Restarts one lane. It kills the old process if it is still running (errors such as an
        /// already-disposed object are ignored), starts a new child with the same argument and
        /// re-hooks the matching Exited handler. It then waits a second, embeds the new window in
        /// the given panel and sets the caller's flag through the ref parameter. The ref process
        /// parameter writes the new Process back into the pCam slot.
        /// </summary>
        private void RefreshProcess(ref System.Diagnostics.Process process, string sParam, Panel panel, ref bool bProcess)
        {
            try
            {
                if (process.HasExited == false)
                    process.Kill();

            }
            catch
            {

            }


            process = System.Diagnostics.Process.Start(".\\ClienteNMetrologicoC.exe", sParam);

            process.WaitForInputIdle();

            // Removing the handler before adding it guarantees the handler is attached only once,
            // even if the same object were passed again.
            if (sParam == "1")
            {
                process.Exited -= new EventHandler(FrmCliente_Exited1);
                process.Exited += new EventHandler(FrmCliente_Exited1);
            }
            if (sParam == "2")
            {
                process.Exited -= new EventHandler(FrmCliente_Exited2);
                process.Exited += new EventHandler(FrmCliente_Exited2);
            }
            if (sParam == "3")
            {
                process.Exited -= new EventHandler(FrmCliente_Exited3);
                process.Exited += new EventHandler(FrmCliente_Exited3);
            }
            if (sParam == "4")
            {
                process.Exited -= new EventHandler(FrmCliente_Exited4);
                process.Exited += new EventHandler(FrmCliente_Exited4);
            }


            Thread.Sleep(1000);
            SetParent(process.MainWindowHandle, panel.Handle);


            bProcess = true;

        }


        /// <summary>
        /// Starts an asynchronous UDP receive whose callback completes the read, immediately queues
        /// the next receive with the same state and callback, then decodes the bytes as ASCII and
        /// routes them. The chain therefore keeps listening until the socket fails or closes.
        /// </summary>
        public void Receive()
        {
            _socket.BeginReceiveFrom(state.buffer, 0, bufSize, SocketFlags.None, ref epFrom, recv = (ar) =>
            {
                State so = (State)ar.AsyncState;
                int bytes = _socket.EndReceiveFrom(ar, ref epFrom);
                _socket.BeginReceiveFrom(so.buffer, 0, bufSize, SocketFlags.None, ref epFrom, recv, so);

                // Only the first bytes returned by EndReceiveFrom are decoded, so stale data
                // beyond the datagram length is not included.
                string sPacket = Encoding.ASCII.GetString(so.buffer, 0, bytes);
                trataDadosSemaforo(sPacket);


            }, state);
        }

        /// <summary>
        /// ReuseAddress is set before Bind so the port can be bound even if another socket already
        /// uses it. The receive buffer is capped at bufSize, then the receive loop starts. Errors
        /// such as an unparsable address or a port in use are shown in a message box rather than
        /// thrown.
        /// </summary>
        public void Server(string address, int port)
        {
            try
            {

                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                _socket.Bind(new IPEndPoint(IPAddress.Parse(address), port));
                _socket.ReceiveBufferSize = bufSize;

                Receive();
            }
            catch (Exception ex)
            {
                MessageBox.Show("FocoUDP Erro: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates a TCP ServerSocket on port 5000 and hooks its connect, read and listen events
        /// before activating it; failures are shown in a message box.
        /// </summary>
        private void initServerSemaforo()
        {
            try
            {
                serverSk = new ServerSocket(5000);
                serverSk.OnConnect += new ServerSocket.ConnectionDelegate(serverSk_OnConnect);
                serverSk.OnRead += new ServerSocket.ConnectionDelegate(serverSk_OnRead);
                serverSk.OnListen += new ServerSocket.ListenDelegate(serverSk_OnListen);
                serverSk.Active();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro (initServerSemaforo) : " + ex.Message, ":(", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Sets the parent of the window referenced within a specified process when embedding a application into another application.
        /// </summary>
        /// <param name="hWndChild">The handle of the window that gets the new parent.</param>
        /// <param name="hWndNewParent">The handle of the window that becomes the parent.</param>
        /// <returns>The handle of the previous parent window.</returns>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Watchdog: restarts each lane whose flag is false or whose process reports HasExited.
        /// Both checks are needed, since the flag can be cleared by the Exited event while
        /// HasExited covers an exit the event missed. In multway or ApiEsp mode it also rewrites
        /// the heartbeat segments with the current time.
        /// </summary>
        private void tmrChecaProcess_Tick(object sender, EventArgs e)
        {
            if ((!bProcessFx1) || (pCam[0].HasExited))
            {
                RefreshProcess(ref pCam[0], "1", pCam1, ref bProcessFx1);


            }

            if ((!bProcessFx2) || (pCam[1].HasExited))
            {
                RefreshProcess(ref pCam[1], "2", pCam2, ref bProcessFx2);
            }

            if ((!bProcessFx3) || (pCam[2].HasExited))
            {
                RefreshProcess(ref pCam[2], "3", pCam3, ref bProcessFx3);

            }

            if ((!bProcessFx4) || (pCam[3].HasExited))
            {
                RefreshProcess(ref pCam[3], "4", pCam4, ref bProcessFx4);
            }

            if (bmultway || bApiEsp)
            {
                shareDados1.Write(Encoding.ASCII.GetBytes(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()));

                shareDados2.Write(Encoding.ASCII.GetBytes(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()));


                shareMonitorRadar.Write(Encoding.ASCII.GetBytes(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()));
            }





        }

        /// <summary>
        /// Re-reads the mode flags, since Load may have stopped partway, and reads the required Url
        /// setting. In multway or ApiEsp mode it creates the sender, tests OCR and starts the
        /// offline sender thread. A missing Url throws before any of that, so nothing is started
        /// and only the error is logged.
        /// </summary>
        private void FrmCliente_Shown(object sender, EventArgs e)
        {
            try
            {
                bModoRadar = ConfigurationManager.AppSettings["Radar"].ToString().ToLower() == "true";
                bmultway = ConfigurationManager.AppSettings["multway"].ToString().ToLower() == "true";
                try
                {
                    bApiEsp = ConfigurationManager.AppSettings["ApiEsp"].ToString().ToLower() == "true";
                    sLatLong = ConfigurationManager.AppSettings["LatLong"].ToString();
                }
                catch
                {

                }
                url = ConfigurationManager.AppSettings["Url"].ToString().ToLower();


                if ((bmultway) || (bApiEsp))
                {


                    cmdw = new clsEnvioMw(url);
                    // bPostSELVAFEN on the sender follows the ApiEsp flag.
                    cmdw.bPostSELVAFEN = bApiEsp;

                    iniOCR();

                    try
                    {
                        _Reduz = ConfigurationManager.AppSettings["Compress"].ToString().ToLower() == "true";
                    }
                    catch
                    {

                    }

                    atualizaLog("Url: " + url);
                    // Background thread, so it does not keep the process alive when the form
                    // closes; _Reduz is captured at this point.
                    thEnvioD = new Thread(() => enviaMw(_Reduz));
                    thEnvioD.Priority = ThreadPriority.Normal;
                    thEnvioD.IsBackground = true;
                    thEnvioD.Start();
                }
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (iniOCR): " + ex.Message);
            }


        }

        #region RESIZE

        /// <summary>
        /// Resize the image to the dimensions you set
        /// </summary>
        /// <param name="image"></param>
        /// <param name="width">The width of the resized image</param>
        /// <param name="height">The height of the resized image</param>
        /// <returns>returns the resized image</returns>
        public System.Drawing.Bitmap ResizeImage(ref System.Drawing.Image image, int width, int height)
        {
            try
            {
                var destImage = new System.Drawing.Bitmap(width, height, PixelFormat.Format24bppRgb);
                using (var graphics = System.Drawing.Graphics.FromImage(destImage))
                {
                    graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;

                    graphics.DrawImage(image, 0, 0, destImage.Width, destImage.Height);
                }

                return destImage;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Scales through the Bitmap constructor, which stretches to exactly the given size without
        /// keeping the aspect ratio.
        /// </summary>
        public static Image resizeImage(Image imgToResize, Size size)
        {
            return new Bitmap(imgToResize, size);
        }
        #endregion

        #region IMAGE COMPRESS

        /// <summary>
        /// Matches codecs by FormatID against the format's Guid and returns null if none matches.
        /// The list searched is the decoder list; the result is used as the encoder by the
        /// CompressImage overloads.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                    return codec;
            }
            return null;
        }

        /// <summary>
        /// Método para comprimir a imagem
        /// </summary>
        /// <param name="inputPath">Caminho da imagem original</param>
        /// <param name="outputPath">Caminho onde a imagem comprimida será salva</param>
        /// <param name="quality">Qualidade (0-100), onde 100 é a melhor qualidade</param>
        private static void CompressImage(string inputPath, string outputPath, long quality = 80)
        {
            // Abre a imagem original
            using (Image originalImage = Image.FromFile(inputPath))
            {
                // Obtém o encoder JPEG
                ImageCodecInfo jpegEncoder = GetEncoder(ImageFormat.Jpeg);
                // Throws if no JPEG codec is found, so the caller sees the failure instead of
                // getting an unsaved file.
                if (jpegEncoder == null)
                    throw new Exception("Codec JPEG não encontrado!");

                // Configura os parâmetros de qualidade
                EncoderParameters encoderParameters = new EncoderParameters(1);
                encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

                // Salva a imagem comprimida
                originalImage.Save(outputPath, jpegEncoder, encoderParameters);
            }
        }

        /// <summary>
        /// Método para comprimir a imagem
        /// </summary>
        /// <param name="inputBytes">Bytes da imagem original</param>
        /// <param name="quality">Qualidade (0-100), onde 100 é a melhor qualidade</param>
        /// <returns>Bytes da imagem comprimida, ou os originais em caso de erro</returns>
        private byte[] CompressImage(byte[] inputBytes, long quality = 75)
        {
            try
            {
                // Abre a imagem original
                using (Image originalImage = new Bitmap(new MemoryStream(inputBytes)))
                {
                    // Obtém o encoder JPEG
                    ImageCodecInfo jpegEncoder = GetEncoder(ImageFormat.Jpeg);
                    if (jpegEncoder == null)
                        throw new Exception("Codec JPEG não encontrado!");

                    // Configura os parâmetros de qualidade
                    EncoderParameters encoderParameters = new EncoderParameters(1);
                    encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

                    // Salva a imagem comprimida
                    using (var output = new MemoryStream())
                    {
                        originalImage.Save(output, jpegEncoder, encoderParameters);
                        return output.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (CompressImage): " + ex.Message);
            }
            return inputBytes;



        }
        #endregion

        private void enviaMw(bool _Reduz = false)
        {
            string sDir = Path.GetDirectoryName(Application.ExecutablePath) + "\\OffLineMW";
            string sPlacaRef = "";
            atualizaLog("Monitor Offlione");
            try
            {
                while (!bSair)
                {
                    if (Directory.Exists(sDir))
                    {
                        string[] files = Directory.GetFiles(sDir, "*.flu");
                        if ((files != null) && (files.Length != 0))
                        {
                            Array.Sort(files);
                            for (int i = 0; i < files.Length; i++)
                            {
                                // Index files.Length - (i + 1) walks the sorted array backwards,
                                // so the name that sorts last is sent first.
                                string sFile = files[files.Length - (i + 1)];
                                try
                                {
                                    if (File.Exists(sFile))
                                    {
                                        string[] sParams = File.ReadAllLines(sFile);
                                        string sCam = sParams[0];
                                        // Convert.ToDateTime parses with the current culture, so
                                        // the timestamp text must match the machine's date format.
                                        DateTime dt = Convert.ToDateTime(sParams[1]);

                                        byte[] bImg = Convert.FromBase64String(sParams[2]);
                                        // Decompress returns the bytes unchanged when they are not
                                        // deflate data, so both compressed and plain images are
                                        // accepted.
                                        bImg = Decompress(bImg);

                                        using (var thumbStream = new MemoryStream())
                                        {

                                            try
                                            {
                                                String[] sPlacaAux = new String[1];
                                                // processaLista fills sPlacaAux[0] with the
                                                // recognised plate for this image.
                                                _OCR.processaLista(bImg, ref sPlacaAux, false);

                                                Double imgSizeOriginal = bImg.Length;
                                                Double imgSizeNew = 0;

                                                using Image imgOriginal = new Bitmap(new MemoryStream(bImg));

                                                var imageWidth = imgOriginal.Width;
                                                var imageHeight = imgOriginal.Height;
                                                // Without reduction the thumbnail keeps the original
                                                // size and is only re-encoded as JPEG into
                                                // thumbStream.
                                                if (!_Reduz)
                                                {
                                                    using (Image thumb = imgOriginal.GetThumbnailImage(imageWidth, imageHeight, null, new System.IntPtr())) thumb.Save(thumbStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                                    bImg = CompressImage(thumbStream.ToArray(), 80);

                                                    bImg = thumbStream.ToArray();
                                                }
                                                else
                                                {


                                                    // Reduction fixes the width at 800 and keeps the
                                                    // aspect ratio: for example 1920x1080 becomes 800 by
                                                    // (800/1920)*1080 = 450.
                                                    imageWidth = 800;
                                                    imageHeight = (int)(((double)imageWidth / imgOriginal.Width) * imageHeight);

                                                    using (Image thumb = imgOriginal.GetThumbnailImage(imageWidth, imageHeight, null, new System.IntPtr())) thumb.Save(thumbStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                                    bImg = CompressImage(thumbStream.ToArray(), 75);



                                                }


                                                String sImageBase64 = "";
                                                String[] sLatLongP = new String[3];
                                                if (sParams.Length > 3)
                                                {
                                                    sLatLongP[0] = sParams[3];
                                                    sLatLongP[1] = sParams[4];
                                                    sLatLongP[2] = sParams[5];
                                                }

                                                imgSizeNew = bImg.Length;
                                                // imgSizeOriginal is reused to hold the new size as
                                                // a percentage of the original: for example 200000
                                                // bytes reduced to 50000 gives 25, shown in the
                                                // success log.
                                                imgSizeOriginal = ((imgSizeNew / imgSizeOriginal) * 100);

                                                atualizaLog("#Enviando: " + sPlacaAux[0]);

                                                // enviaImagens returns true on success and fills
                                                // sImageBase64 with text that is logged on failure.
                                                if (cmdw.enviaImagens(sCam, sPlacaAux[0], dt, bImg, ref sImageBase64, bApiEsp, sLatLongP, sLatLong))
                                                {
                                                    try
                                                    {
                                                        File.Delete(sFile);
                                                    }
                                                    catch
                                                    {

                                                    }
                                                    // An empty plate is shown as XXX9999 in the log
                                                    // only, after the send.
                                                    if (sPlacaAux[0] == "")
                                                        sPlacaAux[0] = "XXX9999";
                                                    atualizaLog("#Sucesso : " + sPlacaAux[0] + "/" + Math.Round(imgSizeOriginal, 2).ToString());

                                                    // Clearing the reference lets the next failure be
                                                    // logged in full again.
                                                    sPlacaRef = "";
                                                }
                                                else
                                                {

                                                    // A failure is logged only when its returned text
                                                    // differs from the previous failure's, so the same
                                                    // error repeated every pass does not flood the log.
                                                    if (sPlacaRef != sImageBase64)
                                                    {
                                                        atualizaLog("Falha    : " + sPlacaAux[0]);
                                                        atualizaLog(sFile);
                                                        atualizaLog(sImageBase64);

                                                    }
                                                    sPlacaRef = sImageBase64;
                                                }
                                            }
                                            catch (Exception ex1)
                                            {
                                                atualizaLog("Erro (mem-enviaMw): " + ex1.Message);
                                            }
                                            thumbStream.Close();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    try
                                    {
                                        // The file is deleted only when the error message contains
                                        // "matriz"; other errors leave it in place to retry.
                                        if (ex.Message.Contains("matriz"))
                                            File.Delete(sFile);
                                    }
                                    catch
                                    {

                                    }
                                    atualizaLog("Erro (For-enviaMw): " + ex.Message);
                                }
                                // Pauses 250 ms between files, then 500 ms after a batch and
                                // another 500 ms per loop, which limits disk scans and send rate.
                                Thread.Sleep(250);
                            }
                        }
                        Thread.Sleep(500);
                    }
                    Thread.Sleep(500);

                }
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (Offline) : " + ex.Message);
                atualizaLog("Erro (Offline) : " + ex.StackTrace);
            }

            try
            {
                thEnvioD.Abort();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Records that a TCP client has connected, so FormClosing knows it must call Deactive.
        /// </summary>
        private void serverSk_OnConnect(Socket soc)
        {
            bSoConectado = true;
        }

        /// <summary>
        /// Double-clicking the log box clears only the on-screen text; the daily log file is
        /// untouched.
        /// </summary>
        private void txtLog_DoubleClick_1(object sender, EventArgs e)
        {
            txtLog.Clear();
        }

        /// <summary>
        /// The received text of the TCP server is routed the same way as a UDP datagram.
        /// </summary>
        private void serverSk_OnRead(Socket soc)
        {
            trataDadosSemaforo(serverSk.ReceivedText);

        }


        private void serverSk_OnListen()
        {
        }


        /// <summary>
        /// Safe to call from any thread: off the UI thread the line is queued with BeginInvoke,
        /// otherwise AddLog runs directly. Any exception is dropped, so logging never stops the
        /// caller.
        /// </summary>
        public void atualizaLog(string sMsg)
        {
            try
            {
                if (InvokeRequired) { this.BeginInvoke(new SetSkDeleg(AddLog), new object[] { sMsg }); } else { AddLog(sMsg); }
            }
            catch
            {

            }
        }



        /// <summary>
        /// Logs the packet, appends 39 spaces and splits on '#'. Field 1 picks the lane: "S1" to
        /// "S4" write the whole padded packet to both that lane's signal and lane segments, and any
        /// other value is ignored. For example "X#S2#..." goes to shareSema2 and shareFx2. The
        /// padding is added before the split, so a code that is the last field gains trailing
        /// spaces and no longer matches. The code must therefore be followed by another '#'.
        /// </summary>
        private void trataDadosSemaforo(string sNovoPacote)
        {
            atualizaLog(sNovoPacote);

            sNovoPacote = sNovoPacote + "                                       ";

            string[] sPacote = sNovoPacote.Split('#');
            // Packets with no '#' have a single field and are dropped after logging.
            if (sPacote.Length < 2)
                return;
            byte[] bPacote = Encoding.ASCII.GetBytes(sNovoPacote);

            if (sPacote[1] == "S1")
            {
                shareSema1.Write(bPacote);
                shareFx1.Write(bPacote);
            }
            if (sPacote[1] == "S2")
            {
                shareSema2.Write(bPacote);
                shareFx2.Write(bPacote);
            }
            if (sPacote[1] == "S3")
            {
                shareSema3.Write(bPacote);
                shareFx3.Write(bPacote);
            }
            if (sPacote[1] == "S4")
            {
                shareSema4.Write(bPacote);
                shareFx4.Write(bPacote);
            }


        }


        /// <summary>
        /// Keeps swLog pointed at Log\NMT_yyyyMMdd.Log for today. When the date changes it closes
        /// the old writer and opens the new file, appending if it exists. AutoFlush writes each
        /// line immediately; errors are ignored.
        /// </summary>
        private void checaLog()
        {
            try
            {
                String sDirData = Path.GetDirectoryName(Application.ExecutablePath) + "\\Log";
                if (!Directory.Exists(sDirData))
                    Directory.CreateDirectory(sDirData);

                string sFileName = sDirData + "\\NMT_" + String.Format("{0:yyyyMMdd}", DateTime.Now) + ".Log";
                if (sLogOld != sFileName)
                {
                    if (swLog != null)
                        swLog.Close();

                    if (File.Exists(sFileName))
                        swLog = new StreamWriter(sFileName, true, Encoding.Default);
                    else
                        swLog = new StreamWriter(sFileName, false, Encoding.Default);

                    swLog.AutoFlush = true;
                }
                sLogOld = sFileName;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Must run on the UI thread because it touches txtLog. It stamps the line as HH:mm:ss.mmm,
        /// for example 7 ms becomes "0007" and is trimmed to "007". The box is cleared once it
        /// passes 100 lines. Lines starting with '#' appear on screen only and are not written to
        /// the log file.
        /// </summary>
        public void AddLog(string Line)
        {


            checaLog();


            string sMilliSeconds = "000" + DateTime.Now.Millisecond.ToString();
            sMilliSeconds = sMilliSeconds.Substring(sMilliSeconds.Length - 3, 3);
            string sData = String.Format("{0:HH:mm:ss}", DateTime.Now) + "." + sMilliSeconds + " - " + Line;

            if (txtLog.Lines.Length > 100)
                txtLog.Clear();

            txtLog.Text += sData + "\r\n";

            // CODIGO PARA ROLAR A BARRA DE ROLAGEM AUTOMATICAMENTE;
            if (txtLog.Text.Length > 0)
            {
                // Moves the caret to the end and scrolls so the newest line stays visible.
                txtLog.Select(txtLog.Text.Length - 1, 0);
                txtLog.ScrollToCaret();
            }
            // FIM CODIGO
            if (!Line.StartsWith("#"))
                swLog.WriteLine(sData);
        }

        private void txtLog_DoubleClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sets bSair so the sender loop ends on its next check, kills the four lane children,
        /// ignoring individual failures, and stops the TCP server only if a client ever connected.
        /// </summary>
        private void FrmCliente_FormClosing(object sender, FormClosingEventArgs e)
        {
            bSair = true;
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    if (pCam[i] != null)
                        try { pCam[i].Kill(); } catch { }
                }
            }
            catch
            {

            }

            try
            {

                if (bSoConectado)
                    serverSk.Deactive();
            }
            catch
            {

            }
        }
    }
}
