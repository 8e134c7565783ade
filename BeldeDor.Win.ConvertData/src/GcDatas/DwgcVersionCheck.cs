/*
 * Brings a loaded unit-project data object up to the current data-file version, one version step
 * at a time, and reports the outcome as a string in which empty means success. DwgcBanBenSJ2013
 * reads the version stored in the file once and refuses files newer than the engine's
 * DwgcDataVersion. It then calls each private step whose threshold is above the stored version, in
 * ascending order from 900 to 906. Each step edits the shared dwgc.dwgc_data in place and ends by
 * writing its own target number into m_fileinfo.FileVersion, so a stop partway leaves the file
 * marked at the last completed step. Every method catches its own exceptions, shows them in a
 * message box and returns the same text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaSJ.Models;

namespace BeldeDor.Win.ConvertData.GcDatas
{
    /// <summary>
    /// 单位工程历史数据兼容
    /// </summary>
    public class DwgcVersionCheck
    {
        /// <summary>
        /// 获取单位工程数据并进行数据兼容
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        public string DwgcBanBenSJ2013(ZaoJia_Property dwgc)
        {
            // Any exception thrown below, including one caused by a null dwgc argument, is turned
            // into a shown and returned error message rather than propagated to the caller.
            try
            {
                // nDataFileVer holds the highest version this engine accepts.
                int nDataFileVer = 0;
                // nFileModelVer holds the version stored in the file and is read only once, so the
                // FileVersion writes made by the steps do not change which later steps run.
                int nFileModelVer = 0;
                //获取当前版本数据文件版本
                string strResult = string.Empty;

                // With no data loaded, the method returns an empty string, the same value callers
                // get on success, and no step runs.
                if (dwgc.dwgc_data == null)
                    return "";

                nDataFileVer = GlobalZaoJia.g_AppVar.DwgcDataVersion;
                //获取本地数据文件的版本
                if (dwgc.dwgc_data.m_fileinfo != null)
                {
                    nFileModelVer = dwgc.dwgc_data.m_fileinfo.FileVersion;
                }
                else
                {
                    // A missing file-info block is reported before any step runs, since every step
                    // later writes its version into that block.
                    return "获取文件信息失败！";
                }
                //判断当前引擎加载版本 < 数据文件版本
                if (nDataFileVer < nFileModelVer)
                {
                    // Example: with DwgcDataVersion 905 and a stored version of 906, this message
                    // is returned and the data is left untouched; equal versions pass this check.
                    return "该文件版本超出此理正工程量2013的支持的最大版本，理正软件将不支持打开！";
                }

                //数据兼容，经书自定义
                if (nFileModelVer < 900)
                {
                    // Each threshold test uses the original stored version, so the steps are
                    // cumulative: a file at 899 runs all seven steps and ends at 906, while a file
                    // at 903 runs only the 904, 905 and 906 steps.
                    strResult = dBanBen9to10(dwgc);
                    // A non-empty result from a step is its error text; returning it here stops
                    // the chain, so later steps never run on data that an earlier step could not
                    // finish.
                    if (strResult != "")
                    {
                        return strResult;
                    }
                }

                //数据兼容，实物量清单专项管理定额量
                if (nFileModelVer < 901)
                {
                    strResult = dBanBen10to11(dwgc);
                    if (strResult != "")
                    {
                        return strResult;
                    }
                }

                //数据兼容，规费、价差、省付金额与实付金额
                if (nFileModelVer < 902)
                {
                    strResult = dBanBen11to12(dwgc);
                    if (strResult != "")
                    {
                        return strResult;
                    }
                }

                //新增总承包服务费项目（费率）
                if (nFileModelVer < 903)
                {
                    strResult = dBanBen12to13(dwgc);
                    if (strResult != "")
                    {
                        return strResult;
                    }
                }

                //增加汇总大写金额、增加措施费合计项
                if (nFileModelVer < 904)
                {
                    strResult = dBanBen13to14(dwgc);
                    if (strResult != "")
                    {
                        return strResult;
                    }
                }

                //增加自定义表格：清单量、价格与合价对比表、人工价格对比表、甲供材料表、乙供材料表、乙供设备表、计日工表、计价表
                if (nFileModelVer < 905)
                {
                    strResult = dBanBen14to15(dwgc);
                    if (strResult != "")
                    {
                        return strResult;
                    }
                }

                //费用行披露项数据的兼容性处理
                if (nFileModelVer < 906)
                {
                    strResult = dBanBen15to16(dwgc);
                    if (strResult != "")
                    {
                        return strResult;
                    }
                }
                
                // Reached when every needed step succeeded or none was needed; strResult is then
                // empty, including for a file already at 906 or above that the engine still
                // accepts.
                return strResult;
            }
            catch (Exception err)
            {
                // The message is both shown and returned, so the caller only sees a non-empty
                // string and cannot tell an exception apart from a step's failure text.
                string strErr = "获取数据出错！\n" + err.Message + "\n数据文件不完整，请重新设置！";
                MessageBox.Show(strErr, "丁程筑价系统2013", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErr;
            }

        }

        /// <summary>
        /// 数据兼容，经书自定义
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private string dBanBen9to10(ZaoJia_Property dwgc)
        {
            // This step changes no records; it only raises the version number to 900.
            try
            {
                string strResult = string.Empty;
                // This repeats the caller's null check; when it fails, the returned text halts the
                // chain in DwgcBanBenSJ2013.
                if (dwgc.dwgc_data == null)
                    return "打开单位工程数据失败！";

                //设置文件版本
                dwgc.dwgc_data.m_fileinfo.FileVersion = 900;

                return strResult;
            }
            catch (Exception err)
            {
                // Each step's catch shows the error and returns it; DwgcBanBenSJ2013 then returns
                // that text unchanged, without showing a second message box.
                string strErr = "单位工程数据兼容处理出错！\n" + err.Message + "\n数据文件不完整，请重新设置！";
                MessageBox.Show(strErr, "丁程筑价系统2013", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErr;
            }

        }

        /// <summary>
        /// 数据兼容，实物量清单专项管理定额量
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private string dBanBen10to11(ZaoJia_Property dwgc)
        {
            try
            {
                string strResult = string.Empty;
                if (dwgc.dwgc_data == null)
                    return "打开单位工程数据失败！";

                //要转换之前，添加所有专项管理费用明细的实物量数量都为0的识别信息变量
                foreach (ZaoJia_GC_RcjHz rcj in dwgc.dwgc_data.gGchz.gDicRcjHz)
                {
                    // The flag is raised as soon as one record with RcjLb 1 and the unit text
                    // "(项)" is found, and the break skips the remaining records; this step never
                    // sets gDicIsCal to false, so with no match the flag keeps its earlier value.
                    if (rcj.RcjLb == 1 && rcj.Dw == "(项)")
                    {
                        dwgc.dwgc_data.gDicIsCal = true;
                        break;
                    }
                }

                //设置文件版本
                dwgc.dwgc_data.m_fileinfo.FileVersion = 901;

                return strResult;
            }
            catch (Exception err)
            {
                string strErr = "单位工程数据兼容处理出错！\n" + err.Message + "\n数据文件不完整，请重新设置！";
                MessageBox.Show(strErr, "丁程筑价系统2013", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErr;
            }

        }

        /// <summary>
        /// 数据兼容，规费、价差、省付金额与实付金额,规费实物量清单数量识别
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private string dBanBen11to12(ZaoJia_Property dwgc)
        {
            try
            {
                string strResult = string.Empty;
                if (dwgc.dwgc_data == null)
                    return "打开单位工程数据失败！";

                //规费和材料费、机械费的编译数值就为编译金额(1)
                //规费的实物量清单量为编译金额(2)，因此必须添加变量标记
                foreach (ZaoJia_GC_RcjHz rcj in dwgc.dwgc_data.gGchz.gDicRcjHz)
                {
                    // The same flag is set by a different rule: a record with RcjLb 2, RcjLbMx 2
                    // and a non-zero Sl; records whose Sl is 0 do not count, so a list in which
                    // all such records have Sl 0 leaves gDicIsCal unchanged.
                    if (rcj.RcjLb == 2 && rcj.RcjLbMx == 2 && rcj.Sl != 0)
                    {
                        dwgc.dwgc_data.gDicIsCal = true;
                        break;
                    }
                }

                //设置文件版本
                dwgc.dwgc_data.m_fileinfo.FileVersion = 902;

                return strResult;
            }
            catch (Exception err)
            {
                string strErr = "单位工程数据兼容处理出错！\n" + err.Message + "\n数据文件不完整，请重新设置！";
                MessageBox.Show(strErr, "丁程筑价系统2013", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErr;
            }

        }

        /// <summary>
        /// 数据兼容，新增总承包服务费项目（费率）
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private string dBanBen12to13(ZaoJia_Property dwgc)
        {
            try
            {
                string strResult = string.Empty;
                if (dwgc.dwgc_data == null)
                    return "打开单位工程数据失败！";

                // This step changes no records; it only raises the version number to 903.
                dwgc.dwgc_data.m_fileinfo.FileVersion = 903;

                return strResult;
            }
            catch (Exception err)
            {
                string strErr = "单位工程数据兼容处理出错！\n" + err.Message + "\n数据文件不完整，请重新设置！";
                MessageBox.Show(strErr, "丁程筑价系统2013", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErr;
            }

        }

        /// <summary>
        /// 数据兼容，增加汇总大写金额、增加措施费合计项
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private string dBanBen13to14(ZaoJia_Property dwgc)
        {
            try
            {
                string strResult = string.Empty;
                if (dwgc.dwgc_data == null)
                    return "打开单位工程数据失败！";

                // This step changes no records; it only raises the version number to 904.
                dwgc.dwgc_data.m_fileinfo.FileVersion = 904;

                return strResult;
            }
            catch (Exception err)
            {
                string strErr = "单位工程数据兼容处理出错！\n" + err.Message + "\n数据文件不完整，请重新设置！";
                MessageBox.Show(strErr, "丁程筑价系统2013", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErr;
            }

        }

        /// <summary>
        /// 数据兼容，增加自定义表格：清单量、价格与合价对比表、人工价格对比表、甲供材料表、乙供材料表、乙供设备表、计日工表、计价表
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private string dBanBen14to15(ZaoJia_Property dwgc)
        {
            try
            {
                string strResult = string.Empty;
                if (dwgc.dwgc_data == null)
                    return "打开单位工程数据失败！";

                  //清单量
                if (dwgc.dwgc_data.gGchz.gDicClSlTzb == null)
                    dwgc.dwgc_data.gGchz.gDicClSlTzb = new List<ZaoJia_GC_RcjHz>();

                //承包人用工汇总表
                if (dwgc.dwgc_data.gGchz.gDicClJgTzb == null)
                    dwgc.dwgc_data.gGchz.gDicClJgTzb = new List<ZaoJia_GC_RcjHz>();

                //价格与合价对比表
                if (dwgc.dwgc_data.gGchz.gDicRgJgTzb == null)
                    dwgc.dwgc_data.gGchz.gDicRgJgTzb = new List<ZaoJia_GC_RcjHz>();

              
                    //发包人供应材料表
                    if (dwgc.dwgc_data.gGchz.gDicJgClTzb == null)
                    dwgc.dwgc_data.gGchz.gDicJgClTzb = new List<ZaoJia_GC_RcjHz>();

                    //承包人供应材料表
                    if (dwgc.dwgc_data.gGchz.gDicRzrjclTzb == null)
                    dwgc.dwgc_data.gGchz.gDicRzrjclTzb = new List<ZaoJia_GC_RcjHz>();

                //分包文件大小写检查
                if (dwgc.dwgc_data.gGchz.gDicDwhz_Before == null)
                    dwgc.dwgc_data.gGchz.gDicDwhz_Before = new List<ZaoJia_GC_Dwhz>();

                // Before the version is marked 905, the checks above give each of the six
                // collections an empty list when it is null, so later code can iterate them
                // without null tests; lists that already exist, even non-empty ones, are kept as
                // they are.
                dwgc.dwgc_data.m_fileinfo.FileVersion = 905;

                return strResult;
            }
            catch (Exception err)
            {
                string strErr = "单位工程数据兼容处理出错！\n" + err.Message + "\n数据文件不完整，请重新设置！";
                MessageBox.Show(strErr, "丁程筑价系统2013", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErr;
            }

        }

        /// <summary>
        /// 费用行披露项数据兼容，规费实物量清单数量识别，并将总包费用项设置为手动项。
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private string dBanBen15to16(ZaoJia_Property dwgc)
        {
            try
            {
                string strResult = string.Empty;
                if (dwgc.dwgc_data == null)
                    return "打开单位工程数据失败！";

                //规费实物量清单数量识别
                foreach (ZaoJia_GC_RcjHz rcj in dwgc.dwgc_data.gGchz.gDicRcjHz)
                {
                    // This repeats the rule of the 902 step, so files already at 902 to 905, which
                    // skip that step, are also checked before they reach 906.
                    if (rcj.RcjLb == 2 && rcj.RcjLbMx == 2 && rcj.Sl != 0)
                    {
                        dwgc.dwgc_data.gDicIsCal = true;
                        break;
                    }
                }

                //将总包费用项设置为手动项
                foreach (GcZhysRecord s1 in dwgc.dwgc_data.gZhys.gDicFbfx)
                {
                    // In gDicFbfx, only records with Fbcch 5 whose Qdzm_Src is exactly "总包" are
                    // switched; the loop has no break, so every matching record changes.
                    if (s1.Fbcch == 5 && s1.Qdzm_Src == "总包")
                    {
                        // GetHashCode on an enum value yields its underlying integer, which is the
                        // form EditFlag stores.
                        s1.EditFlag = EnumEditFlag.Manual.GetHashCode();
                    }
                }

                // gDicDjCsxm uses the same Fbcch 5 rule as gDicFbfx.
                foreach (GcZhysRecord s1 in dwgc.dwgc_data.gZhys.gDicDjCsxm)
                {
                    if (s1.Fbcch == 5 && s1.Qdzm_Src == "总包")
                    {
                        s1.EditFlag = EnumEditFlag.Manual.GetHashCode();
                    }
                }

                // gDicZjCsxm uses a different rule: here Fbcch 6 or 7 marks the records to switch
                // to manual.
                foreach (GcZhysRecord s1 in dwgc.dwgc_data.gZhys.gDicZjCsxm)
                {
                    if ((s1.Fbcch == 7 || s1.Fbcch == 6) && s1.Qdzm_Src == "总包")
                    {
                        s1.EditFlag = EnumEditFlag.Manual.GetHashCode();
                    }
                }

                // The version is written last, so an exception in any loop above leaves
                // FileVersion at its earlier value even though some records may already have
                // changed.
                dwgc.dwgc_data.m_fileinfo.FileVersion = 906;

                return strResult;
            }
            catch (Exception err)
            {
                string strErr = "单位工程数据兼容处理出错！\n" + err.Message + "\n数据文件不完整，请重新设置！";
                MessageBox.Show(strErr, "丁程筑价系统2013", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErr;
            }

        }

    }
}
