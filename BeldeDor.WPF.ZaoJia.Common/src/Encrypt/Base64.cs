/*
 * Converts between text and Base64 through a named encoding, returning the input unchanged when
 * the conversion inside the try fails.
 */
using System;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Common.Encrypt {
     public class Base64 {
          public static String EncodeBase64(String code_type, String code) {
               String encode = "";
               // An unknown encoding name throws here, before the fallback applies.
               Byte[] bytes = Encoding.GetEncoding(code_type).GetBytes(code);
               try {
                    encode = Convert.ToBase64String(bytes);
               } catch {
                    encode = code;
               }
               return encode;
          }

          public static String DecodeBase64(String code_type, String code) {
               String decode = "";
               // Invalid Base64 throws here rather than returning the input.
               Byte[] bytes = Convert.FromBase64String(code);
               try {
                    decode = Encoding.GetEncoding(code_type).GetString(bytes);

               } catch {
                    decode = code;
               }
               return decode;

          }
     }
}
