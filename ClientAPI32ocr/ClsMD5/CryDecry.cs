/*
 * Encrypts a string to Base64, or turns such Base64 back into the text, with TripleDES. The key is
 * the MD5 hash of the fixed phrase, so both directions always use the same key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ClsMD5
{
    public class CryDecry
    {
        const string sFrase = "ClienteNMetrologico";

        /// <summary>
        /// modo 0 codifica o texto (TripleDES, chave MD5 da frase, saída Base64); modo 1 decodifica
        /// </summary>
        public string CryDec(string text, int mode)
        {
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
            {
                des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(sFrase));
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                // Any mode other than 0 decrypts.
                if (mode == 0)
                {
                    byte[] bTexto = Encoding.UTF8.GetBytes(text);
                    // PKCS7 pads to 8-byte blocks, so 3 UTF-8 bytes become one 8-byte block, which
                    // gives 12 Base64 characters.
                    return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(bTexto, 0, bTexto.Length));
                }
                byte[] bCry = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(bCry, 0, bCry.Length));
            }
        }
    }
}
