/*
 * Converts numbers between text and other forms, and rounds and compares decimals.
 * ConvertToChinese writes a money string in uppercase Chinese financial characters, and
 * GetChineseString spells out a plain non-negative integer. IsDecimalAlmostSame uses
 * GetDecimalIndex and the private RoundAwayFromZero to compare two decimals at the smaller of
 * their decimal-place counts. The String-to-type helpers fall back to the type's default when
 * parsing fails, since TryParse leaves that default in its out value.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Text.RegularExpressions;

namespace BeldeDor.WPF.ZaoJia.Common.Extensions
{
    public static class MathExtension
    {
        #region 金额大写
        /// <summary>
        /// 金额大写
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string ConvertToChinese(this string money)
        {
            if (string.IsNullOrEmpty(money))
            {
                return "";
            }
            string integerPart = "";
            integerPart = money;
            // Only the part before the dot is length-checked, because the unit table below has
            // sixteen characters, one per integer digit.
            if (integerPart.IndexOf(".") > 0)
            {
                integerPart = integerPart.Substring(0, integerPart.IndexOf("."));
            }
            if (integerPart.Length > 16)
            {
                MessageBox.Show("参数过大，无法正确转换金额", "系统提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return "";
            }
            // Formatting to two decimals fixes the layout the loops rely on: digits, a dot, then
            // exactly two decimals.
            string amountText = string.Format("{0:0.00}", decimal.Parse(money));
            decimal amount = decimal.Parse(amountText);
            if (amount == decimal.Zero)
            {
                return "零元整";
            }
            if (amount < decimal.Zero)
            {
                amountText = string.Format("{0:0.00}", Math.Abs(amount));
            }
            string chinese = "";
            // The loop stops four characters from the end, so it covers only the integer digits.
            // For example, "120.50" gives "1佰2拾0元".
            for (int i = 0; i <= amountText.Length - 4; i++)
            {
                string prefix = chinese;
                // Each integer digit is followed by a unit taken from the table, counted by that
                // digit's distance from the decimal point, since amountText always carries exactly two
                // decimals.
                chinese = prefix + amountText.Substring(i, 1) + "元拾佰仟万拾佰仟亿拾佰仟万拾佰仟".Substring(amountText.Length - 4 - i, 1);
            }
            // For "120.50" this appends "5角0分", giving "1佰2拾0元5角0分".
            if (amountText.Substring(amountText.Length - 3, 3) != ".00")
            {
                chinese = string.Concat(new string[]
                {
                    chinese,
                    amountText.Substring(amountText.Length - 2, 1),
                    "角",
                    amountText.Substring(amountText.Length - 1, 1),
                    "分"
                });
            }
            else
            {
                chinese += "整";
            }
            // A zero digit drops its small unit but keeps the 0, so the later passes can merge
            // runs of zeros.
            chinese = chinese.Replace("0仟", "0");
            chinese = chinese.Replace("0佰", "0");
            chinese = chinese.Replace("0拾", "0");
            chinese = chinese.Replace("0角", "0");
            // A single Replace can leave "00" behind when there are three or more zeros in a row,
            // so it repeats until nothing changes.
            while (chinese != chinese.Replace("00", "0"))
            {
                chinese = chinese.Replace("00", "0");
            }
            chinese = chinese.Replace("0亿", "亿");
            chinese = chinese.Replace("0万", "万");
            // Five characters means a two-digit integer such as "15.00". A leading 1 is dropped,
            // so "1拾5元整" becomes "拾5元整".
            if (amountText.Length == 5 && chinese.Substring(0, 1) == "1")
            {
                chinese = chinese.Substring(1, chinese.Length - 1);
            }
            // Four characters means the integer part is a single digit. For "0.50" the leading
            // "0元" is removed entirely, so only "5角0分" remains.
            if (amountText.Length == 4)
            {
                chinese = chinese.Replace("0元", "");
            }
            else
            {
                chinese = chinese.Replace("0元", "元");
            }
            // Digits are mapped to financial characters last, after all the rules that match on
            // "0" have run.
            for (int j = 0; j <= 9; j++)
            {
                chinese = chinese.Replace("0123456789".Substring(j, 1), "零壹贰叁肆伍陆柒捌玖".Substring(j, 1));
            }
            if (amount < decimal.Zero)
            {
                chinese = "负" + chinese;
            }
            return chinese;
        }
        #endregion
        #region 数字转换为中文(亿万元角分)
        /// <summary>
        /// 数字转换为中文字符串
        /// </summary>
        /// <param name="strNumber">要转换的数字串，最多13位的正整数</param>
        /// <returns></returns>
        public static string GetChineseString(this string strNumber)
        {
            if (IsInt(strNumber) == false) return strNumber;
            if (strNumber == "0") return "零";
            string[] strBigs = { "", "十", "百", "千", "万", "十", "百", "千", "亿", "十", "百", "千", "万" };
            string[] bigs = strBigs;
            string[] smallNumbers = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
            var result = "";
            var digit = 0;
            for (var i = 0; i < strNumber.Length; i++)
            {
                // Digits are read from the right, so i is both the place value and the index into
                // bigs. For example, "1005" gives "五", then "零五", then "一千零五".
                digit = int.Parse(strNumber[strNumber.Length - 1 - i].ToString());
                if (digit != 0) result = result.Insert(0, smallNumbers[digit] + bigs[i]);
                else
                {
                    // Every fourth place (ones, 万, 亿) keeps its group unit even when its digit is
                    // zero.
                    if (i % 4 == 0) result = result.Insert(0, bigs[i]);
                    else
                    {
                        // Only one 零 is added for a run of zeros, and none is added directly
                        // before a unit character.
                        if (result.Length > 0 && result.Substring(0, 1) != smallNumbers[0])
                        {
                            if (!bigs.Any(o => o == result.Substring(0, 1)))
                            {
                                result = result.Insert(0, smallNumbers[0]);
                            }
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        #region 获取小数点位数
        /// <summary>
        /// Counts decimal places by multiplying by ten until the fractional part is zero. For
        /// example, 1.25 becomes 12.5, then 125, so the result is 2.
        /// </summary>
        public static int GetDecimalIndex(decimal _decimal)
        {
            var result = 0;
            while (_decimal - (int)_decimal != 0)
            {
                _decimal = _decimal * 10;
                result++;
            }
            return result;
        }
        #endregion
        #region 判断Decimal是否处理过截取精度明显不相等的情况

        /// <summary>
        /// With no Index given, the value with more decimal places is rounded to the other's count
        /// before comparing. For example, 1.235 against 1.24 rounds 1.235 to 1.24 and returns true.
        /// With an Index, both values are rounded to that count.
        /// </summary>
        public static bool IsDecimalAlmostSame(decimal _dec1, decimal _dec2, int Index = -1)
        {
            if (Index == -1)
            {
                var Index1 = GetDecimalIndex(_dec1);
                var Index2 = GetDecimalIndex(_dec2);

                if (Index1 >= Index2) return RoundAwayFromZero(_dec1, Index2).Equals(_dec2);
                else return RoundAwayFromZero(_dec2, Index1).Equals(_dec1);
            }
            else return RoundAwayFromZero(_dec1, Index).Equals(RoundAwayFromZero(_dec2, Index));
        }
        #endregion
        #region 判断字符串是否为整数

        /// <summary>
        /// 判断是否为整数
        /// </summary>
        public static bool IsInt(string value)
        {
            // Only unsigned digits match, so "-5" and "1.0" are not integers. GetChineseString
            // returns such input unchanged.
            return Regex.IsMatch(value, @"^\d+$");
        }

        #endregion
        #region 判断字符串是否为数字
        /// <summary>
        /// 判断是否为数字
        /// </summary>
        public static bool IsNumeric(string value)
        {
            // Allows one leading minus and an optional dot, so "12." and "-3.5" match but ".5"
            // does not.
            return Regex.IsMatch(value, @"^[-]?\d+[.]?\d*$");
        }

        #endregion

        #region 去除小数点后面的零
        /// <summary>
        /// 去除小数点后面的零
        /// </summary>
        /// <returns></returns>
        public static string RemoveTailZero(decimal value)
        {
            // The text is scanned from the right, and trailing zeros are counted one character at
            // a time.
            var str = value.ToString();
            if (str.IndexOf(".") < 0) return str;
            var length = str.Length;
            int i = 0;
            while (i < length && str.Substring(length - 1 - i, 1) == "0") i++;
            // If stripping the zeros leaves a bare dot, the dot is removed as well. For example,
            // "12.500" becomes "12.5" and "3.00" becomes "3".
            if (str.Substring(length - i - 1, 1) != ".")
                return str.Substring(0, length - i);
            else
                return str.Substring(0, length - i - 1);
        }
        #endregion

        #region 四舍五入
        /// <summary>
        /// 数值类型保留小数，四舍五入
        /// </summary>
        /// <param name="v">值</param>
        /// <param name="x">保留小数个数 (two when not given, as the reports' amounts)</param>
        /// <returns></returns>
        public static decimal Round(this decimal v, int x = 2)
        {
            // A negative count returns the value unchanged. Together with the check below, this
            // leaves zero as the only count that builds the "0" format.
            if (x < 0)
            {
                return v;
            }
            // This builds a custom format with x zero places, such as "0.00" for x = 2. Formatting
            // with it does the rounding.
            StringBuilder sb = new StringBuilder();
            bool neg = false;
            if (x <= 0)
            {
                sb.Append("0");
            }
            else
            {
                sb.Append("0.");
                for (int i = 1; i <= x; i++)
                {
                    sb.Append("0");
                }
            }
            // Rounding works on the magnitude, and the sign is restored after parsing. For
            // example, -1.234 with x = 2 becomes 1.234, then "1.23", then -1.23.
            if (v < 0)
            {
                neg = true;
                v = -v;
            }
            v = decimal.Parse(v.ToString(sb.ToString()));
            if (neg)
            {
                v = -v;
            }
            return v;
        }

        /// <summary>
        /// Non-negative values use Math.Round with midpoints going away from zero.
        /// </summary>
        private static decimal RoundAwayFromZero(decimal value, int decimals)
        {
            if (value >= 0)
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            else
                return Math.Round(value + 5 / (decimal)Math.Pow(10, decimals + 1), decimals, MidpointRounding.AwayFromZero);
        }
        private static double RoundAwayFromZero(double value, int decimals)
        {
            if (value >= 0)
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            else
                return Math.Round(value + 5 / Math.Pow(10, decimals + 1), decimals, MidpointRounding.AwayFromZero);
        }
        #endregion
        #region 字符串类型转换为int
        /// <summary>
        /// 字符串类型转换为int
        /// </summary>
        /// <param name="StrIn">字符串</param>
        /// <returns></returns>
        public static int StringToInt(this string StrIn)
        {
            // When parsing fails, result keeps TryParse's default of 0. This means null, empty or
            // non-numeric text all give 0.
            int.TryParse(StrIn, out var result);
            return result;
        }
        #endregion
        #region 字符串类型转换为double
        /// <summary>
        /// 字符串类型转换为double
        /// </summary>
        /// <param name="StrIn">字符串</param>
        /// <returns></returns>
        public static double StringToDouble(this string StrIn)
        {
            // When parsing fails, 0 is returned, just as StringToInt does.
            double.TryParse(StrIn, out var result);
            return result;
        }
        #endregion
        #region 字符串类型转换为decimal
        /// <summary>
        /// 字符串类型转换为decimal
        /// </summary>
        /// <param name="StrIn">字符串</param>
        /// <returns></returns>
        public static decimal StringToDecimal(this string StrIn)
        {
            // When parsing fails, 0 is returned, so a caller can't tell bad input from a real
            // zero.
            decimal.TryParse(StrIn, out var result);
            return result;
        }
        #endregion

        #region 字符串类型转换为bool
        /// <summary>
        /// Only text that bool.TryParse accepts as true gives true; anything else gives false.
        /// </summary>
        public static bool StringToBool(this string StrIn)
        {
            bool.TryParse(StrIn, out var result);
            return result;
        }
        #endregion
    }
}
