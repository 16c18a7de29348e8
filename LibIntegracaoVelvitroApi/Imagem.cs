/*
 * Provides two one-letter image kind codes and turns image bytes, or a file read whole from disk,
 * into a Base64 string. The path overload checks the path and the file's existence, then hands the
 * bytes to the byte overload.
 */
using System;
using System.IO;

namespace LibIntegracaoVelvitroApi
{
    public static class Imagem
    {
        public static string Zoom
        {
            get { return "Z"; }
        }

        public static string Panoramica
        {
            get { return "P"; }
        }

        public static string ToBase64(byte[] file)
        {
            if (file == null)
                throw new ArgumentException("Parameter cannot be null", "file");

            return Convert.ToBase64String(file);
        }

        public static string ToBase64(string pathFile)
        {
            if (string.IsNullOrEmpty(pathFile))
                throw new ArgumentException("Parameter cannot be null", "pathFile");

            // Only the file name, not the full path, goes into the exception message and its
            // FileName.
            if (!File.Exists(pathFile))
                throw new FileNotFoundException("File not found " + Path.GetFileName(pathFile), Path.GetFileName(pathFile));

            byte[] bytes = File.ReadAllBytes(pathFile);

            return ToBase64(bytes);
        }
    }
}
