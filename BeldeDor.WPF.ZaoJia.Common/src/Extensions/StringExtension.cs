using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
#if WINFORMS
using System.Windows.Forms;
#endif

#if WINFORMS
namespace BeldeDor.Win.ZaoJia.Common.Extensions {
#else
namespace BeldeDor.WPF.ZaoJia.Common.Extensions {
#endif
     public static class StringExtension {
          public static Byte Asc(String character) {
               if (character.Length == 1) {
                    ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                    return asciiEncoding.GetBytes(character)[0];
               } else {
                    return 0;
               }
          }

          public static Char[] Chrs(Byte[] asccode) {
               ASCIIEncoding asciiEncoding = new ASCIIEncoding();
               return asciiEncoding.GetChars(asccode);
          }

          public static String CutStr(String stringToSub, Int32 length) {
               //正则表达式 是否包含中文辨识表达式 因为asc码没有中文 所以对汉字进行判断
               Regex regex = new Regex("[\u0391-\uFFE5]+");
               Char[] stringChar = stringToSub.ToCharArray();

               StringBuilder stringBuilder = new StringBuilder();

               Int32 nLength = 0;

               for (Int32 i = 0; i < stringChar.Length; i++) {
                    //当是中文的时候字符串总长度+2，不是则+1
                    nLength = regex.IsMatch(stringChar[i].ToString())
                         ? nLength + 2 : nLength + 1;

                    if (nLength > length) {
                         break;
                    } else {
                         stringBuilder.Append(stringChar[i]);
                    }
               }

               if (stringBuilder.ToString() != stringToSub) {
                    stringBuilder.Append("..."); //判断如果截取了字符串 就给它加上...
               }
               return stringBuilder.ToString();
          }

          public static String DateConvert(this String date) {
               StringBuilder sbDate = new StringBuilder();
               if (!new Regex(@"^(\d{4}/\d{2}/\d{2}|\d{4}-\d{2}-\d{2})$").IsMatch(date)) {
                    return ParseToChineseDate(date);
               }
               String[] arrDate = null;
               if (date.Contains("-")) {
                    arrDate = date.Split('-');
               } else if (date.Contains("/")) {
                    arrDate = date.Split('/');
               }
               sbDate.Append(arrDate[0]);
               sbDate.Append("年");
               sbDate.Append(arrDate[1]);
               sbDate.Append("月");
               sbDate.Append(arrDate[2]);
               sbDate.Append("日");

               return sbDate.ToString();
          }

          private static String ParseToChineseDate(String b) {
               try {
                    DateTime d = DateTime.Parse(b);
                    return d.ToString("yyyy年M月d日");

               } catch (Exception) {
                    return b;
               }
          }

          public static Boolean HasUnusualChar(String str) {
               if (str.IndexOf("\"") != -1 || str.IndexOf("/") != -1 || str.IndexOf(";") != -1 || str.IndexOf("'") != -1 || str.IndexOf("|") != -1 || str.IndexOf("^") != -1 || str.IndexOf("<") != -1 || str.IndexOf(@"\") != -1 || str.IndexOf("=") != -1) {
                    return true;
               } else if (str.IndexOf("%") != -1) {
                    return true;
               }
               return false;
          }

          public static Boolean IsChineseLetter(String input, Int32 index) {
               Int32 code = 0;
               Int32 chfrom = Convert.ToInt32("4e00", 16);    //获取汉字的开始编码
               Int32 chend = Convert.ToInt32("9fff", 16);    //获取汉字的结束编码
               if (input == "") {
                    return false;
               } else {
                    code = Char.ConvertToUtf32(input, index);    //获得字符串input中指定索引index处字符unicode编码   

                    if (code >= chfrom && code <= chend) {
                         return true;    //当code在中文范围内返回true
                    } else {
                         return false;    //当code不在中文范围内返回false
                    }
               }
          }

          public static String Left(this String sSource, Int32 iLength) {
               if (String.IsNullOrEmpty(sSource)) return "";
               if (iLength < 0) {
                    return "";
               }
               return sSource.Substring(0, iLength > sSource.Length ? sSource.Length : iLength);
          }

          public static String Mid(this String sSource, Int32 iStart, Int32 iLength) {
               if (iLength < 0) {
                    return "";
               }
               Int32 start = iStart > sSource.Length ? sSource.Length : iStart;
               return sSource.Substring(start, start + iLength > sSource.Length ? sSource.Length - start : iLength);
          }

          public static String RemoveUnusualChar(String inString) {
               return Regex.Replace(inString, @"['/（）\(\)/\^\b\s+|；;\::，,><？?/]", "");
          }

          public static String ReplaceUnusualChar(String str) {
               return str.Replace("\"", "")
                    .Replace("/", "")
                    .Replace(";", "")
                    .Replace("'", "")
                    .Replace("|", "")
                    .Replace("%", "")
                    .Replace("<", "")
                    .Replace(@"\", "")
                    .Replace("=", "")
                    .Replace("^", "");
          }

          public static String Right(this String sSource, Int32 iLength) {
               if (String.IsNullOrEmpty(sSource)) return "";
               if (iLength < 0) {
                    return "";
               }
               return sSource.Substring(iLength > sSource.Length ? 0 : sSource.Length - iLength);
          }

          public static String TiquNumber(String str) {
               String result = "";
               Char[] charArray = str.ToCharArray();
               for (Int32 index = 0; index < charArray.Length; index++) {
                    if ('0' <= charArray[index] && charArray[index] <= '9' || charArray[index] == '.') {
                         result += charArray[index];
                    }
               }
               return result;
          }

          public static String ToDBC(String input) {
               Char[] aArray = input.ToCharArray();
               for (Int32 i = 0; i < aArray.Length; i++) {
                    if (aArray[i] == '　') {
                         aArray[i] = ' ';
                    } else if (aArray[i] > 65280 && aArray[i] < 65375) {
                         aArray[i] = (Char)(aArray[i] - 65248);
                    }

               }
               return new String(aArray);
          }

          public static String ToSBC(String input) {
               Char[] aArray = input.ToCharArray();
               for (Int32 i = 0; i < aArray.Length; i++) {
                    if (aArray[i] == ' ') {
                         aArray[i] = '　';

                    } else if (aArray[i] < 127) {
                         aArray[i] = (Char)(aArray[i] + 65248);
                    }
               }
               return new String(aArray);
          }

          public static List<String> XlsToStringList() {
               List<String> result;
               List<String> stringList = new List<String>();

               try {
                    String clipboardText = Clipboard.GetText();
                    String[] separator = new String[] { "\r\n" };
                    String[] values = clipboardText.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    for (Int32 i = 0; i < values.Length; i++) {
                         String line = values[i];
                         Int32 index = line.IndexOf('\t');
                         if (index != -1) {
                              stringList.Add(line.Substring(0, index));

                         } else {
                              stringList.Add(line);
                         }
                    }
                    result = stringList;

               } catch (Exception) {
                    result = stringList;
               }
               return result;
          }

          public static Decimal ToShuZi(this String strInput) {
               Decimal decVal = new Decimal();
               strInput = strInput.Trim();
               switch (strInput) {
                    case "一":
                         decVal = Decimal.One;
                         break;
                    case "二":
                         decVal = new Decimal(2);
                         break;
                    case "三":
                         decVal = new Decimal(3);
                         break;
                    case "四":
                         decVal = new Decimal(4);
                         break;
                    case "五":
                         decVal = new Decimal(5);
                         break;
                    case "六":
                         decVal = new Decimal(6);
                         break;
                    case "七":
                         decVal = new Decimal(7);
                         break;
                    case "八":
                         decVal = new Decimal(8);
                         break;
                    case "九":
                         decVal = new Decimal(9);
                         break;
                    case "十":
                         decVal = new Decimal(10);
                         break;
               }
               if (decVal == 0) {
                    decVal = MathExtension.StringToDecimal(strInput);
               }
               return decVal;

          }

          public static String ShuZiToZhongWen(this Int32 IntShuZi) {
               String strZHWord = String.Empty;
               strZHWord = "一";

               switch (IntShuZi) {
                    case 1: strZHWord = "一"; break;
                    case 2: strZHWord = "二"; break;
                    case 3: strZHWord = "三"; break;
                    case 4: strZHWord = "四"; break;
                    case 5: strZHWord = "五"; break;
                    case 6: strZHWord = "六"; break;
                    case 7: strZHWord = "七"; break;
                    case 8: strZHWord = "八"; break;
                    case 9: strZHWord = "九"; break;
                    case 10: strZHWord = "十"; break;
                    case 11: strZHWord = "十一"; break;
                    case 12: strZHWord = "十二"; break;
                    case 13: strZHWord = "十三"; break;
               }

               return strZHWord;
          }

          public static Boolean IsNumeric(String strInput) {
               Regex isNumber = new Regex(@"^(-|\+)?\d+(\.\d+)?$");
               if (!isNumber.IsMatch(strInput))
                    return false;
               else
                    return true;
          }

          public static String GetInvalidPath(this String rPathName) {
               StringBuilder strBuild = new StringBuilder(rPathName);
               foreach (Char C in Path.GetInvalidFileNameChars())
                    strBuild.Replace(C.ToString(), String.Empty);
               return strBuild.ToString();
          }

          /// <summary>
          /// Whether the text holds value; no text (null) holds nothing.
          /// </summary>
          public static Boolean StrContains(this String sSource, String value) {
               return sSource != null && sSource.Contains(value);
          }
     }
}
