using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Helpers
{
    class Encryption
    {
        private readonly TripleDESCryptoServiceProvider     TripleDes   = null;

        public Encryption(string key)
        {
            TripleDes       = new TripleDESCryptoServiceProvider();
            TripleDes.Key   = TruncateHash(key, TripleDes.KeySize / 8);
            TripleDes.IV    = TruncateHash("", TripleDes.BlockSize / 8);
        }

        public string EncryptData(string plaintext)
        {
            // Convert the plaintext string to a byte array.
            byte[] plaintextBytes   = Encoding.Unicode.GetBytes(plaintext ?? "");
            MemoryStream ms         = new MemoryStream();

            using (ICryptoTransform encryptor = TripleDes.CreateEncryptor())
            using (CryptoStream encStream = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            {
                encStream.Write(plaintextBytes, 0, plaintextBytes.Length);
                encStream.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public string DecryptData(string encryptedtext)
        {
            // Convert the encrypted text string to a byte array.
            byte[] encryptedBytes   = Convert.FromBase64String(encryptedtext);
            MemoryStream ms         = new MemoryStream();

            using (ICryptoTransform decryptor = TripleDes.CreateDecryptor())
            using (CryptoStream decStream = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
            {
                decStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                decStream.FlushFinalBlock();

                return Encoding.Unicode.GetString(ms.ToArray());
            }
        }

        //! If the user enters an inappropriate password when decrypting
        //! we just get garbage out, which might raise exceptions within
        //! the decryptor, so we have to catch that and simply return
        //! an empty string.
        //!
        public string SafeDecryptData(string encryptedtext)
        {
            try
            {
                return DecryptData(encryptedtext);
            }
            catch (Exception)
            {
                return "";
            }
        }
#pragma warning disable 1591, 1572, 1573
        private byte[] TruncateHash(string key, int length)
        { 
            SHA1CryptoServiceProvider sha1  = new SHA1CryptoServiceProvider();
            
            // Hash the key.
            byte[] keyBytes     = System.Text.Encoding.Unicode.GetBytes(key);
            byte[] hash         = sha1.ComputeHash(keyBytes);
            
            // Truncate or pad the hash. 
            byte[] truncatedHash    = new byte[length];
            System.Array.Clear(truncatedHash, 0, length);
            System.Array.Copy(hash, truncatedHash, System.Math.Min(hash.Length, length));
            
            return truncatedHash;
        }
    }
}
