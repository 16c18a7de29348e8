/*
 * Reads an image from a file path, Image, Bitmap or byte array and writes each text result from
 * cmAnpr into the caller's sPlaca array. Each non-byte overload encodes its image as JPEG through
 * imageToByteArray2 and passes the bytes to the byte-array overload. The cmAnpr and gxImage
 * objects are created once and reused on every call.
 */
using System;
using System.IO;
using cm;
using gx;
using System.Drawing;
using System.Drawing.Imaging;

namespace clsCarmen {
    public class ClassOcr {
        cmAnpr Anpr;
        gxImage Img;

        private bool bInicializado = false;
        public ClassOcr() { iniCarmen(); }

        private void iniCarmen() {
            Anpr = new cmAnpr("default");
            Img = new gxImage("default");
            bInicializado = true;
        }

        public byte[] imageToByteArray2(Image imageIn) {
            using (var ms = new MemoryStream()) {
                imageIn.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        public byte[] imageToByteArray2(Bitmap imageIn) {
            using (var ms = new MemoryStream()) {
                imageIn.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }
        public bool processaLista(string sImagem, ref string[] sPlaca) {
            try {
                // Null characters are removed before File.Exists checks the path. A null path
                // throws here, so the method returns false.
                sImagem = sImagem.Replace("\0", "");

                if (File.Exists(sImagem)) {
                    if (!bInicializado) iniCarmen();
                    // Disposing the Bitmap after its JPEG bytes are produced releases its hold on
                    // the file.
                    using (Image imagemBitmap = new Bitmap(sImagem)) {
                        return processaLista(imageToByteArray2(imagemBitmap), ref sPlaca);
                    }
                }
            } catch (Exception x) {
                String f = x.Message;
                return false;
            }
            return true;
        }
        public bool processaLista(Image Imagem, ref string[] sPlaca) {
            try {
                if (!bInicializado) iniCarmen();
                return processaLista(imageToByteArray2(Imagem), ref sPlaca);
            } catch (Exception x) {
                String f = x.Message;
                return false;
            }
        }

        public bool processaLista(Bitmap Imagem, ref string[] sPlaca) {
            try {
                if (!bInicializado) iniCarmen();
                return processaLista(imageToByteArray2(Imagem), ref sPlaca);
            } catch (Exception x) {
                String f = x.Message;
                return false;
            }
        }

        public bool processaLista(Byte[] bytesImagem, ref string[] sPlaca) {
            try {
                // An empty array skips detection, returns true and leaves sPlaca unchanged.
                if (bytesImagem.Length > 0) {
                    if (!bInicializado) iniCarmen();

                    Img.LoadFromMem(bytesImagem, 0);

                    // The counter starts at -1 so that the first match goes to index 0.
                    int iPlaca = -1;

                    for (bool bAchou = Anpr.FindFirst(Img); bAchou; bAchou = Anpr.FindNext()) {
                        iPlaca++;
                        // The array grows by one slot only when results outrun it. With an empty
                        // array, the first match gives iPlaca 0, which equals Length 0, so the
                        // array is resized to 1.
                        if (iPlaca == sPlaca.Length) Array.Resize(ref sPlaca, iPlaca + 1);
                        sPlaca[iPlaca] = Anpr.GetText();
                    }
                }

            } catch (Exception x) {
                String f = x.Message;
                return false;
            }
            return true;
        }
    }
}
