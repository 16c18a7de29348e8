/*
 * Writes a series of images into a video file through one VideoFileWriter held in a field. A
 * caller opens the file with iniciaVideo, which also writes the first frame, then adds frames with
 * GravaFrame and ends with fechavideo. gerarVideo runs that sequence over an array. On failure the
 * public methods return false, store the message in _sErro and raise OnErroVideo with channel "0".
 * One instance handles one open video at a time, because all calls share the writer field.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Torteto;
using AForge.Video.FFMPEG;

namespace NorbeTec
{
    public class ClsImagemVideo
    {
        clsTarja.CsTarja cmdTarja = new clsTarja.CsTarja();
        Torteto.CsImagem cmd = new Torteto.CsImagem();
        /// <summary>
        /// iniciaVideo may replace this writer, and the other methods use whatever instance it
        /// holds.
        /// </summary>
        VideoFileWriter writer = new VideoFileWriter();
        /// <summary>
        /// Holds the last error message and is not cleared by later successful calls.
        /// </summary>
        public string _sErro = null;

        //Definição dos Eventos para gerar Erros
        public event ErroHandler OnErroVideo;
        public delegate void ErroHandler(string ErroMsg, string sCanal);


        public int iFrames = 10;
        /// <summary>
        /// Reaches Open only on the call that also passes a frame rate and the MPEG4 codec.
        /// </summary>
        public int iBitRate = 1000000;
        public int iFrameRateVideo = 10;


        private Bitmap byteToBitmap(byte[] bImg)
        {
            return new Bitmap(new MemoryStream(bImg));
        }

        /// <summary>
        /// Returns true when the video was opened and closed; failures show through _sErro and
        /// OnErroVideo. Indexes sPantime by position in newImage, so sPantime must be at least as
        /// long.
        /// </summary>
        public bool gerarVideo(ref Image[] newImage, string sVideo, TimeSpan[] sPantime, Bitmap bmpStart, TimeSpan sPant)
        {
            bool bRet = false;
            try
            {
                if (iniciaVideo(sVideo, bmpStart, sPant))
                {
                    // Null entries are skipped, so their timestamps in sPantime are never used.
                    for (int i = 0; i < newImage.Length; i++)
                    {
                        if (newImage[i] != null)
                        {
                            GravaFrame(ref newImage[i], sPantime[i]);
                            // Writing null into each slot after its frame is written leaves the
                            // caller's array with every written entry null.
                            newImage[i] = null;
                        }
                    }
                    // GravaFrame catches its own errors, so a failed frame does not stop the loop.
                    // The result reflects only whether Close succeeded.
                    bRet = fechavideo();
                }
            }
            catch (Exception ex)
            {
                _sErro = "Erro (gerarVideo): " + ex.Message;
                if (OnErroVideo != null)
                    OnErroVideo(_sErro, "0");
            }

            return bRet;
        }
        public bool fechavideo()
        {
            bool bRet = false;
            try
            {
                writer.Close();
                bRet = true;
            }
            catch (Exception ex)
            {
                _sErro = "Erro (fechavideo): " + ex.Message;
                if (OnErroVideo != null)
                    OnErroVideo(_sErro, "0");
            }

            return bRet;
        }
        public bool iniciaVideo(string sVideo, Image newImage, TimeSpan sPantime, int iFrameRate = 0)
        {
            // Any positive iFrameRateVideo overrides the iFrameRate argument, so the default Open
            // without rate or codec is used only when iFrameRateVideo is zero or less.
            if (iFrameRateVideo > 0)
                iFrameRate = iFrameRateVideo;
            bool bRet = false;
            try
            {
                try
                {
                    if (iFrameRate == 0)
                        writer.Open(sVideo, newImage.Width, newImage.Height);
                    else
                        writer.Open(sVideo, newImage.Width, newImage.Height, iFrameRate, VideoCodec.MPEG4, iBitRate);

                    // The cast fails unless the start image is a Bitmap, and that failure takes
                    // the same retry path as a failed Open.
                    writer.WriteVideoFrame((Bitmap)newImage, sPantime);
                }
                catch
                {
                    // On the first failure, the writer is closed and disposed with any errors
                    // ignored, and a new writer retries once with the same arguments.
                    try
                    {
                        writer.Close();
                        writer.Dispose();
                        writer = null;
                    }
                    catch
                    {

                    }

                    writer = new VideoFileWriter();
                    if (iFrameRate == 0)
                        writer.Open(sVideo, newImage.Width, newImage.Height);
                    else
                        writer.Open(sVideo, newImage.Width, newImage.Height, iFrameRate, VideoCodec.MPEG4, iBitRate);

                    // A second failure reaches the outer catch, so iniciaVideo returns false.
                    writer.WriteVideoFrame((Bitmap)newImage, sPantime);
                }

                bRet = true;
            }
            catch (Exception ex)
            {
                _sErro = "Erro (iniciaVideo): " + ex.Message;
                if (OnErroVideo != null)
                    OnErroVideo(_sErro, "0");
            }

            return bRet;
        }
        public bool GravaFrame(ref Image newImage, TimeSpan sPantime)
        {
            bool bRet = false;
            try
            {
                // The image must be a Bitmap with the width and height the file was opened with.
                writer.WriteVideoFrame((Bitmap)newImage, sPantime);
                bRet = true;
            }
            catch (Exception ex)
            {
                _sErro = "Erro (GravaFrame): " + ex.Message;
                if (OnErroVideo != null)
                    OnErroVideo(_sErro, "0");
            }

            return bRet;
        }
    }
}
