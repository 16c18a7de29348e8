/*
 * Reads licence plates from images with SimpleLPR after checking that a local file matches one of
 * this machine's network adapter addresses. The constructor runs iniOcr, which does that check,
 * weights SimpleLPR toward Brazilian plates and creates the single processor every read uses. The
 * file-path and byte-array lerOcr overloads turn their input into a Bitmap and pass it to the
 * Bitmap overload, which returns one best text; processaLista scales the same way but returns
 * every candidate. Both analysing methods overwrite _curCands and put caught exception messages in
 * sErro instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using ClsMD5;
using SimpleLPR2;

namespace ClientAPI32ocr
{
	public class clsOcr
	{
		public bool bInicializado = false;
		public string sErro = null;
		private IProcessor _proc;
		private ISimpleLPR _lpr;
		/// <summary>
		/// Holds the candidates from the most recent analyze call; every read replaces it.
		/// </summary>
		private List<Candidate> _curCands;
		private int iMax = 10;
		private int iCount = 0;
		private bool bOk = false;
		private CryDecry cry = new CryDecry();
		private int enumF = 0;

		public clsOcr()
		{
			iniOcr();
		}
		
		public void MsgBox(string p) {
			MessageBox.Show(p, "Torteto OCR", MessageBoxButtons.OK);
		}
		
		public string[] GetMACAddress()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            // Ten slots; slots with no qualifying adapter stay null, and iniOcr compares every
            // slot with each decoded line.
            String[] sMacAddress = new string[10];
            int n = 0;
            foreach (NetworkInterface adapter in nics)
            {
                String sMacAddrss = null;
                IPInterfaceProperties properties = adapter.GetIPProperties();
                sMacAddrss = adapter.GetPhysicalAddress().ToString();
                
                // Skips adapters with no physical address, whose text is empty, and addresses
                // whose first eight hex digits are zero.
                if (sMacAddrss != null && sMacAddrss != "" && sMacAddrss.Substring(0,8) != "00000000")
                {
                	sMacAddress[n] = sMacAddrss;
                	n++;
                }
            }
            return sMacAddress;
        }
		
		private void iniOcr() 
		{
			// verificar license
			string[] macs = GetMACAddress();
			// When the file is missing it is written from the current addresses, so the check
			// below reads back what was just written.
			if (!File.Exists(".\\ApiOcrEngine.dll")) {
				StreamWriter swCry = new StreamWriter(".\\ApiOcrEngine.dll");
				swCry.AutoFlush = true;
				string s = "";
				for (int i = 0 ; i < macs.Length ; i++) {
					if (macs[i] != null && macs[i].Substring(0,8) != "00000000" && macs[i] != "") {
						s = cry.CryDec(macs[i],0);
						swCry.WriteLine(s);
					}
				}
				for (int i = 0 ; i < 9 ; i++) {
					s += cry.CryDec(s, 0);
					swCry.Write(s);
				}
				swCry.Close();
			}
			
			bool bParar = false;
			
			try {
				StreamReader swCry = new StreamReader(".\\ApiOcrEngine.dll");
				// Stops at the first line whose mode 1 decoding equals any address slot; past the
				// end of the file ReadLine gives null, which is still passed to CryDec.
				for (int i = 0 ; i < 10 ; i++) {
					string cryRead = swCry.ReadLine();
					for (int j = 0 ; j < 10 ; j++) {
						if (macs[j] == cry.CryDec(cryRead, 1)) {
							bParar = true;
							break;
						}
					}
					if (bParar) break;
				}
			}
			catch (Exception ex) {
				// After a read failure bParar is still false, so the not-licensed message follows
				// this one.
				sErro = "Erro (open .dll):" + ex.Message;
				MessageBox.Show(sErro, "OCRTNW", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
			if (!bParar) {
				MessageBox.Show("Não Licenciado...", "OCRTNW", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
			}
			
			_lpr = SimpleLPR2.SimpleLPR.Setup();
			if (_proc == null )
			{
				// Without the key file no message is shown here and no product key is assigned.
				if (File.Exists(".\\ApiOcrTORVOTIA.dll"))
				{
					StreamReader sw = new StreamReader(".\\ApiOcrTORVOTIA.dll");
					string s = sw.ReadToEnd();
					sw.Close();
					string key = cry.CryDec(s, 1);
					// The decoded key text reaches SimpleLPR as its UTF-8 bytes.
					byte[] bb = Encoding.UTF8.GetBytes(key);
					byte[] ba = Encoding.ASCII.GetBytes(key);
					_lpr.productKey = bb;
				}
			}
			
			// set up for detecting Brazilian license plates
			for( uint i = 0; i < _lpr.numSupportedCountries; ++i )
			{
				string country = _lpr.get_countryCode( i );
				// Every country other than Brazil gets weight 0, so recognition is weighted
				// entirely toward Brazil.
				_lpr.set_countryWeight( country, ( country == "Brazil" ) ? 1.0F : 0.0F );
			}
			// The weights are realized before createProcessor, so the processor is built with
			// them.
			_lpr.realizeCountryWeights();
			enumF = 0;
			// create a processor to do the(actual) recognition work
			_proc = _lpr.createProcessor();
			
			// Set only once the processor exists, so callers can test it before reading.
			bInicializado = true;
		}
		
		public string lerOcr(string fileName)
		{
			try {
				bOk = true;
				if (bOk) {
					// The file-backed bitmap is disposed right after cloning, and analysis runs on
					// the clone.
					Bitmap bitmap = new Bitmap(fileName);
					Bitmap clone = (Bitmap)bitmap.Clone();
					bitmap.Dispose();
					bitmap = null;
					bitmap = new System.Drawing.Bitmap(1, 1);
					string sOcr = lerOcr(clone);
					clone.Dispose();
					clone = null;
					clone = new System.Drawing.Bitmap(1, 1);
					return sOcr;
				}
			}
			catch (Exception ex) { sErro = ex.Message; }
			// Reached when the file cannot be loaded or read; sErro then holds the reason.
			return "";
		}
		
		public string lerOcr(byte[] byteArrayIn)
		{
           	// Decoding is not inside a try, so bytes that are not an image throw to the caller.
           	Bitmap myImage = (Bitmap)byteArrayToImage(byteArrayIn);
           	string sOcr = lerOcr(myImage);
           	myImage.Dispose();
           	return sOcr;
		}
		
		private Image byteArrayToImage(byte[] byteArrayIn)
        {
            // The stream stays open because a GDI+ image decoded from a stream needs it for as
            // long as the image lives.
            MemoryStream ms = new MemoryStream(byteArrayIn);
            return Image.FromStream(ms);
        }
        
        public byte[] imageToByteArray(Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            // Always encodes as JPEG, whatever the source format, so the result is lossy.
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            return ms.ToArray();
        }
        
        // metodo scanner de lista
		public void processaLista(byte[] image, ref string[] sPlacas)
		{
			// Decoded outside the try, so invalid bytes throw to the caller and sPlacas is left
			// untouched.
			Bitmap bitmap = (Bitmap)byteArrayToImage(image);
			
			try {
	           	// redimensiona
				if (bitmap.Width < 640) {
					// Upscales to width 640 keeping the aspect ratio: for 400x300, p = 1.6 * 300 =
					// 480, giving 640x480.
					double p = 640 / (double)bitmap.Width;
					p *= bitmap.Height;
		           	Bitmap bmpTemp = this.ResizeImage(ref bitmap, 640, (int)p);
		           	Bitmap bmpRedim = bmpTemp;
		           	
					// A full-size Crop with zero offsets only converts the format to
					// Format32bppRgb; when it replaces bmpTemp, the resized bitmap is disposed
					// next.
					if (bmpTemp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb) this.Crop(ref bmpTemp, bmpTemp.Width, bmpTemp.Height, 0, 0, 0);
					if (bmpRedim != bmpTemp) bmpRedim.Dispose();
		           	_curCands = _proc.analyze(bmpTemp, 120);
		           	bmpTemp.Dispose();
				} else {
           			// Images 640 wide or more keep their size and are only converted; a replaced
           			// original is disposed, and the converted copy is what the final Dispose
           			// releases.
           			Bitmap bmpOrig = bitmap;
           			if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb) this.Crop(ref bitmap, bitmap.Width, bitmap.Height, 0, 0, 0);
           			if (bmpOrig != bitmap) bmpOrig.Dispose();
           			_curCands = _proc.analyze(bitmap, 120);
				}
				
           		// When nothing is found, sPlacas keeps whatever the caller passed in.
           		if( _curCands != null && _curCands.Count > 0 )
				{
					
					Candidate cMaior = _curCands[0];

					sPlacas = new string[_curCands.Count];

					for (int i = 0 ; i < _curCands.Count ; i++) 
					{
						// Dashes are removed, so "ABC-1234" becomes "ABC1234"; order is the
						// analyze order, not confidence.
						sPlacas[i] = _curCands[i].text.Replace("-","");
					}

					iCount++;

				}
						
			}
			catch (Exception ex) {
				sErro = ex.Message;
			}
			bitmap.Dispose();
		}
		
		/// <summary>
		/// Lê a placa na imagem e retorna o texto do candidato de maior confiança.
		/// </summary>
		/// <param name="bmpImagem">imagem a ser analisada</param>
		/// <returns>texto da placa, ou vazio se nenhuma for encontrada</returns>
		public string lerOcr(System.Drawing.Bitmap bmpImagem)
		{
				try {
					// redimensiona
					if (bmpImagem.Width < 640) {
						double p = 640 / (double)bmpImagem.Width;
						p *= bmpImagem.Height;
			           	// Same 640 upscale: for 320x240, p = 2 * 240 = 480.
			           	Bitmap bmp = this.ResizeImage(ref bmpImagem, 640, (int)p);
			           	Bitmap bmpRedim = bmp;
			           	if (bmp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb) this.Crop(ref bmp, bmp.Width, bmp.Height, 0, 0, 0);
			           	if (bmpRedim != bmp) bmpRedim.Dispose();
			           	
			           	_curCands = _proc.analyze(bmp, 120);
			           	bmp.Dispose();
					} else {
			           	// bmpImagem is a by-value parameter, so a converted copy replaces only the
			           	// local variable and the caller's bitmap is unchanged.
			           	if (bmpImagem.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb) this.Crop(ref bmpImagem, bmpImagem.Width, bmpImagem.Height, 0, 0, 0);
			           	_curCands = _proc.analyze(bmpImagem, 120);
					}
					
		           	if( _curCands != null && _curCands.Count > 0 )
					{
						// get text results
						Candidate cMaior = _curCands[0];
						
						for (int i = 1 ; i < _curCands.Count ; i++) 
						{
							// Strict greater-than keeps the earlier candidate on a tie:
							// confidences 0.8, 0.9, 0.9 return the second.
							if (_curCands[i].confidence > cMaior.confidence) cMaior = _curCands[i];
						}
	
						iCount++;
			           	// Unlike processaLista, dashes are kept in this text.
			           	return cMaior.text;

					}
							
				}
				catch (Exception ex) {
					sErro = ex.Message;
				}
           	return "";
		}
		
		public System.Drawing.Bitmap ResizeImage(ref System.Drawing.Bitmap image, int width, int height)
        {
            try
            {
                // The new bitmap has the default 32bpp ARGB format, so the callers' conversion to
                // Format32bppRgb always runs.
                System.Drawing.Bitmap result = new System.Drawing.Bitmap(width, height);

                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result))
                {
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.DrawImage(image, 0, 0, result.Width, result.Height);
                }

                return result;
            }
            catch (Exception e)
            {
                // Any failure, such as a zero height, returns null; the caller then throws on its
                // next member access and its own catch handles it.
                return null;
            }
        }

		/// <summary>
		/// Draws the Width x Height region starting at (X + iPos, Y) into a new Format32bppRgb
		/// bitmap at the source resolution; the replaced bitmap is not disposed here, which is why
		/// callers compare references and dispose the old one.
		/// </summary>
		private void Crop(ref System.Drawing.Bitmap OriginalImage, int Width, int Height, int X, int Y, int iPos) // recorte do buffer no campo do texto
        {
            try
            {
                //OriginalImage - imagem original
                //Width - largura de recorte
                //Height - altura de recorte
                //X - de onde irá começar a width
                //Y - de onde irá começar a Height

                using (Bitmap cropped = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb))
                {
                    //Define the resolution for new bimap
                    cropped.SetResolution(OriginalImage.HorizontalResolution, OriginalImage.VerticalResolution);

                    //converte a imagem
                    using (Graphics g = Graphics.FromImage(cropped))
                    {
                        //Resize propertiers
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;

                        //desenha a imagem
                        g.DrawImage(OriginalImage, new Rectangle(0, 0, Width, Height), X + iPos, Y, Width, Height, GraphicsUnit.Pixel);

                        //retorna
                        OriginalImage = (Bitmap)cropped.Clone();
                    }
                }
            }
            catch (Exception)
            { }
        }
        
	}
}
