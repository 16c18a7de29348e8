/*
 * Builds caption text for infraction captures and writes it onto an image. The image is either
 * grown by iTamTarja pixels or written over in its own top or bottom strip. It also serializes the
 * CapturaRadar record, writes daily semicolon-separated volume log lines and composes fixed-width
 * file names from the same data. CapturaRadar carries the measured and configured values, mostly
 * as strings; each GravaTarja variant reads it, calls sDefineEnq for the description of an
 * infraction type, and joins lines with \r\n into one string. That string goes to
 * CsImagem.EscreveTarja with a vertical position. Instance fields hold shared settings
 * (enquadramento codes, equipment name, output folder, layout flags) and _SErro, which the drawing
 * methods clear on entry and fill when they catch an exception. gravaVolumetria and
 * gravaVolumetriaFull each call checaVol before writing, so the daily StreamWriter is opened or
 * rotated first.
 */
using System.Collections.Generic;
using Torteto;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System;

namespace clsTarja
{
    /// <summary>
    /// Holds caption settings and volume-log state per instance; the caption methods share _SErro
    /// and the log methods share swLog and sLogOld through the instance, so concurrent calls on one
    /// instance interleave those fields.
    /// </summary>
    public class CsTarja
    {
        /// <summary>
        /// Marked serializable because DeepCopy, DeserializaCap and SerializeCap push the whole
        /// struct through BinaryFormatter. Being a struct, it is copied on every by-value pass, so
        /// methods that take it without ref cannot change the caller's fields.
        /// </summary>
        [Serializable]
        public struct CapturaRadar
        {
            public string sRadar;
            /// <summary>
            /// The all-zero value "0000000000" makes GravaTarjaJalteria and GravaTarjaConversao
            /// show a verification date instead of this code; logs and names pad it to ten digits.
            /// </summary>
            public string sLocalCod;
            public string sData;
            /// <summary>
            /// Read as HH:MM:SS: captions take characters 0-1, 3-4 and 6-7, so "14:05:33" prints
            /// 14h05min33s, while logs and file names strip the colons to 140533.
            /// </summary>
            public string sHora;
            /// <summary>
            /// The value -9999 makes GravaTarjaConversao print the test-image notice for a
            /// non-infracting capture; gravaVolumetriaFull and GetNomeArq print it zero-padded.
            /// </summary>
            public Int64 iIdx;
            /// <summary>
            /// Measured speed as text; trimmed and padded to three digits in captions and logs, and
            /// compared with sLimiteAV for type 2 in GravaTarjaConversao.
            /// </summary>
            public string sVMedida;
            public string sTempoParada;
            public string sTempoAvanco;
            public string sCanal;
            /// <summary>
            /// Integer text: below 1000 the car limits are used, otherwise the truck limits;
            /// divided by 100 it becomes the Ref value, so "1234" prints 12.34.
            /// </summary>
            public string sTamanho;
            /// <summary>
            /// The speed tested against the limit bands in infrator and sDefineEnq, and printed as
            /// Vel.Cons.
            /// </summary>
            public string sVConsiderada;
            /// <summary>
            /// Infraction type as text: "1" follows the speed path, "2" and "3" get red-signal and
            /// crosswalk-stop texts, and other codes get fixed descriptions in each caption method.
            /// </summary>
            public string sTipoInfracao;
            /// <summary>
            /// Shown only when not empty and bInfrator is false, padded or cut to seven characters
            /// with underscores.
            /// </summary>
            public string sPlaca;
            public string sAgente;
            public string sDAfericao;
            public string sDVerificacao;
            public string sCertificado;
            public string sCodMunicipio;
            /// <summary>
            /// Matched with dashes removed in the conversion captions; any value containing 5746
            /// hides the elapsed-red-signal line.
            /// </summary>
            public string sEnquadramento;
            /// <summary>
            /// sVLimiteCarro and sVAutuacaoCarro become lim and limAut in sDefineEnq for captures
            /// with sTamanho below 1000; the caption methods outside the speed path always use
            /// these car values.
            /// </summary>
            public string sVLimiteCarro;
            public string sVAutuacaoCarro;
            public string sUF;
            /// <summary>
            /// The truck limit pair replaces the car pair in the speed captions and the volume line
            /// when sTamanho is 1000 or more.
            /// </summary>
            public string sVLimiteCaminhao;
            public string sVAutuacaoCaminhao;
            public string sFaixa;
            public string sSelo;
            public string sLocal;

            /// <summary>
            /// DeserializaCap clears these three arrays on its copy before serializing, so the byte
            /// record holds only the other fields.
            /// </summary>
            public byte[] bImg;
            public byte[] bImgP;
            public byte[] bImgPB;
            /// <summary>
            /// In GravaTarjaConversao this chooses between the infraction lines and a
            /// non-infracting notice; in gravaVolumetria it prints Infra or Fluxo, and elsewhere a
            /// true value hides the plate.
            /// </summary>
            public bool bInfrator;
            public string sParamD;
            public string sParamN;

            /// <summary>
            /// Image number in captions; gravaVolumetria parses it as an integer, so a non-numeric
            /// value makes that call fail.
            /// </summary>
            public string sSequencia;
            public bool bVermelhoAV;
            public bool bVermelhoPA;
            public bool bInfTam;
            public bool bFaixaExclusiva;
            /// <summary>
            /// Subtracted from the parsed video frame time to get the seconds shown as the video
            /// time.
            /// </summary>
            public DateTime dtIniVeremelho;

            public bool bVideo;
            public bool bVideoB;
            public bool bVideoRTSP;
            public bool bVideoRTSPB;
            /// <summary>
            /// Printed as the video duration in GravaTarjaConversao, next to the position passed in
            /// as sTempoVideo.
            /// </summary>
            public string sTempoVideo;

            /// <summary>
            /// When set, replaces the description in the car branch of the speed captions and is
            /// appended to the gravaVolumetria line.
            /// </summary>
            public string sErro;

            public string sNomeApagar;
            public string sCategoria;
            public bool bTagLiberado;

            /// <summary>
            /// Makes GetNomeArq write type 7 into the file name instead of sTipoInfracao.
            /// </summary>
            public bool bConversao;
            public bool bConversaoOCR;
            public bool bContramao;
            /// <summary>
            /// In the conversion captions this either adds the Ref and axle text or drops Ref,
            /// depending on the layout branch.
            /// </summary>
            public bool bTamanhoPqno;
            public List<string> lstPassagens;

            /// <summary>
            /// Enables the Cat or COD ZMRC text built from sQtEixos in captions and the extra axle
            /// fields in the volume log.
            /// </summary>
            public bool bPiezzo;
            /// <summary>
            /// Split on " - " into separate log fields and mapped to a category label by
            /// getDeparaCat.
            /// </summary>
            public string sQtEixos;
            public string sLatitude;
            /// <summary>
            /// The exact literal -0,00000000 hides the coordinates in every caption method.
            /// </summary>
            public string sLongitude;

            public bool bOcrPedagio;
            /// <summary>
            /// Integer text; for type 2 in GravaTarjaConversao, when sVMedida is not above it,
            /// sMsgLimAv is appended.
            /// </summary>
            public string sLimiteAV;
            public string sMsgLimAv;

        }

        /// <summary>
        /// Writer for the daily volume file, opened and rotated by checaVol and written by both
        /// volume methods; null until the first successful checaVol.
        /// </summary>
        public StreamWriter swLog = null;
        /// <summary>
        /// Base folder: volume files are written in its Volumetria subfolder and moved into it when
        /// a new file takes over.
        /// </summary>
        public string sCaminho = "";
        /// <summary>
        /// Prefix of the volume file names and first field of each log line and file name, padded
        /// to ten with underscores.
        /// </summary>
        public string sEquipamento = "";
        /// <summary>
        /// Full name of the file swLog writes to; checaVol compares it with the name built for
        /// today to decide whether to rotate.
        /// </summary>
        private string sLogOld = "";

        /// <summary>
        /// Switches the equipment labels in captions and makes the volume file suffix _Flu_ instead
        /// of _Vol_.
        /// </summary>
        public bool bRadar544 = false;  // SPEED
        /// <summary>
        /// Only together with cap.bPiezzo does GravaTarjaConversao add the COD ZMRC category code.
        /// </summary>
        public bool bClasPiezzo = false;
        /// <summary>
        /// Inserted after MARCA in the GravaTarjaConversao header when bRadar544 is off.
        /// </summary>
        public string sModelo = "RENRAREX   -   MODELO: RTL";

        /// <summary>
        /// sEnq20, sEnq2050 and sEnq50 are what sDefineEnq returns for type 1 by excess band;
        /// sEnqAvanco serves type 2, sEnqParada type 3 and sEnqTamanho types 4 and 6. All stay
        /// empty until a caller sets them.
        /// </summary>
        public string sEnq20 = "";   // Transitar em ate 20%
        public string sEnq2050 = "";
        public string sEnq50 = "";
        public string sEnqAvanco = "";
        public string sEnqParada = "";
        public string sEnqTamanho = "";

        /// <summary>
        /// Null after a drawing call that completed; otherwise the message of the exception it
        /// caught. Each call clears it, so callers must read it right after the call.
        /// </summary>
        public string _SErro = null;
        /// <summary>
        /// Selects the shorter caption layouts, which leave out items such as verification dates,
        /// descriptions and video lines.
        /// </summary>
        public bool bTSimples = false;

        /// <summary>
        ///  Copy object
        /// </summary>
        public static T DeepCopy<T>(T obj)
        {
            // Copies by serializing obj into memory and reading it back, so T and everything it
            // references must be serializable or Serialize throws; the result is a new object
            // graph that shares no references with obj.
            BinaryFormatter formatter = new BinaryFormatter();

            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, obj);
                // Rewinds the stream so Deserialize starts at the first byte written; left at the
                // end, the read would find no data.
                stream.Position = 0;
                T ret = (T)formatter.Deserialize(stream);
                formatter = null;
                stream.Close();
                return ret;
            }
        }

        /// <summary>
        /// Returns a BinaryFormatter byte image of the capture with bImg, bImgP and bImgPB removed;
        /// SerializeCap turns these bytes back into a struct, with those arrays null.
        /// </summary>
        public static byte[] DeserializaCap(ref CapturaRadar radar)
        {
            CapturaRadar tmp = DeepCopy(radar);  //para não interferir na original
            // Only the copy loses its arrays; the ref argument radar keeps all three images.
            tmp.bImg = null;
            tmp.bImgP = null;
            tmp.bImgPB = null;
            object o = tmp;
            Byte[] b = null;

            BinaryFormatter formatter = new BinaryFormatter();

            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, o);
                b = stream.ToArray();
                stream.Close();
                return b;
            }
        }

        /// <summary>
        /// Rebuilds a CapturaRadar from BinaryFormatter bytes such as those from DeserializaCap.
        /// Malformed data makes Deserialize throw, bytes of another type make the cast throw, and a
        /// null array fails in the MemoryStream constructor; all of these reach the caller.
        /// </summary>
        public static CapturaRadar SerializeCap(byte[] cap)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            MemoryStream stream = null;
            CapturaRadar obj;

            try
            {
                stream = new MemoryStream(cap);
                obj = (CapturaRadar)formatter.Deserialize(stream);
                formatter = null;
                stream.Close();
                return obj;
            }
            finally
            {
                // Runs even when Deserialize or the cast throws; disposing after the earlier Close
                // is harmless for a MemoryStream.
                if (stream != null) stream.Dispose();
            }
        }

        /// <summary>
        /// Scans the last 2480 bytes of img for an eight-byte UTF-8 marker and returns a new array
        /// with everything after the first occurrence. It returns null when the marker is absent or
        /// img is shorter than eight bytes. Example: a 10000-byte array is scanned from index 7520,
        /// and a marker at 9000 yields bytes 9008 to 9999, 992 in all. A marker in the last eight
        /// bytes gives an empty array.
        /// </summary>
        public static byte[] getCapturaRadar(byte[] img)
        {
            byte[] bCaptura = null;
            byte[] bTag = Encoding.UTF8.GetBytes("RENRAREX");
            int iIdx = -1;
            // The bound Length - 7 keeps idx + 7 inside the array; Math.Max starts at 0 for arrays
            // shorter than 2480 bytes.
            for (int idx = Math.Max(0, img.Length - 2480); idx < img.Length - 7; idx++)
            {
                if (img[idx + 0] == bTag[0] && img[idx + 1] == bTag[1] &&
                    img[idx + 2] == bTag[2] && img[idx + 3] == bTag[3] &&
                    img[idx + 4] == bTag[4] && img[idx + 5] == bTag[5] &&
                    img[idx + 6] == bTag[6] && img[idx + 7] == bTag[7])
                {
                    // Skipping eight bytes leaves the marker out, so the copy starts right after
                    // its last byte.
                    iIdx = idx + 8;
                    bCaptura = new Byte[img.Length - iIdx];
                    Array.Copy(img, iIdx, bCaptura, 0, bCaptura.Length);
                    break;
                }
            }
            return bCaptura;
        }

        public bool infrator(string sTipo, string sVal, string sLim, string sLimAut, string sMedi)
        {
            bool bRet = false;

            try
            {
                if (sTipo == "1")
                {
                    double val = System.Convert.ToDouble(sVal);
                    double medi = System.Convert.ToDouble(sMedi);
                    double limAut = System.Convert.ToDouble(sLimAut);
                    double lim = System.Convert.ToDouble(sLim);

                    // Example with lim 60: p20 is 72 and p50 is 90.
                    double p20 = lim * 1.20;
                    double p50 = lim * 1.50;
                    // A zero measured or considered speed means no infraction, before any band is
                    // checked.
                    if (medi == 0) return false;
                    if (val == 0) return false;

                    // Bands with lim 60: val above 90 is an infraction, 72 < val ≤ 90 is one, 60 <
                    // val ≤ 72 is one unless medi is below limAut, and val ≤ 60 is not. Inside the
                    // else, val <= p50 always holds and only leads into the lower bands.
                    if (val > p50) bRet = true;     
                    else
                    {
                        if (val <= p50)
                        {
                            bRet = true;
                            if (val <= p20)
                            {
                                bRet = true;
                                if (val <= lim)
                                {
                                    bRet = false;
                                }
                                else
                                {
                                    // Only in the lowest excess band is medi compared with limAut;
                                    // with lim 60, val 65, limAut 68 and medi 66 the result is
                                    // false.
                                    if (medi < limAut)
                                    {
                                        bRet = false;
                                    }
                                }
                            }
                        }
                    }
                }
                // These types need no speed check; any other value keeps the false set at the
                // start.
                if (sTipo == "2") bRet = true;
                if (sTipo == "3") bRet = true;
                if (sTipo == "4") bRet = true;
                if (sTipo == "8") bRet = true;
                if (sTipo == "9") bRet = true;

            }
            catch
            {
            }
            return bRet;
        }


        /// <summary>
        /// Returns the enquadramento code configured for an infraction type and writes its text to
        /// sMsg. Type 1 uses the same bands as infrator; types 2, 3, 4 and 6 return sEnqAvanco,
        /// sEnqParada and sEnqTamanho, the last for both 4 and 6. Other types return "0000-0" and
        /// leave sMsg as passed in. There is no try block: an unparsable speed string throws to the
        /// caller, and a null one converts to 0.
        /// </summary>
        public string sDefineEnq(string sTipo, string sVal, string sLim, ref string sMsg, string sLimAut, string sMedi, bool bVelocidadeOperando)
        {

            // Default code for no infraction, also tested at the end of the type 1 branch.
            string sRet = "0000-0";
            if (sTipo == "1")
            {
                sMsg = "";
                double val = Convert.ToDouble(sVal);
                double medi = Convert.ToDouble(sMedi);
                double limAut = Convert.ToDouble(sLimAut);
                double lim = Convert.ToDouble(sLim);

                double p20 = lim * 1.20;
                double p50 = lim * 1.50;
                // 40 km acrescenta maior 50% = 60
                // 80 km, acrescente maior 20% = 96
                if (val > p50)
                {
                    // With lim 50, p20 is 60 and p50 is 75: val 80 returns sEnq50, val 70 returns
                    // sEnq2050, val 55 returns sEnq20 and val 50 returns "0000-0".
                    sMsg = "Trans. Veloc. super. a max. perm. em mais 50%";
                    sRet = sEnq50;
                }
                else if (val <= p50)
                {
                    // Within this else, val ≤ p50 always holds, so this code stands unless a lower
                    // band overrides it.
                    sRet = sEnq2050;
                    sMsg = "Trans. Veloc. super. a max. perm. em mais de 20% ate 50%";
                    if (val <= p20)
                    {
                        sRet = sEnq20;
                        sMsg = "Trans. Veloc. super. a max. perm. em até 20%";
                        // At or under the limit both the code and the message are reset to the
                        // non-infracting values.
                        if (val <= lim)
                        {
                            sRet = "0000-0";
                            sMsg = "FOTO NÃO INFRATORA TEMPO REAL";
                        }
                        else
                        {
                            // When medi is under limAut only the message changes, to the
                            // non-infracting text with limAut/val, for example "57/55"; the
                            // returned code stays sEnq20.
                            if (medi < limAut)
                            {
                                sMsg = "FOTO NÃO INFRATORA TEMPO REAL " + limAut.ToString() + "/" + val.ToString();
                            }
                        }
                    }
                }

                // With speed enforcement off, any result other than the default gets the INFR.
                // PERÍODO LIBERADO text with limAut/val instead; the returned code is kept.
                if (!bVelocidadeOperando && sRet != "0000-0")
                    sMsg = "INFR. PERÍODO LIBERADO: " + limAut.ToString() + "/" + val.ToString();
            }
            if (sTipo == "2")
            {
                sRet = sEnqAvanco;
                sMsg = "Avançar o sinal vermelho do semáforo ou o de parada obrigatória, exceto onde houver sinalização que permita a livre conversão à direita";
            }
            if (sTipo == "3")
            {
                sRet = sEnqParada;
                sMsg = "Parar sobre a faixa de travessia de pedestre na mudança de sinal luminoso - fiscalização eletrônica";
            }
            if (sTipo == "4")
            {
                sRet = sEnqTamanho;
                sMsg = "Transitar em local/horário não permitido pela regulamentação";
            }
            // Type 6 shares sEnqTamanho and the type 4 text.
            if (sTipo == "6")
            {
                sRet = sEnqTamanho;
                sMsg = "Transitar em local/horário não permitido pela regulamentação";
            }
            return sRet;

        }

        /// <summary>
        /// Forces sVar to exactly iTam characters: longer values keep their first iTam characters,
        /// and shorter ones get sChar prepended; null counts as empty. Examples: ("7", 3) gives
        /// "007", ("12345", 3) gives "123" and (null, 3) gives "000". A multi-character sChar is
        /// prepended whole each time, so the result can exceed iTam.
        /// </summary>
        private string padL(string sVar, int iTam, string sChar = "0")
        {
            if (sVar == null) sVar = "";
            string sRet = sVar;
            if (sVar.Length > iTam) sRet = sVar.Substring(0, iTam);
            if (sVar.Length < iTam)
            {
                for (int idx = 0; idx < iTam - sVar.Length; idx++)
                {
                    sRet = sChar + sRet;
                }
            }
            return sRet;
        }

        /// <summary>
        /// Right-side counterpart of padL, except that truncation keeps the last iTam characters.
        /// ("ABC", 7) gives "ABC____", ("XABC1234", 7) gives "ABC1234", and null gives seven fill
        /// characters.
        /// </summary>
        private string padR(string sVar, int iTam, string sChar = "_")
        {
            if (sVar == null) sVar = "";
            string sRet = sVar;
            if (sVar.Length > iTam) sRet = sVar.Substring(sVar.Length - iTam, iTam);
            if (sVar.Length < iTam)
            {
                for (int idx = 0; idx < iTam - sVar.Length; idx++)
                {
                    sRet = sRet + sChar;
                }
            }
            return sRet;
        }

        /// <summary>
        /// Builds the caption for one capture and writes it into a strip added to the image
        /// (bRsize) or over the image's own top or bottom rows. Type 1 gets location, measured
        /// speed, equipment, calibration date and limit/considered speeds; other types get
        /// location, time, verification date and, with sHoraInf, a video line. It returns the grown
        /// image, the input image when bRsize is false, or whatever imgComTarja held when an
        /// exception was caught, with the message in _SErro.
        /// </summary>
        public Image GravaTarja(CapturaRadar cap, System.Drawing.Image img, int iTamTarja, string sFont, int iTamFont, bool bEncima, int iLar = 0, int iAlt = 0, bool bRsize = true, bool bVelocidadeOperando = true, bool bModoAvalicao = false, bool bPanB = false, string sHoraInf = "", string sTempoVideo = "")
        {
            System.Drawing.Image imgComTarja = null;
            // Zero width or height keeps the source size; the strip height iTamTarja is added to
            // iAlt later.
            if (iLar == 0) iLar = img.Width;
            if (iAlt == 0) iAlt = img.Height;
            // Cleared on entry so a message left by an earlier capture is not read as this one's.
            _SErro = null;
            Int64 iVel = 0;
            string sDesc = "";
            CsImagem cs = new CsImagem();
            try
            {
                string sTxt = "";
                if (cap.sTipoInfracao == "1")
                {
                    sTxt = sTxt + "Local: " + cap.sLocal + " Faixa rolagem: " + cap.sFaixa + " Vel.Med: " + padL(cap.sVMedida.Trim(), 3, "0") + " km/h\r\n";
                    sTxt = sTxt + "Equip:: " + cap.sRadar + " Nº Aferição: " + cap.sCertificado;
                    sTxt = sTxt + "Data Aferição: " + cap.sDAfericao + "\r\n";
                    // sHora must be at least eight characters laid out as HH:MM:SS; a shorter
                    // string throws ArgumentOutOfRangeException and the call ends in the catch.
                    sTxt = sTxt + "Data Infr.: " + cap.sData + " Hora Inf.: " + cap.sHora.Substring(0, 2) + "h" + cap.sHora.Substring(3, 2) + "min" + cap.sHora.Substring(6, 2) + "s ";
                }
                else
                {
                    if (sHoraInf != "")
                        sTxt = sTxt + "Local: " + cap.sLocal + " Faixa rolagem: " + cap.sFaixa + "\r\n";
                    else
                        sTxt = sTxt + "Local: " + cap.sLocal + " Faixa rolagem: " + cap.sFaixa + "\r\n";
                    sTxt = sTxt + "Data Infr.: " + cap.sData + " Hora Inf.: " + cap.sHora.Substring(0, 2) + "h" + cap.sHora.Substring(3, 2) + "min" + cap.sHora.Substring(6, 2) + "s - ";
                    if (!bTSimples)
                        sTxt = sTxt + "Data Verificação: " + cap.sDAfericao + "\r\n";
                    else
                        sTxt += "\r\n";

                    // With bTSimples set, the video lines for types 2 and 3 are left out along
                    // with the verification date.
                    if (!bTSimples)
                    {
                        if (cap.sTipoInfracao == "2")
                        {
                            // sHoraInf takes the same HH:MM:SS layout as sHora and must be long
                            // enough for the three Substring calls.
                            if (sHoraInf != "")
                            {
                                sTxt = sTxt + "Infração de avanço de sinal vermelho - Data inf.: " + cap.sData + " Hora inf: " + sHoraInf.Substring(0, 2) + "h" + sHoraInf.Substring(3, 2) + "min" + sHoraInf.Substring(6, 2) + " seg \r\n";
                                sTxt = sTxt + "Tempo video: " + sTempoVideo;
                            }
                        }
                        if (cap.sTipoInfracao == "3")
                        {
                            if (sHoraInf != "")
                            {
                                sTxt = sTxt + "Infração de parada sobre a faixa de pedestres - Data inf: " + cap.sData + " Hora inf.: " + sHoraInf.Substring(0, 2) + "h" + sHoraInf.Substring(3, 2) + "min" + sHoraInf.Substring(6, 2) + "\r\n";
                                sTxt = sTxt + "Tempo video: " + sTempoVideo;
                            }
                        }
                    }
                }
                if (cap.sTipoInfracao == "1")
                {
                    // sTamanho must parse as an integer, below 1000 choosing the car limits; a
                    // non-integer value throws into the catch.
                    if (Convert.ToInt64(cap.sTamanho) < 1000)
                    {
                        iVel = Convert.ToInt64(cap.sVAutuacaoCarro);
                        // Only the sDesc text from sDefineEnq is used here; its returned code is
                        // discarded.
                        sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);
                        // In this branch a capture-level error text replaces the description.
                        if (cap.sErro != null)
                            sDesc = cap.sErro;
                        sTxt = sTxt + "Vel.Reg: " + padL(cap.sVLimiteCarro, 3, "0") + " km/h";
                    }
                    else
                    {
                        iVel = Convert.ToInt64(cap.sVAutuacaoCaminhao);
                        sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCaminhao, ref sDesc, cap.sVAutuacaoCaminhao, cap.sVMedida, bVelocidadeOperando);
                        sTxt = sTxt + "Vel.Reg: " + padL(cap.sVLimiteCaminhao, 3, "0") + " km/h";
                    }
                    sTxt = sTxt + " Vel.Cons: " + padL(cap.sVConsiderada, 3, "0") + " km/h\r\n";
                }
                else
                {
                    // Types 4 and 9 get fixed descriptions; the other non-speed types take the
                    // sDefineEnq text and append the Nº Selo field.
                    if (!bTSimples)
                    {
                        if (cap.sTipoInfracao == "4")
                            sDesc = "Transitar em local/horário não permitido pela regulamentação ";
                        else if (cap.sTipoInfracao == "9")
                            sDesc = "Transitar em local/horário não permitido rodízio \r\n";
                        else
                        {
                            sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);
                            sDesc = sDesc + " - Nº Selo: " + cap.sSelo;
                        }
                    }

                    // The elapsed-red and stop-time lines appear only without a video time; an
                    // enquadramento containing 5746 also hides the red line.
                    if (cap.sTipoInfracao == "2" && sHoraInf == "" && !cap.sEnquadramento.Contains("5746"))
                        sTxt = sTxt + "Tempo decorrido do inicio do sinal vermelho: " + cap.sTempoAvanco + " seg - Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                    if (cap.sTipoInfracao == "3" && sHoraInf == "")
                        sTxt = sTxt + "Tempo de parada sobre a faixa de pedestres: " + cap.sTempoParada + " seg - Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                }
                // Coordinates are appended unless the longitude is exactly the literal
                // -0,00000000.
                string sLat = (cap.sLongitude != "-0,00000000") ? (" - Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude) : "";
                // Without sHoraInf the caption ends with the description and equipment lines; with
                // it only the coordinates are appended.
                if (sHoraInf == "")
                {

                    if (!bTSimples)
                        sTxt = sTxt + "Desc: " + sDesc + "\r\n";
                    // bPanB adds B after the image number; bRadar544 selects the equipment label.
                    if (!bPanB)
                    {
                        if (bRadar544)
                            sTxt = sTxt + "ST-Speed Traffic Nº Serie: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + sLat + " ";
                        else
                            sTxt = sTxt + "RTL-Red Traffic Light Nº Serie: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + sLat + " ";
                    }
                    else
                    {
                        if (bRadar544)
                            sTxt = sTxt + "ST-Speed Traffic Nº Serie: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + "B " + sLat + " ";
                        else
                            sTxt = sTxt + "RTL-Red Traffic Light Nº Serie: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + "B " + sLat + " ";
                    }
                }
                else sTxt += sLat;

                // Evaluation mode replaces the plate with a test-mode warning; otherwise the plate
                // is shown only when sPlaca is not empty and bInfrator is false.
                if (bModoAvalicao)
                    sTxt += "\r\nModo: teste equipamento, imagem inválida para autuação.";
                else if (cap.sPlaca != "")
                    if (!cap.bInfrator)
                        sTxt = sTxt + "\r\n Placa: " + padR(cap.sPlaca, 7, "_") + " - ";

                // The canvas from ResizeImage is iAlt + iTamTarja tall. Example: a 1000-row image
                // and an 80-row strip give a 1080-row canvas, with text at y 7 when bEncima and at
                // y 1007 otherwise.
                if (bRsize)
                {
                    imgComTarja = cs.ResizeImage(ref img, iLar, iAlt + iTamTarja, bEncima);
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height + 7;
                    }

                    cs.EscreveTarja(ref imgComTarja, sTxt, sFont, iTamFont, 5, iPosY, true);
                }
                else
                {
                    // No resizing: the text is written over the image, at y 7 or 7 rows into its
                    // last iTamTarja rows; 1000 rows and an 80-row strip give y 927.
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height - iTamTarja + 7;
                    }

                    cs.EscreveTarja(ref img, sTxt, sFont, iTamFont, 5, iPosY, true);
                    // The input image is returned here, after EscreveTarja has received it by ref.
                    return img;
                }        
            }
            catch (Exception e)
            {
                // A bad Substring range, a number parse or a drawing failure ends here; the return
                // below then gives null, or the grown image without text if ResizeImage had
                // already run.
                _SErro = e.Message;
            }
            return imgComTarja;

        }

        /// <summary>
        /// Draws image onto a new width×height bitmap with high-quality settings. With bEncima the
        /// source starts at y = height - image.Height, so height 1080 and a 1000-row image leave
        /// the top 80 rows as the new bitmap's initial pixels. Without bEncima the source is
        /// stretched over the full height. On failure it returns null and sets _SErro.
        /// </summary>
        public Image ResizeImage2(System.Drawing.Image image, int width, int height, bool bEncima)
        {
            _SErro = null;
            try
            {
                Bitmap newImage = new Bitmap(width, height);
                using (Graphics gc = Graphics.FromImage(newImage))
                {
                    gc.CompositingQuality = CompositingQuality.HighQuality;
                    gc.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gc.SmoothingMode = SmoothingMode.HighQuality;
                    int iTop = 0;
                    if (bEncima)
                    {
                        iTop = height - image.Height;
                    }

                    // The source is stretched to the full width and to the rows below iTop.
                    gc.DrawImage(image, 0, iTop, width, height - iTop);
                }
                return newImage;
            }
            catch (Exception e)
            {
                _SErro = e.Message;
                return null;
            }
        }


        // GravaTarja - Tarca de Jalteria.
        public Image GravaTarjaJalteriaOk(CapturaRadar cap, System.Drawing.Image img, int iTamTarja, string sFont, int iTamFont, bool bEncima, int iLar = 0, int iAlt = 0, bool bRsize = true, bool bVelocidadeOperando = true, bool bModoAvalicao = false, bool bPanB = false, string sHoraInf = "", string sTempoVideo = "", string sVideoHraFrames="")
        {

            string sLat = (cap.sLongitude != "-0,00000000") ? (" - Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude) : "";
            System.Drawing.Image imgComTarja = null;
            if (iLar == 0) iLar = img.Width;
            if (iAlt == 0) iAlt = img.Height;
            _SErro = null;
            Int64 iVel = 0;
            string sDesc = "";
            CsImagem cs = new CsImagem();
            
            try
            {
                string sTxt = "";
                if (cap.sTipoInfracao == "1")
                {
                    sTxt = sTxt + "Local: " + cap.sLocal + " Faixa rolagem: " + cap.sFaixa + " Vel.Med: " + padL(cap.sVMedida.Trim(), 3, "0") + " km/h\r\n";
                    sTxt = sTxt + "Equip:: " + cap.sRadar + " Nº Aferição: " + cap.sCertificado;
                    sTxt = sTxt + "Data Aferição: " + cap.sDAfericao + "\r\n";
                    sTxt = sTxt + "Data Infr.: " + cap.sData + " Hora Inf.: " + cap.sHora.Substring(0, 2) + "h" + cap.sHora.Substring(3, 2) + "min" + cap.sHora.Substring(6, 2) + "s ";
                }
                else
                {
                    sTxt = sTxt + "Local: " + cap.sLocal + " Faixa: " + cap.sFaixa + "\r\n";
                    // A non-empty sHoraInf replaces the capture time; either one must follow the
                    // HH:MM:SS layout.
                    string sHora = (sHoraInf != "") ? sHoraInf : cap.sHora;
                    sTxt = sTxt + "Data inf.: " + cap.sData + " - Hora inf: " + sHora.Substring(0, 2) + "h" + sHora.Substring(3, 2) + "min" + sHora.Substring(6, 2) + " seg ";
                    if (!bTSimples) 
                        sTxt = sTxt + "- Data Verificação: " + cap.sDAfericao + "\r\n";
                    else
                        sTxt += "\r\n";

                    // With a video frame time, the seconds since dtIniVeremelho replace
                    // sTempoVideo as the video time.
                    if (sVideoHraFrames != "")
                    {
                        string sTempo = sTempoVideo;
                        // Convert.ToDateTime parses with the current culture; an unparsable value
                        // throws into the outer catch.
                        DateTime dt = Convert.ToDateTime(sVideoHraFrames);
                        if (dt > cap.dtIniVeremelho)
                        {
                            // Example: a frame at 12:00:05 and a start at 12:00:00 give 5, printed
                            // as "005". Differences over 60 seconds become 0 and print "000", and
                            // a frame not after the start keeps sTempoVideo.
                            int diff = (int)dt.Subtract(cap.dtIniVeremelho).TotalSeconds;
                            if (diff > 60) diff = 0;
                            sTempo = "000" + diff.ToString();
                            sTempo = sTempo.Substring(sTempo.Length - 3, 3);
                        }
                        sTxt = sTxt + "Tempo video: " + sTempo + " - ";
                    }
                    try
                    {
                        if (cap.sTipoInfracao == "2")
                        {
                            // A zero elapsed time is printed as 1; cap is this method's copy, so
                            // the caller's struct is unchanged. Dots become commas before parsing,
                            // and a parse error leaves the value as it was.
                            if (Convert.ToDouble(cap.sTempoAvanco.Replace(".", ",")) == 0) cap.sTempoAvanco = "1";
                        }
                    }
                    catch { }
                    // Without a frame time the elapsed-red line is written unless the code
                    // contains 5746; in every other case the Horário do Vídeo line is written with
                    // sVideoHraFrames as it is.
                    if (sVideoHraFrames == "" && !cap.sEnquadramento.Contains("5746"))
                        sTxt = sTxt + "Tempo decorrido do inicio do sinal vermelho: " + cap.sTempoAvanco + " seg. ";
                    else
                        sTxt = sTxt + "Horário do Vídeo: " + sVideoHraFrames;
                }

                // Same speed and limit lines as in GravaTarja, with sTamanho below 1000 choosing
                // the car values.
                if (cap.sTipoInfracao == "1")
                {
                    if (Convert.ToInt64(cap.sTamanho) < 1000)
                    {
                        iVel = Convert.ToInt64(cap.sVAutuacaoCarro);
                        sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);
                        if (cap.sErro != null)
                            sDesc = cap.sErro;
                        sTxt = sTxt + "Vel.Reg: " + padL(cap.sVLimiteCarro, 3, "0") + " km/h";
                    }
                    else
                    {
                        iVel = Convert.ToInt64(cap.sVAutuacaoCaminhao);
                        sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCaminhao, ref sDesc, cap.sVAutuacaoCaminhao, cap.sVMedida, bVelocidadeOperando);
                        sTxt = sTxt + "Vel.Reg: " + padL(cap.sVLimiteCaminhao, 3, "0") + " km/h";
                    }
                    sTxt = sTxt + " Vel.Cons: " + padL(cap.sVConsiderada, 3, "0") + " km/h\r\n";
                }
                else
                {
                    // Types 4 and 9 get fixed descriptions; the rest take the text from sDefineEnq
                    // with the car limits.
                    if (cap.sTipoInfracao == "4")
                        sDesc = "Transitar em local/horário não permitido pela regulamentação";
                    else if (cap.sTipoInfracao == "9")
                        sDesc = "Transitar em local/horário não permitido pela regulamentação-rodízio";
                    else
                        sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);

                    if (cap.sTipoInfracao == "2" && sHoraInf == "" && !cap.sEnquadramento.Contains("5746"))
                    {
                        try
                        {
                            if (Convert.ToDouble(cap.sTempoAvanco.Replace(".", ",")) == 0) cap.sTempoAvanco = "1";
                        }
                        catch { }
                        sTxt = sTxt + "Tempo decorrido do inicio do sinal vermelho: " + cap.sTempoAvanco + " seg";
                    }
                    if (cap.sTipoInfracao == "3" && sHoraInf == "")
                        sTxt = sTxt + "Tempo de parada sobre a faixa de pedestres: " + cap.sTempoParada + " seg";
                }

                if (sHoraInf == "")
                {
                    // When the description is the non-infracting text, the enquadramento line is
                    // left out.
                    if (!sDesc.Contains("FOTO NÃO INFRATORA TEMPO REAL"))
                        sTxt = sTxt + " - Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";

                    sTxt = sTxt + "Desc: " + sDesc + "\r\n";
                    if (cap.sTipoInfracao == "1")
                    {
                        if (!bPanB)
                            sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " ";
                        else
                            sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " B ";
                    }
                    else
                    {
                        if (!bPanB)
                            sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " ";
                        else
                            sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " B";
                    }

                }


                // With a video time, types 2 and 3 get their enquadramento, description and
                // equipment lines here instead of in the block above.
                if (cap.sTipoInfracao == "2" && sHoraInf != "")
                {
                    sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);
                    sTxt = sTxt + " - Enquadramento : " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                    if (!bTSimples)
                        sTxt = sTxt + "Desc: " + sDesc + "\r\n";
                    if (!bPanB)
                        sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " ";
                    else
                        sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " B";
                }

                if (cap.sTipoInfracao == "3" && sHoraInf != "")
                {
                    sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);
                    sTxt = sTxt + " - Enquadramento : " + padL(cap.sEnquadramento, 6, "0") + "\r\n";

                    if (!bTSimples)
                        sTxt = sTxt + "Desc: " + sDesc + "\r\n";
                    if (!bPanB)
                        sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " ";
                    else
                        sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " B";
                }


                // The evaluation warning takes the place of the plate; the plate needs a non-empty
                // sPlaca and bInfrator false.
                if (bModoAvalicao)
                    sTxt += "- Modo: Teste equipamento, inválido para autuação.";
                else if (cap.sPlaca != "")
                    if (!cap.bInfrator)
                        sTxt = sTxt + "- Placa: " + padR(cap.sPlaca, 7, "_") + " - ";
                if (cap.sTipoInfracao == "4")
                {
                    // Type 4 shows sTamanho / 100 rounded to two places, so "1234" prints 12.34,
                    // formatted with the current culture.
                    sTxt = sTxt + "- Ref: " + (Math.Round(Convert.ToDouble(cap.sTamanho) / 100, 2)).ToString();
                }
                if (cap.sLongitude != "-0,00000000") 
                    sTxt = sTxt + " - Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude;

                if (bRsize)
                {
                    imgComTarja = cs.ResizeImage(ref img, iLar, iAlt + iTamTarja, bEncima);
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height + 7;
                    }
                    // A frame time in a full caption moves the text 10 pixels lower.
                    if (sVideoHraFrames != "" && !bTSimples) iPosY += 10;

                    cs.EscreveTarja(ref imgComTarja, sTxt, sFont, iTamFont, 5, iPosY, true);
                }
                else
                {
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height - iTamTarja + 7;
                    }
                    if (sVideoHraFrames != "" && !bTSimples) iPosY += 10;
                    cs.EscreveTarja(ref img, sTxt, sFont, iTamFont, 5, iPosY, true);
                    return img;
                }
            }
            catch (Exception e)
            {
                _SErro = e.Message;
            }
            return imgComTarja;

        }

        // GravaTarja - Tarca de Jalteria.
        public Image GravaTarjaJalteriaOld(CapturaRadar cap, System.Drawing.Image img, int iTamTarja, string sFont, int iTamFont, bool bEncima, int iLar = 0, int iAlt = 0, bool bRsize = true, bool bVelocidadeOperando = true, bool bModoAvalicao = false, bool bPanB = false, string sHoraInf = "", string sTempoVideo = "", string sVideoHraFrames = "")
        {

            string sLat = (cap.sLongitude != "-0,00000000") ? (" - Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude) : "";
            System.Drawing.Image imgComTarja = null;
            if (iLar == 0) iLar = img.Width;
            if (iAlt == 0) iAlt = img.Height;
            _SErro = null;
            Int64 iVel = 0;
            string sDesc = "";
            CsImagem cs = new CsImagem();
            try
            {
                string sTxt = "";
                if (cap.sTipoInfracao == "1")
                {
                    sTxt = sTxt + "Local: " + cap.sLocal + " Faixa rolagem: " + cap.sFaixa + " Vel.Med: " + padL(cap.sVMedida.Trim(), 3, "0") + " km/h\r\n";
                    sTxt = sTxt + "Equip:: " + cap.sRadar + " Nº Aferição: " + cap.sCertificado;
                    sTxt = sTxt + "Data Aferição: " + cap.sDAfericao + "\r\n";
                }
                else
                {
                    sTxt = sTxt + "Local: " + cap.sLocal + " Faixa: " + cap.sFaixa + "\r\n";
                    sTxt = sTxt + "Data Infr.: " + cap.sData + " Hora Inf.: " + cap.sHora.Substring(0, 2) + "h" + cap.sHora.Substring(3, 2) + "min" + cap.sHora.Substring(6, 2) + "s - ";
                    if (!bTSimples)
                        sTxt = sTxt + "Data Verificação: " + cap.sDAfericao + "\r\n";
                    else
                        sTxt += "\r\n";


                    string sTempo = "000";
                    // For types 2 and 3 with a video time and a full caption, a video line and an
                    // enquadramento line are written; a stored time of "000" drops the time text
                    // but keeps the code.
                    if (cap.sTipoInfracao == "2" && sHoraInf != "" && !bTSimples)
                    {
                        if (sTempoVideo != "") sTxt = sTxt + "Tempo video: " + sTempoVideo + " - ";
                        if (sVideoHraFrames != "")
                        {
                            DateTime dt = Convert.ToDateTime(sVideoHraFrames);
                            if (dt > cap.dtIniVeremelho)
                            {
                                int diff = (int)dt.Subtract(cap.dtIniVeremelho).TotalSeconds;
                                if (diff > 60) diff = 0;
                                sTempo = "000" + diff.ToString();
                                sTempo = sTempo.Substring(sTempo.Length - 3, 3);
                            }

                        }

                        if (cap.sTempoAvanco != "000" && !cap.sEnquadramento.Contains("5746"))
                            sTxt = sTxt + "Tempo decorrido do inicio do sinal vermelho: " + cap.sTempoAvanco + " seg. - Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                        else
                            sTxt = sTxt + "Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";

                    }

                    if (cap.sTipoInfracao == "3" && sHoraInf != "" && !bTSimples)
                    {
                        if (sTempoVideo != "") sTxt = sTxt + "Tempo video: " + sTempoVideo + " - ";
                        if (sVideoHraFrames != "")
                        {
                            DateTime dt = Convert.ToDateTime(sVideoHraFrames);
                            if (dt > cap.dtIniVeremelho)
                            {
                                int diff = (int)dt.Subtract(cap.dtIniVeremelho).TotalSeconds;
                                if (diff > 60) diff = 0;
                                sTempo = "000" + diff.ToString();
                                sTempo = sTempo.Substring(sTempo.Length - 3, 3);
                            }

                        }

                        if (cap.sTempoParada != "000")
                            sTxt = sTxt + "Tempo de parada sobre a faixa de pedestres: " + cap.sTempoParada + " seg. - Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                        else
                            sTxt = sTxt + "Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                    }
                    if (!bTSimples)
                        sTxt = sTxt + "- Data Verificação: " + cap.sDAfericao + "\r\n";
                    else
                        sTxt += "\r\n";
                }
                // For type 1 the date and time line follows the calibration lines only when
                // sHoraInf is empty.
                if (sHoraInf == "" && cap.sTipoInfracao == "1")
                    sTxt = sTxt + "Data Infr.: " + cap.sData + " Hora Inf.: " + cap.sHora.Substring(0, 2) + "h" + cap.sHora.Substring(3, 2) + "min" + cap.sHora.Substring(6, 2) + "s ";
                if (cap.sTipoInfracao == "1")
                {
                    if (Convert.ToInt64(cap.sTamanho) < 1000)
                    {
                        iVel = Convert.ToInt64(cap.sVAutuacaoCarro);
                        sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);
                        if (cap.sErro != null)
                            sDesc = cap.sErro;
                        sTxt = sTxt + "Vel.Reg: " + padL(cap.sVLimiteCarro, 3, "0") + " km/h";
                    }
                    else
                    {
                        iVel = Convert.ToInt64(cap.sVAutuacaoCaminhao);
                        sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCaminhao, ref sDesc, cap.sVAutuacaoCaminhao, cap.sVMedida, bVelocidadeOperando);
                        sTxt = sTxt + "Vel.Reg: " + padL(cap.sVLimiteCaminhao, 3, "0") + " km/h";
                    }
                    sTxt = sTxt + " Vel.Cons: " + padL(cap.sVConsiderada, 3, "0") + " km/h\r\n";
                }
                else
                {
                    if (cap.sTipoInfracao == "4")
                        sDesc = "Transitar em local/horário não permitido pela regulamentação";
                    else if (cap.sTipoInfracao == "9")
                        sDesc = "Transitar em local/horário não permitido pela regulamentação-rodízio";
                    else
                        sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);

                    if (cap.sTipoInfracao == "2" && sHoraInf != "" && !cap.sEnquadramento.Contains("5746"))
                    {
                        try
                        {
                            if (Convert.ToDouble(cap.sTempoAvanco.Replace(".", ",")) == 0) cap.sTempoAvanco = "1";
                        }
                        catch { }
                        sTxt = sTxt + "Tempo decorrido do inicio do sinal vermelho: " + cap.sTempoAvanco + " seg - Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                    }
                    if (cap.sTipoInfracao == "3" && sHoraInf == "")
                        sTxt = sTxt + "Tempo de parada sobre a faixa de pedestres: " + cap.sTempoParada + " seg- Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                }

                if (sHoraInf == "")
                {
                    if (!sDesc.Contains("FOTO NÃO INFRATORA TEMPO REAL"))
                            sTxt = sTxt + " - Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                    sTxt = sTxt + "Desc: " + sDesc + "\r\n";
                    if (cap.sTipoInfracao == "1")
                    {
                        if (!bPanB)
                            sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " ";
                        else
                            sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar + " - Nº Imagem: " + cap.sSequencia + " B ";
                    }
                }

                if (cap.sTipoInfracao == "2" && sHoraInf != "")
                {
                    sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);
                    // For type 2 with a video time, the text from sDefineEnq is replaced by a
                    // fixed shorter description.
                    sDesc = "Avançar o sinal vermelho do semáforo, exc houver sinaliz perm livre conv á direita-fisc eletrônica";
                    if (bTSimples) sTxt += "\r\n";
                    sTxt = sTxt + "Desc: " + sDesc + "\r\n";
                }

                if (cap.sTipoInfracao == "3" && sHoraInf != "")
                {

                    sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);
                    if (bTSimples) sTxt += "\r\n";
                    sTxt = sTxt + "Desc: " + sDesc + "\r\n";
                }

                // The equipment line is appended at the end in every case, after any equipment
                // line added for type 1 above.
                sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar;
                if (bModoAvalicao)
                    sTxt += "- Modo: Teste equipamento, inválido para autuação.";
                else if (cap.sPlaca != "")
                    if (!cap.bInfrator)
                        sTxt = sTxt + "- Placa: " + padR(cap.sPlaca, 7, "_") + " - ";
                if (cap.sTipoInfracao == "4")
                {
                    sTxt = sTxt + "- Ref: " + (Math.Round(Convert.ToDouble(cap.sTamanho) / 100, 2)).ToString();
                }
                if (cap.sLongitude != "-0,00000000") sTxt = sTxt + " - Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude;

                if (bRsize)
                {
                    imgComTarja = cs.ResizeImage(ref img, iLar, iAlt + iTamTarja, bEncima);
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height + 7;
                    }

                    // This layout passes false as the last EscreveTarja argument, where the other
                    // caption methods pass true.
                    cs.EscreveTarja(ref imgComTarja, sTxt, sFont, iTamFont, 5, iPosY, false);
                }
                else
                {
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height - iTamTarja + 7;
                    }

                    cs.EscreveTarja(ref img, sTxt, sFont, iTamFont, 5, iPosY, false);
                    return img;
                }

            }
            catch (Exception e)
            {
                _SErro = e.Message;
            }
            return imgComTarja;

        }
        // GravaTarja - Tarca de Jalteria.
        public Image GravaTarjaJalteria(CapturaRadar cap, System.Drawing.Image img, int iTamTarja, string sFont, int iTamFont, bool bEncima, int iLar = 0, int iAlt = 0, bool bRsize = true, bool bVelocidadeOperando = true, bool bModoAvalicao = false, bool bPanB = false, string sHoraInf = "", string sTempoVideo = "", string sVideoHraFrames = "") {
            // cap arrives by value, so a sTempoAvanco change made by the ref overload stays in
            // this copy and never reaches the caller.
            return GravaTarjaJalteria(ref cap, img, iTamTarja, sFont, iTamFont, bEncima, iLar, iAlt, bRsize, bVelocidadeOperando, bModoAvalicao, bPanB, sHoraInf, sTempoVideo, sVideoHraFrames);
        
        }
        /// <summary>
        /// Caption for video-based captures that always takes the time from sHoraInf; an empty or
        /// short sHoraInf throws into the catch and null is returned. The elapsed-red and stop-time
        /// lines appear only without a frame time. cap is by ref, so a zero sTempoAvanco that
        /// becomes "1" for type 2 is seen by the caller.
        /// </summary>
        public Image GravaTarjaJalteria(ref CapturaRadar cap, System.Drawing.Image img, int iTamTarja, string sFont, int iTamFont, bool bEncima, int iLar = 0, int iAlt = 0, bool bRsize = true, bool bVelocidadeOperando = true, bool bModoAvalicao = false, bool bPanB = false, string sHoraInf = "", string sTempoVideo = "", string sVideoHraFrames = "")
        {

            string sLat = (cap.sLongitude != "-0,00000000") ? (" - Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude) : "";
            System.Drawing.Image imgComTarja = null;
            if (iLar == 0) iLar = img.Width;
            if (iAlt == 0) iAlt = img.Height;
            _SErro = null;
            string sDesc = "";
            CsImagem cs = new CsImagem();
            try
            {
                string sTxt = "";
                sTxt = sTxt + "Local: " + cap.sLocal + " Faixa: " + cap.sFaixa + "\r\n";
                sTxt = sTxt + "Data inf.: " + cap.sData + " - Hora inf: " + sHoraInf.Substring(0, 2) + "h" + sHoraInf.Substring(3, 2) + "min" + sHoraInf.Substring(6, 2) + " seg ";
                // Only the all-zero location code adds the verification date and ends the line;
                // other codes end it only in simplified mode, so a full caption continues on the
                // same line.
                if (cap.sLocalCod == "0000000000")
                    sTxt = sTxt + "- Data Verificação: " + cap.sDAfericao + "\r\n";
                else
                {
                    if (bTSimples) sTxt += "\r\n";
                }

                // Same video-time rule as in GravaTarjaJalteriaOk: seconds since dtIniVeremelho,
                // three digits, differences over 60 printed as "000".
                if (sVideoHraFrames != "")
                {
                    string sTempo = sTempoVideo;
                    DateTime dt = Convert.ToDateTime(sVideoHraFrames);
                    if (dt > cap.dtIniVeremelho)
                    {
                        int diff = (int)dt.Subtract(cap.dtIniVeremelho).TotalSeconds;
                        if (diff > 60) diff = 0;
                        sTempo = "000" + diff.ToString();
                        sTempo = sTempo.Substring(sTempo.Length - 3, 3);
                    }
                    sTxt = sTxt + " - Tempo video: " + sTempo + " - Horário do Vídeo: " + sVideoHraFrames;
                }
                try
                {
                    // Dots become commas before parsing; a zero time is printed as 1, and a parse
                    // error is swallowed, leaving the value unchanged.
                    if (cap.sTipoInfracao == "2")
                    {
                        if (Convert.ToDouble(cap.sTempoAvanco.Replace(".", ",")) == 0) cap.sTempoAvanco = "1";
                    }
                }
                catch { }
                if (cap.sTipoInfracao == "2" && !cap.sEnquadramento.Contains("5746"))
                {
                    if (sVideoHraFrames == "")
                        sTxt = sTxt + "Tempo decorrido do inicio do sinal vermelho: " + cap.sTempoAvanco + " seg";
                }

                if (cap.sTipoInfracao == "3")
                {
                    if (sVideoHraFrames == "")
                        sTxt = sTxt + "Tempo de parada sobre a faixa de pedestres: " + cap.sTempoParada + " seg";
                }


                // sDefineEnq always gets the car limits here, whatever the type; for type 1 that
                // parses sVConsiderada and the car limits, and a bad value ends in the catch.
                sDefineEnq(cap.sTipoInfracao, cap.sVConsiderada, cap.sVLimiteCarro, ref sDesc, cap.sVAutuacaoCarro, cap.sVMedida, bVelocidadeOperando);
                sTxt = sTxt + " - Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";
                if (!bTSimples)
                    sTxt = sTxt + "Desc: " + sDesc + "\r\n";

                // A frame time leaves out the image number; bPanB adds B after it.
                if (!bPanB)
                {
                    sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar;
                    if (sVideoHraFrames == "")
                        sTxt = sTxt + " - Nº Imagem: " + cap.sSequencia + " ";
                }
                else
                {
                    sTxt = sTxt + "Equipamento/Nº Série: " + cap.sRadar;
                    if (sVideoHraFrames == "")
                        sTxt = sTxt + " - Nº Imagem: " + cap.sSequencia + " B";
                }

                // The evaluation warning replaces the plate; the plate needs a non-empty sPlaca
                // and bInfrator false.
                if (bModoAvalicao)
                    sTxt += "- Modo: Teste equipamento, inválido para autuação.";
                else if (cap.sPlaca != "")
                    if (!cap.bInfrator)
                        sTxt = sTxt + "- Placa: " + padR(cap.sPlaca, 7, "_") + " - ";

                if (cap.sLongitude != "-0,00000000") sTxt = sTxt + " - Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude;

                if (bRsize)
                {
                    imgComTarja = cs.ResizeImage(ref img, iLar, iAlt + iTamTarja, bEncima);
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height + 7;
                    }

                    cs.EscreveTarja(ref imgComTarja, sTxt, sFont, iTamFont, 5, iPosY, true);
                }
                else
                {
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height - iTamTarja + 7;
                    }

                    cs.EscreveTarja(ref img, sTxt, sFont, iTamFont, 5, iPosY, true);
                    return img;
                }

            }
            catch (Exception e)
            {
                _SErro = e.Message;
            }
            return imgComTarja;

        }

        // GravaTarja - Tarca de Piezzo /Conversão.
        public Image GravaTarjaConversaoOk(CapturaRadar cap, System.Drawing.Image img, int iTamTarja, string sFont, int iTamFont, bool bEncima, int iLar = 0, int iAlt = 0, bool bRsize = true, bool bVelocidadeOperando = true, bool bModoAvalicao = false, bool bPanB = false, string sHoraInf = "", string sTempoVideo = "", string sVideoHraFrames="")
        {
            // The description comes from a table keyed on sEnquadramento with dashes removed, so
            // "6050-3" matches "60503"; unknown codes keep the indefinite-infraction text. The
            // layout then depends on bPanB, bTSimples, bPiezzo and bTamanhoPqno. cap is a copy, so
            // nothing done to it here reaches the caller.
            string sLat = (cap.sLongitude != "-0,00000000") ? (" - Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude) : "";
            System.Drawing.Image imgComTarja = null;
            if (iLar == 0) iLar = img.Width;
            if (iAlt == 0) iAlt = img.Height;
            _SErro = null;
            string sDesc = "Infração Indefinida, sem código de Enquadramento.";
            // These tests run before the try block, so a null sEnquadramento throws to the caller
            // instead of filling _SErro. The codes are distinct, so at most one line matches.
            if (cap.sEnquadramento.Replace("-", "") == "00000") sDesc = "Infração Indefinida, sem código de Enquadramento.";
            if (cap.sEnquadramento.Replace("-", "") == "57461") sDesc = "Transitar em locais e horários não permitidos pela regulamentação estabelecida pela autoridade competente";
            if (cap.sEnquadramento.Replace("-", "") == "57462") sDesc = "Transitar em locais e horários não permitidos pela regulamentação estabelecida pela autoridade competente";
            if (cap.sEnquadramento.Replace("-", "") == "57463") sDesc = "Deixar de conservar o veículo, quando em movimento, na faixa \r\na ele destinado pela sinalização de regulamentação, exceto em situação de emergência";
            if (cap.sEnquadramento.Replace("-", "") == "57030") sDesc = "Deixar de conservar o veículo na faixa a ele dest. pela sinal. de regulamentação.";
            if (cap.sEnquadramento.Replace("-", "") == "56810") sDesc = "Transitar com veiculo na faixa/pista da direita regulamentada \r\ncomo de circulação exclusiva para determinado tipo de veículo, exceto para acesso a imóveis \r\nlindeiros ou conversões à direita.";
            if (cap.sEnquadramento.Replace("-", "") == "56900") sDesc = "Transitar com veiculo na faixa/pista da esquerda regulamentada \r\ncomo de circulação exclusiva para determinado tipo de veículo.";
            if (cap.sEnquadramento.Replace("-", "") == "59670") sDesc = "Ultrapassar pela contramão linha de divisão de fluxos opostos, contínua amarela.";
            if (cap.sEnquadramento.Replace("-", "") == "59320") sDesc = "Ultrapassar pela contramão outro veículo nas faixas de pedestre.";
            if (cap.sEnquadramento.Replace("-", "") == "57380") sDesc = "Transitar pela Contramão de Direção.II - vias com sinalização de \r\nregulamentação de sentido único de circulação.";
            if (cap.sEnquadramento.Replace("-", "") == "60411") sDesc = "Executar operação de conversão á direita em local proibido pela sinalização.";
            if (cap.sEnquadramento.Replace("-", "") == "60412") sDesc = "Executar operação de conversão á esquerda em local proibido pela sinalização.";
            if (cap.sEnquadramento.Replace("-", "") == "59910") sDesc = "Executar operação de retorno em locais proibidos pela sinalização.";
            if (cap.sEnquadramento.Replace("-", "") == "75870") sDesc = "Transitar com veiculo na faixa ou via de trânsito exclusivo, regulamentada \r\ncom circulação destinada aos veículos de transporte público coletivo de passageiros, \r\nsalvo casos de força maior e com autorização do poder público competente.";
            if (cap.sEnquadramento.Replace("-", "") == "60682") sDesc = "Deixar de adentrar as áreas destinadas a pesagem de veículos.";
            if (cap.sEnquadramento.Replace("-", "") == "58192") sDesc = "Transitar com o veículo em ciclovias / ciclofaixas.";
            if (cap.sEnquadramento.Replace("-", "") == "60503") sDesc = "Avançar o sinal vermelho do semáforo ou o de parada obrigatória, exceto \r\nonde houver sinalização que permita a livre conversão à direita";
            if (cap.sEnquadramento.Replace("-", "") == "56732") sDesc = "Parar sobre a faixa de travessia de pedestre na mudança de sinal luminoso - fiscalização eletrônica";

            CsImagem cs = new CsImagem();
            try
            {
                string sTxt = "";

                sTxt = sTxt + "Local: " + cap.sLocal + " Faixa rolagem: " + cap.sFaixa + "\r\n";
                string sHora = (sHoraInf != "") ? sHoraInf : cap.sHora;
                // A non-empty sHoraInf replaces cap.sHora; either one must follow the HH:MM:SS
                // layout.
                sTxt = sTxt + "Data inf.: " + cap.sData + " Hora inf: " + sHora.Substring(0, 2) + "h" + sHora.Substring(3, 2) + "min" + sHora.Substring(6, 2) + " seg - ";
                if (!bTSimples)
                {
                    sTxt = sTxt + " - Data Verificação: " + cap.sDAfericao + " - Nº Selo: " + cap.sSelo + "\r\n";
                    sTxt = sTxt + "Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + " Desc: " + sDesc + "\r\n";
                }
                else
                    sTxt = sTxt + "Enquadramento: " + padL(cap.sEnquadramento, 6, "0") + "\r\n";

                // Codes containing 5746 drop both timing lines.
                if (cap.sTipoInfracao == "2" && !cap.sEnquadramento.Contains("5746"))
                    sTxt = sTxt + "Tempo decorrido do inicio do sinal vermelho: " + cap.sTempoAvanco + " seg. \r\n";
                if (cap.sTipoInfracao == "3" && !cap.sEnquadramento.Contains("5746"))
                    sTxt = sTxt + "Tempo de parada sobre a faixa de pedestres: " + cap.sTempoParada + " seg. \r\n";

                // The equipment label and image number are built once and reused in the branches
                // below.
                string sEquip = (bRadar544 ? "ST-Speed Traffic" : "RTL-Red Traffic Light") + " Nº Série: " + cap.sRadar;
                string sImagem = " - Nº Imagem: " + cap.sSequencia;

                if (!bPanB)
                {
                    // Without bPanB, types 4, 5 and 6 form one group; with bPanB only 4 and 5 do,
                    // so type 6 falls into the other group there.
                    if (cap.sTipoInfracao == "6" || cap.sTipoInfracao == "5" || cap.sTipoInfracao == "4")
                    {
                        if (!bTSimples)
                        {
                            // Ref is sTamanho / 100 rounded to two places, and a non-numeric
                            // sTamanho ends in the catch; piezo captures add Cat with sQtEixos.
                            string sRef = " - Ref: " + (Math.Round(Convert.ToDouble(cap.sTamanho) / 100, 2)).ToString();
                            if (cap.bPiezzo)
                                sTxt = sTxt + sEquip + sImagem + sRef + " - Cat: " + cap.sQtEixos + sLat + " \r\n";
                            else
                                sTxt = sTxt + sEquip + sImagem + sRef + sLat + " \r\n";
                        }
                        else
                        {
                            if (cap.bPiezzo)
                                sTxt = sTxt + sEquip + sImagem + " - Cat: " + cap.sQtEixos + sLat + " \r\n";
                            else
                                sTxt = sTxt + sEquip + sImagem + sLat + " \r\n";
                        }
                    }
                    else
                    {
                        // bTamanhoPqno drops both Ref and the coordinates in this branch.
                        if (cap.bTamanhoPqno)
                            sTxt = sTxt + sEquip + sImagem + "\r\n";
                        else if (!bTSimples)
                            sTxt = sTxt + sEquip + sImagem + " - Ref: " + (Math.Round(Convert.ToDouble(cap.sTamanho) / 100, 2)).ToString() + sLat + " \r\n";
                        else
                            sTxt = sTxt + sEquip + sImagem + sLat + " \r\n";
                    }
                }
                else
                {
                    if (cap.sTipoInfracao == "5" || cap.sTipoInfracao == "4")
                    {
                        if (!bTSimples)
                        {
                            string sRef = " - Ref: " + (Math.Round(Convert.ToDouble(cap.sTamanho) / 100, 2)).ToString();
                            if (cap.bPiezzo)
                                sTxt = sTxt + sEquip + sImagem + sRef + " - Cat: " + cap.sQtEixos + sLat + " \r\n";
                            else
                                sTxt = sTxt + sEquip + sImagem + sRef + sLat + " \r\n";
                        }
                        else
                        {
                            // In this simplified bPanB group, piezo captures get no image number,
                            // and bRadar544 puts the coordinates before the image number.
                            if (cap.bPiezzo)
                                sTxt = sTxt + sEquip + " - Cat: " + cap.sQtEixos + sLat + " \r\n";
                            else if (bRadar544)
                                sTxt = sTxt + sEquip + sLat + sImagem + " \r\n";
                            else
                                sTxt = sTxt + sEquip + sImagem + sLat + " \r\n";
                        }
                    }
                    else
                    {
                        if (cap.bTamanhoPqno)
                            sTxt = sTxt + sEquip + sImagem + sLat + "\r\n";
                        else if (!bTSimples)
                            sTxt = sTxt + sEquip + sImagem + " - Ref: " + (Math.Round(Convert.ToDouble(cap.sTamanho) / 100, 2)).ToString() + sLat + " \r\n";
                        else if (bRadar544)
                            sTxt = sTxt + sEquip + sLat + sImagem + " \r\n";
                        else
                            sTxt = sTxt + sEquip + sImagem + sLat + " \r\n";
                    }
                }

                // The video position line is added only when sHoraInf is set.
                if (sHoraInf != "")
                {
                    if (sTempoVideo != "") sTxt = sTxt + "Tempo video: " + sTempoVideo;
                }

                // This layout shows no plate; evaluation mode appends its warning after the video
                // line.
                if (bModoAvalicao)
                    sTxt += "- Modo: Teste equipamento, inválido para autuação.";
                if (bRsize)
                {
                    imgComTarja = cs.ResizeImage(ref img, iLar, iAlt + iTamTarja, bEncima);
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height + 7;
                    }

                    cs.EscreveTarja(ref imgComTarja, sTxt, sFont, iTamFont, 5, iPosY, true);

                }
                else
                {
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height - iTamTarja + 7;
                    }

                    cs.EscreveTarja(ref img, sTxt, sFont, iTamFont, 5, iPosY, true);
                    return img;
                }
            }
            catch (Exception e)
            {
                _SErro = e.Message;
            }
            return imgComTarja;

        }

        /// <summary>
        /// Forwards to the ref overload of GravaTarjaConversao with width and height 0 and bRsize
        /// true, so the caller's iLar, iAlt and bRsize are ignored and a strip is always added to
        /// the original size. img goes on by value, so this call does not reassign the caller's
        /// variable, and cap is a copy, so the callee's changes stay here.
        /// </summary>
        public Image GravaTarjaT2(CapturaRadar cap, ref System.Drawing.Image img, int iTamTarja, string sFont, int iTamFont, bool bEncima, int iLar = 0, int iAlt = 0, bool bRsize = true, bool bVelocidadeOperando = true, bool bModoAvalicao = false, bool bPanB = false, string sHoraInf = "", string sTempoVideo = "", string sVideoHraFrames = "")
        {
            return GravaTarjaConversao(ref cap, img, iTamTarja, sFont, iTamFont, bEncima, 0, 0, true, bVelocidadeOperando, bModoAvalicao, bPanB, sHoraInf, sTempoVideo, sVideoHraFrames);
        }
        public Image GravaTarjaConversao(CapturaRadar cap, System.Drawing.Image img, int iTamTarja, string sFont, int iTamFont, bool bEncima, int iLar = 0, int iAlt = 0, bool bRsize = true, bool bVelocidadeOperando = true, bool bModoAvalicao = false, bool bPanB = false, string sHoraInf = "", string sTempoVideo = "", string sVideoHraFrames="")
        {
            // cap is copied into this parameter, so the ref overload changes only that copy.
            return GravaTarjaConversao(ref cap, img, iTamTarja, sFont, iTamFont, bEncima, iLar, iAlt, bRsize, bVelocidadeOperando, bModoAvalicao, bPanB, sHoraInf, sTempoVideo, sVideoHraFrames);
        }

        /// <summary>
        /// Maps an axle description to a category label by substring tests in order, and the first
        /// match wins. "2BS" gives "2BS - CAT 1", "5BS" gives "5BD - CAT 5" and "7BS" gives "7BD -
        /// CAT 5". A string matching nothing, such as "8BS", comes back unchanged; a null string
        /// throws NullReferenceException.
        /// </summary>
        string getDeparaCat(string sCat)
        {
            // Contains matches anywhere, so a string holding both "2" and "BD" stops at the 2BD
            // test even if another digit is also present.
            if (sCat.Contains("2") && sCat.Contains("BS"))
            {
                return "2BS - CAT 1";
            }
            else
            if (sCat.Contains("2") && sCat.Contains("BD"))
            {
                return "2BD - CAT 2";
            }
            else
            if (sCat.Contains("3") && sCat.Contains("BS"))
            {
                return "3BD - CAT 3";
            }
            else
            if (sCat.Contains("3") && sCat.Contains("BD"))
            {
                return "3BD - CAT 3";
            }
            else
            if (sCat.Contains("4") && sCat.Contains("BS"))
            {
                return "4BD - CAT 4";
            }
            else
                if (sCat.Contains("4") && sCat.Contains("BD"))
            {
                return "4BD - CAT 4";
            }
            else
            if (sCat.Contains("5") && sCat.Contains("BS"))
            {
                return "5BD - CAT 5";
            }
            else
                if (sCat.Contains("5") && sCat.Contains("BD"))
            {
                return "5BD - CAT 5";
            }
            else
            if (sCat.Contains("6") && sCat.Contains("BS"))
            {
                return "6BD - CAT 5";
            }
            else
                if (sCat.Contains("6") && sCat.Contains("BD"))
            {
                return "6BD - CAT 5";
            }
            else
            {
                // For 7 the label is assigned and falls through to the return instead of returning
                // at once.
                if(sCat.Contains("7") && sCat.Contains("BS"))
                {
                    sCat = "7BD - CAT 5";
                }
                if (sCat.Contains("7") && sCat.Contains("BD"))
                {
                    sCat = "7BD - CAT 5";
                }
                
                return sCat;
            }
        }
        /// <summary>
        /// Main caption for conversion-type captures: a header with equipment and register, a line
        /// with image number or lane plus verification date or location code, a date and
        /// municipality line, the location, then code, timing, description and Ref lines, or a
        /// non-infracting notice when bInfrator is false. The time always comes from sHoraInf, so
        /// an empty or short one ends in the catch. cap is by ref, so a zero sTempoAvanco on type 2
        /// becomes "1" for the caller too.
        /// </summary>
        public Image GravaTarjaConversao(ref CapturaRadar cap, System.Drawing.Image img, int iTamTarja, string sFont, int iTamFont, bool bEncima, int iLar = 0, int iAlt = 0, bool bRsize = true, bool bVelocidadeOperando = true, bool bModoAvalicao = false, bool bPanB = false, string sHoraInf = "", string sTempoVideo = "", string sVideoHraFrames = "")
        {
            string sLat = (cap.sLongitude != "-0,00000000") ? (" - Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude) : "";
            System.Drawing.Image imgComTarja = null;
            if (iLar == 0) iLar = img.Width;
            if (iAlt == 0) iAlt = img.Height;
            _SErro = null;
            // Same lookup as in GravaTarjaConversaoOk, with single-line texts and three toll
            // codes; it also runs before the try, so a null sEnquadramento throws to the caller.
            string sDesc = "Infração Indefinida, sem código de Enquadramento.";
            if (cap.sEnquadramento.Replace("-", "") == "00000") sDesc = "Infração Indefinida, sem código de Enquadramento.";
            if (cap.sEnquadramento.Replace("-", "") == "57461") sDesc = "Transitar em locais/horários não permitidos pela regulamentação estabelecida pela autoridade/ou Rodízio";
            if (cap.sEnquadramento.Replace("-", "") == "57462") sDesc = "Transitar em locais/horários não permitidos pela regulamentação estabelecida pela autoridade/ou Rodízio";
            if (cap.sEnquadramento.Replace("-", "") == "57463") sDesc = "Transitar em locais/horários não permitidos pela regulamentação estabelecida pela autoridade/ou Rodízio";
            if (cap.sEnquadramento.Replace("-", "") == "57030") sDesc = "Deixar de conservar o veículo na faixa a ele dest. pela sinal. de regulamentação.";
            if (cap.sEnquadramento.Replace("-", "") == "56810") sDesc = "Transitar com veiculo na faixa/pista da direita regulamentada como de circulação exclusiva para determinado tipo de veículo, exceto para acesso a imóveis lindeiros ou conversões à direita.";
            if (cap.sEnquadramento.Replace("-", "") == "56900") sDesc = "Transitar com veiculo na faixa/pista da esquerda regulamentada como de circulação exclusiva para determinado tipo de veículo.";
            if (cap.sEnquadramento.Replace("-", "") == "59670") sDesc = "Ultrapassar pela contramão linha de divisão de fluxos opostos, contínua amarela.";
            if (cap.sEnquadramento.Replace("-", "") == "59320") sDesc = "Ultrapassar pela contramão outro veículo nas faixas de pedestre.";
            if (cap.sEnquadramento.Replace("-", "") == "57380") sDesc = "Transitar pela Contramão de Direção.II - vias com sinalização de regulamentação de sentido único de circulação.";
            if (cap.sEnquadramento.Replace("-", "") == "60411") sDesc = "Executar operação de conversão á direita em local proibido pela sinalização.";
            if (cap.sEnquadramento.Replace("-", "") == "60412") sDesc = "Executar operação de conversão á esquerda em local proibido pela sinalização.";
            if (cap.sEnquadramento.Replace("-", "") == "59910") sDesc = "Executar operação de retorno em locais proibidos pela sinalização.";
            if (cap.sEnquadramento.Replace("-", "") == "75870") sDesc = "Transitar com veiculo na faixa ou via de trânsito exclusivo, regulamentada com circulação destinada aos veículos de transporte público coletivo de passageiros, salvo casos de força maior e com autorização do poder público competente.";
            if (cap.sEnquadramento.Replace("-", "") == "60682") sDesc = "Deixar de adentrar as áreas destinadas a pesagem de veículos.";
            if (cap.sEnquadramento.Replace("-", "") == "58192") sDesc = "Transitar com o veículo em ciclovias / ciclofaixas.";
            if (cap.sEnquadramento.Replace("-", "") == "60503") sDesc = "Avançar o sinal vermelho do semáforo ou o de parada obrigatória, exceto onde houver sinalização que permita a livre conversão à direita";
            if (cap.sEnquadramento.Replace("-", "") == "56732") sDesc = "Parar sobre a faixa de travessia de pedestre na mudança de sinal luminoso - fiscalização eletrônica.";
            if (cap.sEnquadramento.Replace("-", "") == "60683") sDesc = "Evadir-se para não efeturar o pagamento do pedágio.";
            if (cap.sEnquadramento.Replace("-", "") == "77301") sDesc = "Evadir-se da cobrança pelo uso de rodovias e vias urbanas para não efetuar seu pagamento.";
            if (cap.sEnquadramento.Replace("-", "") == "77302") sDesc = "Deixar de efetuar pagamento pelo uso de rodovias e vias urbanas, na forma estabelecida.";

            CsImagem cs = new CsImagem();
            try
            {
                string sTxt = "";


                // With bRadar544 a fixed brand and model text is used; otherwise sModelo follows
                // MARCA.
                if (bRadar544) // Radar trafego
                    sTxt = sTxt + "EQUIPAMENTO: " + cap.sRadar + " MARCA: RENRAREX   -   MODELO: ST   -   REGISTRO: " + cap.sSelo + "\r\n";
                else
                    sTxt = sTxt + "EQUIPAMENTO: " + cap.sRadar + " MARCA: " + sModelo + " -   REGISTRO: " + cap.sSelo + "\r\n";

                // Códigos de infrações:
                //Avanço Semáforo 60503
                //Parada sobre faixa de pedestre 56732

                if (!bTSimples)
                {
                    // In full captions, a frame time gives a lane-only first detail line, while
                    // without one the image number comes first. The all-zero location code shows
                    // the last verification date instead of the location code, and evaluation mode
                    // appends its warning.
                    if (sVideoHraFrames != "")
                    {
                        if (bModoAvalicao)
                        {
                            if (cap.sLocalCod == "0000000000")
                                sTxt += "FAIXA ROLAGEM: " + cap.sFaixa + " DATA ULT. VERIFICAÇÃO: " + cap.sDVerificacao + " - Modo: Teste equipamento, inválido para autuação.\r\n";
                            else
                                sTxt += "FAIXA ROLAGEM: " + cap.sFaixa + " IDENT. LOCAL: " + cap.sLocalCod + " - Modo: Teste equipamento, inválido para autuação.\r\n";
                        }
                        else
                        {
                            if (cap.sLocalCod == "0000000000")
                                sTxt += "FAIXA ROLAGEM: " + cap.sFaixa + " DATA ULT. VERIFICAÇÃO: " + cap.sDVerificacao + "\r\n";
                            else
                                sTxt += "FAIXA ROLAGEM: " + cap.sFaixa + " IDENT. LOCAL: " + cap.sLocalCod + "\r\n";
                        }
                    }
                    else
                    {
                        if (bModoAvalicao)
                        {
                            if (cap.sLocalCod == "0000000000")
                                sTxt += "NUM. IMAGEM: " + cap.sSequencia + " FX: " + cap.sFaixa + " DATA ULT. VERIFICAÇÃO: " + cap.sDVerificacao + " - Modo: Teste equipamento, inválido para autuação.\r\n";
                            else
                                sTxt += "NUM. IMAGEM: " + cap.sSequencia + " FX: " + cap.sFaixa + " IDENT. LOCAL: " + cap.sLocalCod + " - Modo: Teste equipamento, inválido para autuação.\r\n";
                        }
                        else
                        {
                            if (cap.sLocalCod == "0000000000")
                                sTxt += "NUM. IMAGEM: " + cap.sSequencia + " FX: " + cap.sFaixa + " DATA ULT. VERIFICAÇÃO: " + cap.sDVerificacao + "\r\n";
                            else
                                sTxt += "NUM. IMAGEM: " + cap.sSequencia + " FX: " + cap.sFaixa + " IDENT. LOCAL: " + cap.sLocalCod + "\r\n";
                        }
                    }
                }
                else
                {
                    // Simplified captions never show the evaluation warning, and they show the
                    // location code only as the verification date's substitute.
                    if (sVideoHraFrames != "")
                    {
                        if (cap.sLocalCod == "0000000000")
                            sTxt += "FAIXA DE ROLAGEM: " + cap.sFaixa + " DATA ULT. VERIFICAÇÃO: " + cap.sDVerificacao + "\r\n";
                        else
                            sTxt += "FAIXA DE ROLAGEM: " + cap.sFaixa + "\r\n";
                    }
                    else
                    {
                        if (cap.sLocalCod == "0000000000")
                            sTxt += "NUM IMAGEM: " + cap.sSequencia + " FX: " + cap.sFaixa + " DATA ULT. VERIFICAÇÃO: " + cap.sDVerificacao + "\r\n";
                        else
                            sTxt += "NUM IMAGEM: " + cap.sSequencia + " FX: " + cap.sFaixa + "\r\n";
                    }
                }
                // Example: sHoraInf "14:05:33" prints 14h05m33s.
                sTxt += "DATA: " + cap.sData + " " + sHoraInf.Substring(0, 2) + "h" + sHoraInf.Substring(3, 2) + "m" + sHoraInf.Substring(6, 2) + "s - ";
                if (!bTSimples)
                {
                    // Full captions prefix the coordinates with GPS; simplified captions leave
                    // them out.
                    sLat = (cap.sLongitude != "-0,00000000") ? (" GPS Latitude: " + cap.sLatitude + " / Longitude: " + cap.sLongitude) : "";
                    sTxt = sTxt + "MUNICÍPIO COD: " + cap.sCodMunicipio + sLat + "\r\n";
                }
                else sTxt += "MUNICÍPIO COD: " + cap.sCodMunicipio + "\r\n";
                sTxt = sTxt + "LOCAL: " + cap.sLocal + "\r\n";
                
                // With a frame time the code and description are written whatever bInfrator is;
                // without one, bInfrator chooses between the infraction block and a non-infracting
                // notice.
                if (sVideoHraFrames != "")
                {
                    sTxt = sTxt + "COD. INFRAÇÃO: " + padL(cap.sEnquadramento, 6, "0");
                    // The category code needs bClasPiezzo on as well as cap.bPiezzo.
                    if (cap.bPiezzo && bClasPiezzo) sTxt = sTxt + " COD ZMRC: " + getDeparaCat(cap.sQtEixos);
                    // sTamanho must parse as a number here, or the call ends in the catch.
                    string sVel = (Math.Round(Convert.ToDouble(cap.sTamanho) / 100, 2)).ToString();
                    if (!bTSimples)
                    {
                        // With a video position the description follows the code on the same line;
                        // without one it starts a new line.
                        if (sTempoVideo != "") sTxt = sTxt + " - Desc: " + sDesc + "\r\n";
                        else
                        {
                            sTxt = sTxt + "\r\nDesc: " + sDesc + "\r\n";
                        }
                    }
                }
                else
                {
                    if (cap.bInfrator)
                    {
                        // Ref value: "1234" becomes 12.34, formatted with the current culture.
                        string sVel = (Math.Round(Convert.ToDouble(cap.sTamanho) / 100, 2)).ToString();
                        if (!bTSimples)
                        {
                            sTxt = sTxt + "COD. INFRAÇÃO: " + padL(cap.sEnquadramento, 6, "0") + " - ";
                            if (cap.bPiezzo && bClasPiezzo) sTxt = sTxt + " COD ZMRC: " + getDeparaCat(cap.sQtEixos);

                            // For type 2 the elapsed time line is written unless the code contains
                            // 5746; in that case only the line break is added.
                            if (cap.sTipoInfracao == "2")
                            {
                                try
                                {
                                    if (Convert.ToDouble(cap.sTempoAvanco.Replace(".", ",")) == 0) cap.sTempoAvanco = "1";
                                }
                                catch { }
                                if (!cap.sEnquadramento.Contains("5746"))
                                    sTxt = sTxt + "TEMPO DECORRIDO APÓS O SINAL VERMELHO: " + cap.sTempoAvanco + " seg. \r\n";
                                else
                                    sTxt += "\r\n";
                            }
                            // A stop time of "000" is not printed.
                            if (cap.sTipoInfracao == "3" && sVideoHraFrames=="" && cap.sTempoParada != "000")
                                sTxt = sTxt + "TEMPO DE PARADA SOBRE A FAIXA DE PEDESTRE: " + cap.sTempoParada + " seg. \r\n";
                            if (sVideoHraFrames != "") sTxt += "\r\n";
                            // Piezo, size-flagged or small captures get the Ref variant instead,
                            // for example " - Ref: 12.34 P2" when sQtEixos is "2".
                            if (!cap.bPiezzo && !cap.bInfTam && !cap.bTamanhoPqno) sTxt = sTxt + "Desc: " + sDesc + "\r\n";
                            if (cap.bPiezzo || cap.bInfTam || cap.bTamanhoPqno) sTxt = sTxt + "Desc: " + sDesc + " - Ref: " + sVel + " P" + cap.sQtEixos + "\r\n";
                            // Prepending "0" turns an empty sVMedida into 0. When the measured
                            // speed is not above sLimiteAV, sMsgLimAv is added; sLimiteAV must
                            // parse as an integer.
                            if ((cap.sTipoInfracao == "2") && !(Convert.ToInt32("0" + cap.sVMedida) > Convert.ToInt32(cap.sLimiteAV)))
                                sTxt += cap.sMsgLimAv + "\r\n";
                        }
                        else
                        {
                            sTxt = sTxt + "COD. INFRAÇÃO: " + padL(cap.sEnquadramento, 6, "0");
                            if (cap.bPiezzo && bClasPiezzo) sTxt = sTxt + " COD ZMRC: " + getDeparaCat(cap.sQtEixos);

                            // In simplified mode the elapsed-red time is printed only when it is
                            // not "000" and the code does not contain 5746.
                            if (cap.sTipoInfracao == "2" && sVideoHraFrames == "" && cap.sTempoAvanco != "000" && !cap.sEnquadramento.Contains("5746"))
                            {
                                try
                                {
                                    if (Convert.ToDouble(cap.sTempoAvanco.Replace(".", ",")) == 0) cap.sTempoAvanco = "1";
                                }
                                catch { }
                                sTxt = sTxt + " - TEMPO DECORRIDO APÓS O SINAL VERMELHO: " + cap.sTempoAvanco + " seg. \r\n";
                            }
                            if (cap.sTipoInfracao == "3" && sVideoHraFrames == "" && cap.sTempoParada != "000")
                                sTxt = sTxt + "- TEMPO DE PARADA SOBRE A FAIXA DE PEDESTRE: " + cap.sTempoParada + " seg. \r\n";
                            // The leading spaces push the Ref text to the right on its own line.
                            if (cap.bPiezzo || cap.bInfTam || cap.bTamanhoPqno) sTxt = sTxt + "                                                              - Ref: " + sVel + " P" + cap.sQtEixos + "\r\n";
                            if ((cap.sTipoInfracao == "2") && !(Convert.ToInt32(cap.sVMedida) > Convert.ToInt32(cap.sLimiteAV)))
                                sTxt = sTxt + cap.sMsgLimAv + "\r\n";
                            else if (sVideoHraFrames != "")
                                sTxt += "\r\n";
                        }
                    }
                    else
                    {
                        // iIdx -9999 marks a test image; any other value is reported as flow.
                        if (cap.iIdx == -9999)
                            sTxt += "Imagem não Infratora, Imagem de Teste\r\n";
                        else
                            sTxt += "Imagem não Infratora, Imagem de Fluxo\r\n";
                    }
                }
                // The sTempoVideo parameter is the position in the video, while cap.sTempoVideo is
                // printed as the duration.
                if (sTempoVideo != "")
                {
                    if (bTSimples)
                        sTxt = sTxt + " - Posição video: " + sTempoVideo + " - Duração vídeo: " + cap.sTempoVideo + " seg\r\n";
                    else
                        sTxt = sTxt + "Posição video: " + sTempoVideo + " - Duração vídeo: " + cap.sTempoVideo + " seg\r\n";
                }

                // Same strip placement as in GravaTarja: y 7 with bEncima, otherwise 7 rows below
                // the original height, or inside the last iTamTarja rows without resizing.
                if (bRsize)
                {
                    imgComTarja = cs.ResizeImage(ref img, iLar, iAlt + iTamTarja, bEncima);
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height + 7;
                    }

                    cs.EscreveTarja(ref imgComTarja, sTxt, sFont, iTamFont, 5, iPosY, true);

                }
                else
                {
                    int iPosY = 7;
                    if (!bEncima)
                    {
                        iPosY = img.Height - iTamTarja + 7;
                    }

                    cs.EscreveTarja(ref img, sTxt, sFont, iTamFont, 5, iPosY, true);
                    return img;
                }
            }
            catch (Exception e)
            {
                _SErro = e.Message;
            }
            return imgComTarja;

        }


        /// <summary>
        /// Keeps swLog pointed at today's file,
        /// &lt;sCaminho&gt;\Volumetria\&lt;sEquipamento&gt;_Vol_yyyyMMdd.txt, or _Flu_ with
        /// bRadar544. It reopens only when that name differs from sLogOld: on the first call, after
        /// the local date changes, or when sEquipamento or bRadar544 change. It returns null on
        /// success or an error text, and the writer stays open between calls.
        /// </summary>
        public string checaVol()
        {
            string sErr = null;
            string sLogPath = sCaminho + "\\Volumetria";
            // This runs outside the try, so a failure here throws to the caller instead of
            // becoming the returned text.
            if (!Directory.Exists(sLogPath)) Directory.CreateDirectory(sLogPath);
            try
            {
                string sFileName;
                if (bRadar544)
                    sFileName = sLogPath + "\\" + sEquipamento + "_Flu_" + string.Format("{0:yyyyMMdd}", DateTime.Now) + ".txt";
                else
                    sFileName = sLogPath + "\\" + sEquipamento + "_Vol_" + string.Format("{0:yyyyMMdd}", DateTime.Now) + ".txt";

                if (sLogOld != sFileName)
                {
                    // The previous file is closed and moved from Volumetria into sCaminho. If a
                    // file of that name is already there, the moved one gets a trailing
                    // underscore; a second clash makes File.Move throw into the catch.
                    if (swLog != null)
                    {
                        swLog.Close();
                        string sNewName = sCaminho + "\\" + Path.GetFileName(sLogOld);
                        if (File.Exists(sNewName))
                            File.Move(sLogOld, sNewName + "_");
                        else
                            File.Move(sLogOld, sNewName);
                    }

                    // If today's file already exists, as on the first call of a new instance with
                    // sLogOld empty, it is opened for append.
                    if (File.Exists(sFileName))
                        swLog = new System.IO.StreamWriter(sFileName, true, System.Text.Encoding.Default);
                    else
                    {
                        // Before a new file is created, every <sEquipamento>*.txt still in
                        // Volumetria is moved to sCaminho with the same underscore rule.
                        string[] files = Directory.GetFiles(sLogPath, sEquipamento + "*.txt");
                        for (int idx = 0; idx < files.Length; idx++)
                        {
                            string sNewName = sCaminho + "\\" + Path.GetFileName(files[idx]);
                            if (File.Exists(sNewName))
                                File.Move(files[idx], sNewName + "_");
                            else
                                File.Move(files[idx], sNewName);

                        }

                        swLog = new System.IO.StreamWriter(sFileName, false, System.Text.Encoding.Default);
                    }
                    // AutoFlush writes each line through at once, so logged lines reach the file
                    // without a Close.
                    swLog.AutoFlush = true;
                }
                // This is updated only after success, so a failed rotation is attempted again on
                // the next call.
                sLogOld = sFileName;
            }
            catch (Exception e)
            {
                sErr = "Erro (checaVol): " + e.Message;
            }
            return sErr;
        }


        /// <summary>
        /// Appends one semicolon-separated line for a capture to the daily file after checaVol has
        /// opened or rotated it. It returns checaVol's error, an error text when the line fails, or
        /// null.
        /// </summary>
        public string gravaVolumetria(CapturaRadar cap)
        {
            string sErr = null;
            try
            {
                sErr = checaVol();
                if (sErr == null)
                {
                    // sData and sDAfericao must parse as dates; if not, the catch returns an error
                    // and nothing is written.
                    string sDat = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(cap.sData));
                    string sDatAf = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(cap.sDAfericao));

                    // Example start: sEquipamento "EQ01", sLocalCod "123" and lane "2" give
                    // "EQ01______;0000000123;2;".
                    string sTxt = padR(sEquipamento, 10, "_") + ";" + padL(cap.sLocalCod, 10, "0") + ";" + cap.sFaixa + ";";
                    // sTamanho below 1000 selects the car limit and sVAutuacaoCarro, otherwise the
                    // truck values, each padded to three digits.
                    if (Convert.ToInt64(cap.sTamanho) < 1000)
                        sTxt = sTxt + padL(cap.sVLimiteCarro, 3, "0") + ";" + padL(cap.sVAutuacaoCarro, 3, "0") + ";";
                    else
                        sTxt = sTxt + padL(cap.sVLimiteCaminhao, 3, "0") + ";" + padL(cap.sVAutuacaoCaminhao, 3, "0") + ";";

                    sTxt = sTxt + padL(cap.sVMedida.Trim(), 3, "0") + ";";
                    sTxt = sTxt + cap.sData + ";" + cap.sHora + ";";
                    // sSequencia is parsed as a whole number and padded to six digits, so "42"
                    // becomes "000042"; a non-numeric sequence throws.
                    sTxt = sTxt + padR(cap.sPlaca, 7, "_") + ";" + cap.sTamanho + ";" + padL(Convert.ToInt64(cap.sSequencia).ToString(), 6, "0") + ";" + cap.sCanal;
                    sTxt = sTxt + ";" + cap.sCategoria + ";" + ((cap.bInfrator) ? "Infra" : "Fluxo") + ";";
                    // For piezo captures each " - " in sQtEixos becomes a field separator,
                    // followed by the getDeparaCat label.
                    if (cap.bPiezzo) sTxt = sTxt + cap.sQtEixos.Replace(" - ", ";") + ";" + getDeparaCat(cap.sQtEixos) + ";";
                    if (cap.sErro != null) sTxt = sTxt + cap.sErro + ";";
                    // Written through the writer checaVol left open, which is flushed at once
                    // because of AutoFlush.
                    swLog.WriteLine(sTxt);

                }
            }
            catch (Exception e)
            {
                sErr = "Erro (gravaVolumetria): " + e.Message;
            }
            return sErr;
        }

        /// <summary>
        /// Writes a wider fixed-order record with date and time joined, index, timings, type,
        /// agent, calibration date, certificate, municipality and limits. It goes to the same daily
        /// file as gravaVolumetria, after the same checaVol step.
        /// </summary>
        public string gravaVolumetriaFull(CapturaRadar cap)
        {
            string sErr = null;
            try
            {
                sErr = checaVol();
                if (sErr == null)
                {
                    string sDat = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(cap.sData));
                    string sDatAf = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(cap.sDAfericao));

                    // Date and time are joined as yyyyMMdd followed by sHora without colons, so
                    // "14:05:33" adds 140533.
                    string sTxt = padR(sEquipamento, 10, "_") + ";" + padL(cap.sLocalCod, 10, "0") + ";" + sDat + cap.sHora.Replace(":", "") + ";";
                    // iIdx is padded to nine digits, and padL keeps the first nine characters of a
                    // longer value.
                    sTxt = sTxt + padL(cap.iIdx.ToString(), 9, "0") + ";" + padL(cap.sVMedida.Trim(), 3, "0") + ";" + padL(cap.sTempoParada, 3, "0") + ";" + padL(cap.sTempoAvanco, 3, "0") + ";";
                    sTxt = sTxt + cap.sCanal + ";" + cap.sTamanho + ";" + padL(cap.sVConsiderada, 3, "0") + ";" + cap.sTipoInfracao + ";";
                    sTxt = sTxt + padR(cap.sPlaca, 7, "_") + ";" + padL(cap.sAgente, 10, "0") + ";" + sDatAf + ";" + padL(cap.sCertificado, 10, "0") + ";" + padL(cap.sCodMunicipio, 10, "0") + ";";
                    sTxt = sTxt + padL(cap.sVLimiteCarro, 3, "0") + ";" + padL(cap.sVAutuacaoCarro, 3, "0") + ";" + cap.sUF + ";" + padL(cap.sVLimiteCaminhao, 3, "0") + ";";
                    swLog.WriteLine(sTxt);

                }
            }
            catch (Exception e)
            {
                sErr = "Erro (gravaVolumetria): " + e.Message;
            }
            return sErr;
        }


        /// <summary>
        /// Builds a file name by joining fixed-width capture fields with no separators except one
        /// underscore before the index, so positions stay fixed when each value fits its width. A
        /// date that fails to parse, or a non-numeric sTamanho or size result, throws to the
        /// caller.
        /// </summary>
        public string GetNomeArq(CapturaRadar cap)
        {

            string sDat = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(cap.sData));
            // Starts with the equipment (ten characters), the location (ten digits), the date as
            // yyyyMMdd and the time without colons.
            string sNome = padR(sEquipamento, 10, "_") + padL(cap.sLocalCod, 10, "0") + sDat + cap.sHora.Replace(":", "");
            sNome = sNome + cap.sSequencia + padL(cap.sVMedida.Trim(), 3, "0") + padL(cap.sTempoParada, 3, "0") + padL(cap.sTempoAvanco, 3, "0");
            // cap is a copy, so forcing type 7 for conversion captures affects only this name.
            if (cap.bConversao) cap.sTipoInfracao = "7";
            // sTamanho / 100 rounded to one decimal, times ten, as three digits: "1250" gives
            // 12.5, then 125 and "125"; "250" gives 2.5, then 25 and "025".
            string sTam = (Math.Round(Convert.ToDouble(cap.sTamanho) / 100, 1) * 10).ToString();
            int iTam = Convert.ToInt32(sTam);
            sTam = iTam.ToString("D3");
            sNome = sNome + cap.sCanal + sTam + padL(cap.sVConsiderada, 3, "0") + cap.sTipoInfracao;

            string sDatAf = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(cap.sDAfericao));
            // The enquadramento without dashes is right-padded to five with underscores; the
            // municipality takes five digits here, against ten in gravaVolumetriaFull.
            sNome = sNome + padR(cap.sPlaca, 7, "_") + padL(cap.sAgente, 10, "0") + sDatAf + padL(cap.sCertificado, 10, "0") + padL(cap.sCodMunicipio, 5, "0") + padR(cap.sEnquadramento.Replace("-", ""), 5, "_");
            // Ends with "_", iIdx padded to four and the lane, so iIdx 7 and lane "2" give
            // "_00072".
            sNome = sNome + padL(cap.sVLimiteCarro, 3, "0") + padL(cap.sVAutuacaoCarro, 3, "0") + cap.sUF + padL(cap.sVLimiteCaminhao, 3, "0") + "_" + padL(cap.iIdx.ToString(), 4, "0") + cap.sFaixa;

            return sNome;

        }
    }
}
