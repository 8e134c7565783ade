/*
 * String and number helpers for amount display and comparison. ConvertToChinese writes the digits
 * of an amount interleaved with place-unit characters and then swaps those characters through a
 * lookup string, while GetChineseString spells a positive integer with Chinese digit and place
 * words. The rest count decimal places, compare or round decimals with half-up rules, trim
 * trailing zeros, and parse strings returning 0 or false on failure. IsDecimalAlmostSame builds on
 * GetDecimalIndex and RoundHalfUp, and GetChineseString on IsInt.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJia.Common.Extensions
{
    /// <summary>
    /// <para>类名称：MathExtension 数学相关拓展方法</para>
    /// <para>摘　　要：提供对数学相关拓展方法的支持</para>
    /// </summary>
    public static class MathExtension
    {
        /// <summary>
        /// 将数字转换为汉字
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertToChinese(this string money)
        {
            if (string.IsNullOrEmpty(money))
            {
                return "";
            }
            string money2 = "";
            money2 = money;
            // The fraction is cut off only for the length check; the full input is parsed below.
            if (money2.IndexOf(".") > 0)
            {
                money2 = money2.Substring(0, money2.IndexOf("."));
            }
            // Integer parts longer than 16 digits are rejected after showing a message box, so
            // this method can block on UI.
            if (money2.Length > 16)
            {
                MessageBox.Show("金额超长", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return "";
            }
            // decimal.Parse throws on non-numeric input; formatting with two decimals rounds to
            // fen, e.g. "12.345" becomes "12.35".
            string strData = string.Format("{0:0.00}", decimal.Parse(money));
            decimal decMoney = decimal.Parse(strData);
            if (decMoney == 0)
            {
                return "零";
            }

            if (decMoney < 0)
            {
                // Negative amounts are spelled from their absolute value so the minus sign never
                // enters the digit loop; the sign is added back at the end.
                strData = string.Format("{0:0.00}", System.Math.Abs(decMoney));
            }
            string strNewdata = "";
            // The last integer digit sits at index Length - 4 and always maps to index 13 of the
            // unit string (元), each earlier digit taking the next higher unit; "123.45" yields
            // "1百2十3元".
            for (int i = 0; i <= strData.Length - 4; i++)
            {
                strNewdata += strData.Substring(i, 1) + "毫万千百十亿千百十万千百十元角分".Substring(17 - strData.Length + i, 1);
            }

            // A non-zero fraction appends both digits with 角 and 分, giving "1百2十3元4角5分" for
            // "123.45"; otherwise 整 is appended.
            if (strData.Substring(strData.Length - 2, 2) != "00")
            {
                strNewdata += strData.Substring(strData.Length - 2, 1) + "角" + strData.Substring(strData.Length - 1, 1) + "分";
            }
            else
            {
                strNewdata = strNewdata + "整";
            }

            strNewdata = strNewdata.Replace("百万", "万");
            strNewdata = strNewdata.Replace("千亿", "亿");
            strNewdata = strNewdata.Replace("百亿", "亿");
            strNewdata = strNewdata.Replace("十亿", "亿");
            // Repeats until no "亿万" pair is left, since one Replace pass can leave a new adjacent
            // pair.
            while (strNewdata != strNewdata.Replace("亿万", "亿"))
            {
                strNewdata = strNewdata.Replace("亿万", "亿");
            }
            strNewdata = strNewdata.Replace("零亿", "亿");
            strNewdata = strNewdata.Replace("零万", "万");
            if (strData.Length == 5 && strNewdata.Substring(0, 1) == "一")
            {
                strNewdata = strNewdata.Substring(1, strNewdata.Length - 1);
            }

            strNewdata = strData.Length != 4 ? strNewdata.Replace("毫", "角") : strNewdata.Replace("毫", "");

            for (int i = 0; i <= 15; i++)
            {
                // Each of the 16 unit characters is replaced by the character at the same position
                // of the second string; its remaining characters are not used.
                strNewdata = strNewdata.Replace("毫万千百十亿千百十万千百十元角分".Substring(i, 1), "鿐皕皖鿏鿺鿋鿵鿯鿗鿇鿼鿪鿬鿟鿘鿢鿓鿲鿈鿣鿢".Substring(i, 1));
            }

            if (decMoney < 0)
            {
                strNewdata = "负" + strNewdata;
            }

            return strNewdata;
        }

        /// <summary>
        /// 将数字转换为汉字
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetChineseString(this string strNumber)
        {
            // Anything that is not a positive integer without a leading zero, including "0" and
            // negatives, is returned unchanged before the zero check below.
            if (!IsInt(strNumber))
            {
                return strNumber;
            }

            if (strNumber == "0")
            {
                return "零";
            }

            // Each entry is the place unit for one digit position counted from the right, so the
            // table covers up to 13 digits.
            string[] strUnit = { "", "十", "百", "千", "万", "十", "百", "千", "亿", "十", "百", "千", "万" };
            string[] strnum = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
            string str = "";
            int number = 0;
            for (int i = 0; i < strNumber.Length; i++)
            {
                number = int.Parse(strNumber[strNumber.Length - 1 - i].ToString());
                // Trace for "1005": 5 gives "五"; the first 0 inserts "零" because the text starts
                // with a digit word; the second 0 is skipped because it already starts with 零; 1
                // gives "一千零五".
                if (number != 0)
                {
                    str = str.Insert(0, (strnum[number]) + (strUnit[i]));
                }
                else
                {
                    // Zeros at positions 4, 8 and 12 still insert their group unit, so "100000"
                    // becomes "一十万".
                    if (i % 4 == 0)
                    {
                        str = str.Insert(0, (strUnit[i]));
                    }
                    else
                    {
                        if (str.Length > 0 && str.Substring(0, 1) != (strnum[0]))
                        {
                            if (!strUnit.Any(o => o == str.Substring(0, 1)))
                            {
                                str = str.Insert(0, (strnum[0]));
                            }
                        }
                    }
                }

            }
            return str;
        }

        /// <summary>
        /// 获取小数类型的小数位数(扩大到10^(_decimal的小数位数)整除于1)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetDecimalIndex(decimal _decimal)
        {
            int ret = 0;
            // Multiplies by 10 until no fraction remains, counting the steps: 1.25 becomes 12.5
            // then 125, giving 2; the int cast truncates toward zero, so negatives work the same.
            while (_decimal - (int)_decimal != 0)
            {
                _decimal *= 10;
                ret++;
            }
            return ret;
        }

        /// <summary>
        /// 处理数字类型的小数近似值(四舍五入)
        /// </summary>
        /// <param name="_dec1">第一个小数</param>
        /// <param name="_dec2">第二个小数</param>
        /// <param name="Index">截取的小数点后位数(-1表示同两个小数中较短的小数)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDecimalAlmostSame(decimal _dec1, decimal _dec2, int Index = -1)
        {
            if (Index == -1)
            {
                int dec1Index = GetDecimalIndex(_dec1);
                int dec2Index = GetDecimalIndex(_dec2);
                // The number with more decimals is rounded to the other's count and compared: 1.25
                // and 1.3 give RoundHalfUp(1.25, 1) = 1.3, so true.
                if (dec1Index < dec2Index)
                {
                    return RoundHalfUp(_dec2, dec1Index).Equals(_dec1) ? true : false;
                }
                else
                {
                    return RoundHalfUp(_dec1, dec2Index).Equals(_dec2) ? true : false;
                }
            }
            else
            {
                // With an explicit count both values are rounded to it before comparing; decimal
                // Equals compares value, so 1.3 equals 1.30.
                return RoundHalfUp(_dec1, Index).Equals(RoundHalfUp(_dec2, Index)) ? true : false;
            }
        }
        /// <summary>
        /// 是否是整数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInt(string value)
        {
            return Regex.IsMatch(value, @"^\+?[1-9][0-9]*$");
        }
        /// <summary>
        /// 是否是数字
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNumeric(string value)
        {
            // Accepts an optional minus, digits and an optional point with optional digits, so
            // "12." matches but ".5" and "+1" do not.
            return Regex.IsMatch(value, @"^[-]?\d+[.]?\d*$");
        }


        /// <summary>
        /// 去掉小数后面的0
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveTailZero(decimal b)
        {
            // Decimal keeps its scale in ToString, so 1.2300m gives "1.2300"; the trailing zeros
            // are then counted and cut.
            string tmp = b.ToString();
            if (tmp.IndexOf(".") < 0)
            {
                return tmp;
            }
            int length = tmp.Length;
            int n = 0;
            while (n < length && tmp.Substring(length - 1 - n, 1) == "0")
            {
                n++;
            }

            // If trimming reaches the point it is dropped too: "5.000" becomes "5", while "1.2300"
            // becomes "1.23".
            if (tmp.Substring(length - n - 1, 1) != ".")
            {
                return tmp.Substring(0, length - n);
            }
            else
                return tmp.Substring(0, length - n - 1);
        }


        /// <summary>
        /// 四舍五入加强版，如0.065，保留两位会得到0.06，现在能够使得结果为0.07
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal Round(this decimal v, int x)
        {
            if (x < 0)
            {
                return v;
            }
            StringBuilder s = new StringBuilder();
            bool isNegative = false;
            // Builds a custom format such as ".00" for x = 2 or "0" for x = 0; formatting then
            // rounds half away from zero, so 0.065 gives ".07" and parses back as 0.07.
            if (x > 0)
            {
                s.Append(".");
                for (int i = 1; i <= x; i++)
                {
                    s.Append("0");
                }
            }
            else
            {
                s.Append("0");
            }
            // Rounding the absolute value and restoring the sign makes ties round away from zero
            // symmetrically, e.g. -0.065 becomes -0.07.
            if (v < 0)
            {
                isNegative = true;
                v = -v;
            }
            v = decimal.Parse(v.ToString(s.ToString()));
            if (isNegative)
            {
                v = -v;
            }
            return v;
        }
        /// <summary>
        /// 处理数字类型的小数近似值(四舍五入，负数的五向正方向进位)
        /// </summary>
        /// <param name="d"></param>
        /// <param name="n"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal RoundHalfUp(decimal d, int n)
        {
            // Negative values are shifted up by half a unit in the next place and then rounded
            // down, so ties move towards positive. For example, with n = 1, -1.25 becomes -1.20
            // and gives -1.2, and -1.27 becomes -1.22 and gives -1.3.
            if (d >= 0)
                return Math.Round(d, n, MidpointRounding.AwayFromZero);//最后一位大于等于5，则入，小于五则舍。
            else
                return Math.Floor((d + 5 / (decimal)Math.Pow(10, n + 1)) * (decimal)Math.Pow(10, n)) / (decimal)Math.Pow(10, n);
        }
        /// <summary>
        /// 处理数字类型的小数近似值(四舍五入，负数的五向正方向进位)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double RoundHalfUp(double d, int n)
        {
            // Negative values are shifted up by half a unit in the next place before rounding away
            // from zero.
            if (d >= 0)
                return Math.Round(d, n, MidpointRounding.AwayFromZero);//最后一位大于等于5，则入，小于五则舍。
            else
                return Math.Round(d + 5 / Math.Pow(10, n + 1), n, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// 将字符串转换为整数，仅支持整数(包括字符串null，超出范围)，内置转换返回0
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int StringToInt(this string StrIn)
        {
            int ret = 0;
            // TryParse sets ret to 0 on null, non-integer or out-of-range input, so failures
            // return 0.
            int.TryParse(StrIn, out ret);
            return ret;
        }
        /// <summary>
        /// 将字符串转换为双精度浮点数，包括字符串空格和null，内置转换返回0
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double StringToDouble(this string StrIn)
        {
            double ret = 0;
            // Failed parses, including null or blank input, leave 0.
            double.TryParse(StrIn, out ret);
            return ret;
        }
        /// <summary>
        /// 将字符串转换为十进制公当浮点数,包括字符串空格和null，内置转换返回0
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal StringToDecimal(this string StrIn)
        {
            decimal ret = 0;
            // Failed parses, including null or blank input, leave 0.
            decimal.TryParse(StrIn, out ret);
            return ret;
        }
        /// <summary>
        /// 将字符串转换为逻辑型,包括字符串空格和null，内置转换返回flase
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StringToBool(this string StrIn)
        {
            bool ret = false;
            // Only "true" or "false" in any case (surrounding whitespace allowed) parse; anything
            // else gives false.
            bool.TryParse(StrIn, out ret);
            return ret;
        }
    }
}
