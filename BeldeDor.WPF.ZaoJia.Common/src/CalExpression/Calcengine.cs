using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
#if WINFORMS
using System.Windows.Forms;
#endif

#if WINFORMS
namespace BeldeDor.Win.ZaoJiaDb.Common.CalExpression
#else
namespace BeldeDor.WPF.ZaoJia.Common.CalExpression
#endif
{
    /// <summary>
    /// 计算引擎，当表达式里有函数的时候，可以使用这个类进行计算
    /// 这里默认将函数都先进行转换，将表达式里的函数计算出结果后，再写到Calc表达式中
    /// </summary>
    public class Calcengine
    {
        private List<char> lstEnableChar;
        private CalcEngine.CalcEngine ce;
        /// <summary>
        /// 初始化计算引擎
        /// </summary>
        public Calcengine()
        {
            // Only these characters survive the filter in funExecuteCalExpression; the Greek
            // letters are here so that the function markers written before filtering are not
            // stripped with the other letters.
            lstEnableChar = new List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '+', '-', '*', '/', '.', '^', '(', ')'
                , 'α', 'β', 'γ', 'δ', 'ε', 'ζ', 'η', 'θ', 'ι', 'κ', 'λ', 'μ', };
            ce = new CalcEngine.CalcEngine();
        }

        public void CalcEngine()
        {
        }

        /// <summary>
        /// 根据输入的字符串进行计算结果
        /// 纯运算计算
        /// </summary>
        public decimal Evaluate(string strInput)
        {
            decimal decReturn = 0;
            try
            {

                strInput = strInput.Replace("（", "(");
                strInput = strInput.Replace("）", ")");
                strInput = strInput.Replace("Á", "×");
                strInput = strInput.Replace("米", "");
                // The first attempt parses the engine result's default text; if that fails, the
                // fallback re-formats it with two decimals in the current culture before parsing.
                decReturn = decimal.Parse(ce.Evaluate(strInput).ToString());
            }
            catch
            {
                try
                {
                    decReturn = decimal.Parse(string.Format("{0:F}", ce.Evaluate(strInput)));
                }
                catch
                {
                    // Any failure gives 0, so callers cannot tell a failed formula from one that
                    // really evaluates to zero; IsEvaluate exists to make that distinction.
                    decReturn = 0;
                }
            }
            return decReturn;
        }

        /// <summary>
        /// 根据输入的字符串进行计算结果
        /// 纯运算计算
        /// 返回是否可以计算
        /// </summary>
        public bool IsEvaluate(string strInput)
        {
            decimal result = 0;
            try
            {
                strInput = strInput.Replace("（", "(");
                strInput = strInput.Replace("）", ")");
                strInput = strInput.Replace("Á", "×");
                strInput = strInput.Replace("米", "");
                result = decimal.Parse(ce.Evaluate(strInput).ToString());
            }
            catch
            {
                try
                {
                    result = decimal.Parse(string.Format("{0:F}", ce.Evaluate(strInput)));
                }
                catch
                {
                    result = 0;
                    // False only when both the plain parse and the two-decimal fallback fail.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 正则替换算法，给出正则表达式和原始字符，返回新的字符
        /// </summary>
        /// <param name="strP">正则表达式</param>
        /// <param name="strInput">原始字符</param>
        /// <param name="strRepTo">替换的字符</param>
        private string RepFormula(string strInput, string strP, string strRepTo)
        {
            System.Text.RegularExpressions.Regex reg = new
            System.Text.RegularExpressions.Regex(strP);
            // Input with no match is returned unchanged.
            if (reg.IsMatch(strInput))
            {
                return reg.Replace(strInput, strRepTo);
            }
            else
            {
                return strInput;
            }
        }

        /// <summary>
        /// 根据输入的字符串进行计算结果
        /// 函数型计算
        /// </summary>
        /// <param name="strInput">原始输入的计算字符串</param>
        public decimal EvaluateComplex(string strInput)
        {
            decimal result = 0;
            string strInputOld = string.Empty;
            strInputOld = strInput;
            string strRecact = string.Empty;
            try
            {
                if (strInput == "")
                    return 0;
                strRecact = funExecuteCalExpression(strInput);
                // An empty string left after filtering counts as 0 rather than as an error.
                if (strRecact == "")
                    result = 0;
                else
                    result = decimal.Parse(ce.Evaluate(strRecact).ToString());
            }
            catch
            {
                try
                {
                    //强制转换计算
                    strRecact = funExecuteCalExpression(strInput);
                    result = decimal.Parse(string.Format("{0:F}", ce.Evaluate(strRecact)));
                }
                catch
                {

                    // Shows a blocking dialog naming the formula as the user typed it, then
                    // returns 0.
#if WINFORMS
                    MessageBox.Show("表达式（" + strInputOld + "）错误", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
#else
                    MessageBox.Show("表达式（" + strInputOld + "）错误", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
#endif
                    result = 0;
                }
            }
            return result;
        }

        private string funExecuteCalExpression(string strInput)
        {
            // A Math.Pow call whose parentheses hold none of the listed digits or operators is
            // removed entirely before the remaining Math.Pow text becomes the power sign.
            strInput = RepFormula(strInput, "Math.Pow\\([^＋－×／０１２３４５６７８９\\+\\-\\*/0-9.^()]*\\)", "");//替换掉Math.pow
            strInput = strInput.Replace("Math.Pow", "^");//将Math.Pow替换为乘方符号
            // Upper-casing happens before the function names are marked, so the marker
            // replacements below see the upper-cased text.
            strInput = strInput.ToUpper();//转换为大写
            strInput = strInput.Replace("（", "(");//中文括号转换
            strInput = strInput.Replace("）", ")");//中文括号转换
            strInput = strInput.Replace("Á", "×");//中文×
            strInput = strInput.Replace("米", "");//去除米
            strInput = strInput.Replace("A.Sin", "α.Sin");//ASIN()
            strInput = strInput.Replace("A.Cos", "β.Cos");//ACOS()
            strInput = strInput.Replace("A.Tan", "γ.Tan");//ATAN()
            strInput = strInput.Replace("A.Log", "δ.Log");//ALOG()
            strInput = strInput.Replace("Sin", "ζ.Sin");//SIN()
            strInput = strInput.Replace("Cos", "η.Cos");//COS()
            strInput = strInput.Replace("Tan", "θ.Tan");//TAN()
            strInput = strInput.Replace("Max", "ι.Max");//MAX()
            strInput = strInput.Replace("Min", "κ.Min");//MIN()
            strInput = strInput.Replace("Log", "λ.Log");//LOG()
            string strNewInput = string.Empty;
            // Every character not in lstEnableChar is dropped, so letters, spaces and units
            // vanish; input with no allowed characters yields an empty string.
            char[] chrInput = strInput.ToCharArray();
            foreach (char chrD in chrInput)
            {
                if (lstEnableChar.Contains(chrD))
                {
                    strNewInput += chrD.ToString();
                }
            }
            // The markers are turned back into function names only after filtering, because the
            // filter would otherwise remove the letters of the names.
            strNewInput = strNewInput.Replace("α.Sin", "A.Sin");
            strNewInput = strNewInput.Replace("β.Cos", "A.Cos");
            strNewInput = strNewInput.Replace("γ.Tan", "A.Tan");
            strNewInput = strNewInput.Replace("δ.Log", "A.Log");
            strNewInput = strNewInput.Replace("ζ.Sin", "Sin");
            strNewInput = strNewInput.Replace("η.Cos", "Cos");
            strNewInput = strNewInput.Replace("θ.Tan", "Tan");
            strNewInput = strNewInput.Replace("ι.Max", "Max");
            strNewInput = strNewInput.Replace("κ.Min", "Min");
            strNewInput = strNewInput.Replace("λ.Log", "Log");
            return strNewInput;
        }

        #region 将公式中变量和函数输出为结果值
        /// <summary>
        /// 单条字符串函数转换
        /// </summary>
        private string Nest(string strInput)
        {
            int intP = 0;//左括号
            int intRP = 0;//右括号
            int t;
            string str, strP;
            strP = "";
            // The first character is read, so the input must not be empty; input not starting with
            // a bracket is returned whole.
            if (strInput.Substring(0, 1) != "(")
            {
                strP = strInput;
                return strP;
            }
            else
            {
                // Counts brackets until the opening and closing counts are equal, giving the first
                // balanced group, e.g. "(1+(2))*3" gives "(1+(2))".
                for (t = 0; t < strInput.Length; t++)
                {
                    str = strInput.Substring(t, 1);
                    if (str == "(")
                        intP++;
                    else if (str == ")")
                        intRP++;
                    if (intP == intRP)
                        break;

                }
                strP = strInput.Substring(0, t + 1);
                return strP;
            }

        }
        #endregion

        #region 替换公式中的变量
        /// <summary>
        /// 替换计算公式中的内容
        /// </summary>
        /// <param name="strFormulaCalc">公式原文</param>
        /// <param name="strBL">用于替换的内容,此处为表达式，如Code.*</param>
        /// <param name="StrValue">替换第一个参数替换成的内容</param>
        public string ReplaceCalcString(string strFormulaCalc, string strBL, string StrValue)
        {
            strFormulaCalc = strFormulaCalc.Replace("（", "(");//中文括号转换
            strFormulaCalc = strFormulaCalc.Replace("）", ")");//中文括号转换
            strFormulaCalc = strFormulaCalc.Replace("Á", "×");//中文×
            strFormulaCalc = strFormulaCalc.Replace("米", "");//去除米
            // A formula that is exactly the variable is replaced by the value without any pattern
            // matching.
            if (strFormulaCalc == strBL)
                return StrValue;
            string strCalcRegex = string.Empty;
            StringBuilder strYesNo = new StringBuilder();
            strYesNo.Append("(("); //value1
            strYesNo.Append("#");
            strYesNo.Append("))");
            // The '#' in the pattern is replaced by the variable text, so the pattern matches
            // each occurrence of the variable.
            strCalcRegex = strYesNo.ToString().Replace("#", strBL);
            strYesNo.Clear();
            string strGetFirstCalc;
            System.Text.RegularExpressions.Regex reg = new
            System.Text.RegularExpressions.Regex(strCalcRegex);
            strGetFirstCalc = strFormulaCalc;
            System.Text.RegularExpressions.MatchCollection mc = reg.Matches(strFormulaCalc);
            // Matches are found again after every substitution, because each splice changes the
            // string and the earlier match positions.
            while (mc.Count > 0)
            {
                System.Text.RegularExpressions.Match ma = mc[0];
                // The position comes from IndexOf on the current string, so the first textual
                // occurrence of the matched text is the one replaced.
                int intI = strGetFirstCalc.IndexOf(ma.ToString());
                strGetFirstCalc = ReplaceString(strGetFirstCalc, intI, ma.ToString().Length, ma.ToString(), strBL, StrValue);
                mc = reg.Matches(strGetFirstCalc);
            }
            return strGetFirstCalc;
        }

        private string ReplaceString(string strValue, int intI, int intLength, string str, string strBL, string StrValue)
        {
            // Splices the replaced piece back between the untouched prefix and suffix, e.g. "1+XY"
            // with index 2, length 2, piece "XY", variable "X" and value "5" gives "1+5Y".
            string str1 = strValue.Substring(0, intI);
            string str2 = strValue.Substring(intI + intLength, strValue.Length - intI - intLength);
            // Every occurrence of the variable inside the matched piece is replaced, not only the
            // first.
            string strString = str.Replace(strBL, StrValue);
            return str1 + strString + str2;
        }
        #endregion

    }
}
