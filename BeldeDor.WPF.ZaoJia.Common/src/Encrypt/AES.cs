/*
 * Encrypts and decrypts text with Rijndael, UTF-8 encoding the Key and IV strings on every call,
 * so both methods need the same values to round-trip. Encryption turns UTF-8 plaintext into Base64
 * ciphertext, and decryption reverses both steps.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Common.Encrypt {
     public class AES {
          private String _Key;
          private String _IV;

          public String IV {
               get {
                    return _IV;
               }
               set {
                    _IV = value;
               }
          }

          public String Key {
               get {
                    return _Key;
               }
               set {
                    _Key = value;
               }
          }

          /// <summary>
          /// The key and IV must each UTF-8 encode to a length Rijndael accepts (16, 24 or 32 bytes
          /// for the key, 16 for the IV at the default block size). Otherwise creating the
          /// transform fails inside the try and both methods return null.
          /// </summary>
          public AES() {
               _Key = "AES_KEY_16_CHARS";
               _IV = "AES_IV_16_CHARS_";
          }

          public String AESEncrypt(String plainStr) {
               Byte[] bKey = Encoding.UTF8.GetBytes(Key);
               Byte[] bIV = Encoding.UTF8.GetBytes(IV);
               // A null plaintext throws here, outside the try, instead of yielding null.
               Byte[] byteArray = Encoding.UTF8.GetBytes(plainStr);
               String encrypt = null;

               try {
                    using (Rijndael aes = Rijndael.Create()) {
                         using (MemoryStream mStream = new MemoryStream()) {
                              using (CryptoStream cStream = new CryptoStream(mStream, aes.CreateEncryptor(bKey, bIV), CryptoStreamMode.Write)) {
                                   cStream.Write(byteArray, 0, byteArray.Length);
                                   // Writes the final padded block; reading the stream before this
                                   // would leave that block out.
                                   cStream.FlushFinalBlock();
                                   encrypt = Convert.ToBase64String(mStream.ToArray());
                              }
                         }
                    }
               } catch {; }

               return encrypt;
          }

          public String AESDecrypt(String encryptStr) {
               Byte[] bKey = Encoding.UTF8.GetBytes(Key);
               Byte[] bIV = Encoding.UTF8.GetBytes(IV);
               // Malformed Base64 throws here, outside the try. Only decryption failures such as a
               // wrong key or bad padding return null.
               Byte[] byteArray = Convert.FromBase64String(encryptStr);
               String decrypt = null;

               try {
                    using (Rijndael aes = Rijndael.Create()) {
                         using (MemoryStream mStream = new MemoryStream()) {
                              using (CryptoStream cStream = new CryptoStream(mStream, aes.CreateDecryptor(bKey, bIV), CryptoStreamMode.Write)) {
                                   cStream.Write(byteArray, 0, byteArray.Length);
                                   cStream.FlushFinalBlock();
                                   decrypt = Encoding.UTF8.GetString(mStream.ToArray());
                              }
                         }
                    }
               } catch {; }

               return decrypt;
          }
     }
}
