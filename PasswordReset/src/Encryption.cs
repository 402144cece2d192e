using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.DirectoryServices;


namespace Password_Reset
{
    class Encryption
    {
        private static string secret = "SECRET_PLACEHOLDER"; // Secret String
        private static byte[] salt = System.Text.Encoding.UTF8.GetBytes(@"SALT_PLACEHOLDER"); // Salt

        // Call this to encrypt a datetime to send to user
        public static string EncryptDateTime()
        {
            double deactivateAfter = 30;
            DateTime currentDateTime = DateTime.Now;
            currentDateTime = currentDateTime.AddMinutes(deactivateAfter);
            string expiryDateTime = currentDateTime.ToString("dd/MM/yyyy HH:mm:ss");
            return EncryptData(expiryDateTime);
        }
        
        //Encrypt using AES in CBC with a salted Rfc2898 (PBKDF2) key derivation, followed by an HMAC-SHA256
        //of the IV length, IV and cipher text (keyed with the next derived bytes), returned as a base 64 string
        public static string EncryptData(string plainData)
        {
            string result = null;
            RijndaelManaged aes = null;

            try
            {
                // generate the encryption key using Rfc2898DeriveBytes
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(secret, salt);

                // create a new AES object.         
                aes = new RijndaelManaged();

                // Set the key from the derived bytes
                aes.Key = key.GetBytes(aes.KeySize / 8);

                // Create the encryptor
                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
                using (MemoryStream encryptStream = new MemoryStream())
                {
                    // write the length of the IV to the stream. This is useful as IVs arent always same length
                    encryptStream.Write(BitConverter.GetBytes(aes.IV.Length), 0, sizeof(int));

                    //  write the IV to the stream
                    encryptStream.Write(aes.IV, 0, aes.IV.Length);

                    // Perform the encryption
                    using (CryptoStream encryptCryptoStream = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write))
                    using (StreamWriter encryptWriter = new StreamWriter(encryptCryptoStream))
                    {
                        encryptWriter.Write(plainData);
                    }
                    byte[] data = encryptStream.ToArray();
                    result = Convert.ToBase64String(data.Concat(new HMACSHA256(key.GetBytes(32)).ComputeHash(data)).ToArray());
                }

            }
            finally
            {
                if (aes != null)
                {
                    aes.Clear();
                }
            }

            return result;
        }
        
        // Decrypt Data
        public static string DecryptData(string encData)
        {
            string result = null;
            RijndaelManaged aes = null;

            try
            {
                // Generate the encryption key using Rfc2898DeriveBytes
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(secret, salt);

                // ceate a new AES object. 
                aes = new RijndaelManaged();
                aes.Key = key.GetBytes(aes.KeySize / 8);

                // Check the HMAC at the end before anything of the token is read, so an altered
                // token (its IV or expiry date included) is refused
                byte[] token = Convert.FromBase64String(encData);
                int dataLength = Math.Max(token.Length - 32, 0);
                byte[] mac = new HMACSHA256(key.GetBytes(32)).ComputeHash(token, 0, dataLength);
                if (token.Length < 32 || mac.Where((b, i) => b != token[dataLength + i]).Count() != 0)
                {
                    throw new CryptographicException("The token has been altered");
                }

                // Instantiate the memory stream using the cyphertext
                using (MemoryStream decryptStream = new MemoryStream(token, 0, dataLength))
                {

                    // Get the initialisation vector from the encrypted stream
                    aes.IV = ReadByteArray(decryptStream);

                    // Create a decrytor to perform the stream transform.
                    ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
                    using (CryptoStream decryptCryptoStream = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read))
                    using (StreamReader decryptReader = new StreamReader(decryptCryptoStream))
                    {
                        result = decryptReader.ReadToEnd();
                    }
                }

            }
            finally
            {
                if (aes != null)
                {
                    aes.Clear();
                }
            }

            return result;
        }
        private static byte[] ReadByteArray(MemoryStream s)
        {
            byte[] rawLength = new byte[sizeof(int)];
            if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
            {
                throw new System.SystemException("Stream did not contain properly formatted byte array");
            }

            byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw new System.SystemException("Did not read byte array properly");
            }

            return buffer;
        }

        // Salted SHA-512 hash, returned as a base 64 string
        public static string HashPassword(string strPass)
        {
            byte[] key = System.Text.Encoding.UTF8.GetBytes(strPass);
            byte[] keyWithSalt = new byte[key.Length + salt.Length];
            for (int i = 0; i < key.Length; i++)
            {
                keyWithSalt[i] = key[i];
            }
            for (int i = 0; i < salt.Length; i++)
            {
                keyWithSalt[i + key.Length] = salt[i];
            }
            SHA512Managed sha512 = new SHA512Managed();
            byte[] hashKey = sha512.ComputeHash(keyWithSalt);
            return Convert.ToBase64String(hashKey);
        }
    }
}
