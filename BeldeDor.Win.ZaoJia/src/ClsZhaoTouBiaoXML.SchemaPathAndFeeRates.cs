/*
 * Selects the XSD schema that describes a bid or estimate exchange file, and refreshes the fee
 * rates of a unit project's fee-program rows. GetXsdFilePath chooses from the destination file
 * first, using its extension and the version read from it. It falls back to the source file's
 * extension only if that yields no path. UpdateFlAboutYgzFl_ZTB reads the project's discipline and
 * calculation-method settings. With them it either rebuilds each fee program from its template or
 * only rewrites rates on the existing rows, and then normalises which program is the default.
 */
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Linq;
using System.IO;
using BeldeDor.Win.ZaoJia.Common;
namespace BeldeDor.Win.ZaoJia
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// 获取XSD文件地址
        /// </summary>
        /// <returns></returns>
        public static string GetXsdFilePath(string StrXMLFile, string strDesFile)
        {
            // Stays empty only when no branch below matches. The caller gets an empty string if no
            // schema could be chosen.
            string xsdPath = string.Empty;
            string strDestExtension = Path.GetExtension(strDesFile);//目标文件扩展名
            // Path.GetExtension returns null only for a null path. A destination without an
            // extension gives an empty string, which reaches the default case. So any non-null
            // destination always sets a path here.
            if (strDestExtension != null)
            {
                // The version string read from the destination file drives the choice below. Its
                // decimal form is compared against 3.1: for example, "3.1" selects the older
                // schema and "3.2" the newer one.
                var version = GetFileVersion2014(strDesFile);
                var shipin = MathExtension.StringToDecimal(version);
                var lowerCase = strDestExtension.ToLower();
                switch (lowerCase)
                {
                    case ".bgd":
                    case ".gyz":
                    case ".jsj":
                        {
                            // The exact string "1.0" is tested before the numeric comparison.
                            // Without this check, 1.0 would also satisfy the 3.1 limit and select
                            // 5_0_1 instead of 5_1_5.
                            if (version == "1.0")
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_1_5.xsd";
                            }

                            else if (shipin <= 3.1M)
                            {
                                // This schema and the old .zbb one are looked up in the setup
                                // subfolder of the data directory, not in its root.
                                xsdPath = DirHelper.DataDir + @"setup/NewZF_Describe_5_0_1.xsd";
                            }
                            else
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_1_9.xsd";
                            }
                            break;
                        }
                    case ".gczj":
                    case ".jsyj":
                    case ".lccb":
                        {
                            xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_1_5.xsd";
                            break;
                        }
                    case ".zb5":
                        {
                            if (shipin <= 3.1M)
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_0_1.xsd";
                            }
                            else
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_0_5.xsd";
                            }
                            break;
                        }
                    case ".zbb":
                        {
                            if (shipin <= 3.1M)
                            {
                                xsdPath = DirHelper.DataDir + @"setup/NewZF_Describe_5_0_5.xsd";
                            }
                            else
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_0_9.xsd";
                            }
                            break;
                        }
                    case ".zbp":
                        {
                            if (shipin <= 3.1M)
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_0_1.xsd";
                            }
                            else
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_0_5.xsd";
                            }
                            break;
                        }
                    default:
                        // Every other destination extension, including an empty one, gets the
                        // newest schema.
                        xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_1_9.xsd";
                        break;
                }
            }

            // This fallback runs only when the destination path was null. It then chooses the
            // schema from the source file's extension alone, without any version check.
            if (string.IsNullOrEmpty(xsdPath))
            {
                var ext = Path.GetExtension(StrXMLFile);
                if (ext != null)
                {
                    var lowerCase = ext.ToLower();
                    switch (lowerCase)
                    {
                        case ".bgd":
                        case ".gyz":
                        case ".jsj":
                        case ".mhzj":
                        case ".jdsp":
                        case ".zj":
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_1_9.xsd";
                                break;
                            }
                        case ".gczj":
                        case ".jsyj":
                        case ".lccb":
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_1_5.xsd";
                                break;
                            }
                        case ".zb5":
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_0_5.xsd";
                                break;
                            }
                        case ".zbb":
                        case ".zbw":
                        case ".zb6":
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_0_9.xsd";
                                break;
                            }
                        case ".zbp":
                        case ".zjp":
                            {
                                xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_0_5.xsd";
                                break;
                            }
                    }
                }
            }

            // The last resort covers source extensions ending in .zb or .zbx that are not in the
            // list above.
            if (string.IsNullOrEmpty(xsdPath))
            {
                var extension = Path.GetExtension(StrXMLFile);
                if (extension.ToLower().EndsWith(".zb") || extension.ToLower().EndsWith(".zbx"))
                {
                    xsdPath = DirHelper.DataDir + @"NewZF_Describe_5_1_9.xsd";
                }
            }

            return xsdPath;
        }

        /// <summary>
        /// The settings are read from cell "0_0" of the project properties. clearJjcx selects
        /// between a full rebuild of fee rows from the template and an update of the rates on
        /// existing rows.
        /// </summary>
        public static void UpdateFlAboutYgzFl_ZTB(ZaoJia_Property dwgc, bool clearJjcx = true)
        {
            var gcMx = dwgc;
            //专业类籍
            var zylb = GcDataInitial.GetZYLBID(gcMx.GetValue("0_0", "Mjzylb"));
            var jjff = GlobalZaoJia.gSet.DeData.GetJjff(gcMx.GetValue("0_0", "Mjsffwjz"));
            //计算方法
            var jsffZH = gcMx.GetValue("0_0", "Mjsffbhbblpj");

            // Each entry in gJjcxList is one fee program, identified by Qfid, and each is
            // processed independently.
            foreach (var result in gcMx.dwgc_data.gJjcx.gJjcxList)
            {
                // First needs a calculation method whose zylb matches the project's discipline id.
                // Otherwise it throws.
                Jsff jsff = jjff.JsffList.First(o => (long)o.zylb == zylb);
                // These are the candidate rates for this program. A rate applies when its Jc text
                // contains the program's Fxm value.
                var JjcxFls = jsff.JjcxFlList.Where(o => o.Jc.Contains(result.Fxm.ToString())).ToList();
                if (clearJjcx)
                {
                    // If the method has no template with this Qfid, the program's existing rows
                    // are left untouched.
                    var jjcx = jjff.JjcxList.FirstOrDefault(o => o.Qfid == result.Qfid);
                    if (jjcx != null)
                    {
                        // All old rows for this Qfid are removed before the template rows are
                        // added. Without this, a repeated call would duplicate them.
                        gcMx.dwgc_data.gJjcx.gJjcx.RemoveAll(o => o.Qfid == result.Qfid);

                        int jjcxIndex = 0;
                        foreach (var mx in jjcx.LstJjcxMx)
                        {
                            // sjxh restarts at 1 for each program and follows template order, so
                            // three template lines get 1, 2 and 3.
                            jjcxIndex++;
                            var sjjjcx = new ZaoJia_GC_Jjcx
                            {
                                FyBh = mx.Fybh,
                                FyMc = mx.Fymc,
                                Jsgs = mx.Jsgs,
                                Fl = mx.Fl,
                                jsxh = mx.Jsxh,
                                Jsyj = mx.Jsyj,
                                Qfid = jjcx.Qfid,
                                Sjgs = mx.Sjgs,
                                sjxh = jjcxIndex,
                            };
                            // A candidate rate replaces the template's rate only if both its code
                            // and its name equal the row's code and name.
                            var jsFl = JjcxFls.FirstOrDefault(o => o.Dm == mx.Fybh && o.Mc == mx.Fymc);
                            if (jsFl != null)
                            {
                                sjjjcx.Fl = jsFl.Fl;
                            }
                            sjjjcx.Jsyj = mx.Jsyj;
                            gcMx.dwgc_data.gJjcx.gJjcx.Add(sjjjcx);
                        }

                    }
                }
                else
                {
                    // Without a rebuild, only rows whose fee code equals this program's Fxm have
                    // their rate replaced. Again, code and name must both match.
                    var jjcxs = gcMx.dwgc_data.gJjcx.gJjcx.Where(o => o.FyBh == result.Fxm.ToString());
                    foreach (var jjcx in jjcxs)
                    {
                        var sffl = JjcxFls.FirstOrDefault(o => o.Dm == jjcx.FyBh && o.Mc == jjcx.FyMc);
                        if (sffl != null)
                        {
                            jjcx.Fl = sffl.Fl;
                        }
                    }
                }
            }
            // More than one default program is ambiguous, so all flags are cleared. The step below
            // then picks a single default.
            if (gcMx.dwgc_data.gJjcx.gJjcxList.Count(o => o.Mrqf) > 1)
            {
                foreach (var jjcx in gcMx.dwgc_data.gJjcx.gJjcxList)
                {
                    jjcx.Mrqf = false;
                }
            }
            var mgjjcx = gcMx.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(o => o.Mrqf);
            // When no program is the default and there are at least two, the second one (index 1)
            // becomes the default. Example: three programs, two flagged, results in none flagged
            // and then the second flagged. A single unflagged program stays without a default.
            if (mgjjcx == null && gcMx.dwgc_data.gJjcx.gJjcxList.Count > 1)
            {
                gcMx.dwgc_data.gJjcx.gJjcxList[1].Mrqf = true;
            }
        }
    }
}
