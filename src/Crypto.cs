/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, deriving the key from a passphrase and
 * returning the ciphertext as Base64. Both methods derive the key the same way, so Decrypt
 * reverses Encrypt when given the same passphrase. On any exception, each method returns its input
 * unchanged.
 */
namespace QualaRix
{
    using System;
    using System.IO;
    using System.Text;
    using System.Security.Cryptography;

    public static class Crypto
    {
        // Initialization vector for the cipher; 16 characters give the 16 bytes of one cipher block.
        private const string initVector = "tu89geji340t89u2";

        // This constant is used to determine the keysize of the encryption algorithm
        private const int keysize = 256;

        //Encrypt
        public static string Encrypt(string plainText, string passPhrase)
        {
            // Example: a 5-byte plain text pads to one 16-byte block, so the result is 24 Base64
            // characters.
            try
            {
                //convert strings into byte arrays.
                var initVectorBytes = Encoding.UTF8.GetBytes(initVector);
                var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

                //convert our password into a key
                var password = new PasswordDeriveBytes(passPhrase, null);
                // 256 / 8 = 32 bytes, a 256-bit key; with the default 128-bit block, the 16-byte
                // vector fills exactly one block.
                var keyBytes = password.GetBytes(keysize / 8);

                var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC };
                var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
                var memoryStream = new MemoryStream();
                var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // FlushFinalBlock writes the padded last block; without it the tail of the data
                // would be missing from the stream.
                cryptoStream.FlushFinalBlock();
                var cipherTextBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                return Convert.ToBase64String(cipherTextBytes);
            }
            catch (Exception)
            {
                // A caller cannot tell from the result whether encryption took place.
                return plainText;
            }
        }

        //Decrypt
        public static string Decrypt(string cipherText, string passPhrase)
        {
            try
            {
                //convert strings into byte arrays.
                var initVectorBytes = Encoding.ASCII.GetBytes(initVector);
                // Input that is not Base64 throws here and is handed back as it is.
                var cipherTextBytes = Convert.FromBase64String(cipherText);

                //convert our password into a key
                var password = new PasswordDeriveBytes(passPhrase, null);
                var keyBytes = password.GetBytes(keysize / 8);

                var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC };
                var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
                var memoryStream = new MemoryStream(cipherTextBytes);
                var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
                // Padding makes the ciphertext at least as long as the plaintext, so this buffer
                // is large enough; the count that Read returns leaves out the padding bytes.
                var plainTextBytes = new byte[cipherTextBytes.Length];
                var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                memoryStream.Close();
                cryptoStream.Close();
                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
            }
            catch (Exception)
            {
                return cipherText;
            }
        }
    }
}
