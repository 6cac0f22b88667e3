using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>
    /// Encrypted dictations have the salted format of
    /// openssl enc -aes-256-cbc -pbkdf2 -iter 10000 -md sha256: "Salted__", an 8-byte salt, then
    /// AES-256-CBC with PKCS7 padding, whose key and IV are the first 48 bytes of
    /// PBKDF2-HMAC-SHA256(password, salt, 10000).
    /// </summary>
    public class Encryption
    {
        private static readonly byte[] SALTED_HEADER = Encoding.ASCII.GetBytes("Salted__");
        private const int SALT_SIZE = 8;
        private const int KEY_SIZE = 32;
        private const int IV_SIZE = 16;
        private const int ITERATIONS = 10000;

        public static Encryption I { get; } = new Encryption();

        /// <summary>
        /// The password arrives protected with DPAPI for the current user, as base64.
        /// </summary>
        public string DecryptString(string protectedText)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(protectedText), null, DataProtectionScope.CurrentUser));
        }

        public bool IsEncrypted(string filePath)
        {
            using (FileStream input = File.OpenRead(filePath))
            {
                return SALTED_HEADER.SequenceEqual(readBytes(input, SALTED_HEADER.Length));
            }
        }

        /// <summary>
        /// Writes the plain file; throws ExInvalidPassword when the password does not fit.
        /// </summary>
        public void DecryptFile(string source, string destination, string password)
        {
            using (FileStream input = File.OpenRead(source))
            {
                if (!SALTED_HEADER.SequenceEqual(readBytes(input, SALTED_HEADER.Length)))
                {
                    throw new ExInvalidFile("The file is not encrypted.", source);
                }
                byte[] salt = readBytes(input, SALT_SIZE);
                byte[] keyAndIV;
                using (var keyDerivation = new Rfc2898DeriveBytes(password, salt, ITERATIONS, HashAlgorithmName.SHA256))
                {
                    keyAndIV = keyDerivation.GetBytes(KEY_SIZE + IV_SIZE);
                }
                using (Aes aes = Aes.Create())
                using (ICryptoTransform decryptor = aes.CreateDecryptor(keyAndIV.Take(KEY_SIZE).ToArray(), keyAndIV.Skip(KEY_SIZE).ToArray()))
                using (FileStream output = File.Create(destination))
                {
                    try
                    {
                        using (var plain = new CryptoStream(input, decryptor, CryptoStreamMode.Read))
                        {
                            plain.CopyTo(output);
                        }
                    }
                    catch (CryptographicException ex)
                    {
                        throw new ExInvalidPassword("The file could not be decrypted with the password.", ex);
                    }
                }
            }
        }

        private static byte[] readBytes(Stream input, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            int last;
            while (read < count && (last = input.Read(buffer, read, count - read)) > 0)
            {
                read += last;
            }
            return buffer.Take(read).ToArray();
        }
    }
}
