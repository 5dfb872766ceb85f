//Stand-in for the outside library RM.Common.DotNetEncrypt, which no registry serves: only Decrypt, the member LandLive calls.
//DES-CBC with PKCS7 padding; key and IV are the first 8 ASCII bytes of the key; the text is hex; the plaintext is UTF-8.
using System;
using System.Security.Cryptography;
using System.Text;

namespace RM.Common.DotNetEncrypt
{
    public class DESEncrypt
    {
        public static string Decrypt(string Text, string sKey)
        {
            byte[] data = new byte[Text.Length / 2];
            for (int i = 0; i < data.Length; i++) data[i] = Convert.ToByte(Text.Substring(i * 2, 2), 16);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = des.IV = Encoding.ASCII.GetBytes(sKey.Substring(0, 8));
            return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
        }
    }
}
