/*
 * Runs one lane channel (iCanal) as a bridge between remote senders and a local consumer: eight
 * socket servers on ports 80N0 to 80N7, where N is the channel, feed loop packets into
 * processaPacote and camera frames into updImage. Loop events become short '#'-delimited messages.
 * They are written to the shareFx shared-memory block, or sent over CliSk when the Socket setting
 * names this channel. Camera 1 frames go to ImagemA/IdxA and the UI. The entry/exit flags,
 * sIDXOldFx and dFaixa1 are shared by these handlers. Load opens memory and servers before Shown
 * reads the mode settings and builds the cmdw and _OCR objects that gravaArquivo needs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ServerSockets.Synchronous.UsingByteArray;
using ModuloRadar;
using TClientSocket;
using ClientAPI32ocr;
using System.Configuration;
using Torteto.MMS;

namespace ClienteNMetrologico
{
    public partial class FormServer : Form
    {
        /// <summary>
        /// Set in Load when the Socket setting contains this channel's digit. It makes CliSk, not
        /// shareFx, the output for loop messages; the reset pair written on closing still goes to
        /// shareFx.
        /// </summary>
        private bool                        bSocket           = false;
        /// <summary>
        /// True only between OnConnect and the next OnDisconnect or OnError; timerSk keeps retrying
        /// while it is false.
        /// </summary>
        private bool                        bCliSk            = false;
        ClientSocket                        CliSk             = null;
        /// <summary>
        /// Marks a connection attempt in flight so timerSk does not start another one every second;
        /// every socket callback clears it.
        /// </summary>
        private bool                        bCliSkConc        = false;
        private const string                V                 = "\n";
        /// <summary>
        /// Set as the last step of FormClosing, after the servers have been stopped.
        /// </summary>
        public bool                         bFechado          = false;
        /// <summary>
        /// Image server ports for cameras 1, 2 and 3, which are 80N1, 80N2 and 80N3 for channel N.
        /// They stay 0 when iCanal is outside 1 to 4.
        /// </summary>
        private static int                  iReceivePort2     = 0;
        private static int                  iReceivePort3     = 0;
        private static int                  iReceivePort4     = 0;

        /// <summary>
        /// Data server ports: A is 80N0, and B to E are 80N4 to 80N7 for channel N.
        /// </summary>
        private static int                  iReceivePort1A    = 0;
        private static int                  iReceivePort1B    = 0;
        private static int                  iReceivePort1C    = 0;
        private static int                  iReceivePort1D    = 0;
        private static int                  iReceivePort1E    = 0;

        /// <summary>
        /// Label text such as "Faixa: 2", used in the window title, the file log and lblFaixa.
        /// </summary>
        private static string               sFaixa            = "";

        /// <summary>
        /// Passed as the send port of each matching data server; the image servers pass their
        /// receive port for both.
        /// </summary>
        public static int receivePort1A;
        public static int sendPort1A;

        public static int receivePort1B;
        public static int sendPort1B;

        public static int receivePort1C;
        public static int sendPort1C;

        public static int receivePort1D;
        public static int sendPort1D;

        public static int receivePort1E;
        public static int sendPort1E;

        /// <summary>
        /// Passed as the third constructor argument of every server built in StartSever.
        /// </summary>
        static int maxClientReceived = 10000;

        /// <summary>
        /// The initial instances give StartSever something to test with isRunning before each one
        /// is replaced by a server bound to its port.
        /// </summary>
        SyncSocketServerMulClient servObjDadosA = new SyncSocketServerMulClient();
        SyncSocketServerMulClient servObjDadosB = new SyncSocketServerMulClient();
        SyncSocketServerMulClient servObjDadosC = new SyncSocketServerMulClient();
        SyncSocketServerMulClient servObjDadosD = new SyncSocketServerMulClient();
        SyncSocketServerMulClient servObjDadosE = new SyncSocketServerMulClient();

        /// <summary>
        /// ImgA carries camera 1 frames, which drive the shared image, the timeout and the uploads;
        /// ImgB and ImgC only update their own tabs.
        /// </summary>
        SyncSocketServerMulClient servObjImgA = new SyncSocketServerMulClient();
        SyncSocketServerMulClient servObjImgB = new SyncSocketServerMulClient();
        SyncSocketServerMulClient servObjImgC = new SyncSocketServerMulClient();
        /// <summary>
        /// Created in Shown only when radar mode is off or multway is on; gravaArquivo uploads
        /// through it.
        /// </summary>
        clsEnvioMw    cmdw;

        /// <summary>
        /// Opened in Load with names that carry the channel number, except ImagemG, which has one
        /// name for every channel. shareFx carries loop messages out, and data arriving on
        /// shareSema is passed to trataDadosSemaforo.
        /// </summary>
        SharedMemory shareImage;
        SharedMemory shareIdx;
        SharedMemory shareImageG;
        SharedMemory shareFx;
        SharedMemory shareSema;

        /// <summary>
        /// Stays true until Shown reads the Radar setting. While it is true, loop messages are
        /// forwarded and camera 1 frames are copied to ImagemA.
        /// </summary>
        private bool                        bModoRadar        = true;
        /// <summary>
        /// When true, every camera 1 frame is queued for OCR and upload on its own background
        /// thread.
        /// </summary>
        private bool                        bmultway          = false;
        /// <summary>
        /// Adds channel, speed and a zero to each upload's extra data, and makes DadosE store
        /// speeds instead of logging the packets.
        /// </summary>
        private bool                        bApiEsp           = false;
        private string                      sLatLong          = "";
        private string                      sKey              = "";
        private string                      url               = "";
        private clsOcrLPR3                  _OCR              = null;
        /// <summary>
        /// Last speed field received on DadosE in ApiEsp mode; copied as text into each later
        /// upload.
        /// </summary>
        private string                      sVelFaixa         = "0";
        /// <summary>
        /// Only dFaixa1 feeds the timing: processaPacote resets it on E1 and measures every other
        /// event from it.
        /// </summary>
        public DateTime dFaixa1;
        public DateTime dFaixa2;
        public DateTime dFaixa3;
        public DateTime dFaixa4;

        /// <summary>
        /// Decremented on VD1 and VM0 status lines in trataDadosSemaforo.
        /// </summary>
        private int iMax = 10;
        private object lockXImg = new object();

        /// <summary>
        /// Channel from the first command-line argument. It selects the ports, the shared-memory
        /// names, the Key setting and the F label compared in DadosE.
        /// </summary>
        public int iCanal = 0;

        /// <summary>
        /// Loop occupancy flags. E1/E2 set Entrou and clear Saiu, and S1/S2 do the reverse, which
        /// lets processaPacote notice a loop 1 that never reported its exit.
        /// </summary>
        bool bEntrou1 = false;
        bool bEntrou2 = false;
        bool bSaiu1 = false;
        bool bSaiu2 = false;
        /// <summary>
        /// Last six characters of the index of the last S2 that built a message; a later S2 with
        /// the same index builds none, and HandleConsumerReceiveEvent1 compares against it.
        /// </summary>
        string sIDXOldFx = "";
        /// <summary>
        /// Count of S2 messages synthesised from camera 1 frames, shown in lblOut whenever a log
        /// line is added.
        /// </summary>
        int iOut = 0;
        /// <summary>
        /// Read from the Compress setting; when true, gravaArquivo scales uploads to 800 pixels
        /// wide at quality 75.
        /// </summary>
        bool _Reduz = false;

        /// <summary>
        /// Without arguments iCanal stays 0, so Load matches no channel branch and every port stays
        /// 0.
        /// </summary>
        public FormServer()
        {
            InitializeComponent();
        }

        public FormServer(string[] Args)
        {
            InitializeComponent();
            // Convert.ToInt16 throws on a missing or non-numeric argument, so the form cannot be
            // built without a channel number.
            iCanal = Convert.ToInt16(Args[0]);
        }

        /// <summary>
        /// Forces a full collection and waits for pending finalizers; timerMem calls it once a
        /// minute.
        /// </summary>
        private void limpamemoria()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Drops any connected CliSk and builds a new one to HostCentral on port 800N for channel
        /// N; channel 3, for example, gives 8003. Does nothing unless bSocket is set.
        /// </summary>
        private void iniSocket()
        {
            if (bSocket)
            {
                if (CliSk != null && CliSk.Connected) CliSk.Disconnect();
                addLogTxt("Cliente Sk Fx: " + iCanal);
                int iPort = Convert.ToInt16("800" + iCanal.ToString());

                CliSk = new ClientSocket(ConfigurationManager.AppSettings["HostCentral"], iPort, false);
                // These handlers reset bCliSk and bCliSkConc, and that reset is what lets timerSk
                // retry after a failed or lost connection.
                CliSk.OnError += new ClientSocket.ErrorDelegate(CliSk01_OnError);
                CliSk.OnConnect += new ClientSocket.ConnectionDelegate(CliSk01_OnConnect);
                CliSk.OnDisconnect += new ClientSocket.ConnectionDelegate(CliSk01_OnDisconnect);
                CliSk.Connect();
                // Yellow shows that an attempt is in progress; AddLog later recolours the box when
                // the Online or Offline log line passes through it.
                pcbDefaultFx1.BackColor = Color.Yellow;
            }
        }

        /// <summary>
        /// Runs before Shown. The settings read here choose the transport, and the shared memory
        /// and servers created here must exist before any packet arrives.
        /// </summary>
        private void FormServer_Load(object sender, EventArgs e)
        {
            try
            {
                // Matching is a substring test, so "1,3" turns the socket on for channels 1 and 3,
                // and "12" would match channels 1 and 2. A missing setting throws, and bSocket
                // stays false.
                bSocket = ConfigurationManager.AppSettings["Socket"].ToString().ToLower().Contains(iCanal.ToString());
                timerSk.Enabled = bSocket;
                pcbDefaultFx1.BackColor = Color.Blue;
            }
            catch { }
            try
            {
                // A missing Compress setting leaves _Reduz false, so uploads keep their full size.
                _Reduz = ConfigurationManager.AppSettings["Compress"].ToString().ToLower() == "true";
            }
            catch{}
            uint iTam = 6231040;
            // Block names carry the channel number, so instances for different channels use
            // separate loop, index and image blocks; only ImagemG is common to all of them.
            shareFx = new SharedMemory("shareFx" + iCanal, 1024);
            shareFx.Write(Encoding.ASCII.GetBytes("                                           "));
            Thread.Sleep(50);
            shareSema = new SharedMemory("shareSema" + iCanal, 1024);
            // Data arriving on shareSema goes through trataDadosSem, which hands it to the UI
            // thread.
            shareSema.ReceiveHandler += ShareSema_ReceiveHandler;

            shareIdx = new SharedMemory("IdxA" + iCanal, 1024);
            // IdxA starts at 009999 and ImagemA holds Cam.png until camera 1 sends a frame.
            // Cam.png and CamG.png must exist next to the working directory, or ReadAllBytes
            // throws out of Load.
            shareIdx.Write(Encoding.ASCII.GetBytes("009999"));
            Thread.Sleep(50);
            shareImage = new SharedMemory("ImagemA" + iCanal, iTam);
            shareImage.Write(File.ReadAllBytes(".\\Cam.png"));
            Thread.Sleep(250);
            shareImageG = new SharedMemory("ImagemG", iTam);
            shareImageG.Write(File.ReadAllBytes(".\\CamG.png"));

            // Channel N uses ports 80N0 to 80N7. For channel 1 that means data A on 8010, images
            // on 8011 to 8013, and data B to E on 8014 to 8017.
            if (iCanal == 1)
            {
                iReceivePort1A = 8010;
                iReceivePort2 = 8011;
                iReceivePort3 = 8012;
                iReceivePort4 = 8013;
                iReceivePort1B = 8014;
                iReceivePort1C = 8015;
                iReceivePort1D = 8016;
                iReceivePort1E = 8017;
                sFaixa = "Faixa: 1";
                WindowState = FormWindowState.Normal;
            }
            if (iCanal == 2)
            {
                iReceivePort1A = 8020;
                iReceivePort2 = 8021;
                iReceivePort3 = 8022;
                iReceivePort4 = 8023;
                iReceivePort1B = 8024;
                iReceivePort1C = 8025;
                iReceivePort1D = 8026;
                iReceivePort1E = 8027;
                sFaixa = "Faixa: 2";
                WindowState = FormWindowState.Normal;
            }
            if (iCanal == 3)
            {
                iReceivePort1A = 8030;
                iReceivePort2 = 8031;
                iReceivePort3 = 8032;
                iReceivePort4 = 8033;
                iReceivePort1B = 8034;
                iReceivePort1C = 8035;
                iReceivePort1D = 8036;
                iReceivePort1E = 8037;
                sFaixa = "Faixa: 3";
                WindowState = FormWindowState.Normal;
            }
            if (iCanal == 4)
            {
                iReceivePort1A = 8040;
                iReceivePort2 = 8041;
                iReceivePort3 = 8042;
                iReceivePort4 = 8043;
                iReceivePort1B = 8044;
                iReceivePort1C = 8045;
                iReceivePort1D = 8046;
                iReceivePort1E = 8047;
                sFaixa = "Faixa: 4";
                WindowState = FormWindowState.Normal;
            }

            addLogTxt("Server Iniciando: Faixa-" + sFaixa);
            lblFaixa.Text = sFaixa;
            // The four times are stamped here, so an event that arrives before any E1 is timed
            // from the end of Load.
            StartSever(iReceivePort1A, iReceivePort1B, iReceivePort1C, iReceivePort1D, iReceivePort1E, iReceivePort2, iReceivePort3, iReceivePort4);
            dFaixa1 = DateTime.Now;
            dFaixa2 = DateTime.Now;
            dFaixa3 = DateTime.Now;
            dFaixa4 = DateTime.Now;

            this.Text = "Sevidor V: 2 -> " + sFaixa;
            this.Left = 0;
            this.Top = 0;
            // Starts the 60-second collection cycle; timerSk was already enabled above when
            // bSocket is set.
            timerMem.Enabled = true;
        }

        /// <summary>
        /// Marks the link down, and clearing bCliSkConc lets the next timerSk tick reconnect.
        /// AddLog turns the "Offline Canal" text into the salmon status colour, so that wording
        /// must stay.
        /// </summary>
        private void CliSk01_OnDisconnect(System.Net.Sockets.Socket soc)
        {
            bCliSk = false;
            atualizaLog("Offline Canal " + iCanal);
            bCliSkConc = false;
        }

        /// <summary>
        /// bCliSk now stops further timerSk attempts; AddLog turns the "Online Canal" text into the
        /// green-yellow status colour.
        /// </summary>
        private void CliSk01_OnConnect(System.Net.Sockets.Socket soc)
        {
            bCliSk = true;
            atualizaLog("Online Canal " + iCanal);
            bCliSkConc = false;
        }

        /// <summary>
        /// Drops the connection and clears both flags, so timerSk tries again on its next tick.
        /// </summary>
        private void CliSk01_OnError(string ErroMessage, System.Net.Sockets.Socket soc, int ErroCode)
        {
            atualizaLog("Erro (Sk" + iCanal + "): " + ErroMessage);
            CliSk.Disconnect();
            bCliSkConc = false;
            bCliSk = false;
        }

        /// <summary>
        /// Removes NUL bytes and surrounding spaces from the block contents before the line is
        /// parsed.
        /// </summary>
        private void ShareSema_ReceiveHandler(byte[] item)
        {
            string sDados = Encoding.ASCII.GetString(item).Replace("\0", "").Trim();
            trataDadosSem(sDados);
        }

        /// <summary>
        /// Replaces the camera A picture with a decoded copy of the raw bytes; it does not
        /// decompress them or set the index label.
        /// </summary>
        private void ShareImage1_ReceiveHandler(byte[] item)
        {
            try
            {
                pbcCamA.Image.Dispose();
                pbcCamA.Image = null;
            }
            catch { }
            using (Bitmap BMP = new Bitmap(new MemoryStream(item)))
            {
                pbcCamA.Image = (Bitmap)BMP.Clone();
                try
                {
                    BMP.Dispose();
                }
                catch { }
            }
        }

        /// <summary>
        /// Each server is stopped if it is running, rebuilt on its port and hooked to its handler,
        /// in the order A to E, then images A to C. An exception stops the servers after it from
        /// being created and is shown in a message box. Image servers pass their single port as
        /// both receive and send port.
        /// </summary>
        private void StartSever(int receivePort1A, int receivePort1B, int receivePort1C, int receivePort1D, int receivePort1E, int receivePort2, int receivePort3, int receivePort4)
        {
            try
            {
                if (servObjDadosA.isRunning()) servObjDadosA.StopServer();
                servObjDadosA = new SyncSocketServerMulClient(receivePort1A, sendPort1A, maxClientReceived, ".\\Imagens\\");
                servObjDadosA.bModoMem = false;
                servObjDadosA.onHandleConsumerReceiveEvent += HandleConsumerReceiveEventDadosA;
                if (!servObjDadosA.isRunning()) servObjDadosA.StartServer();

                if (servObjDadosB.isRunning()) servObjDadosB.StopServer();
                servObjDadosB = new SyncSocketServerMulClient(receivePort1B, sendPort1B, maxClientReceived, ".\\Imagens\\");
                servObjDadosB.bModoMem = false;
                servObjDadosB.onHandleConsumerReceiveEvent += HandleConsumerReceiveEventDadosB;
                if (!servObjDadosB.isRunning()) servObjDadosB.StartServer();

                if (servObjDadosC.isRunning()) servObjDadosC.StopServer();
                servObjDadosC = new SyncSocketServerMulClient(receivePort1C, sendPort1C, maxClientReceived, ".\\Imagens\\");
                servObjDadosC.bModoMem = false;
                servObjDadosC.onHandleConsumerReceiveEvent += HandleConsumerReceiveEventDadosC;
                if (!servObjDadosC.isRunning()) servObjDadosC.StartServer();

                if (servObjDadosD.isRunning()) servObjDadosD.StopServer();
                servObjDadosD = new SyncSocketServerMulClient(receivePort1D, sendPort1D, maxClientReceived, ".\\Imagens\\");
                servObjDadosD.bModoMem = false;
                servObjDadosD.onHandleConsumerReceiveEvent += HandleConsumerReceiveEventDadosD;
                if (!servObjDadosD.isRunning()) servObjDadosD.StartServer();

                if (servObjDadosE.isRunning()) servObjDadosE.StopServer();
                servObjDadosE = new SyncSocketServerMulClient(receivePort1E, sendPort1E, maxClientReceived, ".\\Imagens\\");
                servObjDadosE.bModoMem = false;
                servObjDadosE.onHandleConsumerReceiveEvent += HandleConsumerReceiveEventDadosE;
                if (!servObjDadosE.isRunning()) servObjDadosE.StartServer();

                if (servObjImgA.isRunning()) servObjImgA.StopServer();
                servObjImgA = new SyncSocketServerMulClient(receivePort2, receivePort2, maxClientReceived, ".\\Imagens\\");
                servObjImgA.bModoMem = false;
                servObjImgA.onHandleConsumerReceiveEvent += HandleConsumerReceiveEvent1;
                if (!servObjImgA.isRunning()) servObjImgA.StartServer();

                if (servObjImgB.isRunning()) servObjImgB.StopServer();
                servObjImgB = new SyncSocketServerMulClient(receivePort3, receivePort3, maxClientReceived, ".\\Imagens\\");
                servObjImgB.bModoMem = false;
                servObjImgB.onHandleConsumerReceiveEvent += HandleConsumerReceiveEvent2;
                if (!servObjImgB.isRunning()) servObjImgB.StartServer();

                if (servObjImgC.isRunning()) servObjImgC.StopServer();
                servObjImgC = new SyncSocketServerMulClient(receivePort4, receivePort4, maxClientReceived, ".\\Imagens\\");
                servObjImgC.bModoMem = false;
                servObjImgC.onHandleConsumerReceiveEvent += HandleConsumerReceiveEvent3;
                if (!servObjImgC.isRunning()) servObjImgC.StartServer();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro (StartSever) : " + ex.Message, ":(", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                addLogTxt("Erro (StartSever) : " + ex.Message);
            }
        }

        /// <summary>
        /// Packets on data port A are taken as ready-made '#'-delimited text and go straight to
        /// processaPacote. An exception from a malformed packet goes only to the file log.
        /// </summary>
        public void HandleConsumerReceiveEventDadosA(byte[] item)
        {
            string sDados = "";
            try
            {

                Thread.Sleep(10);
                sDados = Encoding.ASCII.GetString(item);
                {
                    if (bModoRadar) atualizaLog(sDados);
                    processaPacote(sDados);
                }

            }
            catch (Exception ex)
            {
                addLogTxt("Erro (HandleConsumerReceiveEventDadosA) : " + ex.Message);
            }
        }

        /// <summary>
        /// Same path as DadosA, for data port B.
        /// </summary>
        public void HandleConsumerReceiveEventDadosB(byte[] item)
        {
            string sDados = "";
            try
            {

                Thread.Sleep(10);
                sDados = Encoding.ASCII.GetString(item);
                if (bModoRadar) atualizaLog(sDados);
                processaPacote(sDados);

            }
            catch (Exception ex)
            {
                addLogTxt("Erro (HandleConsumerReceiveEventDadosB) : " + ex.Message);
            }
        }

        /// <summary>
        /// Expects text such as '#F1#E1#0001234567#'. Field 0 is empty because of the leading '#',
        /// field 1 is the source label, field 2 the event code and field 3 the index. Fewer than
        /// four fields throws, and the calling handler logs it.
        /// </summary>
        private void processaPacote(string sDados)
        {
            string[] sLDados = sDados.Split('#');
            string sMsg = "";
            int iTempo = 0;
            // The occupancy flags are updated first, so the S2 branch below sees loop 1 still
            // marked as entered when its exit was never reported.
            if (sLDados[2] == "E1")
            {
                bEntrou1 = true;
                bSaiu1 = false;
            }
            if (sLDados[2] == "E2")
            {
                bEntrou2 = true;
                bSaiu2 = false;
            }
            if (sLDados[2] == "S1")
            {
                bEntrou1 = false;
                bSaiu1 = true;
            }
            if (sLDados[2] == "S2")
            {
                bEntrou2 = false;
                bSaiu2 = true;
            }

            // E1 restarts the clock and keeps time 0. Any other event gets the elapsed
            // milliseconds × 1.2, truncated, then × 10. For example, 500 ms gives 600 × 10 = 6000,
            // and 1100 ms gives 13200, which is capped next.
            if (sLDados[2] == "E1") dFaixa1 = System.DateTime.Now;
            else  iTempo = (int)(System.DateTime.Now.Subtract(dFaixa1).TotalMilliseconds * 1.2) * 10;

            // Any value above 12000 becomes 12002, which differs from the 12001 used for S2
            // messages synthesised from camera frames.
            if (iTempo > 12000) iTempo = 12002;

            // Labels S1 to S4 in field 1 pass the packet through unchanged.
            if (sLDados[1] == "S1" || sLDados[1] == "S2" || sLDados[1] == "S3" || sLDados[1] == "S4") sMsg = sDados;
            else
            {
                // An S2 with a new index closes the vehicle. If loop 1 is still marked as entered,
                // an S1 with the same time and index is emitted first, so an S1 goes out before
                // that S2.
                if (sLDados[2] == "S2")
                {
                    string sIdx2 = sLDados[3];
                    string sIdx1 = sLDados[3];
                    // Only the last six characters count; '0001234567', for example, becomes
                    // '234567'.
                    if (sIdx1.Length > 6) sIdx1 = sIdx1.Substring(sIdx1.Length - 6, 6);
                    if (sIDXOldFx != sIdx1) //Loop 2
                    {
                        sIDXOldFx = sIdx1;
                        if (!bSaiu1 && bEntrou1) //ligador loop1
                        {
                            bEntrou1 = false;
                            bSaiu1 = true;
                            if (sIdx2.Length > 6) sIdx2 = sIdx2.Substring(sIdx2.Length - 6, 6);
                            sMsg = "#" + sLDados[1] + "#S1#" + iTempo + "#" + sIdx2 + "#";
                            // The synthetic S1 is sent here at once, whatever bModoRadar is,
                            // because sMsg is overwritten with the S2 just below.
                            if (!bSocket)  shareFx.Write(Encoding.ASCII.GetBytes(sMsg + "                                       "));
                            else
                            {if (CliSk != null && CliSk.Connected) CliSk.SendText(sMsg + "\r\n");}
                            Thread.Sleep(50);
                        }
                        if (sIdx2.Length > 6) sIdx2 = sIdx2.Substring(sIdx2.Length - 6, 6);
                        sMsg = "#" + sLDados[1] + "#" + sLDados[2] + "#" + iTempo + "#" + sIdx2 + "#";
                        bEntrou2 = false;
                        bSaiu2 = true;
                        // Arms timerLiga. Unless a camera 1 frame arrives within its 3 s interval
                        // and calls liga(false), the tick closes the form.
                        liga(true);
                    }
                }
                else
                {
                    // Every other event keeps its code and is rebuilt with the computed time and
                    // the last six characters of the index.
                    string sIdx = sLDados[3];
                    if (sIdx.Length > 6) sIdx = sIdx.Substring(sIdx.Length - 6, 6);
                    sMsg = "#" + sLDados[1] + "#" + sLDados[2] + "#" + iTempo + "#" + sIdx + "#";
                }
                // With ApiEsp on, the rebuilt message is logged even outside radar mode.
                if (bApiEsp) atualizaLog(sMsg);
            }
            // Only in radar mode does the message leave the process. It goes as a padded write to
            // shareFx, or, when bSocket is set, as a CRLF-terminated line on CliSk, and only if
            // CliSk is connected.
            if (bModoRadar)
            {
                if (!bSocket) shareFx.Write(Encoding.ASCII.GetBytes(sMsg + "                                       "));
                else
                {if (CliSk != null && CliSk.Connected) CliSk.SendText(sMsg + "\r\n");}
                atualizaLog(sMsg);
            }
        }

        /// <summary>
        /// Packets on ports C and D may carry empty fields, so the first six fields are rejoined
        /// without the empty ones. For example, '#F1##E1#0042#' splits into '', 'F1', '', 'E1',
        /// '0042', '' and becomes '#F1#E1#0042#'. Fewer than six fields throws and is logged.
        /// </summary>
        public void HandleConsumerReceiveEventDadosC(byte[] item)
        {
            string sDados = "";
            try
            {

                Thread.Sleep(10);
                sDados = Encoding.ASCII.GetString(item);
                // With ApiEsp on and both radar and multway off, the raw packet is also written to
                // the file log.
                if (bApiEsp && (!bModoRadar) && (!bmultway)) addLogTxt(sDados);
                {
                    string[] sLDados = sDados.Split('#');
                    sDados = "#";
                    for (int i = 0; i < 6; i++)
                    {
                        if (sLDados[i] != "") sDados += sLDados[i] + "#";
                    }                    
                    if (bModoRadar) atualizaLog(sDados);
                    processaPacote(sDados);
                }

            }
            catch (Exception ex)
            {
                addLogTxt("Erro (HandleConsumerReceiveEventDadoC) : " + ex.Message);
            }
        }

        /// <summary>
        /// Same rebuild as DadosC, without the raw packet going to the file log.
        /// </summary>
        public void HandleConsumerReceiveEventDadosD(byte[] item)
        {
            string sDados = "";
            try
            {

                Thread.Sleep(10);
                sDados = Encoding.ASCII.GetString(item);
                {
                    string[] sLDados = sDados.Split('#');
                    sDados = "#";
                    for (int i = 0; i < 6; i++)
                    {
                        if (sLDados[i] != "") sDados += sLDados[i] + "#";
                    }

                    if (bModoRadar) atualizaLog(sDados);
                    processaPacote(sDados);
                }

            }
            catch (Exception ex)
            {
                addLogTxt("Erro (HandleConsumerReceiveEventDadoD) : " + ex.Message);
            }
        }

        /// <summary>
        /// Port E carries status and speed. LC_OK and LC_ER lines are only logged. Other packets
        /// are used only when field 1 equals this channel's label, such as 'F2' for channel 2, and
        /// none of them reach processaPacote.
        /// </summary>
        public void HandleConsumerReceiveEventDadosE(byte[] item)
        {
            string sDados = "";
            try
            {
                Thread.Sleep(10);
                sDados = Encoding.ASCII.GetString(item);
                if (!sDados.Contains("LC_ER") && !sDados.Contains("LC_OK"))
                {
                    string[] sLDados = sDados.Split('#');
                    if (sLDados[1] == "F" + iCanal)
                    {
                        sDados = "#";
                        // With ApiEsp on, field 2 is stored as the speed sent with later uploads;
                        // otherwise the packet is rebuilt as in DadosC and only logged.
                        if (bApiEsp)
                        {
                            atualizaLog("Velocidade: " + sLDados[2]);
                            sVelFaixa = sLDados[2];
                        }
                        else
                        {
                            for (int i = 0; i < 6; i++)
                            {
                                if (sLDados[i] != "") sDados += sLDados[i] + "#";
                            }
                            if (bModoRadar) atualizaLog(sDados);
                        }
                    }
                }
                else atualizaLog(sDados);

            }
            catch (Exception ex)
            {
                addLogTxt("Erro (HandleConsumerReceiveEventDadoE) : " + ex.Message);
                addLogTxt("Dados: " + sDados);
            }
        }

        /// <summary>
        /// Handles camera 1 frames: six ASCII index bytes followed by the image, which may be
        /// Deflate-compressed. An arrival cancels the timeout armed by an S2, publishes the frame,
        /// may emit a synthetic S2 and may queue an upload.
        /// </summary>
        public void HandleConsumerReceiveEvent1(byte[] item)
        {
            try
            {
                liga(false);
                Thread.Sleep(10);
                // A payload shorter than six bytes gives a negative array size, which throws and
                // is logged.
                byte[] bBufIdx = new byte[6], bImagem = new byte[item.Length - 6];
                Array.Copy(item, 0, bBufIdx, 0, bBufIdx.Length);
                Array.Copy(item, 6, bImagem, 0, bImagem.Length);
                atualizaLog("Captura Z1 IDX: " + Encoding.ASCII.GetString(bBufIdx));
                updImage(Encoding.ASCII.GetString(bBufIdx), 1, bImagem);

                // The index is parsed as a number, so leading zeros are dropped before the
                // comparison. A non-numeric index throws here, after the frame has already been
                // published.
                string sIDX = Convert.ToInt64(Encoding.ASCII.GetString(bBufIdx)).ToString();
                string sIdx2 = "";
                // The part of sIDXOldFx before its last six characters is used as a prefix; it is
                // empty for the six-character values processaPacote stores. For example, sIDXOldFx
                // '654321' and index '654321' compare equal, and no message is sent.
                if (sIDXOldFx.Length > 6) sIdx2 = sIDXOldFx.Substring(0, sIDXOldFx.Length - 6);
                if ((sIdx2 + sIDX) != sIDXOldFx) //Loop 2
                {
                    // Synthetic S2 with the fixed time 12001. Unlike the one built in
                    // processaPacote, it goes out whatever the radar mode, and it neither updates
                    // sIDXOldFx nor arms the timeout.
                    string sMsg = "#F" + iCanal + "#S2#12001#" + sIdx2 + sIDX + "#";
                    if (!bSocket) shareFx.Write(Encoding.ASCII.GetBytes(sMsg + "                                       "));
                    else
                    {
                        if (CliSk != null && CliSk.Connected) CliSk.SendText(sMsg + "\r\n");
                    }
                    bSaiu2 = true;
                    bEntrou2 = false;
                    if (bModoRadar) atualizaLog(sMsg);
                    iOut++;
                }

                if (bmultway)
                {
                    try
                    {
                        // Upload record: the key for this channel, the capture time to the
                        // millisecond and the base64 of the frame as received. With ApiEsp on,
                        // channel, speed and '0' fill slots 3 to 5; otherwise those slots stay
                        // null.
                        string sPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\OffLineMW\\";
                        string[] sDados = new string[6];
                        sDados[0] = sKey;
                        sDados[1] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                        sDados[2] = Convert.ToBase64String(bImagem);
                        if (bApiEsp)
                        {
                            sDados[3] = iCanal.ToString();
                            sDados[4] = sVelFaixa;
                            sDados[5] = "0";
                        }
                        DateTime d = System.DateTime.Now;
                        // Pads the milliseconds to four digits, so 7 becomes '0007', and the
                        // channel number is appended right after them in the file name.
                        string sMSec = "0000" + d.Millisecond.ToString();
                        sMSec = sMSec.Substring(sMSec.Length - 4, 4);

                        string sNome = sPath + "Fluxo_" + System.DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss_") + sMSec + iCanal + ".flu";
                        // Each frame gets its own background thread, so OCR and upload do not hold
                        // up the receive handler, and uploads may finish in any order.
                        Thread t = new Thread(() => gravaArquivo(sNome, sDados));
                        t.Priority = ThreadPriority.Normal;
                        t.IsBackground = true;
                        t.Start();
                    }
                    catch (Exception ex)
                    {
                        addLogTxt("Erro (OffLineMW) : " + ex.Message);
                    }
                }

            }
            catch (Exception ex)
            {
                addLogTxt("Erro (HandleConsumerReceiveEvent1) : " + ex.Message);
            }
        }

        /// <summary>
        /// Looks up codec information by matching the format GUID among the installed decoders;
        /// returns null when none matches.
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
        /// Re-encodes an image file as JPEG at the given quality, and throws when no JPEG codec is
        /// found; the using block releases the source file afterwards.
        /// </summary>
        private static void CompressImage(string inputPath, string outputPath, long quality = 80L)
        {
            using (var image = Image.FromFile(inputPath))
            {
                var jpgEncoder = GetEncoder(ImageFormat.Jpeg);
                if (jpgEncoder == null)
                    throw new Exception("Codec JPEG não encontrado!");

                var encoderParameters = new EncoderParameters(1);
                encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

                image.Save(outputPath, jpgEncoder, encoderParameters);
            }
        }
        /// <summary>
        /// Returns the JPEG re-encoding of the input at the given quality. If decoding or encoding
        /// fails, it logs the error and returns the input itself, so the caller always gets bytes
        /// back.
        /// </summary>
        public byte[] CompressImage(byte[] inputBytes, long quality = 75L)
        {
            try
            {
                using (var image = new Bitmap(new MemoryStream(inputBytes)))
                {
                    var jpgEncoder = GetEncoder(ImageFormat.Jpeg);
                    if (jpgEncoder == null)
                        throw new Exception("Codec JPEG não encontrado!");

                    var encoderParameters = new EncoderParameters(1);
                    encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);


                    using (var ms = new MemoryStream())
                    {
                        image.Save(ms, jpgEncoder, encoderParameters);
                        return ms.ToArray();
                    }
                }
            }catch(Exception ex)             
            {
                atualizaLog("Erro (CompressImage): " + ex.Message);
            }
            return inputBytes;
        }

        /// <summary>
        /// Runs on a background thread for each frame. It decodes and inflates the image, turns it
        /// into JPEG, reads the plate with _OCR, then scales and recompresses the image and uploads
        /// it through cmdw. On a failed upload it writes the record, with the smaller image, to
        /// sNome. If Shown did not create _OCR and cmdw, the null access is caught and logged.
        /// </summary>
        private void gravaArquivo(string sNome, string[] sLista)
        {
            try 
	        {
                string sCanal = sLista[0];
                // Parsed back from the "yyyy-MM-dd HH:mm:ss.fff" text built in
                // HandleConsumerReceiveEvent1.
                DateTime dCaptura = Convert.ToDateTime(sLista[1]);
                byte[] bFileEnv = Convert.FromBase64String(sLista[2]);
                // Decompress returns its input when that input is not Deflate data, so both
                // compressed and plain frames work here.
                bFileEnv = Decompress(bFileEnv);
                using (MemoryStream ms = new MemoryStream())
                {
                    using Image img = new Bitmap(new MemoryStream(bFileEnv));
                    img.Save(ms, ImageFormat.Jpeg);
                    bFileEnv = ms.ToArray();
                    // Truncating the stream also brings its position back to 0, so the thumbnail
                    // saved below does not append to the first JPEG.
                    ms.SetLength(0);

                    // origLength is the size of the JPEG given to OCR, and it is the base for the
                    // percentage logged on success.
                    double
                    percentage = 0,
                    origLength = bFileEnv.Length;

                    string[] sListaPl = new string[1];
                    // OCR runs on the full-size JPEG, before any scaling.
                    _OCR.processaLista(bFileEnv, ref sListaPl, false);

                    string mensagem = "";
                    atualizaLog("#Enviando: " + sListaPl[0]);
                    string[] xtradata = new string[3];
                    // Arrays built in HandleConsumerReceiveEvent1 always have six slots, so this
                    // branch runs for them, copying the extras, or three nulls when ApiEsp was
                    // off.
                    if (sLista.Length > 3)
                    {
                        xtradata[0] = sLista[3];
                        xtradata[1] = sLista[4];
                        xtradata[2] = sLista[5];
                    }
                    int newWidth = img.Width;
                    int newHeight = img.Height;

                    // Without _Reduz, the thumbnail keeps the original size and is recompressed at
                    // quality 80.
                    if (_Reduz == false)
                    {
                        newWidth = img.Width;
                        newHeight = img.Height;
                        using (Image thumb = img.GetThumbnailImage(newWidth, newHeight, null, IntPtr.Zero)) thumb.Save(ms, ImageFormat.Jpeg);
                        bFileEnv = CompressImage(ms.ToArray(), 80);
                    }
                    else
                    {
                        // With _Reduz, the width becomes 800 and the height keeps the ratio:
                        // 1600×1200 gives (800/1600) × 1200 = 600.
                        newWidth = 800;
                        newHeight = (int)(((double)newWidth / (double)img.Width) * newHeight);

                        using (Image thumb = img.GetThumbnailImage(newWidth, newHeight, null, IntPtr.Zero)) thumb.Save(ms, ImageFormat.Jpeg);

                        bFileEnv = CompressImage(ms.ToArray(), 75);
                    }
                    double newLength = bFileEnv.Length;


                    // Size after recompression as a percentage of origLength; 50000 bytes out of
                    // 200000, for example, gives 25.
                    percentage = (newLength / origLength) * 100;

                    if (cmdw.enviaImagens(sCanal, sListaPl[0], dCaptura, bFileEnv, ref mensagem, bApiEsp, xtradata, sLatLong))
                    {
                        if (sListaPl[0] == "") sListaPl[0] = "XXX9999";
                        atualizaLog("#Sucesso : " + sListaPl[0] + "/" + Math.Round(percentage, 2));
                    }
                    else
                    {
                        // The offline file holds the recompressed image, not the received one,
                        // with one value per line: key, time, base64 image and, when present, the
                        // three extras.
                        sLista[2] = Convert.ToBase64String(bFileEnv);
                        atualizaLog("Falha   : " + sListaPl[0]);
                        atualizaLog(mensagem);
                        atualizaLog("Salvand OffLine...");
                        atualizaLog(Path.GetFileName(sNome));
                        StringBuilder sbArquivo = new StringBuilder();
                        sbArquivo.AppendLine(sLista[0]);
                        sbArquivo.AppendLine(sLista[1]);
                        sbArquivo.AppendLine(sLista[2]);                        //Foto do veículo em base64
                        if (sLista.Length >3)
                        {
                            sbArquivo.AppendLine(sLista[3]);
                            sbArquivo.AppendLine(sLista[4]);
                            sbArquivo.AppendLine(sLista[5]);
                        }
                        try
                        {
                            // Any older file with the same name is replaced; a failed delete is
                            // ignored, and WriteAllText then overwrites the file.
                            if (File.Exists(sNome)) File.Delete(sNome);
                        }
                        catch { }
                        File.WriteAllText(sNome, sbArquivo.ToString());

                    }
                    ms.Close();

                }
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (gravaArquivo): " + Path.GetFileName(sNome));
                atualizaLog("Erro (gravaArquivo): " + ex.Message);
            }
        }

        /// <summary>
        /// Handles camera 2 frames, which have the same six-byte index header as camera 1 but only
        /// update the second tab; inflating happens on the UI thread in updImg2.
        /// </summary>
        public void HandleConsumerReceiveEvent2(byte[] item)
        {
            try
            {
                Thread.Sleep(10);
                byte[] bBufIdx = new byte[6], bImagem = new byte[item.Length - 6];
                Array.Copy(item, 0, bBufIdx, 0, bBufIdx.Length);
                Array.Copy(item, 6, bImagem, 0, bImagem.Length);
                atualizaLog("Captura Z2 IDX: " + Encoding.ASCII.GetString(bBufIdx));
                updImage(Encoding.ASCII.GetString(bBufIdx), 2, bImagem);
            }
            catch (Exception ex)
            {
                addLogTxt("Erro (HandleConsumerReceiveEvent2) : " + ex.Message);
            }
        }

        /// <summary>
        /// Camera 3 version of HandleConsumerReceiveEvent2, feeding the third tab.
        /// </summary>
        public void HandleConsumerReceiveEvent3(byte[] item)
        {
            try
            {
                Thread.Sleep(10);
                byte[] bBufIdx = new byte[6], bImagem = new byte[item.Length - 6];
                Array.Copy(item, 0, bBufIdx, 0, bBufIdx.Length);
                Array.Copy(item, 6, bImagem, 0, bImagem.Length);
                atualizaLog("Captura P1 IDX: " + Encoding.ASCII.GetString(bBufIdx));
                updImage(Encoding.ASCII.GetString(bBufIdx), 3, bImagem);
            }
            catch (Exception ex)
            {
                addLogTxt("Erro (HandleConsumerReceiveEventDados3) : " + ex.Message);
            }
        }

        /// <summary>
        /// Inflates raw Deflate data, which has no zlib or gzip header. Any failure, including
        /// input that was never compressed, returns the original array unchanged.
        /// </summary>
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

        /// <summary>
        /// Camera 1 bytes are inflated here and published to shared memory before the UI copy is
        /// made. Cameras 2 and 3 are passed on compressed and decoded in their UI handlers.
        /// BeginInvoke returns at once, so the receive thread does not wait for the picture box.
        /// </summary>
        private void updImage(string sIdx, int iCam, byte[] bImagem)
        {
            if (iCam == 1)
            {
                img1.Text = sIdx;
                byte[] bImagem2 = Decompress(bImagem);
                if (bModoRadar) shareImage.Write(bImagem2);
                Thread.Sleep(10);
                // The index is written even outside radar mode, while ImagemA keeps its previous
                // image.
                shareIdx.Write(Encoding.ASCII.GetBytes(sIdx));
                this.BeginInvoke(new SetImgDeleg(updImg1), sIdx, bImagem2);
            }
            if (iCam == 2) this.BeginInvoke(new SetImgDeleg(updImg2), sIdx, bImagem);
            if (iCam == 3) this.BeginInvoke(new SetImgDeleg(updImg3), sIdx, bImagem);
        }
        private delegate void SetBollDeleg(bool bLigar);
        private delegate void SetDadosVmDeleg(string sDados);
        private delegate void SetImgDeleg(string sDisplay, byte[] bImg);
        private delegate void SetSkDeleg(string sDisplay);

        /// <summary>
        /// The old image is disposed before it is replaced, and the catch covers the first call,
        /// when Image is still null. The displayed bitmap is a clone, and the using block releases
        /// the decoded original.
        /// </summary>
        private void updImg1(string sIdx, byte[] bImagem)
        {
            try
            {
                pbcCamA.Image.Dispose();
                pbcCamA.Image = null;
            }
            catch { }
            using (Bitmap BMP = new Bitmap(new MemoryStream(bImagem)))
            {
                pbcCamA.Image = (Bitmap)BMP.Clone();
                try
                {
                    BMP.Dispose();
                }
                catch { }
            }
        }

        /// <summary>
        /// Same as updImg1 for camera B, but it also shows the index and inflates the bytes here.
        /// </summary>
        private void updImg2(string sIdx, byte[] bImagem)
        {
            img2.Text = sIdx;
            try
            {
                pbcCamB.Image.Dispose();
                pbcCamB.Image = null;
            }
            catch { }
            using (Bitmap BMP = new Bitmap(new MemoryStream(Decompress(bImagem))))
            {
                pbcCamB.Image = (Bitmap)BMP.Clone();
                try
                {
                    BMP.Dispose();
                }
                catch { }
            }
        }

        /// <summary>
        /// Camera C version of updImg2.
        /// </summary>
        private void updImg3(string sIdx, byte[] bImagem)
        {
            img3.Text = sIdx;
            try
            {
                pbcCamC.Image.Dispose();
                pbcCamC.Image = null;
            }
            catch { }
            using (Bitmap BMP = new Bitmap(new MemoryStream(Decompress(bImagem))))
            {
                pbcCamC.Image = (Bitmap)BMP.Clone();
                try
                {
                    BMP.Dispose();
                }
                catch { }
            }

        }

        /// <summary>
        /// Entry point for the timeout from any thread: true arms timerLiga and shows pbxOn, false
        /// stops the timer and hides pbxOn.
        /// </summary>
        public void liga(bool bLiga)
        {
            try
            {
                if (this.InvokeRequired) this.BeginInvoke(new SetBollDeleg(bLigar), bLiga);
                else bLigar(bLiga);
            }
            catch { }
        }
        private void bLigar(bool bLiga)
        {
            timerLiga.Enabled = bLiga;
            pbxOn.Visible = bLiga;
        }

        /// <summary>
        /// Uses BeginInvoke to reach the UI thread when needed. Errors, such as a call made before
        /// the window handle exists, are swallowed.
        /// </summary>
        public void atualizaLog(string sMsg)
        {
            try
            {
                if (this.InvokeRequired) this.BeginInvoke(new SetSkDeleg(AddLog), sMsg);
                else AddLog(sMsg);
            }
            catch { }
        }

        /// <summary>
        /// Like atualizaLog, but without a catch, so a marshalling error reaches the shared-memory
        /// callback.
        /// </summary>
        public void trataDadosSem(string sDados)
        {
            if (this.InvokeRequired) this.BeginInvoke(new SetDadosVmDeleg(trataDadosSemaforo), sDados);
            else trataDadosSemaforo(sDados);
        }

        private void txtLog_DoubleClick(object sender, EventArgs e)
        {
            txtLog.Clear();
        }

        /// <summary>
        /// Fires 3 s after liga(true) if no camera 1 frame has called liga(false). Closing runs
        /// FormClosing, which resets both loops and stops the servers.
        /// </summary>
        private void timerLiga_Tick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The mode settings are read here, after Load has already started the servers, so packets
        /// that arrive earlier are handled with radar mode on and multway off.
        /// </summary>
        private void FormServer_Shown(object sender, EventArgs e)
        {
            try
            {
                // Radar and multway are required: if either is missing, the catch logs the error,
                // and the rest of this block, including cmdw and _OCR, is skipped.
                bModoRadar = ConfigurationManager.AppSettings["Radar"].ToString().ToLower() == "true";
                bmultway = ConfigurationManager.AppSettings["multway"].ToString().ToLower() == "true";
                try
                {
                    // ApiEsp and LatLong are optional; a missing one leaves the earlier values in
                    // place.
                    bApiEsp = ConfigurationManager.AppSettings["ApiEsp"].ToString().ToLower() == "true";
                    sLatLong = ConfigurationManager.AppSettings["LatLong"].ToString();
                }
                catch { }
                // The setting name ends in the channel number, so each channel sends its own key
                // with its uploads.
                sKey = ConfigurationManager.AppSettings["Key" + iCanal].ToString();
                url = ConfigurationManager.AppSettings["Url"].ToString().ToLower();
                // The upload tools are built whenever radar mode is off or multway is on; in this
                // class only multway queues uploads.
                if (!bModoRadar || bmultway)
                {
                    cmdw = new clsEnvioMw(url);
                    iniOCR();
                }
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (Shown): " + ex.Message);
            }
        }
    
        /// <summary>
        /// Creates the OCR engine and tests each of its two reading methods on two sample images
        /// under native\x86, logging only the second result. A failure in either test is logged or
        /// ignored and does not stop start-up. IntPtr.Size × 8 reports 32 or 64 bits.
        /// </summary>
        private void iniOCR()
        {
            _OCR = new clsOcrLPR3();
            _OCR.bMelhorPlaca = true;
            atualizaLog("LAP/OCR Ativo " + (IntPtr.Size * 8) + "bits");
            try
            {
                atualizaLog("------------------------------------");
                atualizaLog("Teste LAP/OCR TORVOTIA");
                string[] ret = _OCR.lerOcr(".\\native\\x86\\Placa06.jpg");
                ret = _OCR.lerOcr(".\\native\\x86\\Placa09.jpg");
                if (ret[0] != "")
                {
                    atualizaLog("LAP/OCR TORVOTIA Ok");
                    atualizaLog("Placa: " + ret[0]);
                }
                else atualizaLog("LAP/OCR TORVOTIA Off");
                atualizaLog("------------------------------------");

            }
            catch { }
            try
            {
                atualizaLog("Teste OCR Jidosha");
                string xret = _OCR.lerOcrJ(".\\native\\x86\\Placa06.jpg");
                xret = _OCR.lerOcrJ(".\\native\\x86\\Placa09.jpg");
                if (xret != "")
                {
                    atualizaLog("LAP/OCR Jidosha Ok");
                    atualizaLog("Placa: " + xret);
                }
                else
                {
                    atualizaLog("LAP/OCR Jidosha Off");
                }
                atualizaLog("------------------------------------");

            }
            catch(Exception ex)
            {
                atualizaLog("Erro (JDS): " + ex.Message);
                atualizaLog("------------------------------------");
            }
        }

        /// <summary>
        /// Test hook wired to both pbxOn and pbxOff. It reads the first Imagem1 value from
        /// Teste.xml, prefixes the index '000100' and sends the result through SendFileToServer1A,
        /// in the header-plus-image layout that the image handlers expect.
        /// </summary>
        private void pbxOn_Click(object sender, EventArgs e)
        {
            ModuloRadar.ClienteNMetrologico cms01 = new ModuloRadar.ClienteNMetrologico();
            using (DataSet ds = new DataSet())
            {
                ds.ReadXml(".\\Teste.xml");
                byte[] bBuffer = Convert.FromBase64String(ds.Tables[0].Rows[0]["Imagem1"].ToString());
                // '000000100' cut to its last six characters gives '000100'.
                string sIdx1 = "000000" + (100).ToString();
                sIdx1 = sIdx1.Substring(sIdx1.Length - 6, 6);
                byte[] bBufidx = Encoding.ASCII.GetBytes(sIdx1);
                byte[] bBuf = new byte[bBuffer.Length + bBufidx.Length];
                Array.Copy(bBufidx, bBuf, bBufidx.Length);
                Array.Copy(bBuffer, 0, bBuf, bBufidx.Length, bBuffer.Length);

                cms01.SendFileToServer1A(ref bBuf);
            }
        }

        /// <summary>
        /// The timer is paused during the collection, so each new 60 s interval starts only after
        /// the collection finishes.
        /// </summary>
        private void timerMem_Tick(object sender, EventArgs e)
        {
            timerMem.Enabled = false;
            limpamemoria();
            timerMem.Enabled = true;
        }

        /// <summary>
        /// Ticks once a second while bSocket is set, and starts a connection only when the link is
        /// neither up nor already being attempted.
        /// </summary>
        private void timerSk_Tick(object sender, EventArgs e)
        {
            if (!bCliSk && !bCliSkConc)
            {
                bCliSkConc = true;
                iniSocket();
            }
        }

        /// <summary>
        /// Field 2 selects which of the two status images is shown; '#F1#VD1#', for example, shows
        /// pcbVdFx1 and hides pcbVmFx1, and an unknown code changes neither. Any line with at least
        /// three fields hides the default image, and every non-blank line is logged, even if
        /// parsing throws.
        /// </summary>
        private void trataDadosSemaforo(string Line)
        {
            if (Line.Trim() == "") return;
            try 
            {
                string[] sLDados = Line.Split('#');
                string sStatus = sLDados[2];
                sStatus = sStatus.ToUpper().Trim();
                switch (sStatus)
                {
                    case "VD0":
                        pcbVdFx1.Visible = false;
                        pcbVmFx1.Visible = true;
                        break;
                    case "VD1":
                        pcbVdFx1.Visible = true;
                        pcbVmFx1.Visible = false;
                        iMax--;
                        break;
                    case "VM0":
                        pcbVmFx1.Visible = false;
                        pcbVdFx1.Visible = true;
                        iMax--;
                        break;
                    case "VM1":
                        pcbVmFx1.Visible = true;
                        pcbVdFx1.Visible = false;
                        break;
                }

                pcbDefaultFx1.Visible = false;
            }
            catch { }
            atualizaLog(Line);
        }

        /// <summary>
        /// Runs on the UI thread and drives indicators from the text as well as logging it.
        /// #E1#/#S1# show and hide onL1, #E2#/#S2# do the same for onL2, and "Offline
        /// Canal"/"Online Canal" recolour the status box, so changing those texts changes the
        /// display.
        /// </summary>
        private void AddLog(string Line)
        {
            lblOut.Text = iOut.ToString();
            if (Line.Contains("#E1#")) { onL1.Visible = true; onL1.Update(); }
            if (Line.Contains("#S1#")) { onL1.Visible = false; onL1.Update(); }
            if (Line.Contains("#E2#")) { onL2.Visible = true; onL2.Update(); }
            if (Line.Contains("#S2#")) { onL2.Visible = false; onL2.Update(); }

            if (Line.Contains("Offline Canal")) pcbDefaultFx1.BackColor = Color.Salmon;
            if (Line.Contains("Online Canal")) pcbDefaultFx1.BackColor = Color.GreenYellow;
            // Pads the milliseconds to three digits: 7 becomes '0007', then '007'.
            String sMSec = ("000" + System.DateTime.Now.Millisecond);
            sMSec = sMSec.Substring(sMSec.Length - 3, 3);
            string Texto = String.Format("{0:HH:mm:ss}", System.DateTime.Now) + "." + sMSec + " - " + Line;
            // Keeps the box short: once it holds more than 20 lines, it is emptied before the next
            // entry.
            if (txtLog.Lines.Length > 20) txtLog.Clear();
            txtLog.Text += Texto + "\r\n";
            if (txtLog.Text.Length > 0)
            {
                // Moving the caret to the end before ScrollToCaret keeps the newest line in view.
                txtLog.Select(txtLog.Text.Length - 1, 0);
                txtLog.ScrollToCaret();
            }
        }

        /// <summary>
        /// Appends to Log\LOG_&lt;channel&gt;_&lt;yyyyMMdd&gt;.txt beside the executable, one file
        /// per channel per day. WriteLine plus the extra CRLF leaves a blank line after each entry,
        /// and errors are ignored.
        /// </summary>
        private void addLogTxt(string Line)
        {
            try
            {
                string sArquivo = "LOG_" + iCanal + "_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string spath = Path.GetDirectoryName(Application.ExecutablePath) + "\\Log\\";
                if (!Directory.Exists(spath)) Directory.CreateDirectory(spath);
                spath += sArquivo;
                String sMSec = ("000" + System.DateTime.Now.Millisecond);
                sMSec = sMSec.Substring(sMSec.Length - 3, 3);
                String sLinha = String.Format("{0:HH:mm:ss}", System.DateTime.Now) + "." + sMSec + " - " + Line;
                using (StreamWriter objWriter = new StreamWriter(spath, true, System.Text.Encoding.Default))
                {                  
                    objWriter.WriteLine(sLinha + "\r\n");
                    objWriter.Close();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Stops and releases all eight servers, each in its own try, so one failure does not skip
        /// the rest. Only data server A also aborts its receive thread, and unlike FormClosing no
        /// reset messages are sent.
        /// </summary>
        public void fecharServer()
        {
            try
            {
                if (servObjDadosA != null && servObjDadosA.isRunning())
                {
                    
                    servObjDadosA.StopServer();
                    servObjDadosA.fechaconexao();
                    try
                    {
                        servObjDadosA.threadReceiveServer.Abort();
                    }
                    catch { }
                    servObjDadosA = null;
                }
            }
            catch { }
            try
            {
                if (servObjDadosB != null && servObjDadosB.isRunning())
                {
                    servObjDadosB.StopServer();
                    servObjDadosB.fechaconexao();
                    servObjDadosB = null;
                }
            }
            catch { }
            try
            {
                if (servObjDadosC != null && servObjDadosC.isRunning())
                {
                    servObjDadosC.StopServer();
                    servObjDadosC.fechaconexao();
                    servObjDadosC = null;
                }
            }
            catch { }
            try
            {
                if (servObjDadosD != null && servObjDadosD.isRunning()) { servObjDadosD.StopServer(); servObjDadosD.fechaconexao(); servObjDadosD = null; }
                if (servObjDadosE != null && servObjDadosE.isRunning()) { servObjDadosE.StopServer(); servObjDadosE.fechaconexao(); servObjDadosE = null; }
            }
            catch { }
            try
            {
                if (servObjImgA != null && servObjImgA.isRunning())
                {
                    servObjImgA.StopServer();
                    servObjImgA.fechaconexao();
                    servObjImgA = null;
                }
            }
            catch { }
            try
            {
                if (servObjImgB != null && servObjImgB.isRunning())
                {
                    servObjImgB.StopServer();
                    servObjImgB.fechaconexao();
                    servObjImgB = null;
                }
            }
            catch { }
            try
            {
                if (servObjImgC != null && servObjImgC.isRunning())
                {
                    servObjImgC.StopServer();
                    servObjImgC.fechaconexao();
                    servObjImgC = null;
                }
            }
            catch { }
            addLogTxt("Server Fechando...");
        }

        /// <summary>
        /// Shutdown order: drop the socket link, write the reset S1 and then S2 with zero time and
        /// index, stop all servers, then set bFechado.
        /// </summary>
        private void FormServer_FormClosing(object sender, FormClosingEventArgs e)
        {
            
            if (CliSk != null)
            {
                CliSk.Disconnect();
                Thread.Sleep(250);
            }
            try
            {
                // The reset pair goes to shareFx even when bSocket sends normal traffic over
                // CliSk.
                string sMsg = "#F" + iCanal + "#S1#00000#00000#";
                shareFx.Write(Encoding.ASCII.GetBytes(sMsg + "                                       "));
                Thread.Sleep(50);
                sMsg = "#F" + iCanal + "#S2#00000#00000#";
                shareFx.Write(Encoding.ASCII.GetBytes(sMsg + "                                       "));
            }
            catch { }
            try
            {
                if (servObjDadosA != null && servObjDadosA.isRunning())
                {
                    servObjDadosA.StopServer();
                    servObjDadosA.fechaconexao();
                    try
                    {
                        if (servObjDadosA != null) servObjDadosA.threadReceiveServer.Abort();
                    }
                    catch { }
                    servObjDadosA = null;
                }
            }
            catch { }
            try
            {
                if (servObjDadosB != null && servObjDadosB.isRunning())
                {
                    servObjDadosB.StopServer();
                    servObjDadosB.fechaconexao();
                    try
                    {
                        if (servObjDadosB != null) servObjDadosB.threadReceiveServer.Abort();
                    }
                    catch { }
                    servObjDadosB = null;
                }
            }
            catch { }
            try
            {
                if (servObjDadosC != null && servObjDadosC.isRunning())
                {
                    servObjDadosC.StopServer();
                    servObjDadosC.fechaconexao();
                    try
                    {
                        if (servObjDadosC != null) servObjDadosC.threadReceiveServer.Abort();
                    }
                    catch { }
                    servObjDadosC = null;
                }
            }
            catch { }
            try
            {
                if (servObjDadosD != null && servObjDadosD.isRunning()) { servObjDadosD.StopServer(); servObjDadosD.fechaconexao(); servObjDadosD = null; }
                if (servObjDadosE != null && servObjDadosE.isRunning()) { servObjDadosE.StopServer(); servObjDadosE.fechaconexao(); servObjDadosE = null; }
            }
            catch { }
            try
            {
                if (servObjImgA != null && servObjImgA.isRunning())
                {
                    servObjImgA.StopServer();
                    servObjImgA.fechaconexao();
                    servObjImgA = null;
                }
            }
            catch { }

            try
            {
                if (servObjImgB != null && servObjImgB.isRunning())
                {
                    servObjImgB.StopServer();
                    servObjImgB.fechaconexao();
                    servObjImgB = null;
                }
            }
            catch { }

            try
            {
                if (servObjImgC != null && servObjImgC.isRunning())
                {
                    servObjImgC.StopServer();
                    servObjImgC.fechaconexao();
                    servObjImgC = null;
                }
            }
            catch { }

            bFechado = true;
        }
    }
}
