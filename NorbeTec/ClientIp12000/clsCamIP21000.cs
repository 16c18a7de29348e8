/*
 * Wraps the XMSDK H.264 DVR native library to log in to one IP camera, open a live stream on
 * channel 0 and grab still frames from it. The constructor initialises the SDK with disconnect and
 * message callbacks and prepares a Tmp folder beside the executable. ConnectCam then logs in and
 * calls ConnectRealPlay, whose play handle is kept in m_iPlayhandle and used by the public capImg
 * and capImgbyte overloads. A frame is taken by having the SDK write a BMP into the Tmp folder,
 * which is then read back into memory. Errors are mostly reported through the sErro field instead
 * of exceptions, and a disconnect callback for the stored login tears the stream down.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;


namespace ClientIp12000
{
    public class clsCamIP21000
    {
        /// <summary>
        /// Live-stream handle from H264_DVR_RealPlay; it starts at 0, is treated as valid when
        /// positive and is set to -1 by OnDisconnct.
        /// </summary>
        public int m_iPlayhandle;
        public int m_lLogin;
        public int m_iChannel;
        /// <summary>
        /// Counter that builds the temporary BMP names in the Tmp folder.
        /// </summary>
        private int iContCaptura = 0;
        /// <summary>
        /// The delegates are held in fields so they stay referenced while the native SDK can still
        /// call them; a delegate that is only a local could be garbage collected.
        /// </summary>
        private XMSDK.fDisConnect disCallback;
        private XMSDK.fMessCallBack msgcallback;
        /// <summary>
        /// Passed to the SDK both as the user value for Init and callbacks and as the window handle
        /// for live play.
        /// </summary>
        public IntPtr iHandle;
        /// <summary>
        /// Last error message; set by the capture and play methods, while the constructor writes
        /// its errors to its ref parameter, which hides this field.
        /// </summary>
        public string sErro = null;
        string sPath = ".\\";
        public clsCamIP21000(ref string sErro)
        {
            try
            {
                InitSDK(ref sErro);
                // Replaces the default ".\\" so temporary captures always go to a Tmp folder
                // beside the executable.
                sPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\Tmp";
                if (!Directory.Exists(sPath))
                    Directory.CreateDirectory(sPath);
            }
            catch (Exception err)
            {
                sErro = "Erro (clsCamIP21000): " + err.Message;
            }
        }
        /********************************************************/
        /*					Inicializacao SDK					*/
        /********************************************************/
        public int InitSDK(ref string sErro)
        {
            int iRet;
            try
            {
                disCallback = new XMSDK.fDisConnect(DisConnectBackCallFunc);
                GC.KeepAlive(disCallback);
                // The return value of Init is passed back to the caller; an exception gives -1
                // instead.
                iRet = XMSDK.H264_DVR_Init(disCallback, iHandle);
                msgcallback = new XMSDK.fMessCallBack(MessCallBack);
                XMSDK.H264_DVR_SetDVRMessCallBack(msgcallback, iHandle);
                // set连接超时及尝试连接次数
                XMSDK.H264_DVR_SetConnectTime(5000, 3);
                return iRet;
            }
            catch (Exception err)
            {
                sErro = "Erro (InitSDK): " + err.Message;
            }
            return -1;
        }
        /********************************************************/
        /*					Conexao Camera					*/
        /********************************************************/
        public bool ConnectCam(string sIp, string sCanal)
        {
            try
            {
                H264_DVR_DEVICEINFO DevInfo = new H264_DVR_DEVICEINFO();
                string username = "admin";
                string password = "";
                /*-------------------------------------------------------------------------*/
                /*				Login                                      */
                int nError = 0;
                // Always uses port 34567, user admin and an empty password; the login handle is
                // stored without being checked.
                int lLogin = XMSDK.H264_DVR_Login(sIp, Convert.ToUInt16(34567), username, password, out DevInfo, out nError, SocketStyle.TCPSOCKET);
                DEV_INFO struts_DevInfo = new DEV_INFO();
                struts_DevInfo.szDevName = "Cam" + sCanal;
                struts_DevInfo.lLoginID = lLogin;
                struts_DevInfo.nPort = 34567;
                struts_DevInfo.szIpaddress = sIp;
                struts_DevInfo.szUserName = username;
                struts_DevInfo.szPsw = password;
                struts_DevInfo.NetDeviceInfo = DevInfo;
                CHANNEL_INFO struts_channelInfo = new CHANNEL_INFO();
                struts_channelInfo.nChannelNo = 0;
                struts_channelInfo.nWndIndex = -1;
                /*------------------------------------------------------------------------------------------*/
                /*建立实时监视*/
                int iPlayHandle = ConnectRealPlay(ref struts_DevInfo, struts_channelInfo.nChannelNo);
                // Only a positive play handle counts as a successful connection.
                if (iPlayHandle > 0)
                {
                    try
                    {
                        //Tenta captura primeira imagem para identificar falha...
                        string fileName = sPath + "\\" + iContCaptura.ToString() + ".Bmp";
                        
                        try
                        {
                            System.IO.File.Delete(fileName);
                        }
                        catch { }

                        // Waits a second so the stream can deliver frames before the test capture.
                        System.Threading.Thread.Sleep(1000);
                        Image img = capImg("0");
                        if (img != null) img.Dispose();
                        // Returns true once the stream is open; the test capture's outcome is left
                        // only in sErro, and its image is disposed at once.
                        return true;
                    }
                    catch { }
                }
            }
            catch (Exception err)
            {
                sErro = "Erro (ConnectCam): " + err.Message;
            }
            return false;
        }

        /********************************************************/
        /*					建立一路实时监视					*/
        /********************************************************/
        public int ConnectRealPlay(ref DEV_INFO pDev, int nChannel)
        {
            // Stops any stream this object opened earlier before a new one replaces the stored
            // handle.
            if (m_iPlayhandle != -1) //不等于-1为建立链接成功并分配句柄
            {
                //关闭实时监视
                XMSDK.H264_DVR_StopRealPlay(m_iPlayhandle, (uint)(int)iHandle);
            }
            H264_DVR_CLIENTINFO clientinfo = new H264_DVR_CLIENTINFO();
            clientinfo.nChannel = nChannel;
            clientinfo.nStream = 0;//实时监视码流类型
            clientinfo.nMode = 0;
            clientinfo.hWnd = iHandle;
            m_iPlayhandle = XMSDK.H264_DVR_RealPlay(pDev.lLoginID, ref clientinfo);
            if (m_iPlayhandle <= 0)
            {
                int dwErr = XMSDK.H264_DVR_GetLastError();
                StringBuilder strErr = new StringBuilder("");
                strErr.AppendFormat("access {0} channel{1} fail, dwErr = {2}", pDev.szDevName, nChannel, dwErr);
                sErro = strErr.ToString();
            }
            else
            {
                // Asks the device for a key frame so decoding of the new stream can start without
                // waiting for the next one.
                XMSDK.H264_DVR_MakeKeyFrame(pDev.lLoginID, nChannel, 0);
            }
            // The login and channel are recorded even when play failed, so the disconnect callback
            // can still match this login.
            m_lLogin = pDev.lLoginID;
            m_iChannel = nChannel;
            return m_iPlayhandle;
        }
        private Image capImg(int iPlayHandle, string sCanal = "0")
        {
            sErro = null;
            try
            {
                // For example, counter 3 and channel "0" give "30.Bmp" in the Tmp folder.
                string fileName = sPath + "\\" + iContCaptura.ToString() + sCanal + ".Bmp";
                try { 
                    System.IO.File.Delete(fileName);
                } catch { }

                // If the old file could not be deleted, the counter moves up until a free name is
                // found; otherwise the same name is reused on every call.
                while (System.IO.File.Exists(fileName))
                {
                    iContCaptura++;
                    fileName = sPath + "\\" + iContCaptura.ToString() + sCanal + ".Bmp";
                }

                // The wrap happens after the name is chosen, so one name can still use 10 or more
                // before the counter goes back to 0.
                if (iContCaptura > 9)
                    iContCaptura = 0;

                XMSDK.H264_DVR_LocalCatchPic(iPlayHandle, fileName);
                // A short pause gives the SDK time to finish writing the file before it is read.
                System.Threading.Thread.Sleep(20);
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(fileName)))
                {
                    try
                    {
                        System.IO.File.Delete(fileName);
                    }
                    catch
                    {
                        // Apaga arquivos de captura temporarios abandonados...
                        try
                        {
                            // When the fresh capture cannot be deleted, every BMP in the Tmp
                            // folder is removed instead, with each failure ignored.
                            string[] UselessImages = System.IO.Directory.GetFiles(sPath, "*.Bmp");
                            if (UselessImages != null && UselessImages.Length > 0)
                                for (int i = 0; i < UselessImages.Length; i++)
                                {
                                    try { System.IO.File.Delete(UselessImages[i]); } catch { }
                                }
                        }
                        catch { }
                    }
                    // A file under 1024 bytes is flagged as invalid but is still decoded.
                    if (ms.Length < 1024)
                        sErro = "Erro (capImg): Captura Inválida...";

                    // The copy lets the returned image outlive the memory stream, because a GDI+
                    // Bitmap built from a stream needs that stream kept open.
                    using (Bitmap bmp = new Bitmap(ms))
                        return new Bitmap(bmp);
                }
            }
            catch (Exception err)
            {
                sErro = "Erro (capImg): " + err.Message;
            }
            return null;
        }

        private byte[] capImgbyte(int iPlayHandle, string sCanal = "0")
        {
            sErro = null;
            try
            {
                try
                {
                    string fileName = sPath + "\\" + iContCaptura.ToString() + sCanal + ".Bmp";
                    // Unlike capImg, the counter moves forward on every call, so names cycle
                    // through counts 0 to 9 and each file stays on disk until it is deleted ten
                    // calls later.
                    iContCaptura++;
                    if (iContCaptura > 9)
                        iContCaptura = 0;

                    try
                    {
                        System.IO.File.Delete(fileName);
                    }
                    catch { }

                    XMSDK.H264_DVR_LocalCatchPic(iPlayHandle, fileName);
                    System.Threading.Thread.Sleep(10);
                    return System.IO.File.ReadAllBytes(fileName);
                }
                catch
                {
                    // Any failure here returns null without setting sErro.
                    return null;
                }
            }
            catch (Exception err)
            {
                sErro = "Erro (capImg): " + err.Message;
            }
            return null;
        }
        public Image capImg(string sCanal = "0")
        {
            // Uses the handle from the last ConnectRealPlay, so ConnectCam must have succeeded
            // first.
            return capImg(m_iPlayhandle, sCanal);
        }
        public byte[] capImgbyte(string sCanal = "0")
        {
            return capImgbyte(m_iPlayhandle, sCanal);
        }
        public void OnDisconnct()
        {
            if (m_iPlayhandle > 0)
            {
                XMSDK.H264_DVR_StopRealPlay(m_iPlayhandle, (uint)(int)iHandle);
                m_iPlayhandle = -1;
            }
            // Clearing the login makes later disconnect callbacks for the old login id no longer
            // match.
            m_lLogin = -1;
        }



        public int GetLoginHandle()
        {
            return m_lLogin;
        }

        #region Get Alarm Info
        private bool MessCallBack(int lLoginID, string pBuf, UInt32 dwBufLen, IntPtr dwUser)
        {
            // The alarm handler always returns true, so every SDK message is acknowledged without
            // being processed.
            return DealwithAlarm(lLoginID, pBuf, dwBufLen);
        }

        public bool DealwithAlarm(int lDevcID, string pBuf, uint dwLen)
        {
            return true;
        }
        #endregion
        private void DisConnectBackCallFunc(int lLoginID, string pchDVRIP, int nDVRPort, IntPtr dwUser)
        {
            // Only the first matching pass acts: OnDisconnct sets m_lLogin to -1, so later passes
            // match only when the SDK reports login id -1.
            for (int i = 0; i < 16; i++)
            {
                if (lLoginID == GetLoginHandle())
                {
                    OnDisconnct();
                }
            }
        }
    }
}
