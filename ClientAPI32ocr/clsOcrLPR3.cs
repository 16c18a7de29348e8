/*
 * Reads Brazilian licence plates from images with the SimpleLPR3 engine, and separately with the
 * jidoshaNET recognizer. The constructor sets the engine up for CPU use, loads a product key from
 * a text file that it may first build from Key.xml, gives Brazil the only non-zero country weight
 * and creates the processor that the SimpleLPR read methods share. Those methods decode bytes or a
 * file into a Bitmap, enlarge images narrower than 640 pixels, redraw them into the pixel format
 * the analysis call gets, and run the processor into _curCands. Each plate text then passes
 * through a MaskedTextBox pattern, and failures land in sErro instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using SimpleLPR3;

namespace ClientAPI32ocr
{
    public class clsOcrLPR3
    {
        /// <summary>
        /// Created once by iniOcr; stays null when setup failed or the key file is absent, and
        /// every SimpleLPR read then fails inside its try block and reports through sErro.
        /// </summary>
        private SimpleLPR3.IProcessor _proc;
        private SimpleLPR3.ISimpleLPR _lpr;
        /// <summary>
        /// Candidates from the most recent analysis; each read method overwrites it, so it only
        /// describes the last image processed.
        /// </summary>
        private List<SimpleLPR3.Candidate> _curCands;

        public void MsgBox(string p)
        {
            System.Windows.Forms.MessageBox.Show(p, "Torteto OCR", System.Windows.Forms.MessageBoxButtons.OK);
        }

        /// <summary>
        /// Holds the lock data from LockBits while lerOcr(Bitmap) passes the raw pixel buffer to
        /// analyze_C3.
        /// </summary>
        BitmapData bmd = null;
        public bool bInicializado = false;
        /// <summary>
        /// Last error text; methods write it instead of throwing, so callers must inspect it after
        /// an empty result.
        /// </summary>
        public string sErro = null;
        int iMax = 10;
        bool bOk = false;
        /// <summary>
        /// When true, LerPlacaImagemByte and lerOcr(Bitmap) redraw any image that is not 32bppRgb
        /// before analysis; processaLista converts regardless of this flag.
        /// </summary>
        public bool b32bppRgb = false;
        /// <summary>
        /// Used only as a validator: assigning Text under the mask "LLL0&amp;00" (letter, letter,
        /// letter, digit, any character, digit, digit) and checking for a length of 7 keeps reads
        /// such as "ABC1D23" and blanks any read that does not fill all seven positions.
        /// </summary>
        private System.Windows.Forms.MaskedTextBox maskOCR = new System.Windows.Forms.MaskedTextBox();
        ClsMD5.CryDecry cry = new ClsMD5.CryDecry();

        int enumF =0;

        public bool bAutoVarredura = false;
        public bool bAutoRecorte = false;
        /// <summary>
        /// When true, the SimpleLPR read methods keep only the highest-confidence plate, in slot 0
        /// of the result; otherwise each candidate gets its own slot.
        /// </summary>
        public bool bMelhorPlaca = false;
        public bool bPosicaoPlaca = true;
        /// <summary>
        /// Cleared by the outer handler in lerOcrJ; once false, lerOcrJ returns an empty string
        /// without calling the recognizer.
        /// </summary>
        bool bJidosha = true;

        public clsOcrLPR3()
        {
            iniOcr();
        }

        /// <summary>
        /// Runs once from the constructor; any exception is caught, written into sErro and leaves
        /// bInicializado false, so callers should check those two fields after construction.
        /// </summary>
        void iniOcr()
        {
            try
            {
                //Setup the engine with the default parameters.
                SimpleLPR3.EngineSetupParms lprParms;
                // A device id of -1 together with both GPU flags set to false keeps image
                // processing and classification on the CPU.
                lprParms.cudaDeviceId = -1;
                lprParms.enableImageProcessingWithGPU = false;
                lprParms.enableClassificationWithGPU = false;
                lprParms.maxConcurrentImageProcessingOps = 0;
                _lpr = SimpleLPR3.SimpleLPR.Setup(lprParms);

                //Prepare the SimpleLPR engine.
                //Apply the desired settings to the engine here via the ISimpleLPR functions before the processor is created
                //or via the IProcessor functions after the processor is created.
                if (_proc == null)
                {
                    //Create a processor if one hasn't been already created.
                    byte[] pk=null ;
                    // When the key file is absent but Key.xml exists, the Key.xml text is passed
                    // through CryDec mode 0 and written out as the key file, which the next block
                    // then reads back.
                    if ((!File.Exists(".\\ApiOcrTORVOTIA.dll")) && File.Exists(".\\Key.xml"))
                    {
                        StreamReader sr = new StreamReader(".\\Key.xml");
                        File.Delete(".\\ApiOcrTORVOTIA.dll");
                        StreamWriter sw = new StreamWriter(".\\ApiOcrTORVOTIA.dll");
                        string sKey = sr.ReadToEnd();
                        string dKey = cry.CryDec(sKey, 0);
                        sw.Write(dKey);
                        sr.Close();
                        sw.Close();
                    }
                    // The key file is read as text, passed through CryDec mode 1 and handed to the
                    // engine as UTF-8 bytes; without this file the class records "Não Licenciado"
                    // and never creates a processor.
                    if (File.Exists(".\\ApiOcrTORVOTIA.dll"))
                    {
                        StreamReader sr = new StreamReader(".\\ApiOcrTORVOTIA.dll");
                        string sKey = sr.ReadToEnd();
                        string dKey = cry.CryDec(sKey, 1);
                        pk = System.Text.Encoding.UTF8.GetBytes(dKey);
                        _lpr.productKey = pk;
                        // Every supported country gets weight 0 except Brazil, which gets 1.
                        for (uint i = 0; i < _lpr.numSupportedCountries; ++i)
                        {
                            string countryCode = _lpr.get_countryCode(i);
                            _lpr.set_countryWeight(countryCode, countryCode == "Brazil" ? 1f : 0f);
                        }
                        enumF = 0;
                        // The weights are applied only after all of them have been set, and before
                        // the processor is created.
                        _lpr.realizeCountryWeights();
                        enumF = 0;
                        _proc = _lpr.createProcessor();
                        // Set only on the path that created the processor.
                        bInicializado = true;
                    }
                    else sErro = "Erro:\r\nNão Licenciado!";
                    }
            }
            catch (System.Exception ex)
            {
                sErro = "Erro:\r\n" + ex.Message;
            }
        }

        /// <summary>
        /// retorna as placas reconhecidas na imagem do arquivo
        /// </summary>
        /// <param name="fileName">Caminho da imagem</param>
        /// <returns></returns>
        public string[] lerOcr(string fileName)
        {
            // Starts as a one-element array holding "", which is returned unchanged if loading or
            // analysis fails.
            string[] sOcr = new string[1];
            sOcr[0] = "";
            try
            {
                bOk = true;
                if (bOk)
                {
                    // Works on a clone and disposes the bitmap loaded from the file before
                    // analysis starts.
                    Bitmap myBitmap = new Bitmap(fileName);
                    Bitmap NewBitmap = (Bitmap)myBitmap.Clone();
                    myBitmap.Dispose();
                    myBitmap = null;
                    myBitmap = new Bitmap(1, 1);

                    sOcr = lerOcr(NewBitmap);


                    NewBitmap.Dispose();
                    NewBitmap = null;
                    NewBitmap = new Bitmap(1, 1);

                    // Repeats the mask check on every returned string, so any entry that does not
                    // fill the pattern comes back as "".
                    for (int i = 0; i < sOcr.Length; i++)
                    {
                        maskOCR.Mask = "LLL0&00";
                        maskOCR.Text = sOcr[i];
                        if (maskOCR.Text.Length != 7)
                            sOcr[i] = "";
                    }
                    return sOcr;

                }
            }
            catch (Exception ex)
            {
                sErro = ex.Message;
            }
            return sOcr;
        }

        public string lerOcrJ(string sImagem)
        {
            return lerOcrJ(File.ReadAllBytes(sImagem));
        }

        /// <summary>
        /// Reads one plate with jidoshaNET configured for Brazilian plates, clearing sErro first;
        /// the result is blanked when it fails the same mask used by the SimpleLPR path.
        /// </summary>
        public string lerOcrJ(byte[] bImagem)
        {
            string sOcr = "";
            if (bJidosha)
            {
                try
                {
                    sErro = null;
                    try
                    {
                        jidoshaNET.JidoshaConfig jdConfig = new jidoshaNET.JidoshaConfig();
                        jdConfig.tipoPlaca = jidoshaNET.TipoPlaca.brasil;
                        jidoshaNET.Reconhecimento jdRec = jidoshaNET.Jidosha.reconhecePlaca(bImagem, jdConfig);

                        sOcr = jdRec.placa;


                        maskOCR.Mask = "LLL0&00";
                        maskOCR.Text = sOcr;
                        if (maskOCR.Text.Length != 7)
                            sOcr = "";


                    }
                    catch (System.Exception ex)
                    {
                        // Recognizer errors end up here, so sErro gets set while bJidosha stays
                        // true and later calls try again.
                        sErro = "Erro (lerPlacaJd): " + ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    sErro = "Erro (lerPlacaJh): " + ex.Message;
                    bJidosha = false;
                }
                try
                {
                    // Only the local parameter is replaced; the caller's array is untouched.
                    bImagem = new byte[1];
                    bImagem = null;
                }
                catch { }
            }
            return sOcr;
        }


        /// <summary>
        /// retorna a string da placa reconhecida da imagem do byteArrayIn passada como parâmetro
        /// </summary>
        /// <param name="byteArrayIn">Imagem a ser processada</param>
        /// <returns></returns>
        public string[] lerOcr(byte[] byteArrayIn)
        {
            // Decodes the bytes, delegates to lerOcr(Bitmap) and disposes the decoded bitmap
            // afterwards.
            Bitmap myImage = (Bitmap)byteArrayToImage(byteArrayIn);
            string[] sOcr = lerOcr(myImage);
            myImage.Dispose();
            myImage = null;
            return sOcr;
        }

        public System.Drawing.Image byteArrayToImage(byte[] byteArrayIn)
        {
            // The MemoryStream is left open because an Image created by FromStream needs its
            // stream for as long as the image lives.
            MemoryStream ms = new MemoryStream(byteArrayIn);
            return System.Drawing.Image.FromStream(ms);
        }

        /// <summary>
        /// retorna um bitmap a partir de um array de bytes
        /// </summary>
        /// <param name="byteArrayIn">array de bytes da imagem</param>
        /// <returns></returns>
        public System.Drawing.Bitmap byteArrayToBitmap(byte[] byteArrayIn)
        {
            MemoryStream ms = new MemoryStream(byteArrayIn);
            return (Bitmap)System.Drawing.Image.FromStream(ms);
        }

        /// <summary>
        /// converte os dados da imagem em bytes
        /// </summary>
        /// <param name="imageIn">imagem</param>
        /// <returns></returns>
        public byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            // Re-encodes as JPEG, which is lossy, so the bytes will differ from those the image
            // was loaded from.
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            return ms.ToArray();
        }

        /// <summary>
        /// faz a leitura da placa através dos dados byte de uma imagem
        /// </summary>
        /// <param name="image">dados byte da imagem</param>
        /// <param name="sPlacas">(saída)matriz com placas ocr</param>
        public void LerPlacaImagemByte(byte[] image, ref string[] sPlacas)
        {
            sErro=null;
            Bitmap bmp = (Bitmap)byteArrayToImage(image);
            try
            {
                CountryMatch cMatch;
                if (bmp.Width < 640)
                {
                    // Upscales to a width of 640 while keeping the aspect ratio, e.g. 320x240
                    // becomes 640x480.
                    double proportion = 640.0 / bmp.Width;
                    double iHeight = proportion * bmp.Height;
                    Bitmap bmpTemp = ResizeImage(ref bmp, 640, (int)iHeight);
                    Bitmap bmpRedim = bmpTemp;
                    if (b32bppRgb && (bmpTemp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb))
                        //Converte imagens 1bit,da biblioteca SimpleLPR v3.2
                        Crop(ref bmpTemp, bmpTemp.Width, bmpTemp.Height, 0, 0, 0);
                    // Crop replaces the reference only when it succeeds, so a changed reference
                    // marks the resized intermediate as no longer needed.
                    if (bmpRedim != bmpTemp) bmpRedim.Dispose();
                    _curCands = _proc.analyze(bmpTemp);
                    bmpTemp.Dispose();
                }
                else
                {
                    Bitmap bmpOrig = bmp;
                    if (b32bppRgb && (bmp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb))
                        //Converte imagens 1bit,da biblioteca SimpleLPR v3.2
                        Crop(ref bmp, bmp.Width, bmp.Height, 0, 0, 0);
                    // Disposes the decoded bitmap here once it has been replaced; the converted
                    // copy is disposed at the end of the method through bmp.
                    if (bmpOrig != bmp) bmpOrig.Dispose();
                    _curCands = _proc.analyze(bmp);
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                //Select best read
                cMatch.confidence = -1f;
                cMatch.text = "";
                if ((_curCands != null) && (_curCands.Count > 0))
                {
                    Candidate cPlaca = _curCands[0];
                    // One slot per candidate; slots for candidates with no match stay null.
                    sPlacas = new string[_curCands.Count];

                    if ((_curCands != null) && (_curCands.Count > 0))
                    {
                        for (int i = 0; i < _curCands.Count; i++)
                        {
                            if (_curCands[i].matches.Count > 0)
                            {
                                // In this mode each match that beats the best so far overwrites
                                // slot 0, so slot 0 holds the mask-checked text of the
                                // highest-confidence match.
                                if (bMelhorPlaca)
                                {
                                    if (_curCands[i].matches[0].confidence > cMatch.confidence)
                                    {
                                        cMatch = _curCands[i].matches[0];
                                        // Hyphens and spaces are stripped so the engine's
                                        // formatted text can fit the seven-character mask.
                                        sPlacas[0] = cMatch.text.Replace("-","");
                                        sPlacas[0] = sPlacas[0].Replace(" ", "");
                                        //Valida 3letra+4numero
                                        maskOCR.Mask = "LLL0&00";
                                        maskOCR.Text = sPlacas[0];
                                        if (maskOCR.Text.Length != 7)
                                            sPlacas[0] = "";
                                    }
                                }
                                else
                                {
                                    cMatch = _curCands[i].matches[0];
                                    sPlacas[i] = cMatch.text.Replace("-", "");
                                    sPlacas[i] = sPlacas[i].Replace(" ", "");
                                    //Valida 3letra+4numero
                                    maskOCR.Mask = "LLL0&00";
                                    maskOCR.Text = sPlacas[i];
                                    if (maskOCR.Text.Length != 7)
                                        sPlacas[i] = "";
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                sErro = ex.Message;
            }
            // Runs on both success and failure paths, releasing the bitmap decoded from the input
            // bytes.
            bmp.Dispose();
        }

        /// <summary>
        /// retorna a string da placa reconhecida da imagem do bitmap passada como parâmetro
        /// </summary>
        /// <param name="bmpImagem">Bitmap da imagem a ser processada</param>
        /// <returns></returns>
        public string[] lerOcr(Bitmap bmpImagem)
        {
            string[] sOcr = new string[1];
            sOcr[0] = "";
            try
            {
                Rectangle sourceRectangle;
                CountryMatch cMatch;

                // Narrow images are enlarged to a width of 640 and passed as a Bitmap; wider ones
                // are analysed at their own size through the raw-buffer call.
                if (bmpImagem.Width < 640)
                {
                    // For example, 333x250 gives a proportion of about 1.922 and a height of
                    // 480.48, truncated to 480.
                    double proportion = 640.0 / bmpImagem.Width;
                    double iHeight = proportion * bmpImagem.Height;
                    Bitmap bmp = ResizeImage(ref bmpImagem, 640, (int)iHeight);
                    Bitmap bmpRedim = bmp;
                    if (b32bppRgb && (bmp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb))
                        //Converte imagens 1bit,da biblioteca SimpleLPR v3.2
                        Crop(ref bmp, bmp.Width, bmp.Height, 0, 0, 0);
                    if (bmpRedim != bmp) bmpRedim.Dispose();
                    _curCands = _proc.analyze(bmp);
                    bmp.Dispose();
                }
                else
                {
                    if (b32bppRgb && (bmpImagem.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb))
                        //Converte imagens 1bit,da biblioteca SimpleLPR v3.2
                        Crop(ref bmpImagem, bmpImagem.Width, bmpImagem.Height, 0, 0, 0);

                    // Ensures analyze_C3 receives 3-byte pixels; when b32bppRgb has just redrawn
                    // the image as 32bppRgb, this redraws it again as 24bppRgb.
                    if (bmpImagem.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                        Crop24bppRgb(ref bmpImagem, bmpImagem.Width, bmpImagem.Height, 0, 0, 0);

                    // Get image pointer
                    sourceRectangle = new Rectangle(0, 0, bmpImagem.Width, bmpImagem.Height);
                    // LockBits exposes Scan0 and Stride; Stride is passed separately because rows
                    // can be padded beyond width times 3 bytes.
                    bmd = bmpImagem.LockBits(sourceRectangle, ImageLockMode.ReadOnly, bmpImagem.PixelFormat);

                    // Three per-channel weights accompany the 24-bit buffer, and the finally block
                    // unlocks the bitmap even when the analysis throws.
                    try { _curCands = _proc.analyze_C3(bmd.Scan0, (uint)bmd.Stride, (uint)bmpImagem.Width, (uint)bmpImagem.Height, 0.1140f, 0.5870f, 0.2990f); }
                    finally { bmpImagem.UnlockBits(bmd); }
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                //Select best read
                cMatch.confidence = -1f;
                cMatch.text = "";
                if ((_curCands != null) && (_curCands.Count > 0))
                {
                    Candidate cPlaca = _curCands[0];
                    sOcr = new string[_curCands.Count];

                    if ((_curCands != null) && (_curCands.Count > 0))
                    {
                        for (int i = 0; i < _curCands.Count; i++)
                        {
                            if (_curCands[i].matches.Count > 0)
                            {

                                if (bMelhorPlaca)
                                {
                                    if (_curCands[i].matches[0].confidence > cMatch.confidence)
                                    {
                                        cMatch = _curCands[i].matches[0];
                                        sOcr[0] = cMatch.text.Replace("-", "");
                                        sOcr[0] = sOcr[0].Replace(" ", "");
                                        maskOCR.Mask = "LLL0&00";
                                        maskOCR.Text = sOcr[0];
                                        if (maskOCR.Text.Length != 7)
                                            sOcr[0] = "";
                                    }
                                }
                                else
                                {
                                    cMatch = _curCands[i].matches[0];
                                    sOcr[i] = cMatch.text.Replace("-", "");
                                    sOcr[i] = sOcr[i].Replace(" ", "");
                                    maskOCR.Mask = "LLL0&00";
                                    maskOCR.Text = sOcr[i];
                                    if (maskOCR.Text.Length != 7)
                                        sOcr[i] = "";
                                }
                            }
                        }
                    }
                    return sOcr;
                }
            }
            catch (Exception ex)
            {
                sErro = ex.Message;
            }
            return sOcr;
        }

        /// <summary>
        /// Inverts each RGB channel in place (e.g. 30,200,90 becomes 225,55,165) and writes opaque
        /// pixels; it works pixel by pixel, so the cost grows with the pixel count, and any
        /// exception, such as SetPixel on an indexed format, is silently ignored.
        /// </summary>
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

        //extrai dados do processo em lote
        public void processaLista(byte[] image, ref string[] sPlacas, bool bNegativo = false)
        {
            Bitmap bmp =null;
            try
            {
                string sPlaca = lerOcrJ(image);
                if (sPlaca != "")
                {
                    sPlacas[0] = sPlaca;
                    return;
                }
            }
            catch { }

            bmp = (Bitmap)byteArrayToImage(image);
            try
            {
                CountryMatch cMatch;
                if (bmp.Width < 640)
                {
                    double proportion = 640.0 / bmp.Width;
                    double iHeight = proportion * bmp.Height;
                    Bitmap bmpTemp = ResizeImage(ref bmp, 640, (int)iHeight);
                    Bitmap bmpRedim = bmpTemp;
                    
                    // In this method the image is always redrawn as 32bppRgb, whatever b32bppRgb
                    // says.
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
                    // Wide images are scaled to exactly 1024 pixels wide, which shrinks large
                    // frames (2048x1536 becomes 1024x768) but also enlarges those between 640 and
                    // 1024 wide.
                    double proportion = 1024.0 / bmp.Width;
                    double iHeight = proportion * bmp.Height;
                    Bitmap bmpTemp = ResizeImage(ref bmp, 1024, (int)iHeight);
                    Bitmap bmpRedim = bmpTemp;

                    if (bmpTemp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
                        //Converte imagens 24bits, não compatíveis com a biblioteca SimpleLPR v3.2/4.0
                        Crop(ref bmpTemp, bmpTemp.Width, bmpTemp.Height, 0, 0, 0);
                    if (bmpRedim != bmpTemp) bmpRedim.Dispose();
                    _curCands = _proc.analyze(bmpTemp);

                    // The inverted retry runs only when the first analysis returned an empty,
                    // non-null list, so images with light text on dark ground get a second chance
                    // at the cost of the per-pixel pass.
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
                // This method ignores bMelhorPlaca and always returns one mask-checked slot per
                // candidate.
                if ((_curCands != null) && (_curCands.Count > 0))
                {
                    Candidate cPlaca = _curCands[0];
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
                                //Valida 3letra+4numero
                                maskOCR.Mask = "LLL0&00";
                                maskOCR.Text = sPlacas[i];
                                if (maskOCR.Text.Length != 7)
                                    sPlacas[i] = "";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sErro = ex.Message;
            }
            // Disposes the decoded bitmap on every path that reaches the end.
            bmp.Dispose();
        }

        /// <summary>
        /// realiza o reescalonamento do bitmap recebido como parâmetro
        /// </summary>
        /// <param name="image">bitmap a ser reescalonado</param>
        /// <param name="width">nova largura</param>
        /// <param name="height">nova altura</param>
        /// <returns></returns>
        public Bitmap ResizeImage(ref Bitmap image, int width, int height)
        {
            try
            {
                // A Bitmap built from width and height alone is 32bppArgb, so callers that require
                // 32bppRgb always convert the result.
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
        /// With X, Y and iPos all 0 and the full width and height, as every caller passes, this
        /// copies the whole image into a new 24bppRgb bitmap; the source region starts at column X
        /// plus iPos.
        /// </summary>
        void Crop24bppRgb(ref Bitmap OriginalImage, int Width, int Height, int X, int Y, int iPos)
        {
            try
            {
                using (Bitmap Img_recortada = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                {
                    Img_recortada.SetResolution(OriginalImage.HorizontalResolution, OriginalImage.VerticalResolution);

                    using (Graphics gfxImg = Graphics.FromImage(Img_recortada))
                    {
                        gfxImg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        gfxImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        gfxImg.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                        gfxImg.DrawImage(OriginalImage, new Rectangle(0, 0, Width, Height), X + iPos, Y, Width, Height, GraphicsUnit.Pixel);
                        // A clone is taken because Img_recortada is disposed at the end of the
                        // using block; the replaced bitmap is not disposed here, which callers
                        // handle by comparing references.
                        OriginalImage = (Bitmap)Img_recortada.Clone();
                    }
                }
            }
            catch (Exception ex)
            {
                sErro = ex.Message;
            }
        }

        /// <summary>
        /// Same copy as Crop24bppRgb but into 32bppRgb, and failures are swallowed, leaving the
        /// reference unchanged so callers' reference comparisons see no conversion.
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
