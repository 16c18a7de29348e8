/*
 * Connects to one camera of either TipoCamera kind, grabs single frames on request and hands them
 * out as JPEG bytes through OnCapturaCameraIdx and OnCapturaCamera. A frame can come from shared
 * memory, an HTTP snapshot, the itscam library, an AForge JPEG stream, RTSP frames passed to
 * capRTSP, or clsCamIP21000. Stream frames are kept with timestamps in the myFrames buffer. A
 * low-priority loop started by ThProcessar waits until enough time has passed after each queued
 * infraction frame, then raises OnVideo with a copy of that buffer. ProcessandoVideo turns such a
 * list into an AVI and a JPEG with a data band, optionally AES-encrypted. Image settings are
 * pushed from XML time tables by programacaoPuma, a reconnect thread reopens lost connections, and
 * every log line goes both to OnErroCamera and to a daily file.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Linq;

using Torteto;
using System.Collections;
using Torteto.MMS;
using System.Data;


using System.Net.Sockets;

using System.Net.NetworkInformation;
using AForge.Video;
using clsTarja;
using System.Timers;
using DistributedTh;
using System.Reflection;
using ClientIp12000;
using TClientSocket;
using System.Net.Security;
using System.Runtime.ConstrainedExecution;
using System.Security.Cryptography.X509Certificates;

namespace NorbeTec
{
    /// <summary>
    /// Instances are used from several threads at once. Stream callbacks and capRTSP append to
    /// myFrames, the ThProcessar loop reads and trims it, and CapturaFrame waits on bTerminou and
    /// vFarmes. lockRadar is the lock they share for myFrames, MsImgCap and vFarmes. lockCap only
    /// serializes itscam frame requests when the caller asks for it.
    /// </summary>
    public class ClsCameras

    {
        #region "Variaveis"

        /// <summary>
        /// When true, and the caller has not passed bVermelhoLig, CapturaFrame fetches type 0
        /// frames through an HTTP snapshot request. Otherwise it reads shared memory or calls
        /// itscam.
        /// </summary>
        public bool bCGIPuma = false;
        /// <summary>
        /// Latch set by modoAuto the first time it runs. Nothing in this class clears it, so the
        /// automatic iris, day/night and flash commands are sent at most once per instance.
        /// </summary>
        private bool bModoAuto = false;

        //sempre grava video nas infrações
        public bool bSalvaV = true;

        //verifica se roda como 544
        private bool bRadar544 = false;

        /// <summary>
        /// Read-failure counts for the ImagemA, ImagemG and IdxA shared-memory blocks. CapturaFrame
        /// reopens a block when its count passes 10 and then sets the count back to zero.
        /// Successful reads do not reset these counts; only iniShareMem does.
        /// </summary>
        private int iErroshareImage = 0;
        private int iErroshareImageG = 0;
        private int iErroshareImageIdx = 0;

        //Imagem Erro Byte
        private byte[] bImgErro = null;
        /// <summary>
        /// White 752x480 JPEG built in the constructor, delivered by CapturaFrame in place of a
        /// missing or undecodable RTSP frame. The salmon image in bImgErro is used instead when a
        /// shared-memory index never appears.
        /// </summary>
        private byte[] bImgErroRtsp = null;

        /// <summary>
        /// True while reconectaCamAuto is running. iniThreconectaCamAuto and CapturaFrame check it
        /// so that a second reconnect loop is not started while one is active.
        /// </summary>
        public bool breconectaCamAuto = false;
        public bool bConversao = false;
        public bool bConversaoOCR = false;

        //Guarda o CGI para capturar
        public string sCgiRTSP = "";

        /// <summary>
        /// Seconds used by ProcessandoVideo to choose the still JPEG. The first buffered frame
        /// whose time is no more than iTempoPan - 1 seconds before the infraction frame is saved.
        /// For example, 3 accepts a frame up to 2 s earlier, and frames after the infraction also
        /// qualify.
        /// </summary>
        public int iTempoPan = 0;

        // linha de captura para o log
        private string sCamLog = "0X";

        //Captura para preview das cameras
        private JPEGStream VideoStreamLive = new JPEGStream();

        // conftrola as mensagens do comando set
        private string sInicioSetCamOld = "";

        //captura do video das imagens
        private ClsImagemVideo cmdVideo = new ClsImagemVideo();

        /// <summary>
        /// Camera letter appended to sCanal in log messages and in the name of the ParamCam XML
        /// read by programacaoPuma.
        /// </summary>
        public string sLetraCam = "";

        //guarda o ip na puma
        public string sIPPuma = "";

        //guarda o idepois id para exit de outras conexões
        public int iIDPuma = -1;

        /// <summary>
        /// Decides how CapturaFrame grabs a type 1 frame when no video buffer is kept. True starts
        /// VideoStreamCap and waits for its callback; false does a single HTTP request through
        /// geImagemCgi.
        /// </summary>
        public bool bUsaAppForge = true;
        public bool bModoAvalicao = false;
        /// <summary>
        /// Optional second instance fed the same stream frames through its own
        /// VideoStreamCap_NewFrame2 whenever this instance buffers one.
        /// </summary>
        public ClsCameras camP1 = null;
        public bool bParadoLc = false;

        public bool bVermelhoInfAVP = false;
        public CsTarja cmdTarja = new CsTarja();

        private CsImagem cmd = new CsImagem();

        public string sEquipamento = "";

        /// <summary>
        /// When true, ProcessandoVideo AES-encrypts the finished AVI into a .Vry file instead of
        /// moving the plain AVI and JPEG to their final names.
        /// </summary>
        public bool bCripto = false;
        /// <summary>
        /// Encryption password bytes. ProcessandoVideo replaces them with the UTF-8 bytes of
        /// sEquipamento before each encryption, so the initial 10-byte array is not what gets used.
        /// </summary>
        private byte[] passwordBytes = new byte[10];

        public bool bVideo2 = false;
        public bool bVideoCapRTSP = false;
        /// <summary>
        /// Frame rate given to ClsImagemVideo when ProcessandoVideo starts a video.
        /// </summary>
        public int iFrameRateVideo = 10;

        /// <summary>
        /// Set by the parameterized constructor to whether TipoCam is type 0.
        /// </summary>
        public bool bTipoPuma = false;

        public struct VideoFrames
        {
            /// <summary>
            /// JPEG bytes of the frame. limpapassado and ProcessandoVideo shrink this to a one-byte
            /// array once the frame is no longer needed, so the large buffer can be collected.
            /// </summary>
            public byte[] bImg;
            /// <summary>
            /// Capture time, moved back by capRTSP's offset in milliseconds. Every age check in
            /// ProcessandoFrames, limpapassado and ProcessandoVideo compares this value.
            /// </summary>
            public DateTime tHora;
            /// <summary>
            /// Final path of the video. ProcessandoVideo derives the matching JPEG name by
            /// replacing 1.avi or 2.avi with 1.jpg or 2.jpg.
            /// </summary>
            public string sNomeF;
            /// <summary>
            /// Working path the AVI is written to before it is moved, or encrypted, to sNomeF.
            /// </summary>
            public string sNomeT;
            public string sParada;
            public string sTarja;
            /// <summary>
            /// Radar capture data drawn into the band by CsTarja. On the infraction frame it also
            /// supplies sNomeApagar, sFaixa and iIdx, which ProcessandoVideo uses.
            /// </summary>
            public CsTarja.CapturaRadar cap;
            public string sHoraVermelho;
            public bool bConversao;
        }

        /// <summary>
        /// Reusable staging value. VideoFrames is a struct, so each myFrames.Add stores a boxed
        /// copy, and later changes to vFarmes do not alter frames already buffered. CapturaFrame
        /// also polls vFarmes.bImg to learn whether a new RTSP frame arrived.
        /// </summary>
        public VideoFrames vFarmes = new VideoFrames();
        /// <summary>
        /// Rolling buffer of recent frames in capture order, guarded by lockRadar. capRTSP with
        /// bSalvaV false reduces it to the newest frame. Otherwise limpapassado drops frames older
        /// than iMaxTempo seconds from the front.
        /// </summary>
        public ArrayList myFrames = new ArrayList();


        // guarda o processamento do frame
        public int iProcLow = 0;



        public byte[] bImgFrames = new byte[1];

        /// <summary>
        /// Queue of infraction frames waiting for their video. ProcessandoFrames handles element 0
        /// and removes it once frames far enough past it exist.
        /// </summary>
        public ArrayList myFmInfracoes = new ArrayList();


        /// <summary>
        /// Video window in whole seconds. ProcessandoFrames waits iMaxTempo / 2 seconds after an
        /// infraction before cutting the video, and ProcessandoVideo keeps frames within iMaxTempo
        /// / 2 seconds on either side. limpapassado discards frames older than iMaxTempo. With 12
        /// that gives 6 s before, 6 s after and a 12 s buffer; integer division makes 13 behave as
        /// 6 too.
        /// </summary>
        public int iMaxTempo = 0;

        //Locker das cameras
        private Object lockCap = new object();

        /// <summary>
        /// Last error text, set by evErro, checaLog, the constructor and the reconnect code.
        /// AbreCam clears it first.
        /// </summary>
        public string _sErro = null;
        // Declaração do Log de erros
        private string sLogOld = "";
        /// <summary>
        /// Writer for the daily camera log, reopened by checaLog with AutoFlush, so each AddLog
        /// line reaches the disk at once.
        /// </summary>
        private StreamWriter swLog;

        /// <summary>
        /// Set false by iniDisparo and true when the control socket reports a connection.
        /// </summary>
        private bool bConectado = false;

        /// <summary>
        /// Tipos de Câmeras 
        /// </summary>
        public enum TipoCamera
        {
            /// <summary>
            /// Value 0 is the type handled through itscam connections, shared memory and HTTP
            /// snapshots. Value 1 goes through VideoStreamCap, RTSP frames or clsCamIP21000.
            /// </summary>
            Pumatronix = 0,

            Venetian = 1

        }

        /// <summary>
        /// Camera type chosen in the constructor. fechaCam, CapturaFrame and reconectaCamAuto
        /// branch on it.
        /// </summary>
        public TipoCamera TipoCam;

        //Variaveis da Puma
        private MJPEGStream VideoStreamPW = new MJPEGStream();


        //Variáveis da Venetian
        public JPEGStream VideoStreamCap = new JPEGStream();


        //Captura da Câmera
        public string sIpCamera = "192.168.0.170";
        /// <summary>
        /// Stream selector appended as the last query parameter of the triggered MJPEG URL built in
        /// openCamera.
        /// </summary>
        public string sCapturaStm = "stream=0";
        public string sPreviewStm = "stream=1";
        /// <summary>
        /// Handshake flag between frame callbacks and waiters. CapturaFrame clears it, starts a
        /// stream and polls it for up to 2000 ms; the NewFrame handlers, capRTSP and the error
        /// handlers set it back to true.
        /// </summary>
        public bool bTerminou = false;

        /// <summary>
        /// Latest decoded type 1 stream frame, replaced under lockRadar by the frame callbacks. The
        /// constructor and CapturaFrame test it for null to learn whether a frame arrived.
        /// </summary>
        public System.Drawing.Bitmap MsImgCap = null;

        /// <summary>
        /// JPEG quality passed to every itscam frame request.
        /// </summary>
        public int iPumaQualidade = 80;

        //Tamanhos IMG
        public int iImgLarg = 752;
        /// <summary>
        /// Together with iImgLarg this sizes the itscam receive buffer: 752 * 480 * 3 + 54 =
        /// 1,082,934 bytes in AbreCam and CapturaFrame, and 752 * 480 * 3 + 10240 in
        /// reconectaCamAuto.
        /// </summary>
        public int iImgAltu = 480;

        //Buffer
        private byte[] bFoto = null;
        /// <summary>
        /// Connection handle returned by itscam.criarConexao. It is copied to iIDPuma for the
        /// setting commands, used for frame requests and closed by fechaCam.
        /// </summary>
        private int IdSk = -1;
        /// <summary>
        /// True once a test frame was obtained, or when the configuration skips the test. Cleared
        /// by fechaCam and by a failed itscam frame request.
        /// </summary>
        public bool bCameraOK = false;
        /// <summary>
        /// Channel text that tags every event and names the shared-memory blocks and the ParamCam
        /// XML. It must be set before iniShareMem and programacaoPuma run, because those names are
        /// built from it.
        /// </summary>
        public string sCanal = "";
        public string sIDCamAtivo = "0";

        //Verifica se grava preview tempo
        private bool bVideoSim = false;

        //Locker do RADAR
        public Object lockRadar = new Object();
        /// <summary>
        /// Setting this to true ends the ProcessandoFrames loop and the reconnect loop.
        /// </summary>
        public bool bSair = false;

        public Thread ThreconectaCamAuto = null;
        /// <summary>
        /// Used for type 1 cameras whose CGI text contains netsdk. When set, frames come from its
        /// capImg, and fechaCam disconnects it instead of stopping VideoStreamCap.
        /// </summary>
        private clsCamIP21000 camIp12000 = null;
        /// <summary>
        /// Contents of the ParamCam XML, read on the first programacaoPuma call and kept. Later
        /// edits to that file are not reloaded by this instance.
        /// </summary>
        private DataSet dtsReceb=null;
        /// <summary>
        /// Yearly table from ProgCam.xml, reloaded on every programacaoPuma call when the file
        /// exists.
        /// </summary>
        private DataSet dtsProg = null;
        #endregion

        /// <summary>
        /// Construtor das câmeras que inclui armazenamento da imagem capturada
        /// </summary>
        public ClsCameras()
        {

        }

        /// <summary>
        /// Recebe um quadro do RTSP e guarda para o video
        /// </summary>
        public void capRTSP(byte[] item, int iOffSet = 0)
        {
            // Stores one RTSP frame as the newest buffer entry, stamped with the current time
            // minus iOffSet milliseconds; 200 gives a time 0.2 s in the past. With bSalvaV true
            // the bytes are first decoded into MsImgCap. A frame that cannot be decoded then
            // throws, is logged and never enters myFrames, and bTerminou stays false.
            try
            {
                lock (lockRadar)
                {
                    bTerminou = false;
                    if (bSalvaV) MsImgCap = new Bitmap(new MemoryStream(item));
                    vFarmes.bImg = item;
                    vFarmes.tHora = DateTime.Now.Subtract(new TimeSpan(0, 0, 0, 0, iOffSet));
                    if (bSalvaV) myFrames.Add(vFarmes);
                    else
                    {
                        // Without video saving the buffer shrinks to this single frame, which is
                        // all CapturaFrame's buffer mode needs.
                        myFrames.Clear();
                        myFrames.Add(vFarmes);
                    }
                    bTerminou = true;
                }
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (capRTS): " + sCanal + "/" + ex.Message);
            }
        }

        //tempo decorrido em segundos
        public long TempoDecorridoSeg(TimeSpan tIni, TimeSpan tFin)
        {
            // Sums the hour, minute and second components of the difference and drops the
            // fraction, so 1 h 2 min 3.9 s gives 3723. A tIni later than tFin gives a negative
            // total.
            long lTotal = 0;
            try
            {
                TimeSpan tDiff = tFin.Subtract(tIni);
                long lHoras = tDiff.Hours * 60L * 60L;
                long lMinutos = tDiff.Minutes * 60L;
                long lSegundos = tDiff.Seconds;
                lTotal = lHoras + lMinutos + lSegundos;
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (TempoDecorrido): " + ex.Message);
            }
            return lTotal;
        }

        //tempo decorrido em segundos
        public long TempoDecorridoSeg(DateTime tIni, DateTime tFin)
        {
            // DateTime form of the same sum. ProcessandoFrames, limpapassado and ProcessandoVideo
            // use it for their whole-second comparisons.
            long lTotal = 0;
            try
            {
                TimeSpan tDiff = tFin.Subtract(tIni);
                long lHoras = tDiff.Hours * 60L * 60L;
                long lMinutos = tDiff.Minutes * 60L;
                long lSegundos = tDiff.Seconds;
                lTotal = lHoras + lMinutos + lSegundos;
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (TempoDecorrido): " + ex.Message);
            }
            return lTotal;
        }

        //tempo decorrido em segundos com fração
        public double TempoDecorridoSeg2(DateTime tIni, DateTime tFin)
        {
            // Fractional form of the difference; frames 2.5 s apart give 2.5. ProcessandoVideo
            // uses it to pick the still image, where frames after the infraction give negative
            // values.
            double dTotal = 0;
            try
            {
                dTotal = tFin.Subtract(tIni).TotalSeconds;
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (TempoDecorrido2): " + ex.Message);
            }
            return dTotal;
        }

        /// <summary>
        /// Sends one ICMP echo with an 8-byte ASCII payload and waits up to 2000 ms. A
        /// PingException is logged and reported as true, so callers carry on as if the camera had
        /// answered. IPAddress.Parse runs before the try and throws for text that is not an
        /// address.
        /// </summary>
        public bool pingCam(string sIp)
        {
            Ping pingSender = new Ping();

            IPAddress address = IPAddress.Parse(sIp);

            string sData = "8BytesTo";

            byte[] buffer = Encoding.ASCII.GetBytes(sData);

            // Wait 2 seconds for a reply.
            int timeout = 2000;

            try
            {
                PingReply reply = pingSender.Send(address, timeout, buffer);
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (PingException ex)
            {
                atualizaLog("Erro: "+ex.Message);
                return true;
            }
        }

        #region "Processamento Salvando Video Thead e Motion..."

        /// <summary>
        /// Inicia o Processo que sempre roda parao refrash do bitmap
        /// </summary>
        public void ThProcessar()
        {
            try
            {
                // Starts ProcessandoFrames on a DistributedThread pinned to processor iProcLow at
                // the lowest priority. The constructor calls it for type 1 stream cameras when
                // video is enabled with a positive iTempo.
                ThCapturaProc = new DistributedThread(new ThreadStart(ProcessandoFrames));
                ThCapturaProc.ProcessorAffinity = iProcLow;
                ThCapturaProc.ManagedThread.Name = "ThreadProcessar4";
                ThCapturaProc.thread.Priority = ThreadPriority.Lowest;
                ThCapturaProc.Start();
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (ThProcessar): " + ex.Message);

            }
        }

        /// <summary>
        /// Handle of the ProcessandoFrames thread, aborted by fechaCam and by the loop itself after
        /// bSair ends it.
        /// </summary>
        private DistributedThread ThCapturaProc = null;

        public void ThProcessarVideo(ArrayList myFrames)
        {
            try
            {
                // Runs ProcessandoVideo on a low-priority thread for the given list, then polls
                // every 100 ms until that thread ends. The caller waits for the whole encoding, so
                // videos requested from one thread are made one after another while sharing
                // cmdVideo.
                ThCapturaProcVideo = new DistributedThread(new ParameterizedThreadStart(ProcessandoVideo));
                ThCapturaProcVideo.ProcessorAffinity = iProcLow;
                ThCapturaProcVideo.ManagedThread.Name = "ThreadProcessarVideo";
                ThCapturaProcVideo.thread.Priority = ThreadPriority.Lowest;
                ThCapturaProcVideo.Start(myFrames);
                while (ThCapturaProcVideo.thread.IsAlive) Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (ThProcessarVideo): " + ex.Message);

            }
        }

        /// <summary>
        /// Handle of the last video thread, aborted by fechaCam.
        /// </summary>
        DistributedThread ThCapturaProcVideo = null;

        //resize funcão para resize image bitmap
        public static Image resizeImage(Image image, int new_width, int new_height, int iTarja)
        {
            // The canvas is iTarja pixels taller than the scaled image. Only the top new_width x
            // new_height area is painted, which leaves the bottom strip for the band CsTarja
            // draws.
            Bitmap new_image = new Bitmap(new_width, new_height + iTarja);
            Graphics g = Graphics.FromImage(new_image);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            g.DrawImage(image, 0, 0, new_width, new_height);
            g.Dispose();
            return new_image;
        }

        private bool preparaImagem(byte[] imgP, CsTarja.CapturaRadar cap, ref Image bmp, string sHoraInf, string sTempoVideo, int iLargura = 800, string sVideoHraFrames = "", bool bConversao = false)
        {
            // Decodes imgP, scales it to the 800-pixel layout, adds the band area and draws the
            // band text from cap, returning the result through bmp. The incoming bmp is disposed
            // first, so callers must not keep using the image they passed. On any failure the
            // error is logged, the thread sleeps 5 s and false is returned; bmp may then hold an
            // intermediate image.
            bool bRet = false;
            //tamnho Img
            if (bmp != null) bmp.Dispose();
            bmp = new Bitmap(1, 1);
            try
            {
                // Band height before rounding: 70 for the simple band, otherwise 85, plus 10 for
                // infraction type 2.
                int iTarja = 70;
                if (!cmdTarja.bTSimples)
                {
                    iTarja = 85;
                    if (cap.sTipoInfracao == "2") iTarja += 10;
                }
                Image bmpAnt = bmp;
                bmp = byteToBitmap(imgP);
                bmpAnt.Dispose();
                // Height for an 800-pixel width, raised to the next even number by the loop below.
                // A 752 x 480 frame gives 480 * 800 / 752 = 510.6, truncated to 510, which is
                // already even.
                double dMult = 800.0 / bmp.Width;

                int iY = (int)(dMult * bmp.Height);

                double dDivide = iY / 2.0;
                double dd = (int)(dDivide) * 2;
                while (dd != iY)
                {
                    iY = iY + 1;
                    dDivide = iY / 2.0;
                    dd = (int)(dDivide) * 2;
                }


                // Grows the band until image plus band is even, so 510 + 85 = 595 becomes 510 + 86
                // = 596. The frame is then drawn 6 pixels shorter, which keeps the total even (504
                // + 86 = 590).
                dDivide = (iY + iTarja) / 2.0;
                dd = (int)(dDivide) * 2;
                while (dd != iY + iTarja)
                {
                    iTarja = iTarja + 1;
                    dDivide = (iY + iTarja) / 2.0;
                    dd = (int)(dDivide) * 2;
                }


                bmpAnt = bmp;
                bmp = resizeImage(bmp, iLargura, iY-6, iTarja);
                bmpAnt.Dispose();


                // Zero strings replace the sequence, stop time and advance time of cap before it
                // is passed by ref to the band routine.
                cap.sSequencia = "000000000";
                cap.sTempoParada = "000";
                cap.sTempoAvanco = "000";
                // The Jalteria bar is used only for infraction types "2" or "3" when the
                // certificate equals the seal and the capture is not a conversion. Every other
                // case gets the conversion bar.
                if ((cap.sTipoInfracao == "2" || cap.sTipoInfracao == "3") && cap.sCertificado==cap.sSelo && !cap.bConversao)
                {
                 
                    bmp = cmdTarja.GravaTarjaJalteria(ref cap, (Bitmap)bmp, iTarja, "Courier New", 9, false, 0, 0, false, true, bModoAvalicao, false, sHoraInf, sTempoVideo, sVideoHraFrames);

                }
                else bmp = cmdTarja.GravaTarjaConversao(ref cap, (Bitmap)bmp, iTarja, "Courier New", 9, false, 0, 0, false, true, bModoAvalicao, false, sHoraInf, sTempoVideo, sVideoHraFrames);



                bRet = true;

            }
            catch (Exception ex)
            {
                atualizaLog("Erro (preparaImagem): " + ex.Message);
                // The 5 s pause on failure also delays ProcessandoVideo's loop once for every
                // frame that fails.
                Thread.Sleep(5000);

            }
            return bRet;
        }

        //funcão que processa os frames e gera o video
        public void ProcessandoVideo(object myVideo)
        {
            // Builds one infraction video from a frame list whose last element is the infraction
            // frame; ProcessandoFrames appends it there before cloning the buffer. Nothing happens
            // while bSalvaV is false.
            if (!bSalvaV) return;

            string sVideoNome = "";
            string sVideoNomeF = "";
            string sVideoNomeJPG = "";
            string sVideoNomeFJPG = "";
            string sVideoNomeErro = "";

            int iCont = 0;
            try
            {


                // The handler is detached before it is attached, so cmdVideo.OnErroVideo keeps
                // one subscription however many videos are made.
                cmdVideo.OnErroVideo -= new ClsImagemVideo.ErroHandler(cmd_OnErroVideo);
                cmdVideo.OnErroVideo += new ClsImagemVideo.ErroHandler(cmd_OnErroVideo);

                ArrayList framesVideo = (ArrayList)myVideo;

                VideoFrames myImgIfr = new VideoFrames();
                // The infraction frame supplies the time centre, the band data and every output
                // file name.
                myImgIfr = (VideoFrames)framesVideo[framesVideo.Count - 1];

                VideoFrames fImg = new VideoFrames();



                // Captura Infrações e imagens para gerar video
                int iIdxTempo = 0;


                Image bmp = null;
                Image bmpAntigo = null;

                DateTime tHoraVermelho = new DateTime();


                // Nome do Video
                sVideoNome = myImgIfr.sNomeT;
                sVideoNomeF = myImgIfr.sNomeF;
                // JPEG names follow the AVI names, so a name ending in x2.avi becomes x2.jpg.
                sVideoNomeJPG = myImgIfr.sNomeT.Replace("1.avi", "1.jpg").Replace("2.avi", "2.jpg");
                sVideoNomeFJPG = myImgIfr.sNomeF.Replace("1.avi", "1.jpg").Replace("2.avi", "2.jpg");

                // Prefix of leftover files. The 1 and 2 AVI and JPEG files with this prefix are
                // deleted at the end, whether or not the video was made.
                sVideoNomeErro = myImgIfr.cap.sNomeApagar;

                TimeSpan tDiffV;

                // Lane and index text, used only in the completion message.
                string sFaixa = myImgIfr.cap.sFaixa + "/" + myImgIfr.cap.iIdx.ToString();


                iCont = 0;

                string sHoraInf = string.Format("{0:HH:mm:ss}", myImgIfr.tHora);
                bool bimgVermelha = false;

                // The infraction frame itself, the last element, is left out of the loop.
                for (int i = 0; i < framesVideo.Count - 1; i++)
                {
                    fImg = (VideoFrames)framesVideo[i];
                    double dPassou = TempoDecorridoSeg2(fImg.tHora, myImgIfr.tHora);

                    // Only the first qualifying frame becomes the still. bimgVermelha is set
                    // before decoding, so a frame that fails to decode still ends the search.
                    if (!bimgVermelha && dPassou <= iTempoPan - 1)
                    {
                        try
                        {
                            bimgVermelha = true;
                            using (Bitmap novaImg = new Bitmap(new MemoryStream(fImg.bImg)))
                            {
                                string sHoraImg = fImg.tHora.ToShortDateString() + " " + fImg.tHora.ToLongTimeString();
                                Image Img = (Bitmap)novaImg.Clone();

                                // The still also gets the band. Its video-time text is empty and
                                // its frame-time text is the full date and time of that frame.
                                if (preparaImagem(fImg.bImg, myImgIfr.cap, ref Img, sHoraInf, "", 800, sHoraImg, myImgIfr.bConversao))
                                {
                                    if (bSalvaV) Img.Save(sVideoNomeJPG, ImageFormat.Jpeg);
 
                                }

                                novaImg.Dispose();
                                Img.Dispose();
                                Img = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            if (OnErroCamera != null) OnErroCamera("Erro (Pan Video): " + ex.Message, sCanal);
                        }
                    }

                    // Distance from the infraction in whole seconds, taken in either direction; a
                    // frame 4.8 s before it gives 4.
                    if (fImg.tHora < myImgIfr.tHora) iIdxTempo = (int)TempoDecorridoSeg(fImg.tHora, myImgIfr.tHora); else iIdxTempo = (int)TempoDecorridoSeg(myImgIfr.tHora, fImg.tHora);
                    // Frames within iMaxTempo / 2 seconds on either side go into the video, so
                    // iMaxTempo 12 keeps distances 0 to 6.
                    if (iIdxTempo <= iMaxTempo / 2)
                    {



                        // bmpAntigo stays null until a frame in the window has been prepared, so
                        // this branch opens the video with the first such frame.
                        if (bmpAntigo == null)
                        {
                            myImgIfr.cap.sHora = string.Format("{0:HH:mm:ss}", myImgIfr.tHora);


                            // The first frame in the window becomes time zero. Every later frame
                            // is stamped with its offset from it, so this first frame's offset is
                            // 0 s.
                            tHoraVermelho = fImg.tHora;
                            tDiffV = fImg.tHora.Subtract(tHoraVermelho);
                            string sHoraVid = fImg.tHora.ToShortDateString() + " " + fImg.tHora.ToLongTimeString();



                            if (preparaImagem(fImg.bImg, myImgIfr.cap, ref bmp, sHoraInf, (int)tDiffV.TotalSeconds + " seg / Horário vídeo: " + string.Format("{0:HH:mm:ss}", fImg.tHora), 800, sHoraVid, myImgIfr.bConversao)) bmpAntigo = (Bitmap)bmp.Clone();

                            cmdVideo.iFrameRateVideo = iFrameRateVideo;
                            // If the video cannot be started the loop stops; fechavideo is still
                            // called after the loop.
                            if (bSalvaV && !cmdVideo.iniciaVideo(sVideoNome, bmp, tDiffV, iFrameRateVideo))
                            {
                                break;
                            }



                            iCont++;

                        }

                        else
                        {
                            myImgIfr.cap.sHora = string.Format("{0:HH:mm:ss}", fImg.tHora);

                            tDiffV = fImg.tHora.Subtract(tHoraVermelho);
                            string sHoraVid = fImg.tHora.ToShortDateString() + " " + fImg.tHora.ToLongTimeString();

                            // A frame that fails preparation is replaced by a clone of the last
                            // good one, so the video still gets a frame for each buffered image.
                            if (preparaImagem(fImg.bImg, myImgIfr.cap, ref bmp, sHoraInf, (int)tDiffV.TotalSeconds + " seg / Horário vídeo: " + string.Format("{0:HH:mm:ss}", fImg.tHora), 800, sHoraVid, myImgIfr.bConversao))
                                bmpAntigo = (Bitmap)bmp.Clone();
                            else
                                bmp = (Bitmap)bmpAntigo.Clone();

                            tDiffV = fImg.tHora.Subtract(tHoraVermelho);

                            // GravaFrame takes bmp by ref together with the elapsed time since the
                            // first frame; a frame 1.5 s later gets 00:00:01.5.
                            if (bSalvaV) cmdVideo.GravaFrame(ref bmp, tDiffV);


                            // Once written, the image bytes are released and the list slot is
                            // cleared.
                            fImg.bImg = new byte[1];

                            framesVideo[i] = fImg;
                            framesVideo[i] = null;
                            iCont++;

                        }
                    }
                }

                // Closes the writer after the loop, including when the loop stopped early.
                cmdVideo.fechavideo();


                try
                {
                    if (bmp != null) bmp.Dispose();
                    bmp = null;

                    if (bmpAntigo != null) bmpAntigo.Dispose();
                    bmpAntigo = null;
                }
                catch { }

                framesVideo.Clear();
                framesVideo = null;
                // A forced collection runs after the frame list and bitmaps are released, because
                // they can hold many decoded images.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                if (bSalvaV)
                {
                    if (OnErroCamera != null) OnErroCamera("DV: Video Finalizado: " + sFaixa, sCanal);
                }
            }
            catch (Exception ex)
            {

                // Subscribers receive this error twice: once with sCanal through atualizaLog and
                // once with channel "0". The file handling below still runs.
                atualizaLog("Erro (ProcessandoVideo): " + ex.Message);
                if (OnErroCamera != null) OnErroCamera("Erro (ProcessandoVideo): " + ex.Message, "0");


            }

            try
            {
                //criptografa o video se necessario
                if (File.Exists(sVideoNome))
                {

                    // Encryption path: the whole AVI is read into memory and encrypted with the
                    // UTF-8 bytes of sEquipamento as password. The result is written next to it
                    // with a .Vry extension and moved to the final name with .Vry, and the plain
                    // AVI is deleted. The still JPEG is not moved on this path.
                    if (bCripto)
                    {
                        passwordBytes = UTF8Encoding.UTF8.GetBytes(sEquipamento);


                        byte[] bImgCryp = File.ReadAllBytes(sVideoNome);

                        byte[] encriptado = ClSeguranca.AES.AES_Encrypt(bImgCryp, passwordBytes);

                        // CreateNew throws if a .Vry file of that name already exists. The catch
                        // below then logs it, the plain AVI stays where it is and the leftover
                        // cleanup is skipped.
                        FileStream wrFile = new FileStream(sVideoNome.Replace(".avi", ".Vry"), FileMode.CreateNew);
                        wrFile.Write(encriptado, 0, encriptado.Length);
                        wrFile.Close();

                        File.Move(sVideoNome.Replace(".avi", ".Vry"), sVideoNomeF.Replace(".avi", ".Vry"));
                        try
                        {
                            File.Delete(sVideoNome);
                        }
                        catch { }

                    }
                    else
                    {

                        if (bSalvaV)
                        {

                            if (bSalvaV)
                            {
                                // Plain path: the AVI and the JPEG are moved to their final names.
                                // File.Move throws if a target already exists, which also skips
                                // the cleanup below.
                                File.Move(sVideoNome, sVideoNomeF);
                                File.Move(sVideoNomeJPG, sVideoNomeFJPG);
                            }
                        }
                        else
                        {
                            File.Delete(sVideoNome);
                            File.Delete(sVideoNomeJPG);

                        }

                    }
                }


                // With prefix P this removes P1.avi, P1.jpg, P2.avi and P2.jpg when they exist.
                if (File.Exists(sVideoNomeErro + "1.avi")) File.Delete(sVideoNomeErro + "1.avi");
                if (File.Exists(sVideoNomeErro + "1.jpg")) File.Delete(sVideoNomeErro + "1.jpg");

                if (File.Exists(sVideoNomeErro + "2.avi")) File.Delete(sVideoNomeErro + "2.avi");
                if (File.Exists(sVideoNomeErro + "2.jpg")) File.Delete(sVideoNomeErro + "2.jpg");

            }
            catch (Exception ex)
            {
                atualizaLog("Erro (CryptoVideo): " + ex.Message);
            }
        }

        private void cmd_OnErroVideo(string ErroMsg, string sCanal)
        {

            // Passes ClsImagemVideo errors unchanged to OnErroCamera.
            if (OnErroCamera != null) OnErroCamera(ErroMsg, sCanal);

        }
        //Converte o array de bytes em um objeto Bitmap
        private Bitmap byteToBitmap(byte[] bImg)
        {
            // The MemoryStream is left open because a Bitmap built from a stream needs that stream
            // for its whole lifetime.
            return new Bitmap(new MemoryStream(bImg));
        }

        //funcão que verifica fotos infração e salva no video
        private void ProcessandoFrames()
        {
            // Polls every 30 ms until bSair is set. When an infraction is queued, its time is
            // compared with the newest buffered frame. Once that frame is at least iMaxTempo / 2
            // seconds later (6 s with iMaxTempo 12), the infraction frame is appended to myFrames,
            // the list is cloned under lockRadar and OnVideo is raised with the clone. Without
            // queued infractions the loop only trims old frames.
            VideoFrames myImgAux = new VideoFrames();
            VideoFrames myImg = new VideoFrames();
            VideoFrames myImgIfr = new VideoFrames();
            bool sVideoOk = false;
            while (!bSair)
            {
                try
                {
                    if (myFrames.Count > 0)
                    {

                        if (myFmInfracoes.Count > 0)
                        {
                            lock (lockRadar) myImg = (VideoFrames)myFrames[myFrames.Count - 1];
                            myImgIfr = (VideoFrames)myFmInfracoes[0];

                            int iPassou = (int)TempoDecorridoSeg(myImgIfr.tHora, myImg.tHora);
                            if (iPassou >= iMaxTempo / 2)
                            {
                                ArrayList myVideo;
                                lock (lockRadar)
                                {
                                    // Appending under the same lock as the clone puts the
                                    // infraction frame last in the copy, where ProcessandoVideo
                                    // looks for it. The frame also stays in myFrames until
                                    // limpapassado ages it out.
                                    myFrames.Add(myImgIfr);
                                    // ArrayList.Clone is shallow, but the elements are boxed
                                    // structs and the buffer only replaces them, so later buffer
                                    // changes do not reach the copy.
                                    myVideo = (ArrayList)myFrames.Clone();
                                }


                                // The infraction is dequeued even when OnVideo has no subscriber,
                                // and then no video is made for it.
                                if (OnVideo != null) OnVideo(myVideo);
                                myFmInfracoes[0] = null;
                                myImgIfr.bImg = null;
                                myFmInfracoes.RemoveAt(0);
                                limpapassado();
                            }
                        }
                        else
                        {
                            limpapassado();

                        }
                    }

                }
                catch (Exception ex) { atualizaLog("Erro (ProcessandoFrames): " + ex.Message); }
                // A 30 ms poll. myFmInfracoes is a plain ArrayList and is read here without
                // lockRadar; myFrames is read and changed under it.
                Thread.Sleep(30);
            }
            try
            {
                // The loop's own thread is aborted once bSair has ended the loop.
                ThCapturaProc.thread.Abort();
            }
            catch
            {
            }
        }

        //limpa quadros antigos
        private void limpapassado()
        {
            // Removes frames from the front of myFrames while the oldest is more than iMaxTempo
            // whole seconds old. With 12, a 13 s old frame goes and a 12.9 s old one stays. It
            // stops at the first frame young enough, which relies on capture order. Each pass
            // checks one frame under lockRadar, then sleeps 10 ms outside the lock.
            try
            {
                bool bOk = true;
                VideoFrames myImgAux = new VideoFrames();
                while (bOk)
                {
                    lock (lockRadar)
                    if (myFrames.Count > 0)
                    {
                        // Null slots are removed without an age check.
                        if (myFrames[0] != null)
                        {
                            try
                            {
                                myImgAux = (VideoFrames)myFrames[0];
                                int iPassou = (int)TempoDecorridoSeg(myImgAux.tHora, DateTime.Now);
                                if (iPassou > iMaxTempo)
                                {
                                    // Before removal, the boxed copy is replaced by one whose
                                    // image arrays are one byte long, which drops the references
                                    // to the large buffers.
                                    myImgAux.bImg = new byte[1];
                                    myImgAux.cap = new CsTarja.CapturaRadar();
                                    myImgAux.cap.bImg = new byte[1];
                                    myImgAux.cap.bImgP = new byte[1];


                                    myFrames[0] = myImgAux;


                                    myFrames.RemoveAt(0);
                                }
                                else bOk = false;

                            }
                            catch
                            {
                                // A frame whose check throws is removed the same way.
                                try
                                {
                                    myImgAux.bImg = new byte[1];
                                    myImgAux.cap = new CsTarja.CapturaRadar();
                                    myImgAux.cap.bImg = new byte[1];
                                    myImgAux.cap.bImgP = new byte[1];




                                    myFrames[0] = myImgAux;


                                    myFrames.RemoveAt(0);

                                }
                                catch
                                { }
                            }
                        }
                        else myFrames.RemoveAt(0);
                    }
                    Thread.Sleep(10);
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (limpapassado): " + ex.Message);
                // An exception whose message contains Object is logged and then ends the whole
                // application through Application.Exit.
                if (ex.Message.Contains("Object"))
                {
                    atualizaLog("Erro Crítico (limpapassado): Fechando sistema...");
                    Application.Exit();
                }
            }
        }
        #endregion


        #region "Configurações "
        private void modoAuto()
        {
            // Sends the default settings to the camera once: auto iris on, day/night mode 0 and
            // flash 5, with 250 ms pauses, through the handle stored by AbreCam.
            if (bModoAuto) return;
            atualizaLog("Ajuste: Cam:" + sCanal + sLetraCam + " - Modo Automático..");
            bModoAuto = true;

            int idPuma = iIDPuma; ;

            setaLenteAutoIrisC(idPuma, 1);
            Thread.Sleep(250);
            //definir como automatico
            setaModoDayNightC(idPuma, 0); // 0 automatico - 1 day 2 night
            Thread.Sleep(250);



            //Auto Flash
            setaFlashC(idPuma, 5);


        }
     
        /// <summary>
        /// Seta os parâmetros predefinidos no modo day, night, day/night na puma...
        /// </summary>
        public void programacaoPuma()
        {
            try
            {
                // Reads the per-camera table .\ParamCam{sCanal}{sLetraCam}.xml, so channel 1
                // letter A reads ParamCam1A.xml. Without that file the camera is put in automatic
                // mode instead.
                string sXml = ".\\ParamCam" + sCanal + sLetraCam + ".xml";

                //Verifica se existe programação não existe para nao programar
                if (!File.Exists(sXml))
                {

                    modoAuto();

                    if (!bModoAuto) atualizaLog("Ajuste: Cam:" + sCanal + sLetraCam + " - Modo Automático..");

                    return;
                }


                // le os parametros programados no xml
                if (dtsReceb ==null)
                {
                    // The table is loaded only on the first call and then kept for the life of the
                    // instance.
                    dtsReceb = new DataSet();
                    dtsReceb.ReadXml(sXml);

                }


                if (dtsReceb == null || dtsReceb.Tables.Count == 0)
                {
                    modoAuto();
                    if (!bModoAuto) atualizaLog("Ajuste: Cam:" + sCanal + sLetraCam + " - Modo Automático..");
                    return;
                }

                string sInicio = "";
                string sFinal = "";
                int iRow = -1;
                bool bInicio = false;
                string scam = "";

                bool bAnual = false;
                try
                {
                    // The yearly table is used only when ProgCam.xml has at least 365 rows and the
                    // per-camera table has at least 6. The period index 0 to 5 chosen from the
                    // yearly table is later used as a row of the per-camera table.
                    if(File.Exists(".\\ProgCam.xml"))
                    {
                        dtsProg = new DataSet();
                        dtsProg.ReadXml(".\\ProgCam.xml");

                        bAnual = dtsProg.Tables[0].Rows.Count >= 365 && dtsReceb.Tables[0].Rows.Count >=6;
                    }
                }
                catch
                {
                    atualizaLog($"Erro Programção Anual!");
                }

                if (!bAnual)
                {

                    // Daily mode: the first row whose Inicio:00 to Final:59 window contains the
                    // current time is chosen. Inicio 06:00 and Final 17:59 cover 06:00:00 up to,
                    // but not including, 17:59:59.
                    for (int i = 0; i < dtsReceb.Tables[0].Rows.Count; i++)
                    {
                        sInicio = dtsReceb.Tables[0].Rows[i]["Inicio"].ToString() + ":00";
                        sFinal = dtsReceb.Tables[0].Rows[i]["Final"].ToString() + ":59";
                        scam = dtsReceb.Tables[0].Rows[i]["CAM"].ToString();
                        string horaAtual = DateTime.Now.ToLongTimeString();

                        //verifica se esta na hora limite
                        if (Convert.ToDateTime(horaAtual) >= Convert.ToDateTime(sInicio) && Convert.ToDateTime(horaAtual) < Convert.ToDateTime(sFinal))
                        {
                            // A row is applied only when its window differs from the last one
                            // applied. Repeated calls inside the same window therefore send
                            // nothing after the first.
                            if (sInicioSetCamOld != sInicio + "/" + sFinal)
                            {
                                iRow = i;

                                sInicioSetCamOld = sInicio + "/" + sFinal;

                            }
                            bInicio = true;
                            break;
                        }
                        // Waits 100 ms after each row that does not match.
                        Thread.Sleep(100);
                    }
                }
                else
                {
                    try
                    {
                        int iAno = 2024;
                        string horaAtual = DateTime.Now.ToLongTimeString();
                        // Looks up today's month and day under a fixed year in the Data column. If
                        // that date is missing, all earlier dates are selected and row 0 of the
                        // result is used. An empty result makes result[0] throw, and the error is
                        // logged as FiltroProg.
                        string filtro = "Data = '" + iAno.ToString() + string.Format("{0:-MM-dd}", DateTime.Now) + "'";
                        DataRow[] result = dtsProg.Tables[0].Select(filtro);

                        if(result.Count()==0)
                        {
                            atualizaLog($"Erro: Data Indisponível Prog");
                            result = dtsProg.Tables[0].Select("Data < '" + iAno.ToString() + string.Format("{0:-MM-dd}", DateTime.Now) + "'");
                        }

                        // Columns are read as start/end pairs from index 2: 2/3 for period 0, 4/5
                        // for period 1, up to 12/13 for period 5. Unlike daily mode the end time
                        // is inclusive. iId advances only when the current time falls outside the
                        // pair.
                        int iId = 2;
                        for (int i = 0; i < 6; i++)
                        {
                            
                            sInicio = result[0][iId].ToString();
                            sFinal = result[0][iId+1].ToString();
                           
                            //verifica se esta na hora limite
                            if (Convert.ToDateTime(horaAtual) >= Convert.ToDateTime(sInicio) && Convert.ToDateTime(horaAtual) <= Convert.ToDateTime(sFinal))
                            {
                                if (sInicioSetCamOld != sInicio + "/" + sFinal)
                                {
                                    iRow = i;
                                    bInicio = true;
                                    sInicioSetCamOld = sInicio + "/" + sFinal;
                                    break;

                                }
                                
                               
                            }
                            else iId += 2;
                        }

                    }
                    catch (Exception ex)
                    {
                        atualizaLog($"Erro (FiltroProg): " + ex.Message);
                    }

                }

                // verifica se tem record no xml caso contrario seta no modo automatico
                if (dtsReceb.Tables[0].Rows.Count == 0)
                {

                    // An empty per-camera table falls back to automatic mode.
                    modoAuto();
                    if (!bModoAuto) atualizaLog("Ajuste: Cam:" + sCanal + sLetraCam + " - Modo Automático..");
                }
                else
                {
                    //faz o set na puma 
                    {
                        // AjustaCam runs only when this call found a new window and set iRow.
                        if (bInicio && iRow > -1)
                        {
                            atualizaLog("XML: " + sXml);
                            AjustaCam(ref dtsReceb, iRow);
                            atualizaLog("Ajuste: " + sCanal + "/" + sInicio + "-" + sFinal);
                        }
                    }
                }



            }
            catch (Exception e)
            {
                atualizaLog("Erro (programacaoPuma) Canal-" + sCanal + " / Letra-" + sLetraCam + "\r\n" + e.Message);
            }
            
        }

        /// <summary>
        /// Efetua o Ajuste dependendo da programação enviada pelo servidor para a camera
        /// </summary>
        /// <param name="dtsReceb">Dataset onde se encontra as configurações da câmera</param>
        /// <param name="iRow">Row do horário para ser enviado para a camera</param>
        private void AjustaCam(ref DataSet dtsReceb, int iRow)
        {
            try
            {
                // Sends the columns of row iRow in a fixed order: 2 brightness, 3 contrast, 4
                // saturation, 5 auto iris, 6 day/night, 7 target level, 8 gamma, 9 shutter type,
                // 10 fixed shutter, 11 maximum shutter, 12 gain type, 13 fixed gain, 14 maximum
                // gain. A 250 ms pause follows each, about 3.25 s in all. Each value goes through
                // Convert.ToInt16, so an empty or non-numeric cell throws and skips the remaining
                // settings, which the catch logs.
                int idPuma = iIDPuma;


                setaBrilhoC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][2].ToString()));
                Thread.Sleep(250);
                setaContrasteC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][3].ToString()));
                Thread.Sleep(250);
                setaSaturacaoC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][4].ToString()));
                Thread.Sleep(250);


                //IRIS

                setaLenteAutoIrisC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][5].ToString()));
                Thread.Sleep(250);

                //day e night


                setaModoDayNightC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][6].ToString())); // 0 automatico - 1 day 2 night
                Thread.Sleep(250);

                setaNivelDesejadoC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][7].ToString()));
                Thread.Sleep(250);
                setaGammaC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][8].ToString()));
                Thread.Sleep(250);
                setaTipoShutterC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][9].ToString()));
                Thread.Sleep(250);
                setaShutterFixoC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][10].ToString()));
                Thread.Sleep(250);
                setaShutterMaximoC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][11].ToString()));
                Thread.Sleep(250);
                setaTipoGanhoC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][12].ToString()));
                Thread.Sleep(250);
                setaGanhoFixoC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][13].ToString()));
                Thread.Sleep(250);
                setaGanhoMaximoC(idPuma, Convert.ToInt16(dtsReceb.Tables[0].Rows[iRow][14].ToString()));
                Thread.Sleep(250);




            }
            catch (Exception e)
            {
                atualizaLog("Erro (AjustaCam) Canal-" + sCanal + " / Letra-" + sLetraCam + "\r\n" + e.Message);
            }


        }

        #endregion

        #region "Abertura de Conexão e Propriedades da Câmera " // -------------------------------------------------------------------------
        /// <summary>
        /// Opens an itscam connection and tests it with one frame request. The handle is returned
        /// and stored in IdSk and iIDPuma even when the test frame fails, in which case bCameraOK
        /// is false. -1 is returned when the address contains X or an exception occurs.
        /// </summary>
        public int AbreCam(string sIp)
        {
            _sErro = null;
            if (sIp.Contains("X")) return -1;
            try
            {

                try
                {
                    // Any previous connection is closed first. fechaCam also aborts the
                    // frame-processing and video threads.
                    fechaCam();
                }
                catch
                { }
                bFoto = new byte[iImgLarg * iImgAltu * 3 + 54];
                IdSk = itscam.criarConexao(sIp);
                sIpCamera = sIp;

                int iRetorno = -1;
                iRetorno = itscam.requisitaFotoC(IdSk, ref bFoto, 1, iPumaQualidade);
                iIDPuma = IdSk;
                // A positive itscam status counts as success.
                bCameraOK = iRetorno > 0;
                if (bCameraOK)
                {
                    //testa se a conexão foi estabelecida
                    MemoryStream ms = new MemoryStream(bFoto);
                    // Decoding the returned bytes shows they form a real image. A decode failure
                    // reaches the outer catch, and the method returns -1.
                    Image OImagem = new Bitmap(ms);
                    byte[] bTste = imageToByteArray2(OImagem);
                    try
                    {
                        //desaloca o buffer
                        ms.Close();
                        ms.Dispose();
                        OImagem.Dispose();
                        OImagem = null;
                        bCameraOK = true;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    evErro("Erro Captura Frame Puma");
                    bCameraOK = false;

                }

            }
            catch (Exception ex)
            {
                evErro("AbreCam \r\nErro: " + ex.Message);
                return -1;
            }
            return IdSk;
        }


        /// <summary>
        /// These le* and seta* methods pass the given handle straight to itscam and return its
        /// value or status unchanged, with no connection check here.
        /// </summary>
        public int leFlashC(int Id) //Leitura da intensidade do artefato de iluminação
        {
            return itscam.leFlashC(Id);
        }

        public int leBrilhoC(int Id)
        {
            return itscam.leBrilhoC(Id);
        }

        public int leContrasteC(int Id)
        {
            return itscam.leContrasteC(Id);
        }

        public int leSaturacaoC(int Id)
        {
            return itscam.leSaturacaoC(Id);
        }

        public int leStatusC(int Id)
        {
            return itscam.leStatusC(Id);
        }

        public int leAutoIrisC(int Id)
        {
            return itscam.leAutoIrisC(Id);
        }

        public int leModoDayNightC(int Id)
        {
            return itscam.leModoDayNightC(Id);
        }

        public int leSituacaoDayNightC(int Id)
        {
            return itscam.leSituacaoDayNightC(Id);
        }

        public int leTipoShutterC(int Id)
        {
            return itscam.leTipoShutterC(Id);
        }

        public int leShutterFixoC(int Id)
        {
            return itscam.leShutterFixoC(Id);
        }

        public int leShutterMaximoC(int Id)
        {
            return itscam.leShutterMaximoC(Id);
        }

        public int leValorShutterC(int Id)
        {
            return itscam.leValorShutterC(Id);
        }

        public int leTipoGanhoC(int Id)
        {
            return itscam.leTipoGanhoC(Id);
        }

        public int leGanhoFixoC(int Id)
        {
            return itscam.leGanhoFixoC(Id);
        }


        public int leGanhoMaximoC(int Id)
        {
            return itscam.leGanhoMaximoC(Id);
        }

        public int leNivelDesejadoC(int Id)
        {
            return itscam.leNivelDesejadoC(Id);
        }

        public int leGammaC(int Id)
        {
            return itscam.leGammaC(Id);
        }

        public int leValorGanhoC(int Id)
        {
            return itscam.leValorGanhoC(Id);
        }

        public int setaFlashC(int Id, int Ival)
        {
            return itscam.setaFlashC(Id, Ival);
        }
        public int setaModoDayNightC(int Id, int Ival)
        {
            return itscam.setaModoDayNightC(Id, Ival);
        }

        public int setaLenteAutoIrisC(int Id, int Ival)
        {
            return itscam.setaLenteAutoIrisC(Id, Ival);
        }

        public int setaFocoDayNightC(int Id, int Ival)
        {
            return itscam.setaFocoDayNightC(Id, Ival);
        }

        public int setaBrilhoC(int Id, int Ival)
        {
            return itscam.setaBrilhoC(Id, Ival);
        }

        public int setaContrasteC(int Id, int Ival)
        {
            return itscam.setaContrasteC(Id, Ival);
        }

        public int setaSaturacaoC(int Id, int Ival)
        {
            return itscam.setaSaturacaoC(Id, Ival);
        }

        public int setaShutterFixoC(int Id, int Ival)
        {
            return itscam.setaShutterFixoC(Id, Ival);
        }

        public int setaShutterMaximoC(int Id, int Ival)
        {
            return itscam.setaShutterMaximoC(Id, Ival);
        }

        public int setaTipoShutterC(int Id, int Ival)
        {
            return itscam.setaTipoShutterC(Id, Ival);
        }

        public int setaGanhoFixoC(int Id, int Ival)
        {
            return itscam.setaGanhoFixoC(Id, Ival);
        }

        public int setaGanhoMaximoC(int Id, int Ival)
        {
            return itscam.setaGanhoMaximoC(Id, Ival);
        }

        public int setaTipoGanhoC(int Id, int Ival)
        {
            return itscam.setaTipoGanhoC(Id, Ival);
        }

        public int setaNivelDesejadoC(int Id, int Ival)
        {
            return itscam.setaNivelDesejadoC(Id, Ival);
        }

        public int setaGammaC(int Id, int Ival)
        {
            return itscam.setaGammaC(Id, Ival);
        }


        public int lePosicaoZoomC(int Id)
        {
            return itscam.lePosicaoZoomC(Id);
        }

        public int setaZoomC(int Id, int zoom)
        {
            return itscam.setaZoomC(Id, zoom);
        }

        public int setaPosicaoZoomC(int Id, int zoom)
        {
            return itscam.setaPosicaoZoomC(Id, zoom);
        }

        public int lePosicaoFocoC(int Id)
        {
            return itscam.lePosicaoFocoC(Id);
        }

        public int setaFocoC(int Id, int foco)
        {
            return itscam.setaFocoC(Id, foco);
        }

        public int setaPosicaoFocoC(int Id, int foco)
        {
            return itscam.setaPosicaoFocoC(Id, foco);
        }

        public int setaAutoFocoC(int Id, int autoFoco)
        {
            return itscam.setaAutoFocoC(Id, autoFoco);
        }

        public int leAutoFocoC(int Id)
        {
            return itscam.leAutoFocoC(Id);
        }

        #endregion

        #region "Captura das IMAGENS e Processo CGI, VENETIAN, TORVOTIA " 

        public void iniShareMem()
        {

            // Switches CapturaFrame to shared memory for type 0 cameras. It opens the blocks
            // IdxA{sCanal} at 1024 bytes, ImagemA{sCanal}, and ImagemG, the last two at 6231040
            // bytes each. CapturaFrame uses the same names and sizes when it reopens a failing
            // block.
            bRadar544 = true;

            shareIdx = new SharedMemory("IdxA" + sCanal, 1024);


            uint ibytes = 6231040;
            shareImage = new SharedMemory("ImagemA" + sCanal, ibytes);
            // ImagemG has no channel suffix, so every instance reads the same block.
            shareImageG = new SharedMemory("ImagemG", ibytes);

            iErroshareImage = 0;
            iErroshareImageG = 0;
            iErroshareImageIdx = 0;

        }
        /// <summary>
        /// Shared-memory blocks opened by iniShareMem. CapturaFrame replaces each one with a new
        /// instance after more than 10 read errors.
        /// </summary>
        private SharedMemory shareImage;
        private SharedMemory shareImageG;
        private SharedMemory shareIdx;

        /// <summary>
        /// Construtor das câmeras que inclui armazenamento da imagem capturada passando o login e a senha
        /// </summary>
        /// <param name="_sErroR">Variável na qual se armazena o último erro do componente de câmera.</param>
        /// <param name="TCam">Variável na qual se passa o tipo da câmera (Pumatronix ou Venetian).</param>
        /// <param name="sIpCam">Variável na qual se passa o IP da câmera. </param>
        /// <param name="sCgi">Variável na qual se armazena o caminho da imagem na câmera (Apenas para câmera VENETIAN).</param>
        /// <param name="bAtiva">Variável na qual se informa se a câmera deve ser retornar a imagem ao invés de apenas simular a existência da câmera.</param>
        public ClsCameras(bool b544, ref string _sErroR, TipoCamera TCam, string sIpCam, IntPtr HandlePbx, string _sCamLog, string sCgi = "/cgi-bin/snap_cgi?channel=0&user=admin&pwd=admin", bool bVideo = false, int iTempo = 0, bool bAtiva = true, bool bVideoRTSP = false)
        {

            // Builds the two substitute images from one 752x480 bitmap: painted salmon for
            // bImgErro, then white for bImgErroRtsp.
            Image OImagem = new Bitmap(752, 480);

            cmd.PintaRetanguloCor(ref OImagem, Color.Salmon);
            bImgErro = imageToByteArray2(OImagem);

            cmd.PintaRetanguloCor(ref OImagem, Color.White);
            bImgErroRtsp = imageToByteArray2(OImagem);

            // Salvando Log
            sCamLog = _sCamLog;

            // inicia a variavel som erro
            _sErro = null;


            // Construtor ClsCameras
            try
            {
                // With video enabled, a one-second test AVI is written, closed and deleted, which
                // runs the video writer once before real use. Any failure is ignored.
                if (bVideo | bVideoRTSP)
                {
                    try
                    {
                        cmdVideo.iniciaVideo(".Teste.avi", new Bitmap(800, 600), new TimeSpan(0, 0, 1), 0);
                        cmdVideo.fechavideo();
                        File.Delete(".Teste.avi");

                    }
                    catch { }
                }


                #region "Define tipo de Cãmera Puma ou Venétian"

                sIpCamera = sIpCam;
                TipoCam = TCam;
                bTipoPuma = TipoCam == TipoCamera.Pumatronix;

                // When the camera does not answer the ping nothing is opened, bCameraOK stays
                // false and only a log line is written.
                if (pingCam(sIpCamera))
                {
                    // With b544 and type 0 no connection is opened and the camera is marked usable
                    // at once. Frames are then read from shared memory after iniShareMem.
                    if (b544 && TipoCam == TipoCamera.Pumatronix)
                    {
                        bCameraOK = true;
                        bVideoSim = bVideo;
                    }
                    else
                    {


                        //verifica se tipo Puma
                        if (TipoCam == TipoCamera.Pumatronix)
                        {

                            //cria uma conexão fixa para ja informa se a camera esta OK
                            AbreCam(sIpCamera);

                        }
                        else if (TipoCam == TipoCamera.Venetian) //Ip 12000 Venetian usa o RTSP
                        {

                            //captura com prepara para clsimg sendo usado para replay e salva infração


                            if (!sCgi.Contains("netsdk"))
                            {


                                // `|` binds tighter than `&&`, so this reads as (bVideoRTSP or
                                // bVideo) and iTempo > 0.
                                if (bVideoRTSP | bVideo && iTempo > 0)
                                {
                                    // Truncation to int makes iTempo 10 give 12.
                                    iMaxTempo = (int)(iTempo + (2.3 - 0)); //Pega o tempo gravado no XMl (iProcessa + o infracao.ini (2 segundos (2\10))*-1 para ínicio do vídeo do flash)

                                    ThProcessar();

                                }

                                // In the CGI text # stands for @. The stream source gets @, while
                                // CGI keeps #, which CapturaFrame converts again when it splits
                                // out credentials.
                                VideoStreamCap.Source = "http://" + sIpCam + sCgi.Replace("#", "@");
                                VideoStreamCap.CGI = "http://" + sIpCam + sCgi;
                                VideoStreamCap.VideoSourceError += new VideoSourceErrorEventHandler(VideoStreamCap_VideoSourceError);
                                VideoStreamCap.NewFrame2 += new NewFrameEventHandler2(VideoStreamCap_NewFrame2);
                                VideoStreamCap.RequestTimeout = 10000;

                                // A source with at least two @ signs is read as
                                // address@login@password; source@user@pw gives source, login user
                                // and password pw.
                                string[] s = VideoStreamCap.Source.Split('@');
                                if (s.Length > 2)
                                {

                                    VideoStreamCap.Source = s[0];

                                    VideoStreamCap.Login = s[1];
                                    VideoStreamCap.Password = s[2];



                                }




                                if (bAtiva)
                                {

                                    if (!bVideoRTSP)
                                    {




                                        // Starts the stream and waits up to 2000 ms, in 10 ms
                                        // steps, for the first frame to land in MsImgCap.
                                        VideoStreamCap.Start();
                                        int iTimeOut = 2000;
                                        while (MsImgCap == null && iTimeOut > 0)
                                        {
                                            Thread.Sleep(10);
                                            iTimeOut = iTimeOut - 10;

                                        }

                                        try
                                        {
                                            // Copying MsImgCap tests that a frame arrived. If it
                                            // is still null the Bitmap constructor throws, the
                                            // error is logged and bCameraOK stays false.
                                            Bitmap bBmp = new Bitmap(MsImgCap);
                                            bBmp.Dispose();
                                            bBmp = null;
                                            bCameraOK = true;
                                            bVideoSim = bVideo;
                                            // Without video buffering the stream is stopped after
                                            // the test, and later snapshots use a 1000 ms timeout.
                                            if (!bVideoSim)
                                            {
                                                VideoStreamCap.Stop();
                                                VideoStreamCap.RequestTimeout = 1000;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            atualizaLog("Erro (ClsCameras): " + ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        // In RTSP mode only the CGI text is kept, and frames
                                        // arrive through capRTSP.
                                        sCgiRTSP = sCgi;
                                        bCameraOK = true;
                                        bVideoSim = bVideo;
                                    }
                                }
                                else
                                {
                                    // With bAtiva false the camera is marked usable without any
                                    // frame test.
                                    bCameraOK = true;
                                    bVideoSim = bVideo;
                                }

                            }
                            else
                            {

                                // Dependendo do teste tem que passar a extensão Login e Senha via Parametro ... Definimos Admim e Admin como padrão

                                camIp12000 = new clsCamIP21000(ref _sErroR);

                                // The netsdk path gives clsCamIP21000 the window handle HandlePbx.
                                // It counts the camera as working only when a test capImg leaves
                                // sErro null.
                                if (_sErroR == null)
                                {
                                    camIp12000.iHandle = HandlePbx;
                                    if (camIp12000.ConnectCam(sIpCam, sCanal))
                                    {

                                        Bitmap bBmp = (Bitmap)camIp12000.capImg(sCanal);
                                        bBmp.Dispose();
                                        bBmp = null;
                                        if (camIp12000.sErro == null)
                                        {
                                            bCameraOK = true;
                                            bVideoSim = bVideo;
                                        }
                                        else atualizaLog("Erro (ClsCameras): " + camIp12000.sErro);
                                        _sErroR = camIp12000.sErro;
                                    }
                                    else
                                    {
                                        _sErro = camIp12000.sErro;
                                        atualizaLog("Erro (ClsCameras): " + camIp12000.sErro);
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }

                else atualizaLog("Erro: Camera desconectada: " + sIpCamera);




            }
            catch (Exception ex)
            {
                // Any constructor failure is stored both in _sErro and in the caller's _sErroR.
                _sErro = ex.Message;
                _sErroR = _sErro;
                atualizaLog("Erro (Conectar Cam): " + _sErro);
                 
            }



        }
     
        /// <summary>
        /// Frame callback of VideoStreamCap. Without an OnCapturaCamera subscriber it decodes the
        /// frame into MsImgCap under lockRadar. When bVideoSim is set it also appends a timestamped
        /// copy to myFrames and forwards the same event to camP1. With a subscriber, the raw bytes
        /// go only to that event. Exceptions whose message contains Parâmetro are not logged.
        /// </summary>
        public void VideoStreamCap_NewFrame2(object sender, NewFrameEventArgs2 eventArgs)
        {

            // get new frame

            try
            {

                if (OnCapturaCamera == null)
                {
                    lock (lockRadar)
                    { MsImgCap = null; MsImgCap = byteToBitmap(eventArgs.Frame); }

                    if (bVideoSim)
                    {

                        vFarmes.bImg = eventArgs.Frame;
                        vFarmes.tHora = DateTime.Now;;
                        lock (lockRadar) myFrames.Add(vFarmes);

                        // vFarmes.bImg is cleared after the add; the buffered boxed copy keeps its
                        // bytes.
                        vFarmes.bImg = null;
                         
                        string sAux1 = sIDCamAtivo;

                        if (camP1 != null) camP1.VideoStreamCap_NewFrame2(sender, eventArgs);

                    }

                }
                else
                {
                    if (OnCapturaCamera != null) OnCapturaCamera(eventArgs.Frame);
                }
                // Tells code waiting in CapturaFrame that a frame was handled.
                bTerminou = true;

            }
            catch (Exception ex)
            {
                if(!ex.Message.Contains("Parâmetro")) atualizaLog("Erro (NewFrame2): " + ex.Message);
            }

        }


        /// <summary>
        /// Bitmap-based variant of the callback. It stores a clone of the frame, encodes it to JPEG
        /// for the buffer, or hands the JPEG to OnCapturaCamera, and reports errors directly
        /// through OnErroCamera.
        /// </summary>
        private void VideoStreamCap_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {

            // get new frame

            try
            {

                if (OnCapturaCamera == null)
                {
                    lock (lockRadar)
                    { MsImgCap = null; MsImgCap = (Bitmap)eventArgs.Frame.Clone(); }

                    if (bVideoSim)
                    {

                        vFarmes.bImg = imageToByteArray(MsImgCap);
                        vFarmes.tHora = DateTime.Now;;
                        lock (lockRadar) myFrames.Add(vFarmes);

                        vFarmes.bImg = null;
                    }

                }
                else
                {
                    if (OnCapturaCamera != null) OnCapturaCamera(imageToByteArray(eventArgs.Frame));
                }
                bTerminou = true;

            }
            catch (Exception ex)
            {
                if (!ex.Message.Contains("Parâmetro")) OnErroCamera("Erro (NewFrame): " + ex.Message, sCanal);
            }

        }

        private void VideoStreamCap_VideoSourceError(object sender, VideoSourceErrorEventArgs eventArgs)
        {
            atualizaLog("Erro (VideoSourceError):" + eventArgs.Description);

            //Se a camera não enviar a imagem num período de tempo é gerado um evento e libera o bterminou apenas
            //Quando camera parar de enviar a imagem!
            try
            {

                // Descriptions containing tempo leave bTerminou unchanged, so a waiting
                // CapturaFrame runs out its own 2000 ms limit instead of returning early.
                if (!eventArgs.Description.ToLower().Contains("tempo")) bTerminou = true;
            }
            catch (Exception ex)
            { atualizaLog("Erro (VideoStreamCap_VideoSourceError): " + ex.Message); }
        }

        //Eventos da câmera por causa do preview
        private void compuEye_OnCapturaBitmapArrayLive(byte[] byteImg)
        {
            if (OnPreviewCamera != null) OnPreviewCamera(byteImg);
        }

        //Eventos da câmera por causa do preview
        private void compuEye_OnCapturaErro(string Erro)
        {
            if (OnErroCamera != null) OnErroCamera(Erro, sCanal);
        }

        private void evErro(string sMessage)
        {
            // Keeps the message as _sErro and forwards it. Unlike atualizaLog, it writes nothing
            // to the log file.
            _sErro = sMessage;

            if (OnErroCamera != null) OnErroCamera(_sErro, sCanal);
        }

        /// <summary>
        /// Fecha a conexão com câmera.
        /// </summary>
        public void fechaCam()
        {
            // Closes whichever connection the type uses, then aborts the frame-processing and
            // video threads if they exist. Each step has its own try, so one failure does not stop
            // the next.
            try
            {
                if (TipoCam == TipoCamera.Pumatronix) itscam.fecharConexaoItscam(IdSk);

                if (TipoCam == TipoCamera.Venetian)
                {
                    // A netsdk camera is disconnected; any other type 1 camera has its JPEG stream
                    // stopped.
                    if (camIp12000 != null) camIp12000.OnDisconnct();
                    else VideoStreamCap.Stop();
                }
                bCameraOK = false;
            }
            catch (Exception ex)
            { evErro("Erro (fechaCam): " + ex.Message); }

            try
            {
                if (ThCapturaProc != null) ThCapturaProc.thread.Abort();
            }
            catch { }
            try
            {
                if (ThCapturaProcVideo != null) ThCapturaProcVideo.thread.Abort();
            }
            catch { }
        }

        // atualiza a label de msg e salva o nome
        private void atualizaLog(string sMsg)
        {

            // Every log line is also raised as OnErroCamera with sCanal, so subscribers see
            // informational messages as well as errors.
            if (OnErroCamera != null) OnErroCamera(sMsg, sCanal);
            AddLog(sMsg);



        }

        private void checaLog()
        {
            try
            {

                // The file is Log\Cameras{yyyyMMdd}-{sCamLog}.Log under the executable's folder,
                // so a new file starts each day and an existing one is appended to. If the Log
                // folder is missing, opening fails, the message goes to _sErro and AddLog's write
                // is silently dropped.
                String sLogNew = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\Log\\Cameras" + String.Format("{0:yyyyMMdd}", DateTime.Now) + "-" + sCamLog + ".Log";
                if (sLogOld != sLogNew || swLog != null)
                {
                    if (swLog != null) swLog.Close();

                    if (System.IO.File.Exists(sLogNew))
                        swLog = new StreamWriter(sLogNew, true, System.Text.Encoding.Default);
                    else
                        swLog = new StreamWriter(sLogNew, false, System.Text.Encoding.Default);
                    swLog.AutoFlush = true;
                }
                sLogOld = sLogNew;
            }
            catch (Exception ex)
            { _sErro = ex.Message; }
        }

        /// <summary>
        /// Adiciona uma linha ao arquivo de log de erros.
        /// </summary>
        /// <param name="Line">Linha que será adicionada no log.</param>
        public void AddLog(string Line)
        {
            try
            {
                checaLog();
                // Each line starts with the date and time as dd/MM/yyyy - HH:mm:ss -. Any failure
                // is swallowed, so logging never throws to the caller.
                String sLine = String.Format("{0:dd/MM/yyyy}", DateTime.Now) + " - " + String.Format("{0:HH:mm:ss}", DateTime.Now) + " - " + Line;
                swLog.WriteLine(sLine);

            }
            catch
            {
            }
        }


        /// <summary>
        /// Uses reflection on System.Net's internal SettingsSectionInternal to set its private
        /// useUnsafeHeaderParsing field to true for the whole process. This relaxes header parsing
        /// for later HttpWebRequest responses. Returns true only when the type, the Section
        /// instance and the field were all found and the value was set.
        /// </summary>
        public static bool SetAllowUnsafeHeaderParsing20()
        {
            //Get the assembly that contains the internal class
            Assembly aNetAssembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
            if (aNetAssembly != null)
            {
                //Use the assembly in order to get the internal type for the internal class
                Type aSettingsType = aNetAssembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                if (aSettingsType != null)
                {
                    //Use the internal static property to get an instance of the internal settings class.
                    //If the static instance isn't created allready the property will create it for us.
                    object anInstance = aSettingsType.InvokeMember("Section",
                      BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });

                    if (anInstance != null)
                    {
                        //Locate the private bool field that tells the framework is unsafe header parsing should be allowed or not
                        FieldInfo aUseUnsafeHeaderParsing = aSettingsType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (aUseUnsafeHeaderParsing != null)
                        {
                            aUseUnsafeHeaderParsing.SetValue(anInstance, true);
                            return true;
                        }
                    }
                }
                return false;
            }
            return false;

        }


        /// <summary>
        /// Pega Imagem de CGI fixo
        /// </summary>
        /// <param name="sCGI"></param>
        /// <param name="login"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        private byte[] geImagemCgi(string sCGI, string login = null, string password = null)
        {
            // Downloads one HTTP response into a 6231040-byte scratch buffer in 2048-byte reads
            // and returns a copy trimmed to the bytes received. Credentials are sent only when
            // login is non-empty and password is non-null. Any failure raises OnErroCamera, and
            // the caller gets an 800x530 blue JPEG instead, so a null result means even that
            // substitute could not be built.
            int iBuffer = 6231040;
            int readLen = 2048;
            byte[] buffer = null;
            byte[] buffer2 = null;
            int len;
            int offset = 0;
            Stream stream = null;
            WebResponse response = null;
            HttpWebRequest request = null;

            buffer = new byte[iBuffer];

            try
            {
                request = (HttpWebRequest)HttpWebRequest.Create(sCGI);

                // The 2000 ms Timeout covers getting the response. Reading the body is governed by
                // the separate ReadWriteTimeout, which is not set here.
                request.Timeout = 2000;
                if (login != null && password != null && login != string.Empty)
                    request.Credentials = new NetworkCredential(login, password);
               
                response = request.GetResponse();

                stream = response.GetResponseStream();
                int iTotal = 0;
                while (true)
                {
                    if (offset > iBuffer - readLen) { offset = 0; }
                    if ((len = stream.Read(buffer, offset, readLen)) == 0) {  break; }
                    offset = offset + len;
                    iTotal = iTotal + len;
                }

                buffer2 = new byte[iTotal];
                Array.Copy(buffer, buffer2, iTotal);
            }

            catch (Exception ex)
            {
                if (OnErroCamera != null) OnErroCamera("Erro (CGI): " + ex.Message, sCanal);
            }
            finally
            {
                // Request, stream and response are released in finally whether or not the download
                // worked.
                if (request != null)
                {
                    request.Abort();

                    request = null;
                }
                if (stream != null)
                {
                    stream.Close();

                    stream = null;
                }
                if (response != null)
                {
                    response.Close();

                    response = null;
                }
            }
            //imagem azul erro
            if (buffer2 == null)
            {
                try
                {
                    Image OImagem2 = new Bitmap(800, 530);
                    cmd.PintaRetanguloCor(ref OImagem2, Color.Blue);
                    byte[] bImgAzul = imageToByteArray2(OImagem2);
                    buffer2 = new byte[bImgAzul.Length];
                    Array.Copy(bImgAzul, buffer2, bImgAzul.Length);
                    OImagem2.Dispose();
                    OImagem2.Dispose();
                    OImagem2 = null;
                }
                catch
                {

                }
            }
            return buffer2;
        }

        private void reconectaCamAuto()
        {
            byte[] bImgBemVindo = new byte[100];
            try
            {

                // Loops until bSair is set or a reconnect succeeds. When the camera answers a ping
                // it waits 2 s and, for type 0, closes and reopens the itscam connection and
                // requests a frame; a positive status ends the loop. Without a ping reply it
                // retries every second. For other types it only pings, every 2 s.
                atualizaLog("Reconectando Cãmera: " + sCanal + "/" + sLetraCam);
                while (!bSair)
                {
                    breconectaCamAuto = true;

                    if (pingCam(sIpCamera))
                    {
                        Thread.Sleep(2000);

                        if (TipoCam == TipoCamera.Pumatronix)
                        {


                            // fechaCam also aborts the frame-processing and video threads, and
                            // this loop does not restart them.
                            fechaCam();
                            //cria uma conexão fixa
                            AbreCam(sIpCamera);
                            int iRetorno = -1;

                            bFoto = new byte[iImgLarg * iImgAltu * 3 + 10240];
                            iRetorno = itscam.requisitaFotoC(IdSk, ref bFoto, 1, iPumaQualidade);

                            bCameraOK = iRetorno > 0;
                            if (bCameraOK)
                            {
                                atualizaLog("Câmera Reconectada: " + sCanal + "/" + sLetraCam);
                                break;

                            }

                        }

                    }
                    else Thread.Sleep(1000);

                }





            }
            catch (Exception ex)
            {
                // Exceptions that mention thread, such as an abort, are not logged.
                if (!ex.Message.ToLower().Contains("thread"))
                {
                    _sErro = ex.Message;
                    atualizaLog("Erro (reconectaCamAuto): " + ex.Message);
                }
            }
            try
            {
                // The guard flag is cleared before the thread aborts itself, so
                // iniThreconectaCamAuto can start a new loop later.
                breconectaCamAuto = false;
                ThreconectaCamAuto.Abort();



            }
            catch { }


        }

        /// <summary>
        /// Inicia thread de reconexão auto para a camasd
        /// </summary>

        public void iniThreconectaCamAuto()
        {
            try
            {
                // Returns at once while a reconnect loop is running. Otherwise it aborts any old
                // reconnect thread and starts a new background one, which does not keep the
                // process alive on exit.
                if (breconectaCamAuto) return;
                //again thead
                try
                {
                    if (ThreconectaCamAuto != null)
                    {

                        ThreconectaCamAuto.Abort();
                    }
                }
                catch { }
                //inicia a thread de verificação
                ThreconectaCamAuto = new Thread(reconectaCamAuto);
                ThreconectaCamAuto.Priority = System.Threading.ThreadPriority.Normal;
                ThreconectaCamAuto.IsBackground = true;
                ThreconectaCamAuto.Start();
            }
            catch (Exception ex)
            {
                if (!ex.Message.ToLower().Contains("thread"))
                {
                    _sErro = ex.Message;
                    atualizaLog("Erro (iniThreconectaCamAuto): " + ex.Message);
                }
            }




        }

        /// <summary>
        /// Toma o Snap da Cam
        /// </summary>
        /// <param name="id"></param>
        /// <param name="arquivo"></param>
        /// <param name="formato"></param>
        /// <param name="qualidade"></param>
        /// <returns></returns>

        public int requisitaFotoC(int id, ref byte[] arquivo, int formato, int qualidade)
        {
            // Picks the itscam entry point that matches the operating system's bitness, read once
            // into is64BitOperatingSystem. arquivo is passed on without ref, so the caller's
            // variable keeps referring to the same array.
            if (is64BitOperatingSystem)
                return itscam.requisitaFotox64(id, arquivo, formato, qualidade);
            else return itscam.requisitaFotox86(id, arquivo, formato, qualidade);
        }

        public void PintaRetanguloCor(ref Bitmap bmp, Color cCor)
        {
            // Fills the whole bitmap with cCor. SourceCopy writes the colour including its alpha
            // instead of blending it with the old pixels.
            Graphics g = Graphics.FromImage(bmp);
            g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
            Brush bCor = new SolidBrush(cCor);
            g.FillRectangle(bCor, 0, 0, bmp.Width, bmp.Height);
            g.Dispose();
        }

        public string sPreviewNTM = "";
        #endregion

        #region "Capture Frame e Preview " // ---------------------------------------------------------

        /// <summary>
        /// Grabs one frame, returns it as JPEG bytes and raises OnCapturaCameraIdx with iIdx,
        /// sCanal, bVermelho and sFaixa so the receiver can match it to its request. After
        /// iniShareMem the source is shared memory or an HTTP snapshot. Other type 0 setups use an
        /// HTTP snapshot or itscam. Type 1 uses the JPEG stream, one HTTP request, the RTSP buffer
        /// or clsCamIP21000. Any unhandled exception is logged and null is returned.
        /// </summary>
        public byte[] CapturaFrame(long iIdx, bool bVermelho, string sFaixa, bool bLock, bool bSleepRTSP = false, bool bVermelhoLig = false)
        {
            try
            {
                uint iBytes = 6231040;
                //usa share memorie para capturar a imagem deste 544
                if (bRadar544 && TipoCam == TipoCamera.Pumatronix)
                {
                    // Up to 30 polls of the index block, 100 ms apart, or about 3 s before giving
                    // up.
                    int iTentativas = 30;
                    bool bFind = false;
                    // iIdx -1 asks for the current picture rather than a numbered one.
                    if (iIdx == -1)
                    {


                        // bVermelhoLig forces the shared-memory path even when bCGIPuma is set.
                        if (bCGIPuma && !bVermelhoLig)
                        {
                            lock (lockRadar)
                            {
                                // The snapshot at quality 100 is taken while holding lockRadar, so
                                // it does not overlap buffer updates made under the same lock.
                                string sExF = "http://" + sIpCamera + "/api/snapshot.cgi?qualidade=100";

                                string[] s = sExF.Split('@');
                                if (s.Length > 2)
                                {

                                    string sF = s[0];
                                    string sL = s[1];
                                    string sS = s[2];
                                    bFoto = geImagemCgi(sF, sL, sS);

                                }
                                else bFoto = geImagemCgi(sExF);

                                // geImagemCgi returns a blue substitute on failure, so this
                                // fallback to ImagemA runs only when even that substitute could
                                // not be built.
                                if (bFoto == null)
                                {
                                    if (OnErroCamera != null) OnErroCamera("Erro: Captura Puma Snap ", sCanal);

                                    string erro = null;
                                    bFoto = shareImage.getMem(ref erro);




                                }
                                else
                                {

                                    if (OnCapturaCameraIdx != null) OnCapturaCameraIdx(bFoto, iIdx, sCanal, bVermelho, sFaixa);
                                }
                            }
                            return bFoto;
                        }
                        else
                        {

                            string erroG = null;



                            // Reads the shared ImagemG block. A read error is counted, and the
                            // block is reopened once the count passes 10, on the 11th error.
                            bFoto = shareImageG.getMem(ref erroG);


                            if (erroG != null)
                            {
                                iErroshareImageG = iErroshareImageG + 1;

                                if (iErroshareImageG > 10)
                                {
                                    shareImageG = new SharedMemory("ImagemG", iBytes);
                                    iErroshareImageG = 0;
                                }
                                atualizaLog("Erro (MemG): " + erroG);
                            }

                            Thread.Sleep(50);
                            OnCapturaCameraIdx(bFoto, iIdx, sCanal, bVermelho, sFaixa);


                            return bFoto;

                        }

                    }
                    else
                    {
                        if (bCGIPuma && !bVermelhoLig)
                        {
                            lock (lockRadar)
                            {
                                string sExF = "http://" + sIpCamera + "/api/snapshot.cgi?qualidade=100";
                                string[] s = sExF.Split('@');

                                if (s.Length > 2)
                                {

                                    string sF = s[0];
                                    string sL = s[1];
                                    string sS = s[2];
                                    bFoto = geImagemCgi(sF, sL, sS);

                                }
                                else bFoto = geImagemCgi(sExF);
                                if (bFoto == null)
                                {
                                    if (OnErroCamera != null) OnErroCamera("Erro: Captura Puma Snap ", sCanal);

                                    string erro = null;
                                    bFoto = shareImage.getMem(ref erro);




                                }
                                else
                                {

                                    if (OnCapturaCameraIdx != null) OnCapturaCameraIdx(bFoto, iIdx, sCanal, bVermelho, sFaixa);
                                }
                            }
                            return bFoto;
                        }
                        else
                        {

                            // Waits for the index in IdxA to match the request. The block's text,
                            // with CR, LF and NUL removed, is parsed as a number and compared with
                            // iIdx; 9999 accepts whatever index is published.
                            while (iTentativas > 0)
                            {
                                string erro = null;
                                byte[] bIdx = shareIdx.getMem(ref erro);
                                if (erro != null)
                                {
                                    iErroshareImageIdx = iErroshareImageIdx + 1;

                                    if (iErroshareImageIdx > 10)
                                    {
                                        shareIdx = new SharedMemory("IdxA" + sCanal, (uint)1024);
                                        iErroshareImageIdx = 0;
                                    }
                                    atualizaLog("Erro (MemIdx): " + erro);
                                }


                                string sIdx = System.Text.Encoding.ASCII.GetString(bIdx).Replace("\r", "").Replace("\n", "").Replace("\0", "");
                                // Empty or non-numeric index text makes Convert.ToInt64 throw. The
                                // outer catch logs it, and CapturaFrame returns null.
                                long iIdxPublicado = Convert.ToInt64(sIdx);

                                if (iIdxPublicado == iIdx || iIdx == 9999)
                                {
                                    bFind = true;

                                    break;
                                }

                                Thread.Sleep(100);
                                iTentativas--;
                            }
                        }
                    }


                    if (!bFind)
                    {
                        // The index never appeared, so the salmon substitute is delivered and
                        // returned in place of a picture.
                        OnCapturaCameraIdx(bImgErro, iIdx, sCanal, bVermelho, sFaixa);
                        return bImgErro;
                    }

                    string erro2 = null;
                    // The index matched, so the picture is read from ImagemA{sCanal}, with the
                    // same error counting and reopening after more than 10 errors.
                    bFoto = shareImage.getMem(ref erro2);
                    if (erro2 != null)
                    {
                        iErroshareImage = iErroshareImage + 1;

                        if (iErroshareImage > 10)
                        {
                            shareImage = new SharedMemory("ImagemA" + sCanal, iBytes);
                            iErroshareImage = 0;
                        }
                        atualizaLog("Erro (Mem): " + erro2);
                    }


                    Thread.Sleep(50);
                    OnCapturaCameraIdx(bFoto, iIdx, sCanal, bVermelho, sFaixa);


                    return bFoto;
                }



                if (TipoCam == TipoCamera.Pumatronix)
                {
                    if (bCGIPuma && !bVermelhoLig)
                    {
                        lock (lockRadar)
                        {

                            string sExF = "http://" + sIpCamera + "/api/snapshot.cgi?qualidade=100";
                            string[] s = sExF.Split('@');

                            if (s.Length > 2)
                            {

                                string sF = s[0];
                                string sL = s[1];
                                string sS = s[2];
                                bFoto = geImagemCgi(sF, sL, sS);

                            }
                            else bFoto = geImagemCgi(sExF);
                            if (bFoto == null)
                            {
                                if (OnErroCamera != null) OnErroCamera("Erro: Captura Puma Snap ", sCanal);

                                string erro = null;
                                bFoto = shareImage.getMem(ref erro);




                            }
                            else
                            {

                                if (OnCapturaCameraIdx != null) OnCapturaCameraIdx(bFoto, iIdx, sCanal, bVermelho, sFaixa);
                            }
                        }
                        return bFoto;
                    }
                    else
                    {
                        // itscam path: each request gets a fresh buffer of the previous length, or
                        // 1,082,934 bytes with default sizes when none existed yet.
                        if (bFoto == null) bFoto = new byte[iImgLarg * iImgAltu * 3 + 54];

                        bFoto = new Byte[bFoto.Length];

                        int iSts = -1;
                        // bLock serializes frame requests on lockCap for callers that may capture
                        // in parallel.
                        if (bLock)
                        {
                            lock (lockCap)
                            {
                                iSts = requisitaFotoC(IdSk, ref bFoto, 1, iPumaQualidade);
                            }
                        }
                        else iSts = requisitaFotoC(IdSk, ref bFoto, 1, iPumaQualidade);

                        // A negative status marks the camera as down and starts the reconnect
                        // thread, but only when OnErroCamera has a subscriber. The buffer is still
                        // returned.
                        if (iSts < 0)
                        {
                            if (OnErroCamera != null)
                            {
                                OnErroCamera("Erro: Captura Frame " + iSts.ToString(), sCanal);
                                bCameraOK = false;

                                if (!breconectaCamAuto) iniThreconectaCamAuto();
                            }

                        }
                        else
                        {

                            if (OnCapturaCamera != null) OnCapturaCamera(bFoto);
                            if (OnCapturaCameraIdx != null) OnCapturaCameraIdx(bFoto, iIdx, sCanal, bVermelho, sFaixa);
                        }



                    }

                }
                else
                {
                    if (TipoCam == TipoCamera.Venetian)
                    {
                        // Type 1 without clsCamIP21000.
                        if (camIp12000 == null)
                        {
                            // Without a video buffer, each call fetches a fresh frame.
                            if (!bVideoSim)
                            {
                                lock (lockRadar)
                                {
                                    MsImgCap = null;
                                }


                                if (bUsaAppForge)
                                {
                                    bTerminou = false;
                                    // Starts the stream and pumps the message loop every 10 ms for
                                    // up to 2000 ms, until a callback sets bTerminou. The stream
                                    // is stopped again afterwards.
                                    VideoStreamCap.Start();
                                    int iTimeOut = 2000;
                                    while (!bTerminou && iTimeOut > 0)
                                    {
                                        Thread.Sleep(10);
                                        Application.DoEvents();
                                        iTimeOut = iTimeOut - 10;
                                    }

                                    if (MsImgCap == null)
                                    {
                                        if (OnErroCamera != null) OnErroCamera("Erro: Captura Snap ", sCanal);
                                    }
                                    else
                                    {
                                        if (OnCapturaCamera != null) OnCapturaCamera(bFoto);
                                        if (OnCapturaCameraIdx != null) OnCapturaCameraIdx(imageToByteArray(MsImgCap), iIdx, sCanal, bVermelho, sFaixa);
                                    }
                                    try
                                    {
                                        lock (lockRadar)
                                        {
                                            VideoStreamCap.Stop();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    lock (lockRadar)
                                    {

                                        byte[] bImgCgi = null;
                                        // Credentials come from the CGI text as
                                        // address#login#password. With fewer than two separators,
                                        // the stream source is requested without credentials.
                                        string[] s = VideoStreamCap.CGI.Replace("#", "@").Split('@');
                                        if (s.Length > 2)
                                        {

                                            string sF = s[0];
                                            string sL = s[1];
                                            string sS = s[2];
                                            bImgCgi = geImagemCgi(sF, sL, sS);

                                        }
                                        else bImgCgi = geImagemCgi(VideoStreamCap.Source, null, null);

                                        if (bImgCgi == null)
                                        {
                                            if (OnErroCamera != null) OnErroCamera("Erro: Captura Snap ", sCanal);
                                        }
                                        else
                                        {
                                            if (OnCapturaCameraIdx != null) OnCapturaCameraIdx(bImgCgi, iIdx, sCanal, bVermelho, sFaixa);
                                        }
                                    }
                                }


                            }
                            else
                            {
                                // Video-buffer mode, active only when OnCapturaCameraIdx has a
                                // subscriber. It clears vFarmes.bImg and waits up to 2000 ms for
                                // the next incoming frame, such as one stored by capRTSP, to set
                                // it.
                                if (OnCapturaCameraIdx != null)
                                {
                                    lock (lockRadar)
                                    {
                                        vFarmes.bImg = null;
                                    }
                                    
                                    bTerminou = false;
                                    int iTimeOut = 2000;
                                    while (!bTerminou || vFarmes.bImg ==null)
                                    {
                                        Thread.Sleep(10);
                                        try
                                        {
                                            Application.DoEvents();
                                        }
                                        catch { }
                                        iTimeOut = iTimeOut - 10;
                                        if (iTimeOut <= 0) {  break; }
                                        if (vFarmes.bImg != null) break; 
                                    }



                                    if (OnCapturaCamera != null) OnCapturaCamera(vFarmes.bImg);
                                    if (OnCapturaCameraIdx != null)
                                    {
                                        if (vFarmes.bImg == null)
                                        {
                                            atualizaLog("Erro (CapturaFrame): MsImgCap Nulo...");
                                            // No frame arrived in time, so the white substitute is
                                            // delivered.
                                            OnCapturaCameraIdx(bImgErroRtsp, iIdx, sCanal, bVermelho, sFaixa);
                                        }
                                        else
                                        {
                                            bool bOk = true;
                                            try
                                            {
                                                lock (lockRadar)
                                                {
                                                    bFoto = new byte[vFarmes.bImg.Length];

                                                    // The frame is decoded and re-encoded as JPEG under
                                                    // lockRadar, which checks the bytes. A failure
                                                    // delivers the white substitute instead.
                                                    using (Bitmap testado = new Bitmap(new MemoryStream(vFarmes.bImg)))
                                                    {
                                                        bFoto = imageToByteArray(testado);
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                atualizaLog("Erro (CapturaFrame): MsImgCap Invalido...");
                                                atualizaLog("Erro (CapturaFrame): " + ex.Message);
                                                bOk = false;
                                            }
                                            // An optional 150 ms pause before delivery when
                                            // bSleepRTSP is set.
                                            if (bSleepRTSP) Thread.Sleep(150);
                                            if (bOk) OnCapturaCameraIdx(bFoto, iIdx, sCanal, bVermelho, sFaixa); else OnCapturaCameraIdx(bImgErroRtsp, iIdx, sCanal, bVermelho, sFaixa);
                                        }
                                    }

                                }
                            }

                        }
                        else
                        {
                            // clsCamIP21000 path: on a capture error the camera is disconnected
                            // and reconnected at once, after the frame has already been delivered.
                            MsImgCap = new Bitmap(camIp12000.capImg(sCanal));
                            if (OnCapturaCamera != null) OnCapturaCamera(imageToByteArray(MsImgCap));
                            if (OnCapturaCameraIdx != null) OnCapturaCameraIdx(imageToByteArray(MsImgCap), iIdx, sCanal, bVermelho, sFaixa);
                            if (camIp12000.sErro != null)
                            {
                                atualizaLog("Erro (CapturaFrame): " + camIp12000.sErro);
                                camIp12000.OnDisconnct();
                                //Reconecta Camera para tentar resolver
                                camIp12000.ConnectCam(sIpCamera, sCanal);
                            }
                        }

                    }
                }

                // retorna o buffer com à imagem.
                return bFoto;
            }

            catch (Exception ex)
            {

                atualizaLog("Erro (CapturaFrame): " + ex.Message);
                return null;
            }
        }

        public bool live(bool Start)
        {
            //Captura o JPEG via HTTP PREVIEW
            bool Retorno = false;
            try
            {
                // Start true, for type 0 only, attaches the preview handlers, points
                // VideoStreamLive at the quality-80 snapshot with a 10 s timeout and starts it.
                // The result is true only when that happened. Start false returns false and
                // changes nothing.
                if (Start)
                {
                    if (TipoCam == TipoCamera.Pumatronix)
                    {
                        //Pumatronix GET URL PUMA Antiga
                        string sExP = "http://" + sIpCamera + "/api/snapshot.cgi?qualidade=80";
                        VideoStreamLive.NewFrame += new NewFrameEventHandler(VideoStream_NewFrameLive);
                        VideoStreamLive.VideoSourceError += new VideoSourceErrorEventHandler(VideoStream_VideoSourceError);
                        VideoStreamLive.Source = sExP;
                        VideoStreamLive.RequestTimeout = 10000;
                        VideoStreamLive.Start();
                        Retorno = Start;



                    }
                }

                else
                {
                    Retorno = Start;
                }
            }
            catch (Exception ex)
            { atualizaLog("Erro (live):\r\n" + ex.Message); }
            return Retorno;

        }




        #region "Eventos do RTSP"
        #region "Eventos da Câmera Venetian"


        private void compuEye_OnCapturaBitmapArray(byte[] byteImg)
        {
            // Sends one image to both capture and preview subscribers.
            if (OnCapturaCamera != null) OnCapturaCamera(byteImg);
            if (OnPreviewCamera != null) OnPreviewCamera(byteImg);
        }


        #endregion




        ///NewFrame do evento de Live
        private void VideoStream_NewFrameLive(object sender, NewFrameEventArgs eventArgs)
        {
            // get new frame
            if (OnPreviewCamera != null) OnPreviewCamera(imageToByteArray(eventArgs.Frame));
        }




        private void VideoStream_VideoSourceError(object sender, VideoSourceErrorEventArgs eventArgs)
        {
            // Releases any waiter on bTerminou when the preview or triggered stream reports an
            // error.
            bTerminou = true;

        }

        private void VideoStream_NewFrameCap(object sender, NewFrameEventArgs eventArgs)
        {


            // get new frame

            if (OnCapturaCamera == null)
            {
                // Triggered MJPEG frames are kept as MsImgCap when nobody listens to
                // OnCapturaCamera, and sent as JPEG bytes otherwise.
                lock (lockRadar)
                    MsImgCap = (Bitmap)eventArgs.Frame.Clone();
            }
            else
            {
                if (OnCapturaCamera != null) OnCapturaCamera(imageToByteArray(eventArgs.Frame));
            }

            bTerminou = true;

        }

        #endregion

        #endregion

        #region "Disparo de Flash e Envio foto"
        public void fimDisparo()
        {
            // Ends the control connection without first resetting the output, unlike finDisparo.
            clientSk.Disconnect();
        }

     //conrole do flash e camera
        ClientSocket clientSk = null;
        public void iniDisparo(string sIP, int iPorta)
        {

            try
            {
                // Drops any earlier connection. On the first call clientSk is null, and the
                // resulting exception is ignored.
                clientSk.Disconnect();
            }
            catch
            {
            }

            try
            {



                bConectado = false;

                // New control socket to sIP:iPorta. A successful connect runs clientSk_OnConnect,
                // which resets output 1 and starts the triggered stream.
                clientSk = new ClientSocket(sIP, iPorta, false);

                clientSk.OnConnect += new ClientSocket.ConnectionDelegate(clientSk_OnConnect);
                clientSk.OnDisconnect += new ClientSocket.ConnectionDelegate(clientSk_OnDisconnect);
                clientSk.OnError += new ClientSocket.ErrorDelegate(clientSk_OnError);
                clientSk.OnRead += new ClientSocket.ConnectionDelegate(clientSk_OnRead);

                clientSk.Connect();

            }
            catch (Exception ex)
            { atualizaLog("Erro (iniSK):\r\n" + ex.Message); }


        }

        public void finDisparo()
        {
            // Resets output 1 before disconnecting.
            SetIO(false);
            try
            {
                clientSk.Disconnect();
            }
            catch { }
        }


        public void SetIO(bool bModo)
        {
            // Commands are sent only while the socket is connected: true sends set 1 and false
            // sends reset 1, each followed by CRLF.
            if (clientSk != null)
            {
                if (clientSk.Connected)
                {
                    if (bModo) clientSk.SendText("set 1\r\n");
                    else clientSk.SendText("reset 1\r\n");

                }
            }


        }


        public void SetIO(int iPort, bool bModo)
        {
            if (clientSk != null)
            {
                if (clientSk.Connected)
                {
                    // Same commands for any port; port 3 with true sends set 3.
                    if (bModo) clientSk.SendText("set " + iPort.ToString() + "\r\n");
                    else clientSk.SendText("reset " + iPort.ToString() + "\r\n");

                }
            }


        }


     
        //verifica conexao com a camera
        private void clientSk_OnConnect(Socket soc)
        {

            bConectado = true;

            // Output 1 is reset before the triggered stream starts.
            SetIO(false);


            openCamera();

        }

        //inicia camera 3 comunicação Puma OpenCamera....
        private void openCamera()
        {

            //GET URL MJPEG RTSP TRIGGER - PUMA
            string sExC = "http://" + sIpCamera + "/cgi-bin/mjpeg?&mode=triggered&" + sCapturaStm;
            VideoStreamPW = null;

            // The triggered MJPEG stream is built from sIpCamera with sCapturaStm as its last
            // parameter. It is given the control socket and a 600000 ms request timeout.
            VideoStreamPW = new MJPEGStream(sExC);
            VideoStreamPW.clientSk = clientSk;
            //define evento de captura
            VideoStreamPW.NewFrame += new NewFrameEventHandler(VideoStream_NewFrameCap);
            VideoStreamPW.VideoSourceError += new VideoSourceErrorEventHandler(VideoStream_VideoSourceError);
            VideoStreamPW.RequestTimeout = 600000; //10 minutos
            VideoStreamPW.Start();
        }

        public void closeCamera()
        {
            // Stops the stream created by openCamera.
            VideoStreamPW.Stop();
        }

        /// <summary>
        /// Evento de erro
        /// </summary>
        private void clientSk_OnError(string ErroMessage, Socket soc, int ErroCode)
        {
            try
            {
                // Any socket error closes the connection without logging it.
                clientSk.Disconnect();
            }
            catch { }
        }

        /// <summary>
        /// Evento de desconexão
        /// </summary>
        private void clientSk_OnDisconnect(Socket soc)
        {
            // A disconnect only writes a log line; nothing reconnects from here.
            atualizaLog("Desconectado Equipamento");

        }

     

        ///<summary>
        /// Recepção de dados da camera no teste
        /// </summary>
        private void clientSk_OnRead(Socket soc)
        {
            string sRetorno = "";
            sRetorno = clientSk.ReceivedText;
        }

        /// <summary>
        /// Read once per process; selects the itscam entry point in requisitaFotoC.
        /// </summary>
        private static bool is64BitOperatingSystem = Environment.Is64BitOperatingSystem;

        #endregion



        #region "Funções de conversão para imagem, byte e .NET"

        /// <summary>
        /// Converte Bitmap em bytes.
        /// </summary>
        /// <param name="imageIn">Imagem que será convertida em uma sequência de bytes.</param>
        /// <returns>Retorna um array de bytes que representa a imagem gerada.</returns>
        public byte[] imageToByteArray(Bitmap imageIn)
        {
            // Bitmap overload, chosen for every argument typed as Bitmap. A null image or an
            // encoding error yields a one-byte array instead of an exception, and the error is
            // logged.
            byte[] buffer = new byte[1];
            try
            {
                MemoryStream ms = new MemoryStream();
                if (imageIn != null)
                {
                    imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    buffer = ms.ToArray();
                }
                ms.Close();
            }
            catch (Exception ex)
            {
                atualizaLog("Erro (imageToByteArray): "+ex.Message);
            }
            return buffer;
        }

        /// <summary>
        /// Converte Image em bytes.
        /// </summary>
        /// <param name="imageIn">Image que será convertida em uma sequência de bytes.</param>
        /// <returns>Retorna um array de bytes que representa a imagem gerada.</returns>
        public byte[] imageToByteArray(Image imageIn)
        {
            // Image overload: encodes as JPEG with no null check, so exceptions reach the caller.
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

            var data = ms.ToArray();
            ms.Close();
            return data;
        }
        public byte[] imageToByteArray2(Bitmap imageIn)
        {
            // The stream is not closed here, but a MemoryStream holds no unmanaged resources, so
            // ToArray still returns the complete bytes.
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

            return ms.ToArray();
        }

        public byte[] imageToByteArray2(Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            return ms.ToArray();
        }
        #endregion

        #region "Eventos do Cli"

        /// <summary>
        /// Raised by ProcessandoFrames with the cloned frame list whose last element is the
        /// infraction frame.
        /// </summary>
        public event PassagemVideo OnVideo = null;
        #endregion

        #region "FUNÇÔES DE CONTROLE"
        /// <summary>
        /// Preview images from the live stream, as JPEG bytes.
        /// </summary>
        public event PassagemPreviewHandler OnPreviewCamera = null;
        /// <summary>
        /// Evento que é disparado quando a câmera localiza algo (foto do flash).
        /// Serve para disparar o release do snap.
        /// </summary>
        public event PassagemCapturaHandler OnCapturaCamera = null;
        /// <summary>
        /// Main capture event of CapturaFrame. It carries the request index, channel, bVermelho and
        /// sFaixa as passed in, so a receiver can tie the image to its request.
        /// </summary>
        public event PassagemCapturaHandlerIdx OnCapturaCameraIdx = null;
        /// <summary>
        /// Receives errors and also every atualizaLog line, together with the channel text.
        /// </summary>
        public event ErroHandler OnErroCamera = null;


        /// <summary>
        /// Delegate que será disparada quando a câmera passar algo pela captura.
        /// </summary>
        /// <param name="MsImg">Image da captura da camera.</param>
        public delegate void PassagemCapturaHandler(byte[] MsImg);
        public delegate void PassagemCapturaHandlerIdx(byte[] MsImg, long iIdx,string sCanal,bool bVermelho,string sFaixa);
        /// <summary>
        /// Delegate que será disparada quando um erro ocorrer no componente de câmera.
        /// </summary>
        /// <param name="ErroMsg">Mensagem do erro que ocorreu.</param>
        public delegate void ErroHandler(string ErroMsg,string sCanal);

        /// <summary>
        /// Delegate que será disparada quando a preview da câmera passar algo pela captura.
        /// </summary>
        /// <param name="MsImg">Imagem da preview da camera.</param>
        public delegate void PassagemPreviewHandler(byte[] MsImg);

        public delegate void PassagemVideo(ArrayList  myFrames);

        #endregion
    }
}
