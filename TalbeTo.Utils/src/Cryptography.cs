/*
 * Encrypts and decrypts byte arrays, strings and files with Rijndael, turning a password into a
 * 32-byte key and a 16-byte IV with GetByte32FromPassword and GetByte16FromPassword. The overloads
 * that take an explicit Key and IV do the work, and the password overloads derive both values and
 * delegate to them. The file overloads stream the data through a CryptoStream themselves. Key and
 * IV depend only on the password, so the same password and input always give the same output, and
 * decrypting needs the password that was used to encrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace TalbeTo.Utils {
    public class Cryptography {

        /// <summary>
        /// Builds 32 bytes from the password plus a fixed suffix, two bytes per character pair; a
        /// null password concatenates as empty. Indexes wrap with modulo, so a salt shorter than 32
        /// characters reuses its first characters for the last bytes.
        /// </summary>
        public static byte[] GetByte32FromPassword(String password) {
            byte[] saltVB = new byte[32];
            string salt = password + @"HowAreYouDoingTodayGoodThanks";
            for (int i = 0; i < 31; i += 2) {
                // The high byte of one character is added to the other character and the sum is
                // truncated to 8 bits. For ASCII the high bytes are zero, so each pair comes out
                // swapped: a salt starting "ab" yields 0x62 then 0x61.
                saltVB[i] = (byte)(salt[(i + 1) % salt.Length] + (byte)(salt[i % salt.Length] >> 8));
                saltVB[i + 1] = (byte)((salt[(i + 1) % salt.Length] >> 8) + (byte)salt[i % salt.Length]);
            }
            return saltVB;
        }

        public static byte[] GetByte16FromPassword(String password) {
            byte[] saltVB = new byte[16];
            string salt = password + @"HowAreYouDoingTodayGoodThanks";
            // Covers 8 pairs and reads characters 0 to 15 without modulo. The fixed suffix alone
            // is longer than 16 characters, so this never indexes past the end.
            for (int i = 0; i < 15; i += 2) {
                saltVB[i] = (byte)(salt[i + 1] + (byte)(salt[i] >> 8));
                saltVB[i + 1] = (byte)((salt[i + 1] >> 8) + (byte)salt[i]);
            }
            return saltVB;
        }

        #region Byte[] Encryption / Decryption
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV) {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearData, 0, clearData.Length);
            // Close flushes the last block with Rijndael's default PKCS7 padding, so the output
            // grows to the next multiple of 16: 10 bytes give 16, and 16 bytes give 32. Reading ms
            // before Close would miss that block.
            cs.Close();
            byte[] encryptedData = ms.ToArray();
            return encryptedData;
        }
        #endregion

        #region String Encryption / Decryption
        public static string Encrypt(string clearText, string password) {
            // UTF-16 doubles the length: "abc" becomes 6 bytes, then 16 encrypted bytes, then a
            // 24-character Base64 string.
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
            byte[] encryptedData = Encrypt(clearBytes, GetByte32FromPassword(password), GetByte16FromPassword(password));
            return Convert.ToBase64String(encryptedData);
        }
        #endregion

        #region Byte[] Encryption / Decryption
        public static byte[] Encrypt(byte[] clearData, string password) {
            return Encrypt(clearData, GetByte32FromPassword(password), GetByte16FromPassword(password));
        }
        #endregion

        #region File Encryption / Decryption
        public static void Encrypt(string fileIn, string fileOut, string password) {
            FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read);
            FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write);
            Rijndael alg = Rijndael.Create();
            alg.Key = GetByte32FromPassword(password);
            alg.IV = GetByte16FromPassword(password);
            CryptoStream cs = new CryptoStream(fsOut, alg.CreateEncryptor(), CryptoStreamMode.Write);
            int bufferLen = 4096;
            byte[] buffer = new byte[bufferLen];
            int bytesRead;
            do {
                // The loop ends after a Read returns 0 and a zero-length write. Closing the
                // CryptoStream then writes the padded final block and also closes fsOut.
                bytesRead = fsIn.Read(buffer, 0, bufferLen);
                cs.Write(buffer, 0, bytesRead);
            } while (bytesRead != 0);
            cs.Close();
            fsIn.Close();
        }
        #endregion

        #region Byte[] Encryption / Decryption

        public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV) {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            // On Close the last block is unpadded and checked, and invalid padding throws instead
            // of returning data.
            cs.Close();
            byte[] decryptedData = ms.ToArray();
            return decryptedData;
        }
        #endregion

        #region String Encryption / Decryption
        public static string Decrypt(string cipherText, string password) {
            try {
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                byte[] decryptedData = Decrypt(cipherBytes, GetByte32FromPassword(password), GetByte16FromPassword(password));
                return System.Text.Encoding.Unicode.GetString(decryptedData, 0, decryptedData.Length);
            } catch (Exception) {
                return null;
            }
        }
        #endregion

        #region Byte[] Encryption / Decryption
        public static byte[] Decrypt(byte[] cipherData, string password) {
            return Decrypt(cipherData, GetByte32FromPassword(password), GetByte16FromPassword(password));
        }
        #endregion

        #region File Encryption / Decryption
        public static void Decrypt(string fileIn, string fileOut, string password) {
            FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read);
            FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write);
            Rijndael alg = Rijndael.Create();
            alg.Key = GetByte32FromPassword(password);
            alg.IV = GetByte16FromPassword(password);
            // Mirrors the file Encrypt loop, but here invalid padding surfaces as an exception
            // from Close rather than as null.
            CryptoStream cs = new CryptoStream(fsOut, alg.CreateDecryptor(), CryptoStreamMode.Write);
            int bufferLen = 4096;
            byte[] buffer = new byte[bufferLen];
            int bytesRead;
            do {
                bytesRead = fsIn.Read(buffer, 0, bufferLen);
                cs.Write(buffer, 0, bytesRead);
            } while (bytesRead != 0);
            cs.Close();
            fsIn.Close();
        }
        #endregion
    }
}
