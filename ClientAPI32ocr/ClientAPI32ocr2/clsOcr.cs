/*
 * Reads vehicle license plates from images with the SimpleLPR2 engine, set up once in the
 * constructor. Setup first checks this machine's network adapter addresses against a file of
 * CryDec-transformed entries. It then loads a product key and keeps only Brazilian plates before
 * creating the processor. Images arrive as file paths, byte arrays or bitmaps. Each is scaled to a
 * fixed width, converted to 32bpp RGB by Crop, and passed to the processor. Results land in the
 * shared _curCands field, so concurrent calls on one instance overwrite each other's candidates.
 */
using System;
using System.IO;
using SimpleLPR2;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Drawing;
using ClsMD5;
using System.Windows.Forms;

namespace ClientAPI32ocr2
{
    public class clsOcr
    {
        /// <summary>
        /// Plate processor created at the end of iniOcr; every analyze call goes through it.
        /// </summary>
        IProcessor _proc;
        /// <summary>
        /// Engine handle that holds the product key and the per-country weights the processor is
        /// built from.
        /// </summary>
        ISimpleLPR _lpr; 
        /// <summary>
        /// Candidates from the most recent analyze call, shared by lerOcr(Bitmap) and
        /// processaLista.
        /// </summary>
        List<Candidate> _curCands; 
        public void MsgBox(string p)
        {
            System.Windows.Forms.MessageBox.Show(p, "Torteto OCR", System.Windows.Forms.MessageBoxButtons.OK); 
        }

        /// <summary>
        /// Set to true only after iniOcr reaches the end and the processor exists.
        /// </summary>
        public bool bInicializado = false;
        /// <summary>
        /// Holds the message when the license file can't be read; it stays null otherwise.
        /// </summary>
        public string sErro = null;
        int iMax = 10;
        /// <summary>
        /// Counts calls that produced at least one plate candidate.
        /// </summary>
        int iCount = 0;
        bool bOk = false;

        ClsMD5.CryDecry cry = new CryDecry();
        int enumF = 0;

        public clsOcr()
        {           
            iniOcr();           
        }
        /// <summary>
        /// Returns a fixed 10-slot array filled from the start with the adapters' physical
        /// addresses as hex strings. Unused slots stay null.
        /// </summary>
        public string[] GetMACAddress()
        {

            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

            string[] stc = new string[10];
            int iV = 0;
            foreach (NetworkInterface adapter in nics)
            {
                string sMac = null;
                IPInterfaceProperties properties = adapter.GetIPProperties();
               

                sMac = adapter.GetPhysicalAddress().ToString();

                // Addresses that are empty or whose first eight hex digits are all zero are
                // skipped and take no slot.
                if (sMac != null && sMac != "" && sMac.Substring(0, 8) != "00000000")
                {
                    stc[iV] = sMac;
                    iV++;
                }

            }
                return stc;

        }
        /// <summary>
        /// Verifies the machine license, then configures the engine and builds the processor. The
        /// order matters: the product key and the country weights must be set on _lpr before
        /// createProcessor is called.
        /// </summary>
        private void iniOcr()
        {
            //Verificando Licença
            string[] sMAC = GetMACAddress();

            // The license file is created only when absent: one CryDec(mac, 0) line per address,
            // then the padding written below.
            if (!File.Exists(@".\ApiOcrEngine.dll"))
            {
                StreamWriter st = new StreamWriter(@".\ApiOcrEngine.dll");
                st.AutoFlush = true;

                string ss = "";
               
                for (int i = 0; i < sMAC.Length; i++)
                {
                    if (sMAC[i] != null && sMAC[i].Substring(0, 8) != "00000000" && sMAC[i] != "")
                    {
                        ss = cry.CryDec(sMAC[i], 0);
                        st.WriteLine(ss);
                    }
                }
                // Nine more writes follow the address lines, with no line break. Each appends
                // CryDec of the growing string to itself and writes the whole accumulation, so the
                // tail grows with every pass.
                for (int i = 0; i < 9; i++)
                {
                    ss = ss + cry.CryDec(ss, 0);
                    st.Write(ss);
                }
                st.Close();
            }
            bool bEncontrado = false;
          
            try
            {
                StreamReader sr = new StreamReader(@".\ApiOcrEngine.dll");
                // Reads up to ten lines and passes each through CryDec mode 1. A match against any
                // of the ten address slots ends both loops.
                for (int i = 0; i < 10; i++)
                {
                    string sMACry = sr.ReadLine();
                    for(int j=0;j<10;j++){
                        if (sMAC[j] == cry.CryDec(sMACry, 1))
                        {
                            bEncontrado = true;
                            break;
                        }
                    }
                    if (bEncontrado)
                        break;

                }
            }
            catch (Exception err)
            {
                // A read failure is reported and recorded in sErro, but bEncontrado stays false,
                // so the not-licensed path below also runs.
                sErro = "Erro (open .dll):" + err.Message;
                System.Windows.Forms.MessageBox.Show(sErro, "OCRTNW", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            if (!bEncontrado)
            {
                System.Windows.Forms.MessageBox.Show("Não Licenciado...", "OCRTNW", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                System.Windows.Forms.Application.Exit();
            }


            


            _lpr = SimpleLPR.Setup();

            

            if (_proc == null)
            {
                // The product key file is read whole and passed through CryDec mode 1. Its UTF-8
                // bytes become the engine's productKey.
                if (File.Exists(@".\ApiOcrTORVOTIA.dll"))
                {
                    
                    StreamReader sr = new StreamReader(@".\ApiOcrTORVOTIA.dll");
                    string sProductKey = sr.ReadToEnd();
                    sr.Close();

                    string sKey = cry.CryDec(sProductKey, 1);

                    byte[] accessKey = System.Text.Encoding.UTF8.GetBytes(sKey);
                    
                    byte[] accessKey2 = System.Text.Encoding.ASCII.GetBytes(sKey);
                    
                    _lpr.productKey = accessKey;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Produto não licenciado...", "tecRead", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    System.Windows.Forms.Application.Exit();
                }

        }

        // Enable Brazil license plates 
        for (uint i = 0; i < _lpr.numSupportedCountries; ++i )
        {
            string country = _lpr.get_countryCode(i);
            // Gives Brazil weight 1 and every other supported country weight 0, so only that plate
            // format is searched.
            _lpr.set_countryWeight(country, country == "Brazil" ? 1.0f : 0.0f);
            
        }
        
        // Applies the weights just set; the processor created next uses them.
        _lpr.realizeCountryWeights();
        enumF = 0;
        
        _proc = _lpr.createProcessor();
        bInicializado = true;
    }

        /// <summary>
        /// Loads the file, copies it, and frees the original so the file is not held open during
        /// recognition. Returns "" on any exception.
        /// </summary>
        public string lerOcr(string fileName)
        {
            try
            {  
                
                bOk = true; 

                if (bOk)
                {
                    Bitmap newBitmap = new Bitmap(fileName);
                    Bitmap Clone = (Bitmap)newBitmap.Clone();
                    //Desalocando Referência para o arquivo;                    
                    newBitmap.Dispose();
                    newBitmap = null;                  
                    newBitmap = new Bitmap(1, 1);

                    string sRetorno = lerOcr(Clone);
                    //Desalocando Referência para o arquivo;
                    Clone.Dispose();
                    Clone = null;
                    Clone = new Bitmap(1, 1);

                    return sRetorno;



                }

            }
            catch
            {
                
            }

            return "";
        }
        /// <summary>
        /// Decodes the bytes into a bitmap, recognizes it, and disposes the bitmap afterwards.
        /// </summary>
        public string lerOcr(byte[] byteArrayIn)
        {
            Bitmap myImage = (Bitmap)this.byteArrayToImage(byteArrayIn);
            string sRetorno = lerOcr(myImage);
            myImage.Dispose();
            return sRetorno;
        }
        /// <summary>
        /// The MemoryStream is left open, as GDI+ needs the source stream to stay readable for as
        /// long as the image lives.
        /// </summary>
        private Image byteArrayToImage(byte[] byteArrayIn)
        {
            MemoryStream ms = new MemoryStream(byteArrayIn);
            return System.Drawing.Image.FromStream(ms);
        }

        /// <summary>
        /// Encodes the image as JPEG, so the returned bytes are lossy even if the source was not.
        /// </summary>
        public byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            return ms.ToArray();
        }

        /// <summary>
        /// Inverts each channel in place pixel by pixel. For example, (10, 200, 255) becomes (245,
        /// 55, 0), and alpha is forced to 255. Any exception stops silently, leaving the image
        /// partly inverted.
        /// </summary>
        public void Generate_negative_image(ref System.Drawing.Bitmap sourceimage)
        {
            try
            {
                System.Drawing.Color sourceColor;

                for (int i = 0; i < sourceimage.Width; i++)
                {
                    for (int j = 0; j < sourceimage.Height; j++)
                    {

                        sourceColor = sourceimage.GetPixel(i, j);

                        sourceColor = System.Drawing.Color.FromArgb(255 - sourceColor.R, 255 - sourceColor.G, 255 - sourceColor.B);
                        sourceimage.SetPixel(i, j, sourceColor);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills sPlacas with the text of every candidate found in the image, hyphens removed, in
        /// the processor's order. When nothing is found or an exception is caught, sPlacas is left
        /// as passed in.
        /// </summary>
        public void processaLista(byte[] image ,ref string[] sPlacas, bool bNegativo = false)
        {
		Bitmap bmp = (Bitmap)this.byteArrayToImage(image);
            try
            {
				// Narrow images are scaled up to width 640 and all others to width 1024, keeping
				// the aspect ratio. For example, 320x240 gives a factor of 2.0 and becomes
				// 640x480, while 2048x1536 gives 0.5 and becomes 1024x768.
				if (bmp.Width < 640)
                {

                    double iX = (640.0 / bmp.Width);

                    iX *= bmp.Height;

                    System.Drawing.Bitmap r = ResizeImage(ref bmp, 640, (int)iX);
                    System.Drawing.Bitmap rRedim = r;

                
                        // ResizeImage returns the default 32bpp ARGB format, so this conversion to
                        // 32bpp RGB runs after every resize.
                        if (r.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
			            	Crop(ref r, r.Width, r.Height, 0, 0, 0);
                        // Crop swaps r for a converted clone; the resized bitmap it replaced is
                        // disposed here.
                        if (rRedim != r) rRedim.Dispose();


                        _curCands = _proc.analyze(r, 120);

                        try
                        {
                            r.Dispose();
                            r = null;

                        }
                        catch { }
                    }
                    else
                    {

                        double iX = (1024.0 / bmp.Width);

                        iX *= bmp.Height;

                        System.Drawing.Bitmap r = ResizeImage(ref bmp, 1024, (int)iX);
                        System.Drawing.Bitmap rRedim = r;

			 if (r.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
			            	Crop(ref r, r.Width, r.Height, 0, 0, 0);
                        if (rRedim != r) rRedim.Dispose();


                        _curCands = _proc.analyze(r, 120);
                        // The negative retry runs only on the 1024-wide path, only when bNegativo
                        // is set and the first pass returned an empty list.
                        if (bNegativo)
                        {
                            if (_curCands != null && _curCands.Count == 0)
                            {//foi fazer uma tentativa pegando o negativo da imagem
                                Generate_negative_image(ref r);
                                _curCands = _proc.analyze(r, 120);
                            }
                        }
                        try
                        {
                            r.Dispose();
                            r = null;

                        }
                        catch { }
                    }
               
               
                if (_curCands != null && _curCands.Count > 0)
                {
                    Candidate curCandidate = _curCands[0];
			sPlacas = new string[_curCands.Count];
			for (int i=0;i<_curCands.Count;i++)
			{
				sPlacas[i] = _curCands[i].text.Replace("-","");
			}
                    iCount++;
                }
                
                
                
            }
            catch (Exception err)
            {
                String sMsgErro = err.Message;
            }
            // Runs after the catch as well, so the decoded bitmap is freed even when analysis
            // throws.
            bmp.Dispose();

        }

        /// <summary>
        /// Returns the text of the highest-confidence candidate, or "" when there is none or an
        /// exception is caught. Ties keep the earlier candidate.
        /// </summary>
        public string lerOcr(Bitmap bmpImagem)
        {


            try
            {
                    // Only narrow images are rescaled, to width 640. Wider ones are analyzed at
                    // their own size after the format conversion.
                    if (bmpImagem.Width < 640)
                    {

                        double iX = (640.0 / bmpImagem.Width);

                        iX *= bmpImagem.Height;

                        System.Drawing.Bitmap r = ResizeImage(ref bmpImagem, 640, (int)iX);
                        System.Drawing.Bitmap rRedim = r;

                        if (r.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
			            	Crop(ref r, r.Width, r.Height, 0, 0, 0);
                        if (rRedim != r) rRedim.Dispose();


                        _curCands = _proc.analyze(r, 120);
                        r.Dispose();
                        
                    }
                    else
			            {// utlizar em imagens grandes
			// Crop replaces only this method's copy of the reference, so the caller's bitmap keeps
			// its original format.
			if (bmpImagem.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
			            	Crop(ref bmpImagem, bmpImagem.Width, bmpImagem.Height, 0, 0, 0);


                        _curCands = _proc.analyze(bmpImagem, 120);
                    }
                    
                    if (_curCands != null && _curCands.Count > 0)
                    {
                        Candidate bestCandidate = _curCands[0];
                        for (int i = 1; i < _curCands.Count; ++i)
                        {
                            if (_curCands[i].confidence > bestCandidate.confidence)
                                bestCandidate = _curCands[i];
                        }
                       
                       iCount++;
                        return bestCandidate.text;
                    }
                    
                    
                }
                catch (Exception err)
                {
                    String sMsgErro = err.Message;
                }
            
            return "";
        }

        /// <summary>
        /// Draws the whole image into a new bitmap of the given size with bicubic interpolation. It
        /// returns null if anything throws, and the ref argument is not reassigned.
        /// </summary>
        public Bitmap ResizeImage(ref Bitmap image, int width, int height)
        {
            try
            {
                Bitmap newImage = new Bitmap(width, height);
                using (Graphics gr = Graphics.FromImage(newImage))
                {

                    gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                    gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    gr.DrawImage(image, 0, 0, newImage.Width, newImage.Height);


                }

                return newImage;

            }
            catch (Exception Err)
            {
                return null;
            }
        }
        /// <summary>
        /// Copies a Width x Height region, whose left edge is X + iPos and top is Y, into a new
        /// 32bpp RGB bitmap with the same DPI. OriginalImage is then replaced by a clone of it.
        /// Every call here passes the full size and zero offsets, so it serves as a format
        /// conversion.
        /// </summary>
        private void Crop(ref Bitmap OriginalImage, int Width, int Height, int X, int Y, int iPos)
        {


            try
            {

                using (System.Drawing.Bitmap CroppedImage = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb))
                {
                    CroppedImage.SetResolution(OriginalImage.HorizontalResolution, OriginalImage.VerticalResolution);
                    using (Graphics g = Graphics.FromImage(CroppedImage))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                        g.DrawImage(OriginalImage, new Rectangle(0, 0, Width, Height), X + iPos, Y, Width, Height, GraphicsUnit.Pixel);
                        // Cloning is needed because the using block disposes CroppedImage. The
                        // replaced bitmap is not disposed here, and on an exception OriginalImage
                        // is left unchanged.
                        OriginalImage = (Bitmap)CroppedImage.Clone();
                    }
                }
            }
            catch (Exception Err) { }
        }
    }
}
