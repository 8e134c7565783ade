/*
 * Static helpers with no fields of their own that read and write shared settings through
 * GlobalZaoJia.gSet. They cover code-and-name rewriting, bracket insertion while editing a name,
 * quantity roll-up along a parent chain, string normalisation for record comparison, C1FlexGrid
 * column visibility and collapsing, matching unit projects across compared files, window
 * placement, a colour picker backed by an INI file, and downloading a file to disk. Most methods
 * stand alone, but a few form chains: IsSameQd goes through compareTwoStr and GetChuliStr,
 * CheckCzFile goes through CheckDwgcPp, GetDwgcPpData and GetParentAndItemName, and GetShowDogNum
 * goes through GetShowNumUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using C1.Win.C1FlexGrid;
using System;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.Win.ZaoJia.OperateViews;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    /// <summary>
    /// 工程数据通用辅助方法
    /// </summary>
    public static class GcFuctionHelper
    {
        /// <summary>
        /// 替换名称
        /// </summary>
        /// <param name="YuanZFC"></param>
        /// <param name="XinPBBH"></param>
        /// <param name="depb"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HuanMingCheng(string YuanZFC, string XinPBBH, ZaoJia_De_RcjMx depb)
        {
            string sHuan = string.Empty;
            string sDjBh = string.Empty;
            string sMc = string.Empty;
            string sSL = string.Empty;
            // sHuan starts as the input, so every early return and every branch that finds nothing
            // to rewrite hands back YuanZFC unchanged.
            sHuan = YuanZFC;

            // A null record or an empty DjBh leaves the text as it is, because the code branches
            // below need the record's DjBh or Mc to write in.
            if (depb == null) return sHuan;

            sDjBh = depb.DjBh ?? "";
            sMc = depb.Mc ?? "";

            if (sDjBh == "")
                return sHuan;

            //替换名称
            //电原-仅替换 修补,保温层,裁嵌 空行-直接插入名称
            //电缆-替裁嵌+修补+保温层
            //电缆终端-仅电缆子头替换
            if ((new Regex("^\\s*[0-9]+-[0-9]+-[0-9]+\\s*$").IsMatch(sMc)) ||
                (new Regex("^\\s*[0-9]+-[0-9]+\\s*$").IsMatch(sMc)) ||
                (new Regex("^\\s*[dD][0-9]+-[0-9]+\\s*$").IsMatch(sMc)) ||
                (new Regex("^\\s*[zZ][0-9]+-[0-9]+\\s*$").IsMatch(sMc)))
            {
                // Each branch needs both strings to have the same shape. For example, YuanZFC
                // "2-15" and Mc "3-7" take the second branch, and the anchored pattern swaps the
                // whole string, giving "3-7".
                if (new Regex("^\\s*[0-9]+-[0-9]+-[0-9]+\\s*$").IsMatch(YuanZFC) &&
                    (new Regex("^\\s*[0-9]+-[0-9]+-[0-9]+\\s*$").IsMatch(sMc) || new Regex("^\\s*[0-9]+-[0-9]+\\s*$").IsMatch(sMc)))
                {
                    // The pattern is anchored with ^ and $, so RegStrReplaceEx replaces the entire
                    // original string with sMc instead of a fragment of it.
                    return RegStrReplaceEx(sHuan, "^\\s*[0-9]+-[0-9]+-[0-9]+\\s*$", sMc);
                }
                else if (new Regex("^\\s*[0-9]+-[0-9]+\\s*$").IsMatch(YuanZFC) &&
                    (new Regex("^\\s*[0-9]+-[0-9]+-[0-9]+\\s*$").IsMatch(sMc) || new Regex("^\\s*[0-9]+-[0-9]+\\s*$").IsMatch(sMc)))
                {
                    return RegStrReplaceEx(sHuan, "^\\s*[0-9]+-[0-9]+\\s*$", sMc);
                }
                else if (new Regex("^\\s*[dD][0-9]+-[0-9]+\\s*$").IsMatch(YuanZFC) && new Regex("^\\s*[dD][0-9]+-[0-9]+\\s*$").IsMatch(sMc))
                {
                    return RegStrReplaceEx(sHuan, "^\\s*[dD][0-9]+-[0-9]+\\s*$", sMc);
                }
                else if (new Regex("^\\s*[zZ][0-9]+-[0-9]+\\s*$").IsMatch(YuanZFC) && new Regex("^\\s*[zZ][0-9]+-[0-9]+\\s*$").IsMatch(sMc))
                {
                    return RegStrReplaceEx(sHuan, "^\\s*[zZ][0-9]+-[0-9]+\\s*$", sMc);
                }
                else if (YuanZFC != "" && (YuanZFC.Left(1) == "D" || YuanZFC.Left(1) == "d"))
                {
                    //【1】 dxname [_][HX][YY][GXH][509#] 替换下线名称+修补，要注意下线名称是数字的
                    //【2】 dname non 替换电缆名+修补
                    //【3】 dXX-XX-XX dxname[_][HX][YY][GXH][509#] 替换电缆三级头
                    //【4】 dXX-XX 替换电缆终端头
                    if (((YuanZFC.Left(1).ToUpper() == "D") && ((new Regex("^\\s*[0-9]+-[0-9]+-[0-9]+\\s*$").IsMatch(sMc)) || (new Regex("^\\s*[0-9]+-[0-9]+\\s*$").IsMatch(sMc)))) ||
                        (YuanZFC.Left(1).ToUpper() == "D" && (new Regex("^\\s*[dD][0-9]+-[0-9]+\\s*$").IsMatch(sMc))))
                    {
                        // The scan skips digits and underscores after the leading letter. The tail
                        // beginning at the first other character is kept, and sMc is placed in
                        // front of it. If no such character exists, the method falls through and
                        // returns YuanZFC unchanged.
                        for (int i = 1; i < YuanZFC.Length; i++)
                        {
                            sSL = YuanZFC.Mid(i, 1);
                            char[] XXArrChar = sSL.ToCharArray();
                            if (XXArrChar.Length > 0)
                            {
                                int k = XXArrChar[0];
                                // Codes 48 to 57 are the ASCII digits '0' to '9', so any character
                                // outside that range ends the numeric part of the prefix.
                                if (k < 48 || k > 57)
                                {
                                    if (sSL == "_")
                                        continue;
                                    sHuan = YuanZFC.Mid(i, YuanZFC.Length - i + 1);
                                    return sMc + sHuan;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //分段计算替换安装
                if (YuanZFC != "" && ((YuanZFC.Left(1) == "D" || YuanZFC.Left(1) == "d") || YuanZFC.IndexOf("段", StringComparison.Ordinal) >= 0 && YuanZFC.IndexOf("段", StringComparison.Ordinal) < 4))
                {
                    // When the first characters differ and either one is an uppercase "D", the
                    // text is left alone. Other mismatched prefixes still go on to be rewritten
                    // with DjBh.
                    if (YuanZFC.Left(1) != sDjBh.Left(1))
                    {
                        if (YuanZFC.Left(1) == "D" || sDjBh.Left(1) == "D")
                            return sHuan;
                    }

                    // This is the same digit-and-underscore scan as in the code branch, but here
                    // the record's DjBh replaces the prefix instead of its Mc.
                    for (int i = 1; i < YuanZFC.Length; i++)
                    {
                        sSL = YuanZFC.Mid(i, 1);
                        char[] XXArrChar = sSL.ToCharArray();
                        if (XXArrChar.Length > 0)
                        {
                            int k = XXArrChar[0];
                            if (k < 48 || k > 57)
                            {
                                if (sSL == "_")
                                    continue;
                                sHuan = YuanZFC.Mid(i, YuanZFC.Length - i + 1);
                                return sDjBh + sHuan;
                            }
                        }
                    }
                }
            }
            return sHuan;
        }

        /// <summary>
        /// s返回字符串  Pattern替换模式  Replace替换后内容
        /// </summary>
        /// <param name="s"></param>
        /// <param name="Pattern"></param>
        /// <param name="Replace"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RegStrReplaceEx(string s, string Pattern, string Replace)
        {
            // A new Regex is built on every call, and Replace rewrites every match of Pattern in
            // s. When nothing matches, s is returned as is.
            Regex RegObj = new Regex(Pattern);
            if (RegObj.IsMatch(s))
            {
                return RegObj.Replace(s, Replace); //返回替换后字符串
            }
            else
            {
                return s;

            }
        }

        /// <summary>
        /// 处理名称栏里的括号
        /// </summary>
        /// <param name="StrJSS"></param>
        /// <param name="KuoHaoLX"></param>
        /// <param name="SelStart"></param>
        /// <param name="SelText"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string InsertBracketPair(string StrJSS, int KuoHaoLX, ref int SelStart, string SelText)
        {
            string aa = StrJSS;
            // When the cell is blank, the bracket pair itself becomes the whole text, and SelStart
            // is set to the caret position inside it. A KuoHaoLX outside 1 to 3 returns the blank
            // text unchanged.
            if (StrJSS.Trim() == "")
            {
                switch (KuoHaoLX)
                {
                    //双层圆括号
                    case 1:
                        aa = "(())";
                        SelStart = 1;
                        break;
                    //单层圆括号
                    case 2:
                        aa = "()";
                        SelStart = 1;
                        break;
                    //单层扩号
                    case 3:
                        aa = "{{}}";
                        SelStart = 2;
                        break;
                }
                return aa;
            }
            else
            {
                // The text is split around the current selection into a prefix of SelStart
                // characters, the selected text, and a remainder whose length is what is left
                // after those two.
                string strLeft = StrJSS.Left(SelStart);
                string sSelect = SelText;
                // If SelText is longer than the text after SelStart, the remainder count becomes
                // negative.
                string strRitht = StrJSS.Right(StrJSS.Length - strLeft.Length - sSelect.Length);
                switch (KuoHaoLX)
                {
                    //双层圆括号
                    case 1:
                        // Case 1 wraps the selection in ASCII parentheses. The caret moves just
                        // inside the opening bracket when nothing was selected, and just past the
                        // closing bracket otherwise.
                        aa = strLeft + "(" + sSelect + ")" + strRitht;
                        if (SelText == "")
                            SelStart = SelStart + 1;
                        else
                            SelStart = SelStart + SelText.Length + 2;

                        break;
                    //单层圆括号
                    case 2:
                        // Example for case 2: "abcdef" with SelStart 2 and SelText "cd" gives
                        // "ab（cd）ef", and SelStart becomes 2 + 2 + 2 = 6, which is after "）".
                        aa = strLeft + "（" + sSelect + "）" + strRitht;
                        if (SelText == "")
                            SelStart = SelStart + 1;
                        else
                            SelStart = SelStart + SelText.Length + 2;
                        break;
                    //单层扩号
                    case 3:
                        // Case 3 uses full-width braces. The caret offsets here are 2 and length +
                        // 3, unlike the 1 and length + 2 of the other cases.
                        aa = strLeft + "｛" + sSelect + "｝" + strRitht;
                        if (SelText == "")
                            SelStart = SelStart + 2;
                        else
                            SelStart = SelStart + SelText.Length + 3;
                        break;
                }
                return aa;
            }

        }

        /// <summary>
        /// 内存释放
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReleaseMemory(bool isApi = false)
        {
            // A failure while releasing memory is only logged, so callers never see an exception
            // from this method.
            try
            {
                ReleaseMem.RefreshMemory(isApi);
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("释放内存 出错-" + ex.Message);
            }
        }

        /// <summary>
        /// 判断定额是否存在，不存在则提示插入
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="BolTishi"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DekHasRegist(ZaoJia_Property dwgc, string strDekID, bool BolTishi)
        {
            // A registered entry with this DekId in the global quota list settles the check before
            // anything else is looked at.
            if (GlobalZaoJia.gSet.DeData.DeList.Count(h => h.DekId == strDekID && h.IsRegistered) > 0)
                return true;
            // An empty or null ID is treated as present, so no prompt is shown for it.
            if (string.IsNullOrEmpty(strDekID))
                return true;
            // Union removes duplicates, so a record that appears in more than one of the three
            // collections is counted once below.
            var ls = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
            // Only when more than 25 merged records carry this DekID is the quota reported
            // missing. BolTishi then only controls whether the user sees the message box, and the
            // result is false either way.
            if (ls.Count(h => h.DekID == strDekID) > 25)
            {
                if (BolTishi)
                {
                    MessageBox.Show("本条定额不存在，请到定额表插入,或检查个性化库是否加载成功!", "造价通", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return false;
            }
            return true;

        }


        /// <summary>
        /// 在工作区范围内设置窗口位置和大小
        /// </summary>
        /// <param name="window"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetWindowPos(Form window, int left, int top, int width, int height)
        {
            //登录条设置大小范围
            Rectangle resolution = Screen.GetWorkingArea(window); //工作区域不包括任务栏
            // The bounds come from the working area of the screen showing the window, which
            // excludes the taskbar.
            int screenWidth = resolution.Width;
            int screenHeight = resolution.Height;
            {
                // Each guard returns without touching the window, so an invalid request leaves the
                // current size and position in place. A left or top of zero is also rejected.
                if ((left <= 0 || top <= 0))
                    return;
            }
            {
                if ((left > screenWidth || top > screenHeight))
                    return;
            }
            // Example: in a 1920-wide working area, left 100 with width 1900 reaches 2000, so the
            // call is ignored.
            if (left + width > screenWidth || top + height > screenHeight)
                return;
            // Heights under 100 pixels are refused, even if they would fit on the screen.
            if (height < 100)
                return;
            window.Left = left;
            window.Top = top;
            window.Width = width;
            window.Height = height;
        }

        /// <summary>
        /// 是否是空行
        /// </summary>
        /// <param name="zhys"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEmptyRowOfYss(CostRecord zhys)
        {
            // A null record counts as not empty. Bh and Zhmc must both equal the empty string
            // exactly, so null or whitespace values do not count as empty.
            if (zhys != null && zhys.Bh == "" && zhys.Zhmc == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 除主材和抑扬费外，其他所有的人材机都需要汇总计算
        /// </summary>
        /// <param name="dezc"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNeedSum(ZaoJia_GC_Dezc dezc)
        {
            #region
            // Only the parents' IsChaiFen flags decide the result, and the item's own flag is
            // never read. The answer is true only if every ancestor up to the top is split.
            bool result = true;
            if (dezc.PbParent == null)
            {
                // 最上层直接汇总
                return true;
            }
            else if (dezc.PbParent != null)
            {
                // 上层属性是插分属性，则需要汇总,否则不需要汇总
                if (!dezc.PbParent.IsChaiFen)
                {
                    return false;
                }
                else
                {
                    // The method recurses upward one PbParent at a time. One non-split ancestor
                    // anywhere in the chain makes the whole result false.
                    return IsNeedSum(dezc.PbParent);
                }
            }
            return result;
            #endregion
        }

        /// <summary>
        /// 除主材和抑扬费外，其他所有的人材机都需要汇总计算
        /// </summary>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal SummaryFtRcjSl(ZaoJia_GC_Dezc dezc, int intLx = 1)
        {
            decimal result;
            #region 
            // The quantity is the product of Sjsl along the PbParent chain, and a non-split
            // ancestor makes it zero, matching the rule in IsNeedSum.
            result = new decimal(0);
            if (dezc.PbParent == null)
            {
                //最上层直接转换
                if (intLx == 1)
                {
                    // Example with intLx 1: a top item with Sjsl 2 under a DeParent whose Sjgcl is
                    // 10 gives 20. A child with Sjsl 0.5 under that split item then gives 0.5 × 20
                    // = 10.
                    return (dezc.Sjsl * dezc.DeParent.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl); //按实际工程量转换
                }
                else
                {
                    // Any other intLx skips the parent's Sjgcl, so the top level contributes only
                    // its own Sjsl.
                    return dezc.Sjsl.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl); //固定按设计工程量转换
                }
            }
            else if (dezc.PbParent != null)
            {
                // 上层属性是插分属性，则需要汇总,否则不需要汇总
                if (!dezc.PbParent.IsChaiFen)
                {
                    return 0;
                }
                else
                {
                    // Rounding to PreZCSl happens at every level, so a deep chain multiplies
                    // values that have already been rounded.
                    return (dezc.Sjsl * SummaryFtRcjSl(dezc.PbParent, intLx)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }
            return result;
            #endregion
        }

        /// <summary>
        /// 解析版本号获取自定义版本号
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSoftVersionOrZdy()
        {
            // A user-defined version string overrides the generated one completely.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsZdyVersion)
            {
                return GlobalZaoJia.gSet.UserDef.Basic.ZdyVersion;
            }
            return "V" + GlobalZaoJia.gSet.Version.Title + GlobalZaoJia.gSet.Version.Version + "(剩余天到期)";
        }

        /// <summary>
        /// 替换字符串中指定区段的内容
        /// </summary>
        /// <returns></returns> 
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReplaceYZB(string source, int start, int length, string segment, string oldValue, string newValue)
        {
            // The region from start of length characters is discarded, and segment, after its
            // oldValue-to-newValue replacement, goes in its place. Example: "abcXYZdef", 3, 3,
            // "XYZ", "Y", "1" gives "abcX1Zdef".
            string i = source.Substring(0, start);
            // Substring throws ArgumentOutOfRangeException when start + length goes past the end
            // of source.
            string j = source.Substring(start + length, source.Length - start - length);
            string m = segment.Replace(oldValue, newValue);
            return i + m + j;
        }

        /// <summary>
        /// 处理格式：主材信息价【12.012ksfjfdkj】11.00
        /// </summary>
        /// <param name="StrGJZ"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ChuliGJZ(string StrGJZ)
        {
            // Only the closing "】" is converted, to the full-width "）". An opening "【" is left as
            // it is.
            return StrGJZ.Replace("】", "）");
        }

        /// <summary>
        /// 获取文件系统保存地址
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSystemSavePath()
        {
            return GlobalZaoJia.gSet.UserDef.Save.SavePath;
        }

        /// <summary>
        /// 检查打开单位工程数量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckDwgcOpenNum()
        {
            // The check only warns: crossing 20 open projects shows a message and blocks nothing.
            var fileCount = GlobalZaoJia.LstXm.Count;
            if (fileCount > 20)
            {
                ExpMessageBox.Show(null, "您已打开超过20个单位工程，为了程序的稳定性和兼容性建议不要超过20个单位工程，否则软件可能有不稳定现象！\r\n    已经打开的工程不会受影响，目前您可以给暂时不用的工程进行单位工程\r\n文件退出等处理。", "造价通", MessageBoxButtons.OK, MessageBoxIcon.Information, true, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// 引用序号加一后重新组成 {序号}
        /// </summary>
        /// <param name="refText"></param>
        /// <param name="maxHm">当前合明最大行号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string IncreaseRefIndex(string refText, int maxHm)
        {
            // The outer delimiters are stripped before parsing. Example: "{5}" with maxHm 3 gives
            // 5 >= 3, so the result is "{6}". Values below maxHm are rebuilt unchanged.
            string d = refText.Substring(1, refText.Length - 2);
            if (d.StringToInt() >= maxHm)
            {
                d = (d.StringToInt() + 1).ToString();
            }
            d = "{" + d + "}";
            return d;
        }

        /// <summary>
        /// 引用序号减一后重新组成 {序号}
        /// </summary>
        /// <param name="refText"></param>
        /// <param name="maxHm">当前合明最大行号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string DecreaseRefIndex(string refText, int maxHm)
        {
            // This mirrors IncreaseRefIndex. Example: "{7}" with maxHm 4 becomes "{6}", and "{2}"
            // stays "{2}".
            string d = refText.Substring(1, refText.Length - 2);
            if (d.StringToInt() >= maxHm)
            {
                d = (d.StringToInt() - 1).ToString();
            }
            d = "{" + d + "}";
            return d;
        }

        /// <summary>
        /// 根据阶段重置表格显示数据层级
        /// </summary>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CollapeByFbcch(C1FlexGrid _flex, int lel, int intRowStart = 1)
        {
            #region
            // Rows before intRowStart are left untouched. Every later row whose tree level is lel
            // or deeper is collapsed, and rows above that level keep their state.
            for (int i = intRowStart; i < _flex.Rows.Count; i++)
            {
                if (_flex.Rows[i].Node.Level >= lel)
                {
                    _flex.Rows[i].Node.Collapsed = true;
                }
            }

            #endregion
        }

        /// <summary>
        /// 显示一行
        /// </summary>
        /// <param name="flexgrid"></param>
        /// <param name="row"></param>
        /// <param name="dataitem"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XianshiOneRow<T>(C1FlexGrid flexgrid, Row row, T dataitem)
        {
            // Public properties of T are matched to grid columns by exact name, so a property
            // without a column of the same name is skipped.
            var pinfo = typeof(T).GetProperties();
            foreach (var item in pinfo.Where(h => flexgrid.Cols.Contains(h.Name)))
            {
                row[item.Name] = item.GetValue(dataitem, null);
            }
            // The whole item is kept in the "Tag" column so the row can be traced back to its
            // source object.
            if (flexgrid.Cols.Contains("Tag"))
                row["Tag"] = dataitem;
        }

        /// <summary>
        /// 写入工程说明
        /// </summary>
        /// <param name="xmpro"></param>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFile_Company(XmProject_Data xmpro)
        {
            // The project must have at least one entry in gGcList, because the value is written to
            // entry 0.
            xmpro.gGcList[0].SetValue("工程说明", "存文件时间", GlobalZaoJia.gSet.Version.IntSoft == 1 ? "造价通" : "    ");
        }

        /// <summary>
        /// 替换低位非ASCII字符
        /// </summary>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReplaceLowOrderASCIICharacters(string tmp)
        {
            // The class covers U+0000 to U+001F, DEL (U+007F) and the no-break space (U+00A0). For
            // example, "a\tb" becomes "ab".
            string s = @"[\x00-\x1f\x7f\xa0]";
            return Regex.Replace(tmp, s, "");
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="_strurl"></param>
        /// <param name="_path"></param>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DownloadFile(string _strurl, string _path)
        {
            try
            {
                //---------建立远程连接,获取文件总长度------
                Int64 fileCount = 0;
                var stream = default(Stream);
                var streamReader = default(StreamReader);

                WebRequest myreq = null;
                WebResponse myresq = null;
                myreq = WebRequest.Create(_strurl);
                myresq = myreq.GetResponse();
                // ContentLength is -1 when the server sends no length, and that case is handled by
                // reading the whole stream first.
                fileCount = myresq.ContentLength;

                //--------远程流中取数据-----------
                stream = myresq.GetResponseStream();
                streamReader = new StreamReader(stream);

                //----将服务器传过来的数据全部读到abyByte字节数组中---
                byte[] abyBytes;
                if (fileCount < 0)
                {
                    // With an unknown length the stream is copied to memory in one go. fileCount
                    // stays negative, so the read loop below is skipped.
                    using (MemoryStream ms = new MemoryStream())
                    {
                        stream.CopyTo(ms);
                        abyBytes = ms.ToArray();
                    }
                }
                else
                {
                    abyBytes = new byte[fileCount];
                }

                //----repDataLen保存尚未读取的长度,将repDataLen初始化为应该读取的总长度---
                int repDataLen = abyBytes.Length;
                //--------已经读到文件的数据量-----
                int iBytesRec = 0;
                // fileCount never changes inside the loop. The loop ends when Read returns 0,
                // either because the stream is exhausted or because repDataLen has fallen to 0
                // once all bytes are in.
                while (!(fileCount <= 0))
                {
                    //------将流中的数据读入到字节数组中------
                    int downloaded = stream.Read(abyBytes, iBytesRec, repDataLen);
                    if (downloaded == 0)
                    {
                        break;
                    }
                    iBytesRec += downloaded;
                    repDataLen -= downloaded;
                }
                // OpenOrCreate does not truncate an existing file, so SetLength(0) is what stops a
                // longer old file from keeping stale bytes after the new data.
                using (FileStream fs = new FileStream(_path, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    fs.SetLength(0);//设置长度为0,用于覆盖以前的文件
                    fs.Write(abyBytes, 0, abyBytes.Length);
                    stream.Close();
                    streamReader.Close();
                }
                return;
            }
            catch (Exception)
            {
                // The bare throw rethrows with the original stack, so network and file errors
                // reach the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// 判断清单是否相同
        /// </summary>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSameQd(CostRecord h, CostRecord canZhao)
        {
            // Bh must match exactly, while name, feature text and unit are compared after
            // GetChuliStr normalisation.
            return h.Bh == canZhao.Bh && compareTwoStr(h.Mc, canZhao.Mc) && compareTwoStr(h.Qdtz, canZhao.Qdtz) && compareTwoStr(h.Dw, canZhao.Dw);
        }

        /// <summary>
        /// 比较两个字符串是否相等
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool compareTwoStr(string str1, string str2)
        {
            // A null argument throws from Replace inside GetChuliStr. Example: "(DN100)#" and "
            // DN100" both normalise to "DN100", so they compare equal.
            str1 = GetChuliStr(str1);
            str2 = GetChuliStr(str2);
            return str1 == str2;
        }

        /// <summary>
        /// 获取处理后的字符串
        /// </summary>
        /// <param name="str1"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetChuliStr(this string str1)
        {
            // Only ASCII parentheses and '#' are removed before trimming. Full-width brackets are
            // kept and still count in the comparison.
            str1 = str1.Replace("(", "");
            str1 = str1.Replace(")", "");
            str1 = str1.Replace("#", "");
            return str1.Trim();
        }

        /// <summary>
        /// 获取其它颜色
        /// </summary>
        /// <param name="colorRetrun"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetElseColor(ref Color colorRetrun)
        {
            bool IsOk = false;
            StringBuilder sbTemp = new StringBuilder(255);
            // The INI value holds up to 255 characters of semicolon-separated integers for the
            // dialog's custom colour slots. A missing key leaves the array empty.
            DllAPIHelp.GetPrivateProfileString("Else", "Color", "", sbTemp, 255, System.Windows.Forms.Application.StartupPath + @"\UserData\ZaoJiaMemory.ini");

            string s = sbTemp.ToString();
            int[] arrCustomColor = new int[]{
            };
            if (!string.IsNullOrEmpty(s))
            {
                // Each part goes through StringToInt, so the number of custom colours follows the
                // number of entries stored.
                arrCustomColor = s.Split(';').Select(h => h.StringToInt()).ToArray();
            }

            using (ColorDialog colorDlg = new ColorDialog())
            {
                // The dialog opens on the caller's current colour. If the user cancels,
                // colorRetrun stays unchanged and the method returns false.
                colorDlg.Color = colorRetrun;
                colorDlg.CustomColors = arrCustomColor;
                if (colorDlg.ShowDialog() == DialogResult.OK)
                {
                    colorRetrun = colorDlg.Color;
                    IsOk = true;
                    // Only an OK result saves the custom colour slots back as a semicolon-joined
                    // list, in the same format that was read above.
                    DllAPIHelp.WritePrivateProfileString("Else", "Color", string.Join(";", colorDlg.CustomColors), System.AppDomain.CurrentDomain.BaseDirectory + @"\UserData\ZaoJiaMemory.ini");

                }
            }
            return IsOk;
        }

        /// <summary>
        /// 拼接模糊查询正则表达式
        /// </summary>
        /// <param name="str"></param>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetStrRegex(string str)
        {
            // Null or empty input gives "" instead of going to Regex.Replace.
            if (string.IsNullOrEmpty(str)) return "";
            // Everything is removed except CJK characters from U+4E00 to U+9FA5, ASCII digits and
            // letters, and '('. For example, "钢管 DN-100)" becomes "钢管DN100".
            return Regex.Replace(str, @"[^一-龥0-9a-zA-Z(]", "");
        }

        public static string GetShowDogNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // An empty LockNames list gives "", and otherwise only the first name is used.
                if (Launcher.StartupProgram.LockNames.Count == 0) return "";
                string strDogNum_Nums = Launcher.StartupProgram.LockNames[0];
                // Without the IsNet setting, the text gets a prefix from GetShowNumUpdate. With
                // it, the raw name is returned.
                if (!GlobalZaoJia.gSet.UserDef.Dog.IsNet)
                {
                    //兼职加密 
                    return GetShowNumUpdate(strDogNum_Nums);
                }
                return strDogNum_Nums;
            }
        }

        /// <summary>
        /// 兼职加密和modules加密           签到进入--返回天数和服务器时间
        /// </summary>
        /// <param name="strDogNum_Nums"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetShowNumUpdate(string strDogNum_Nums)
        {
            // The only difference between the two outputs is the separator after "剩余", which is
            // ':' when IntSoft is 1 and '-' otherwise.
            if (GlobalZaoJia.gSet.Version.IntSoft == 1)
            {
                return "剩余:" + strDogNum_Nums;
            }
            return "剩余-" + strDogNum_Nums;
        }

        /// <summary>
        /// 根据列配置设置表格各列的显示与隐藏
        /// </summary>
        /// <param name="c1FlexGrid1"></param>
        /// <param name="m_ReportName"></param>
        /// <param name="_fileList"></param>
        /// <param name="IsXs"></param>
        /// <param name="intCzIndex"></param>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ApplyColumnVisibility(this C1FlexGrid c1FlexGrid1, string m_ReportName, List<fileinfo> _fileList, List<string> IsXs, int intCzIndex = 0)
        {
            try
            {
                // A null grid or a grid with no columns is left untouched.
                if (c1FlexGrid1 == null || c1FlexGrid1.Cols.Count == 0)
                    return;
                // With no IsXs entries, every column, including column 0, is made visible and the
                // stored settings are ignored.
                if (IsXs.Count == 0)
                {
                    for (int i = 0; i < c1FlexGrid1.Cols.Count; i++)
                    {
                        c1FlexGrid1.Cols[i].Visible = true;
                    }
                    return;
                }

                #region 重绘数据

                // The two SetGridScrollProperty calls bracket the updates, with false before and
                // true after, on the same grid.
                OperateView.SetGridScrollProperty(c1FlexGrid1, false, TreeStyleFlags.Symbols | TreeStyleFlags.Lines, true);
                //读取登记的工程量清单配置
                List<ColSet> _ColSet = GlobalZaoJia.gSet.UserDef.QdxmColSet.Where(h => h.ReportName == m_ReportName).ToList();

                // Column 0 is never touched here. Each other column is first made visible, so a
                // previous hide does not carry over, and is then given its saved Visible flag for
                // this ReportName if it has one.
                for (int i = 1; i < c1FlexGrid1.Cols.Count; i++)
                {
                    c1FlexGrid1.Cols[i].Visible = true; //必须附显示为真
                    var _firstColSet = _ColSet.FirstOrDefault(h => h.Key == c1FlexGrid1.Cols[i].Name);
                    if (_firstColSet != null)
                        c1FlexGrid1.Cols[i].Visible = _firstColSet.Visible;
                }

                for (int i = 0; i < _fileList.Count; i++)
                {
                    // An IsXs entry "@" + xmlx, matched case-insensitively, marks file i as
                    // hidden.
                    var strSet = "@" + _fileList[i].xmlx;
                    var yintIndex = IsXs.FirstOrDefault(h => h.Equals(strSet, System.StringComparison.CurrentCultureIgnoreCase));
                    //需要隐藏
                    if (yintIndex != null)
                    {
                        for (int j = 1; j < c1FlexGrid1.Cols.Count; j++)
                        {
                            var firstColSet = _ColSet.FirstOrDefault(h => h.Key == c1FlexGrid1.Cols[j].Name);
                            // Columns for file i are found by the suffix i + 1, with "_sum" totals
                            // excluded. Example: for the second file, "je2" is hidden but
                            // "je2_sum" stays visible.
                            if ((c1FlexGrid1.Cols[j].Name).EndsWith((i + 1).ToString()) && !(c1FlexGrid1.Cols[j].Name).EndsWith("_sum"))
                            {
                                c1FlexGrid1.Cols[j].Visible = false;
                            }
                        }
                    }
                    for (int j = 1; j < c1FlexGrid1.Cols.Count; j++)
                    {
                        var strSetCols = "@" + c1FlexGrid1.Cols[j].Name;
                        // Each IsXs entry is lowercased and tested as a substring of "@" + column
                        // name, so the test is case-sensitive on the column-name side.
                        var yintCOlSetList = IsXs.FirstOrDefault(h => strSetCols.Contains(h.ToLower()));
                        //需要隐藏
                        if (yintCOlSetList != null)
                        {
                            c1FlexGrid1.Cols[j].Visible = false;
                        }
                    }
                    // The same set of intCzIndex-suffixed columns is hidden on every pass of the
                    // file loop, whatever the file.
                    if (c1FlexGrid1.Cols.Contains("sl" + intCzIndex))
                        c1FlexGrid1.Cols["sl" + intCzIndex].Visible = false;
                    if (c1FlexGrid1.Cols.Contains("sljsz" + intCzIndex))
                        c1FlexGrid1.Cols["sljsz" + intCzIndex].Visible = false;
                    if (c1FlexGrid1.Cols.Contains("jsz" + intCzIndex))
                        c1FlexGrid1.Cols["jsz" + intCzIndex].Visible = false;
                    if (c1FlexGrid1.Cols.Contains("gclmjjs" + intCzIndex))
                        c1FlexGrid1.Cols["gclmjjs" + intCzIndex].Visible = false;
                    if (c1FlexGrid1.Cols.Contains("gjwz" + intCzIndex))
                        c1FlexGrid1.Cols["gjwz" + intCzIndex].Visible = false;
                    if (c1FlexGrid1.Cols.Contains("gjsm" + intCzIndex))
                        c1FlexGrid1.Cols["gjsm" + intCzIndex].Visible = false;
                
                }
                OperateView.SetGridScrollProperty(c1FlexGrid1, true, TreeStyleFlags.Symbols | TreeStyleFlags.Lines, true);
                #endregion
            }
            catch (Exception ex)
            {
                // Any error is logged and swallowed, so the caller does not learn whether the
                // column update finished.
                GlobalZaoJia.WriteLog("列显示发生错误" + ex.Message);
            }
        }

        /// <summary>
        /// 检查对比文件中是否有未能在其它文件中匹配的单位工程
        /// </summary>
        /// <param name="_filelist">文件列表</param>
        /// <param name="intlx">匹配方式</param>
        /// <returns>返回需要操作工程</returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZaoJia_Property CheckCzFile(List<fileinfo> _filelist, int intlx)
        {
            #region
            string downloadUrl = string.Empty;
            // The first file flagged xmcz is the reference. With none, the method returns null.
            var firstczfile = _filelist.FirstOrDefault(h => h.xmcz);
            if (firstczfile != null)
            {
                foreach (var itemdwgc in firstczfile.ZaojiaProperty_List)
                {
                    // A reference unit project is returned as soon as some other file has no
                    // project matching it under mode intlx. With no other files, All is true and
                    // nothing is returned.
                    if (!_filelist.Where(h => !h.Equals(firstczfile)).All(h => h.ZaojiaProperty_List.Any(h1 => GcFuctionHelper.CheckDwgcPp(h1, itemdwgc, intlx))))
                    {
                        return itemdwgc;
                    }
                }
            }
            return null;
            #endregion
        }

        /// <summary>
        /// 判断两个工程是否匹配 匹配方式1:单位工程名称和地点匹配2:专业编号匹配
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="dwgcCz"></param>
        /// <param name="G_IntGcppLx"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckDwgcPp(ZaoJia_Property dwgc, ZaoJia_Property dwgcCz, int G_IntGcppLx)
        {
            string dwgcData = GetDwgcPpData(dwgc, G_IntGcppLx);
            string dwgcCzData = GetDwgcPpData(dwgcCz, G_IntGcppLx);
            // An empty key on the reference side never matches. So a mode other than 1 or 2, which
            // makes GetDwgcPpData return "", matches nothing.
            if (string.IsNullOrEmpty(dwgcCzData)) return false;
            return dwgcData == dwgcCzData;
        }

        /// <summary>
        /// 获取工程匹配字符串 
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="G_IntGcppLx"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDwgcPpData(ZaoJia_Property dwgc, int G_IntGcppLx)
        {
            // Mode 1 keys on the parent's name plus the project's name, and mode 2 keys on the
            // stored 专业代码 value. Any other mode gives "".
            if (G_IntGcppLx == 1)
            {
                return GetParentAndItemName(dwgc);
            }
            else if (G_IntGcppLx == 2)
            {
                return dwgc.GetValue("工程编号", "专业代码");
            }

            return "";
        }

        /// <summary>
        /// 获取上级名称与单位工程名称
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetParentAndItemName(ZaoJia_Property dwgc)
        {
            // Example: a project "给排水" under a parent "1号楼" gives "1号楼-给排水". A project without a
            // parent gives just its own name.
            if (dwgc.Parent == null) return dwgc.Mc;
            return dwgc.Parent.Mc + "-" + dwgc.Mc;
        }

        /// <summary>
        /// 是否是给水排水，目前以专业名称是否包含水为基准
        /// </summary>
        /// <param name="xmpro"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsShuiliFile(XmProject_Data_Compare xmpro)
        {
            // The check is a plain substring test on the 专业编号 value. Since "给排水" contains "水", the
            // result is true exactly when the value contains "水" or "消防".
            string xm = xmpro.GetValue("工程名称", "专业编号").ToLower();
            if (xm.Contains("水") || xm.Contains("给排水") || xm.Contains("消防")) return true;
            return false;
        }
    }
}
