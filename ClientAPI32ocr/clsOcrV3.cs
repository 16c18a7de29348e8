/*
 * A second SimpleLPR3 wrapper that adds a machine check before loading the engine. On construction
 * it gathers this machine's non-zero MAC addresses and, the first time, writes them through CryDec
 * mode 0 into ApiOcrEngine.dll. It then requires one stored line, decoded with mode 1, to equal a
 * current address, before reading the product key file and creating a processor that weights only
 * Brazil. Its read methods follow the same resize, convert and analyse steps as clsOcrLPR3, but
 * lerOcr returns the single highest-confidence text without the mask check, and processaLista
 * fills one entry per candidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net.NetworkInformation;
using SimpleLPR3;

namespace ClientAPI32ocr
{
    public class clsOcrV3
    {
        private SimpleLPR3.IProcessor _proc;
        private SimpleLPR3.ISimpleLPR _lpr;
        private List<SimpleLPR3.Candidate> _curCands;

        public void MsgBox(string p)
        {
            System.Windows.Forms.MessageBox.Show(p, "Torteto OCR", System.Windows.Forms.MessageBoxButtons.OK);
        }

        public bool bInicializado = false;
        public string sErro = null;
        int iMax = 10;
        /// <summary>
        /// Counts processaLista calls whose analysis returned at least one candidate.
        /// </summary>
        int iCount = 0;
        bool bOk = false;
        ClsMD5.CryDecry cry = new ClsMD5.CryDecry();

        int enumF = 0;

        public clsOcrV3()
        {
            iniOcr();
        }

        /// <summary>
        /// Returns a fixed ten-slot array filled from the front with addresses in the hex form of
        /// PhysicalAddress.ToString; unused slots stay null, and addresses that are empty or start
        /// with eight zero characters are skipped.
        /// </summary>
        public string[] GetMACAddress()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            string[] sMacAddress = new string[10];
            int j = 0;
            foreach (NetworkInterface adapter in nics)
            {
                string sMacAddresss = null;
                IPInterfaceProperties adapterProperties = adapter.GetIPProperties();
                sMacAddresss = adapter.GetPhysicalAddress().ToString();

                if ((sMacAddresss != null) && (sMacAddresss != "") && (sMacAddresss.Substring(0, 8) != "00000000"))
                {
                    sMacAddress[j] = sMacAddresss;
                    j++;
                }
            }
            return sMacAddress;
        }

        /// <summary>
        /// Order matters: the address file is created if missing, then checked against current
        /// addresses, and only afterwards is the processor created from the key file.
        /// </summary>
        void iniOcr()
        {
            //Controle versionamento através MAC Address
            string[] sA = GetMACAddress();

            //Setup the engine with the default parameters.
            SimpleLPR3.EngineSetupParms lprParms;
            lprParms.cudaDeviceId = -1;
            lprParms.enableImageProcessingWithGPU = false;
            lprParms.enableClassificationWithGPU = false;
            lprParms.maxConcurrentImageProcessingOps = 0;
            _lpr = SimpleLPR3.SimpleLPR.Setup(lprParms);
            // Written only when the file does not exist yet, so it records the addresses present
            // on first run, one transformed line per address.
            if (!File.Exists(".\\ApiOcrEngine.dll"))
            {
                StreamWriter sw = new StreamWriter(".\\ApiOcrEngine.dll");
                sw.AutoFlush = true;

                string sEncrypt = "";
                for (int i = 0; i < sA.Length; i++)
                {
                    if ((sA[i] != null) && (sA[i].Substring(0, 8) != "00000000") && (sA[i] != ""))
                    {
                        sEncrypt = cry.CryDec(sA[i], 0);
                        sw.WriteLine(sEncrypt);
                    }
                }

                // After the address lines, nine further passes each extend the accumulated string
                // with its own CryDec transform and write it without a line break.
                for (int i = 0; i < 9; i++)
                {
                    sEncrypt += cry.CryDec(sEncrypt, 0);
                    sw.Write(sEncrypt);
                }


                sw.Close();
            }
           
            bool bLiberado = false;
            try
            {
                StreamReader sr = new StreamReader(".\\ApiOcrEngine.dll");
                // Compares each of the first ten lines, decoded with mode 1, against all ten
                // address slots and stops at the first match.
                for (int i = 0; i < 10; i++)
                {
                    string scrypt = sr.ReadLine();
                    for (int j = 0; j < 10; j++)
                    {
                        if (sA[j] == cry.CryDec(scrypt, 1))
                        {
                            bLiberado = true;
                            break;
                        }
                    }
                    if (bLiberado)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                sErro = "Erro (open .dll):" + ex.Message;
                System.Windows.Forms.MessageBox.Show(sErro, "OCRTNW", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            // Without a matching line the user sees "Não Licenciado..." and Application.Exit is
            // requested.
            if (!bLiberado)
            {
                System.Windows.Forms.MessageBox.Show("Não Licenciado...", "OCRTNW", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                System.Windows.Forms.Application.Exit();
            }

            lprParms.cudaDeviceId = -1;
            lprParms.enableImageProcessingWithGPU = false;
            lprParms.enableClassificationWithGPU = false;
            lprParms.maxConcurrentImageProcessingOps = 0;
            _lpr = SimpleLPR3.SimpleLPR.Setup(lprParms);

            // This class does not rebuild the key file from Key.xml; without ApiOcrTORVOTIA.dll no
            // processor is created and bInicializado stays false.
            if (_proc == null)
            {
                //Create a processor if one hasn't been already created.
                if (File.Exists(".\\ApiOcrTORVOTIA.dll"))
                {
                    StreamReader sr = new StreamReader(".\\ApiOcrTORVOTIA.dll");
                    string sKey = sr.ReadToEnd();
                    sr.Close();
                    string dKey = cry.CryDec(sKey, 1);
                    byte[] pk = System.Text.Encoding.UTF8.GetBytes(dKey);
                    byte[] pk2 = System.Text.Encoding.ASCII.GetBytes(dKey);
                    _lpr.productKey = pk;
                    for (uint i = 0; i < _lpr.numSupportedCountries; ++i)
                    {
                        string countryCode = _lpr.get_countryCode(i);
                        _lpr.set_countryWeight(countryCode, countryCode == "Brazil" ? 1f : 0f);
                    }
                    enumF = 0;
                    _lpr.realizeCountryWeights();
                    enumF = 0;
                    _proc = _lpr.createProcessor();

                    bInicializado = true;

                }
            }
        }

        /// <summary>
        /// Loads the file, analyses a clone with the original disposed, and returns "" with sErro
        /// set when anything throws.
        /// </summary>
        public string lerOcr(string fileName)
        {
            try
            {
                bOk = true;
                if (bOk)
                {
                    Bitmap myBitmap = new Bitmap(fileName);
                    Bitmap NewBitmap = (Bitmap)myBitmap.Clone();
                    myBitmap.Dispose();
                    myBitmap = null;
                    myBitmap = new Bitmap(1, 1);

                    string sOcr = lerOcr(NewBitmap);


                    NewBitmap.Dispose();
                    NewBitmap = null;
                    NewBitmap = new Bitmap(1, 1);

                    return sOcr;

                }
            }
            catch (Exception ex)
            {
                sErro = ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Decodes the bytes, returns the best plate text and disposes the decoded bitmap.
        /// </summary>
        public string lerOcr(byte[] byteArrayIn)
        {
            Bitmap myImage = (Bitmap)byteArrayToImage(byteArrayIn);
            string sOcr = lerOcr(myImage);
            myImage.Dispose();
            return sOcr;
        }


        /// <summary>
        /// The stream stays open because the returned Image depends on it.
        /// </summary>
        System.Drawing.Image byteArrayToImage(byte[] byteArrayIn)
        {
            MemoryStream ms = new MemoryStream(byteArrayIn);
            return System.Drawing.Image.FromStream(ms);
        }

        public byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            return ms.ToArray();
        }

        public void Generate_negative_image(ref Bitmap sourceimage)
        {
            try
            {
                Color oldColor, newColor;
                for (int x = 0; x < sourceimage.Width; x++)
                {
                    for (int y = 0; y < sourceimage.Height; y++)
                    {
                        oldColor = sourceimage.GetPixel(x, y);
                        newColor = Color.FromArgb(255 - oldColor.R, 255 - oldColor.G, 255 - oldColor.B);
                        sourceimage.SetPixel(x, y, newColor);
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Same resize, conversion and inverted-retry steps as clsOcrLPR3.processaLista, minus the
        /// jidoshaNET attempt and the mask check, so every stripped match text is returned as the
        /// engine gave it.
        /// </summary>
        public void processaLista(byte[] image, ref string[] sPlacas, bool bNegativo = false)
        {
            Bitmap bmp = (Bitmap)byteArrayToImage(image);
            try
            {
                CountryMatch cMatch;
                if (bmp.Width < 640)
                {
                    double proportion = 640.0 / bmp.Width;
                    double iHeight = proportion * bmp.Height;
                    Bitmap bmpTemp = ResizeImage(ref bmp, 640, (int)iHeight);
                    Bitmap bmpRedim = bmpTemp;
                    if (bmpTemp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
                        //Converte imagens 1bit,da biblioteca SimpleLPR v3.2
                        Crop(ref bmpTemp, bmpTemp.Width, bmpTemp.Height, 0, 0, 0);
                    if (bmpRedim != bmpTemp) bmpRedim.Dispose();
                    _curCands = _proc.analyze(bmpTemp);

                    try { bmpTemp.Dispose(); bmpTemp = null; }
                    catch { }
                }
                else
                {
                    // Wide images are scaled to 1024 pixels wide; e.g. 1280x720 gives a proportion
                    // of 0.8 and 1024x576.
                    double proportion = 1024.0 / bmp.Width;
                    double iHeight = proportion * bmp.Height;
                    Bitmap bmpTemp = ResizeImage(ref bmp, 1024, (int)iHeight);
                    Bitmap bmpRedim = bmpTemp;

                    if (bmpTemp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
                        //Converte imagens 24bits, não compatíveis com a biblioteca SimpleLPR v3.2/4.0
                        Crop(ref bmpTemp, bmpTemp.Width, bmpTemp.Height, 0, 0, 0);
                    if (bmpRedim != bmpTemp) bmpRedim.Dispose();
                    _curCands = _proc.analyze(bmpTemp);

                    // The inverted image is analysed only when the first pass found no candidates
                    // at all.
                    if (bNegativo)
                    {
                        if ((_curCands != null) && (_curCands.Count == 0))
                        {
                            //Gerar imagem c/ valores invertidos (redução no desempenho)
                            Generate_negative_image(ref bmpTemp);
                            _curCands = _proc.analyze(bmpTemp);
                        }
                    }
                    try { bmpTemp.Dispose(); bmpTemp = null; }
                    catch { }
                }


                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                //Select best read
                cMatch.confidence = -1f;
                cMatch.text = "";
                if ((_curCands != null) && (_curCands.Count > 0))
                {
                    iCount++;
                    Candidate cPlaca = _curCands[0];
                    // The caller's array is replaced only when there are candidates; slots whose
                    // candidate has no match stay null.
                    sPlacas = new string[_curCands.Count];

                    if ((_curCands != null) && (_curCands.Count > 0))
                    {
                        for (int i = 0; i < _curCands.Count; i++)
                        {
                            if (_curCands[i].matches.Count > 0)
                            {
                                cMatch = _curCands[i].matches[0];
                                sPlacas[i] = cMatch.text.Replace("-", "");
                                sPlacas[i] = sPlacas[i].Replace(" ", "");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sErro = ex.Message;
            }
            bmp.Dispose();
        }

        /// <summary>
        /// Returns the stripped text of the highest-confidence first match over all candidates, or
        /// "" when there are no candidates, none has a match, or an exception occurs.
        /// </summary>
        public string lerOcr(Bitmap bmpImagem)
        {
            try
            {
                CountryMatch cMatch;
                if (bmpImagem.Width < 640)
                {
                    double proportion = 640.0 / bmpImagem.Width;
                    double iHeight = proportion * bmpImagem.Height;
                    Bitmap bmp = ResizeImage(ref bmpImagem, 640, (int)iHeight);
                    Bitmap bmpRedim = bmp;
                    if (bmp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
                        //Converte imagens 1bit,da biblioteca SimpleLPR v3.2
                        Crop(ref bmp, bmp.Width, bmp.Height, 0, 0, 0);
                    if (bmpRedim != bmp) bmpRedim.Dispose();
                    _curCands = _proc.analyze(bmp);
                    bmp.Dispose();
                }
                else
                {
                    // Wide images are analysed at their own size after a 32bppRgb redraw when
                    // needed.
                    if (bmpImagem.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
                        //Converte imagens 1bit,da biblioteca SimpleLPR v3.2
                        Crop(ref bmpImagem, bmpImagem.Width, bmpImagem.Height, 0, 0, 0);
                    _curCands = _proc.analyze(bmpImagem);
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                //Select best read
                cMatch.confidence = -1f;
                cMatch.text = "";
                if ((_curCands != null) && (_curCands.Count > 0))
                {
                    Candidate cPlaca = _curCands[0];

                    if ((_curCands != null) && (_curCands.Count > 0))
                    {
                        for (int i = 0; i < _curCands.Count; i++)
                        {
                            if (_curCands[i].matches.Count > 0)
                            {
                                // Only each candidate's first match is compared; the -1 starting
                                // confidence lets any match replace the empty default.
                                if (_curCands[i].matches[0].confidence > cMatch.confidence)
                                    cMatch = _curCands[i].matches[0];
                            }
                        }
                        string sOcr = cMatch.text.Replace("-", "");
                        sOcr = sOcr.Replace(" ", "");
                        return sOcr;
                    }
                }
            }
            catch (Exception ex)
            {
                sErro = ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Returns a new 32bppArgb bitmap of the requested size with the image stretched onto it,
        /// or null if drawing fails; the ref argument is left as it was.
        /// </summary>
        public Bitmap ResizeImage(ref Bitmap image, int width, int height)
        {
            try
            {
                Bitmap bmpSaida = new Bitmap(width, height);
                using (Graphics graph = Graphics.FromImage(bmpSaida))
                {
                    graph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    graph.DrawImage(image, 0, 0, bmpSaida.Width, bmpSaida.Height);
                }

                return bmpSaida;
            }
            catch (Exception ex)
            {
                string sMsgErro = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Copies the region starting at column X plus iPos into a new 32bppRgb bitmap and replaces
        /// the reference with a clone of it; on failure the reference is unchanged and no error is
        /// recorded.
        /// </summary>
        void Crop(ref Bitmap OriginalImage, int Width, int Height, int X, int Y, int iPos)
        {
            try
            {
                using (Bitmap Img_recortada = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb))
                {
                    Img_recortada.SetResolution(OriginalImage.HorizontalResolution, OriginalImage.VerticalResolution);

                    using (Graphics gfxImg = Graphics.FromImage(Img_recortada))
                    {
                        gfxImg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        gfxImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        gfxImg.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                        gfxImg.DrawImage(OriginalImage, new Rectangle(0, 0, Width, Height), X + iPos, Y, Width, Height, GraphicsUnit.Pixel);
                        OriginalImage = (Bitmap)Img_recortada.Clone();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
