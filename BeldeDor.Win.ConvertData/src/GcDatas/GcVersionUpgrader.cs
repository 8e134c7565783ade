/*
 * Upgrades a loaded budget project in place, from whatever version its file header records up to
 * 918, and returns an empty string on success or a message text on refusal or failure. The public
 * entry first checks the header against the running program's version, then runs the private steps
 * in ascending order, each only if the original file version is below that step's number. Each
 * step edits the project's entries, then sets FileVersion and CheckVersion to its own number, so a
 * stopped chain leaves the header at the last step that finished. Steps that touch an entry's
 * `dwgc_data` share one pattern: load it if null, edit it, serialize it back, dispose it and set
 * it to null, so the next step must load it again. Several steps edit the `gDicQfbl` table by
 * copying it to a list, inserting or removing key/value pairs by position, and rebuilding the
 * dictionary from that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System;
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ConvertData.GcDatas
{
    /// <summary>
    /// 土建版本转换
    /// </summary>
    public class GcVersionUpgrader
    {
        /// <summary>
        /// 报价文件版本转换；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ProjectBanBenSJ2013(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Control flow: reject files without header info, reject files that need a newer
            // program, reject files newer than the program, then run every upgrade step above the
            // file's version. The first step that returns a non-empty string ends the chain and
            // that string is returned. An empty result means the project is now at version 918, or
            // was already there.
            try
            {
                //版本
                int _appVersion = 0;
                // Read once and never re-read, so later comparisons use the version the file had
                // on arrival even though each step overwrites `m_fileinfo.FileVersion`.
                int _fileVerion = 0;
                string strMsg = string.Empty;
                //程序版本
                _appVersion = ZaoJiaSJ.Models.GlobalZaoJia.g_AppVar.Version;
                // A missing header is the only case that is taken to mean the data is not a budget
                // file. No step runs and the data is left unchanged.
                if (xmProjectData.m_fileinfo != null)
                {
                    //文件版本
                    _fileVerion = xmProjectData.m_fileinfo.FileVersion;
                }
                else
                {
                    return "该文件不是预算文件！";
                }
                //检测版本
                int _checkversion = xmProjectData.m_fileinfo.CheckVersion;
                //如果检测版本大于当前，说明程序需要升级
                if (_checkversion > _appVersion)
                {
                    // CheckVersion is the minimum program version the file asks for. Example: a
                    // file stamped 918 opened by a program reporting 917 stops here with the
                    // upgrade message.
                    return "打开文件失败，请检测算量软件是否进行升级！";
                }
                //判断版本是否兼容
                if (_appVersion < _fileVerion)
                {
                    // Only the file's own version is compared here. A file whose CheckVersion is
                    // still within range but whose FileVersion is higher is turned away as
                    // incompatible.
                    return "打开文件版本大于当前程序版本，不兼容！";
                }
                // Each following test reads "file older than N, so apply step N". Example: a file
                // at 905 skips steps 900–905 and runs 906 through 918, which is thirteen steps. A
                // file at 918 runs none of them and receives the empty initial message.
                if (_fileVerion < 900)
                {
                    strMsg = _900(xmProjectData);
                    // Steps report failure by returning text and not by throwing, so this check is
                    // what halts the chain. Project data changed by the failing step before its
                    // error stays changed, and the header keeps the previous step's number.
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 901)
                {
                    strMsg = _901dwgc_qfcsclfsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 902)
                {
                    strMsg = _902nodwgc_qfcsclfsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 903)
                {
                    strMsg = _903(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 904)
                {
                    strMsg = _904(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 905)
                {
                    strMsg = _905dwgc_qfcsclfsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 906)
                {
                    strMsg = _906dwgc_qfcsclf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 907)
                {
                    strMsg = _907dwgc_qfcsclfsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 908)
                {
                    strMsg = _908(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 909)
                {
                    strMsg = _909(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 910)
                {
                    strMsg = _910dwgc_qfcsclfsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 911)
                {
                    strMsg = _911dwgc_qfcsclfsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 912)
                {
                    strMsg = _912dwgc_zs(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 913)
                {
                    strMsg = _913dwgc_bmsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 914)
                {
                    strMsg = _914dwgc_qfcsclfsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 915)
                {
                    strMsg = _915dwgc_qfcsclfsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 916)
                {
                    strMsg = _916(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 917)
                {
                    strMsg = _917dwgc_bmsf(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                if (_fileVerion < 918)
                {
                    strMsg = _918(xmProjectData);
                    if (strMsg != "")
                        return strMsg;
                }
                // At this point strMsg holds the empty result of the last step that ran, or its
                // initial empty value if none ran.
                return strMsg;
            }
            catch (Exception ex)
            {
                // Each step catches its own exceptions, so this handler covers failures in the
                // checks above, for example a null `xmProjectData` when its header is read.
                string strErrInfo = "预算文件版本转换出错！\r\n" + ex.Message + "\r\n";
                // The message box is shown before the text is returned, so the user has already
                // seen the error when the caller receives the same string. The steps do the same
                // thing, which means a caller showing the text again would display it twice.
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换900；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _900(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Version stamp only: no project data changes. Steps 902, 903, 904, 908, 916 and 918
            // follow the same shape.
            try
            {
                string strMsg = string.Empty;
                //预算文件版本900
                xmProjectData.m_fileinfo.FileVersion = 900;
                // Both fields always move together in every step, so after any completed step
                // CheckVersion equals FileVersion. On the next open, the program must therefore be
                // at least this version.
                xmProjectData.m_fileinfo.CheckVersion = 900;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换900出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换901，处理调整输出文件中措施费输出方式的增加；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _901dwgc_qfcsclfsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Gives each entry with Lb 3 a hidden `dwgc_qfcsclfsf` property in its `dwgc_zs` group
            // and hides `dwgc_barote`. Only `DicProperty` is touched, so `dwgc_data` is not loaded
            // or saved here.
            try
            {
                string strMsg = string.Empty;
                //dwgc_qfcsclfsf设置
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    // Entries with any other Lb are left as they are. The `dwgc_zs` key is looked
                    // up directly, so it must exist on each Lb 3 entry.
                    if (gc.Lb == 3)
                    {
                        //dwgc_zs设置
                        if (gc.DicProperty["dwgc_zs"].FirstOrDefault(p => p.Bm == "dwgc_qfcsclfsf") != null)
                            continue;
                        // Reaching this line means the property was absent. Entries that already
                        // have it are skipped whole, `dwgc_barote` included, so repeating the step
                        // adds no duplicate.
                        ZaoJiaSJ.Models._Property lzgk_Property = new BeldeDor.Win.ZaoJiaSJ.Models._Property();
                        lzgk_Property.Bm = "dwgc_qfcsclfsf";
                        lzgk_Property.Mc = "10041"; //暂时取严格区分
                        lzgk_Property.Value = "";
                        lzgk_Property.Lb = 0;
                        lzgk_Property.IsShow = false;
                        // Appended at the end of the group, with an empty Value and IsShow false.
                        gc.DicProperty["dwgc_zs"].Add(lzgk_Property);
                        // The variable is reused to find `dwgc_barote`. If that property is
                        // missing, nothing is hidden and the step still succeeds.
                        lzgk_Property = gc.DicProperty["dwgc_zs"].FirstOrDefault(p => p.Bm == "dwgc_barote");
                        //不显示
                        if (lzgk_Property != null) lzgk_Property.IsShow = false;
                    }
                }
                //预算文件版本901
                xmProjectData.m_fileinfo.FileVersion = 901;
                xmProjectData.m_fileinfo.CheckVersion = 901;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换901出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换902；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _902nodwgc_qfcsclfsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Version stamp only. No entry is read or changed.
            try
            {
                string strMsg = string.Empty;
                //预算文件版本902
                xmProjectData.m_fileinfo.FileVersion = 902;
                xmProjectData.m_fileinfo.CheckVersion = 902;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换902出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换903；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _903(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Version stamp only. No entry is read or changed.
            try
            {
                string strMsg = string.Empty;
                //预算文件版本903
                xmProjectData.m_fileinfo.FileVersion = 903;
                xmProjectData.m_fileinfo.CheckVersion = 903;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换903出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换904；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _904(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Version stamp only. No entry is read or changed.
            try
            {
                string strMsg = string.Empty;
                //预算文件版本904
                xmProjectData.m_fileinfo.FileVersion = 904;
                xmProjectData.m_fileinfo.CheckVersion = 904;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换904出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换905，处理软件中计算项时人工增加；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _905dwgc_qfcsclfsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Lb 1 entries drop two property groups and get a visible `tzrgxs` property. Lb 3
            // entries get a visible `isShowPvNum` property, which step 917 later hides, and have
            // their data saved.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 1)
                    {
                        // Removes whole groups keyed `causxs` and `rgpsfs3` from the entry's
                        // property map, not single properties inside `dwgc_zs`.
                        gc.DicProperty.Remove("causxs");
                        gc.DicProperty.Remove("rgpsfs3");
                        ZaoJiaSJ.Models._Property jwj_Property = new BeldeDor.Win.ZaoJiaSJ.Models._Property();
                        jwj_Property.Bm = "tzrgxs";
                        jwj_Property.Mc = "10042"; //起始排序序号
                        jwj_Property.Value = "1";
                        jwj_Property.Lb = 0;
                        jwj_Property.IsShow = true;
                        // The new property goes immediately before `dwgc_barote`, which must
                        // therefore be present. Example: [a, dwgc_barote, b] becomes [a, tzrgxs,
                        // dwgc_barote, b].
                        gc.DicProperty["dwgc_zs"].Insert(gc.DicProperty["dwgc_zs"].IndexOf(gc.DicProperty["dwgc_zs"].FirstOrDefault(p => p.Bm == "dwgc_barote")), jwj_Property);
                    }
                    if (gc.Lb == 3)
                    {
                        // Load-on-demand: data already in memory is used as is. A load failure
                        // returns a message that stops the whole chain with FileVersion still at
                        // 904, and entries earlier in the list have already been changed by this
                        // step.
                        if (gc.dwgc_data == null)
                        {
                            if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                            {
                                return "DeserializeDWGC_Inter函数报错，请修复！";
                            }
                        }
                        ZaoJiaSJ.Models._Property jwj_Property1 = new BeldeDor.Win.ZaoJiaSJ.Models._Property();
                        jwj_Property1.Bm = "isShowPvNum";
                        jwj_Property1.Mc = "10042"; //拆分后增加人工
                        jwj_Property1.Value = "1";
                        jwj_Property1.Lb = 0;
                        jwj_Property1.IsShow = true;
                        gc.DicProperty["dwgc_zs"].Add(jwj_Property1);
                        // Writes the entry back, then disposes and clears `dwgc_data`. This
                        // happens even when the data was already loaded before the step, so each
                        // step ends with every Lb 3 entry unloaded.
                        GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                        if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                //预算文件版本905
                xmProjectData.m_fileinfo.FileVersion = 905;
                xmProjectData.m_fileinfo.CheckVersion = 905;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换905出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换906，处理软件中计算项时管理费，利润增加；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _906dwgc_qfcsclf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // For each Lb 3 entry, moves a fixed set of named rows to the end of the `gDicQfbl`
            // table in the order listed below. Every moved row gets fresh default values, then the
            // table is saved back.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        if (gc.dwgc_data == null)
                        {
                            if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                            {
                                return "DeserializeDWGC_Inter函数报错，请修复！";
                            }
                        }
                        // The dictionary is copied to a list so that rows can be removed, appended
                        // and inserted by position. The dictionary is rebuilt from the list after
                        // the loop.
                        List<KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>> listQfb = gc.dwgc_data.gGchz.gDicQfbl.ToList();
                        //列排序
                        List<string> listStr = new List<string>();
                        listStr.Add("定额（基价）人工费");
                        listStr.Add("乙供材料费");
                        listStr.Add("设备费");
                        listStr.Add("市场价材料费");
                        listStr.Add("定额（基价）机械费");
                        listStr.Add("定额（基价）管理费");
                        listStr.Add("定额（基价）利润");
                        listStr.Add("安全文明施工费");
                        listStr.Add("临时设施费");
                        listStr.Add("工程特征调整");
                        listStr.Add("其他项目清单");
                        listStr.Add("甲供材料设备费价差");
                        listStr.Add("材料差合计（市场）");
                        listStr.Add("材料差合计（定价）");
                        listStr.Add("人材机差合计");
                        listStr.Add("采购保管费");
                        listStr.Add("采购及保管费");
                        listStr.Add("暂估价甲供材价差");
                        listStr.Add("暂估价材料差");
                        listStr.Add("暂估价人工费");
                        listStr.Add("暂估价机械费");
                        listStr.Add("暂估价管理费");
                        listStr.Add("暂估价利润");
                        listStr.Add("安装费用小计");
                        listStr.Add("总价措施项目费");
                        listStr.Add("税金");
                        listStr.Add("安全生产责任保险费");
                        listStr.Add("增值税");
                        listStr.Add("暂估总价（除材料、设备）");
                        listStr.Add("暂估价材料、设备");
                        listStr.Add("规费合计");
                        listStr.Add("脚手架搭拆费");
                        listStr.Add("夜间施工增加费");
                        listStr.Add("二次搬运费");
                        listStr.Add("冬、雨期施工增加费");
                        listStr.Add("模板子目人工费");
                        listStr.Add("模板子目材料费");
                        listStr.Add("模板子目机械费");
                        listStr.Add("模板子目管理费");
                        listStr.Add("垂直运输费");
                        listStr.Add("超高增加费");
                        listStr.Add("大型机械设备安拆费");
                        listStr.Add("垂直运输及超高增加费");
                        listStr.Add("施工技术措施项目费");
                        listStr.Add("施工组织措施项目费");
                        listStr.Add("其他施工组织措施项目费");
                        listStr.Add("措施项目小计");
                        listStr.Add("修正系数前脚手架费");
                        listStr.Add("修正系数人工统计");
                        listStr.Add("修正系数材料统计");
                        listStr.Add("修正系数后脚手架费");
                        listStr.Add("模板子目人材机管理费");
                        listStr.Add("模板子目利润");
                        listStr.Add("模板子目合计");
                        listStr.Add("unreadable_906_item55");
                        // The existing `模板子目合计` row is taken out ahead of the loop. The loop
                        // appends it again later with default values.
                        if (listQfb.Any((p => { return p.Key == "模板子目合计"; })))
                        {
                            listQfb.Remove(listQfb.FirstOrDefault(p => p.Key == "模板子目合计"));
                        }
                        // Reused for every name. Each pass builds a new value object, so no two
                        // rows share one instance.
                        int ipos = 0;
                        KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb> ikv;
                        ZaoJiaSJ.Models.ZaoJia_GC_Qfblb zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        foreach (string lisStr in listStr)
                        {
                            // Empty names are skipped, so an empty entry in the list adds no row
                            // with an empty key.
                            if (lisStr == "")
                                continue;
                            //指定位置插入
                            if (lisStr.Contains("本章"))
                            {
                                // Names containing `本章` use the form "anchor@name". Part [1]
                                // becomes the new row's key and any old row with that key is
                                // removed; the new row is then inserted before the row keyed by
                                // part [0]. Example: "X@Y" with [A, X, B] gives [A, Y, X, B]. The
                                // name must contain '@' and the anchor must exist.
                                zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                                zaojia_gc_qfbl.BlLb = 2;
                                zaojia_gc_qfbl.Blsz = 0;
                                zaojia_gc_qfbl.FyBh = "";
                                zaojia_gc_qfbl.FyMc = lisStr.Split('@')[1];
                                if (listQfb.Any(p => p.Key == zaojia_gc_qfbl.FyMc))
                                {
                                    listQfb.Remove(listQfb.FirstOrDefault(p => p.Key == zaojia_gc_qfbl.FyMc));
                                }
                                ipos = listQfb.IndexOf(listQfb.FirstOrDefault(p => p.Key == lisStr.Split('@')[0]));
                                ikv = new KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>(zaojia_gc_qfbl.FyMc, zaojia_gc_qfbl);
                                listQfb.Insert(ipos, ikv);
                            }
                            else
                            {
                                // Plain names: an existing row with that key is removed and
                                // replaced at the end by a row with BlLb 2, Blsz 0 and empty FyBh,
                                // so any earlier values of that row are lost. Example: [a, 税金, b]
                                // becomes [a, b, …, 税金] after the 税金 pass.
                                zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                                zaojia_gc_qfbl.BlLb = 2;
                                zaojia_gc_qfbl.Blsz = 0;
                                zaojia_gc_qfbl.FyBh = "";
                                zaojia_gc_qfbl.FyMc = lisStr;
                                if (listQfb.Any(p => p.Key == zaojia_gc_qfbl.FyMc))
                                {
                                    listQfb.Remove(listQfb.FirstOrDefault(p => p.Key == zaojia_gc_qfbl.FyMc));
                                }
                                ikv = new KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>(zaojia_gc_qfbl.FyMc, zaojia_gc_qfbl);
                                listQfb.Add(ikv);
                            }
                        }
                        // ToDictionary throws on a repeated key. The loop avoids this by removing
                        // each key before adding it, so the list holds each name once.
                        gc.dwgc_data.gGchz.gDicQfbl = listQfb.ToDictionary(q => q.Key, q => q.Value);
                        GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                        if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                //预算文件版本906
                xmProjectData.m_fileinfo.FileVersion = 906;
                xmProjectData.m_fileinfo.CheckVersion = 906;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换906出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换907，处理软件中工程信息labelExportArray决定增加；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _907dwgc_qfcsclfsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Appends two properties to `dwgc_zs` on each Lb 3 entry: a visible
            // `labelExportArray1` with Value "1", then a hidden one. There is no check for
            // existing properties, so running the step again would add them twice.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        if (gc.dwgc_data == null)
                        {
                            if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                            {
                                return "DeserializeDWGC_Inter函数报错，请修复！";
                            }
                        }
                        ZaoJiaSJ.Models._Property gcPropert = new ZaoJiaSJ.Models._Property();
                        gcPropert.Bm = "labelExportArray1";
                        gcPropert.Mc = "10041"; //是否导出
                        gcPropert.Value = "1";
                        gcPropert.Lb = 0;
                        gcPropert.IsShow = true;
                        // Appended at the end of the group. The second property below follows it
                        // and is created with IsShow false.
                        gc.DicProperty["dwgc_zs"].Add(gcPropert);
                        gcPropert = new ZaoJiaSJ.Models._Property();
                        gcPropert.Bm = "unreadable_907_bm";
                        gcPropert.Mc = "unreadable_907_mc";
                        gcPropert.Value = "unreadable_907_value";
                        gcPropert.Lb = 0;
                        gcPropert.IsShow = false;
                        gc.DicProperty["dwgc_zs"].Add(gcPropert);
                        GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                        if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                //预算文件版本907
                xmProjectData.m_fileinfo.FileVersion = 907;
                xmProjectData.m_fileinfo.CheckVersion = 907;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换907出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换908；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _908(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Version stamp only. No entry is read or changed.
            try
            {
                string strMsg = string.Empty;
                //预算文件版本908
                xmProjectData.m_fileinfo.FileVersion = 908;
                xmProjectData.m_fileinfo.CheckVersion = 908;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换908出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换909，dwgc_zs中增加不显示的属性；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _909(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Appends one hidden property to `dwgc_zs` on each Lb 3 entry, then saves and unloads
            // the entry's data like the neighbouring steps.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        if (gc.dwgc_data == null)
                        {
                            if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                            {
                                return "DeserializeDWGC_Inter函数报错，请修复！";
                            }
                        }
                        //dwgc_zs设置
                        ZaoJiaSJ.Models._Property lzgk_Property = new ZaoJiaSJ.Models._Property();
                        lzgk_Property.Bm = "unreadable_909_bm";
                        lzgk_Property.Mc = "unreadable_909_mc";
                        lzgk_Property.Value = "unreadable_909_value";
                        lzgk_Property.Lb = 0;
                        lzgk_Property.IsShow = false;
                        // The change is made in `DicProperty` while `dwgc_data` is loaded. The
                        // entry is then serialized, even though `dwgc_data` itself is not edited
                        // here.
                        gc.DicProperty["dwgc_zs"].Add(lzgk_Property);
                        GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                        if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                //预算文件版本909
                xmProjectData.m_fileinfo.FileVersion = 909;
                xmProjectData.m_fileinfo.CheckVersion = 909;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换909出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换910，处理软件中脚手架费中---脚手架增加其他子目；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _910dwgc_qfcsclfsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Replaces the row keyed `____1p4.1` in each Lb 3 entry's `gDicQfbl` with two rows
            // whose keys carry that anchor before '@'. The two rows end up where the anchor was.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        if (gc.dwgc_data == null)
                        {
                            if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                            {
                                return "DeserializeDWGC_Inter函数报错，请修复！";
                            }
                        }
                        // A list copy of the table so that rows can be inserted by position. The
                        // dictionary is rebuilt from it below.
                        List<KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>> listQfb = gc.dwgc_data.gGchz.gDicQfbl.ToList();
                        int ipos = 0;
                        ZaoJiaSJ.Models.ZaoJia_GC_Qfblb zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl.BlLb = 2;
                        zaojia_gc_qfbl.Blsz = 0;
                        zaojia_gc_qfbl.FyBh = "";
                        zaojia_gc_qfbl.FyMc = "____1p4.1@脚手架搭拆（其他子目1）";
                        // The anchor row must exist. Its position is found once, and both inserts
                        // use that position.
                        ipos = listQfb.IndexOf(listQfb.FirstOrDefault(p => p.Key == "____1p4.1"));
                        KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb> ikv = new KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>(zaojia_gc_qfbl.FyMc, zaojia_gc_qfbl);
                        // First insert shifts the anchor one place down. Example: [A, ____1p4.1,
                        // B] with ipos 1 becomes [A, 其他子目1, ____1p4.1, B].
                        listQfb.Insert(ipos, ikv);
                        zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl.BlLb = 2;
                        zaojia_gc_qfbl.Blsz = 0;
                        zaojia_gc_qfbl.FyBh = "";
                        zaojia_gc_qfbl.FyMc = "____1p4.1@脚手架搭拆（其他子目2）";
                        ikv = new KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>(zaojia_gc_qfbl.FyMc, zaojia_gc_qfbl);
                        // Same position again, so this row lands before the first one: [A, 其他子目2,
                        // 其他子目1, ____1p4.1, B].
                        listQfb.Insert(ipos, ikv);
                        // Dropping the anchor leaves [A, 其他子目2, 其他子目1, B]. Running the step a
                        // second time would not find the anchor.
                        if (listQfb.Any(p => p.Key == "____1p4.1"))
                        {
                            listQfb.Remove(listQfb.FirstOrDefault(p => p.Key == "____1p4.1"));
                        }

                        // The rebuilt dictionary replaces the old one on the loaded data, which
                        // the next line serializes.
                        gc.dwgc_data.gGchz.gDicQfbl = listQfb.ToDictionary(q => q.Key, q => q.Value);
                        GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                        if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                //预算文件版本910
                xmProjectData.m_fileinfo.FileVersion = 910;
                xmProjectData.m_fileinfo.CheckVersion = 910;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换910出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换911，处理软件中模板超高增加费，设置其费用一般为0；
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _911dwgc_qfcsclfsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    // Lb 1 entries change only in `DicProperty`, so no data is loaded or saved for
                    // them.
                    if (gc.Lb == 1)
                    {
                        ZaoJiaSJ.Models._Property xm_Property = new ZaoJiaSJ.Models._Property();
                        xm_Property.Bm = "unreadable_911_bm1";
                        xm_Property.Mc = "unreadable_911_mc1";
                        xm_Property.Value = "";
                        xm_Property.Lb = 4;
                        xm_Property.IsShow = true;
                        gc.DicProperty["dwgc_zs"].Add(xm_Property);
                        xm_Property = new ZaoJiaSJ.Models._Property();
                        xm_Property.Bm = "unreadable_911_bm2";
                        xm_Property.Mc = "unreadable_911_mc2";
                        xm_Property.Value = "";
                        xm_Property.Lb = 4;
                        xm_Property.IsShow = true;
                        gc.DicProperty["dwgc_zs"].Add(xm_Property);
                    }
                    if (gc.Lb == 3)
                    {
                        if (gc.dwgc_data == null)
                        {
                            if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                            {
                                return "DeserializeDWGC_Inter函数报错，请修复！";
                            }
                        }
                        List<KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>> listQfb = gc.dwgc_data.gGchz.gDicQfbl.ToList();
                        int ipos = 0;
                        ZaoJiaSJ.Models.ZaoJia_GC_Qfblb zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl.BlLb = 2;
                        zaojia_gc_qfbl.Blsz = 0;
                        zaojia_gc_qfbl.FyBh = "";
                        zaojia_gc_qfbl.FyMc = "____1p7.2.1.3@模板子目超高增加费";
                        ipos = listQfb.IndexOf(listQfb.FirstOrDefault(p => p.Key == "____1p7.2.1.3"));
                        KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb> ikv = new KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>(zaojia_gc_qfbl.FyMc, zaojia_gc_qfbl);
                        listQfb.Insert(ipos, ikv);

                        gc.dwgc_data.gGchz.gDicQfbl = listQfb.ToDictionary(q => q.Key, q => q.Value);
                        GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                        if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                //预算文件版本911
                xmProjectData.m_fileinfo.FileVersion = 911;
                xmProjectData.m_fileinfo.CheckVersion = 911;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换911出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换912，dwgc_zs中Zzj不为0将其_Before赋值
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _912dwgc_zs(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Copies a total into `Zzj_Before` on each Lb 3 entry whose `Zzj` is non-zero. The
            // total comes from the entry's loaded `gDicDwhz`.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        // Entries with `Zzj` equal to 0 are skipped entirely: no load, no save and
                        // no unload.
                        if (gc.Zzj != 0)
                        {
                            if (gc.dwgc_data == null)
                            {
                                if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                                {
                                    return "DeserializeDWGC_Inter函数报错，请修复！";
                                }
                            }
                            // Guards the lookup below. With an empty `gDicDwhz`, `Zzj_Before` is
                            // left as it was, but the entry is still saved and unloaded.
                            if (gc.dwgc_data.gGchz.gDicDwhz.Any())
                            {
                                // Reads `Je_Tb` from the element addressed by Count() - 1. With
                                // three entries that is index 2.
                                gc.Zzj_Before = gc.dwgc_data.gGchz.gDicDwhz[gc.dwgc_data.gGchz.gDicDwhz.Count() - 1].Je_Tb;
                            }
                            GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                            if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                            gc.dwgc_data = null;
                        }
                    }
                }
                //预算文件版本912
                xmProjectData.m_fileinfo.FileVersion = 912;
                xmProjectData.m_fileinfo.CheckVersion = 912;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换912出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换，dwgc_qfcsclfsf中增加本次变更
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _913dwgc_bmsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Inserts a `________本次变更后` row into each Lb 3 entry's `gDicQfbl` just before the row
            // keyed `____本章小计11@第十一章   其他项目工程`, which must exist.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        if (gc.dwgc_data == null)
                        {
                            if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                            {
                                return "DeserializeDWGC_Inter函数报错，请修复！";
                            }
                        }
                        List<KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>> listQfb = gc.dwgc_data.gGchz.gDicQfbl.ToList();
                        int ipos = 0;
                        ZaoJiaSJ.Models.ZaoJia_GC_Qfblb zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl.BlLb = 2;
                        zaojia_gc_qfbl.Blsz = 0;
                        zaojia_gc_qfbl.FyBh = "";
                        zaojia_gc_qfbl.FyMc = "________本次变更后";
                        // The anchor key has the "anchor@name" form that step 906 builds for `本章`
                        // names. A row with this exact key must already be in the table for the
                        // insert to land.
                        ipos = listQfb.IndexOf(listQfb.FirstOrDefault(p => p.Key == "____本章小计11@第十一章   其他项目工程"));
                        KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb> ikv = new KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>(zaojia_gc_qfbl.FyMc, zaojia_gc_qfbl);
                        listQfb.Insert(ipos, ikv);
                        gc.dwgc_data.gGchz.gDicQfbl = listQfb.ToDictionary(q => q.Key, q => q.Value);
                        GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                        if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                //预算文件版本
                xmProjectData.m_fileinfo.FileVersion = 913;
                xmProjectData.m_fileinfo.CheckVersion = 913;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换913出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换，dwgc_qfcsclfsf中增加变更费项
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _914dwgc_qfcsclfsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Adds two rows to each Lb 3 entry's `gDicQfbl`, immediately before the `模板子目超高增加费`
            // row created by step 911. Because of this, step 911 must have run first, which the
            // ascending chain ensures for older files.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        if (gc.dwgc_data == null)
                        {
                            if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                            {
                                return "DeserializeDWGC_Inter函数报错，请修复！";
                            }
                        }
                        List<KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>> listQfb = gc.dwgc_data.gGchz.gDicQfbl.ToList();
                        int ipos = 0;
                        // The position is taken before either insert, so both rows go in at the
                        // same index.
                        ipos = listQfb.IndexOf(listQfb.FirstOrDefault(p => p.Key == "____1p7.2.1.3@模板子目超高增加费"));
                        ZaoJiaSJ.Models.ZaoJia_GC_Qfblb zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl.BlLb = 2;
                        zaojia_gc_qfbl.Blsz = 0;
                        zaojia_gc_qfbl.FyBh = "";
                        zaojia_gc_qfbl.FyMc = "____工程变更签证项目造价1@工程变更签证项目造价";
                        KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb> ikv = new KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>(zaojia_gc_qfbl.FyMc, zaojia_gc_qfbl);
                        // The first row pushes the anchor down one place: [A, anchor, B] with ipos
                        // 1 becomes [A, …价1, anchor, B].
                        listQfb.Insert(ipos, ikv);
                        zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl.BlLb = 2;
                        zaojia_gc_qfbl.Blsz = 0;
                        zaojia_gc_qfbl.FyBh = "";
                        zaojia_gc_qfbl.FyMc = "____工程变更签证项目造价2@工程变更签证项目造价";
                        ikv = new KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>(zaojia_gc_qfbl.FyMc, zaojia_gc_qfbl);
                        // Inserting at the same index puts this row first: [A, …价2, …价1, anchor,
                        // B].
                        listQfb.Insert(ipos, ikv);
                        gc.dwgc_data.gGchz.gDicQfbl = listQfb.ToDictionary(q => q.Key, q => q.Value);
                        GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                        if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                //预算文件版本
                xmProjectData.m_fileinfo.FileVersion = 914;
                xmProjectData.m_fileinfo.CheckVersion = 914;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换914出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换915，增加费项，有造价的工程标记重新计算
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _915dwgc_qfcsclfsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Inserts one row before a fixed anchor in each Lb 3 entry's `gDicQfbl`, then flags
            // entries that already have a non-zero `Zzj` before saving.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        if (gc.dwgc_data == null)
                        {
                            if (!GcOpenSaveInterface.DeserializeDWGC_Inter(gc, false, false, true))
                            {
                                return "DeserializeDWGC_Inter函数报错，请修复！";
                            }
                        }
                        List<KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>> listQfb = gc.dwgc_data.gGchz.gDicQfbl.ToList();
                        int ipos = 0;
                        // The anchor row must be present for the insert at this position to
                        // succeed.
                        ipos = listQfb.IndexOf(listQfb.FirstOrDefault(p => p.Key == "unreadable_915_key"));
                        ZaoJiaSJ.Models.ZaoJia_GC_Qfblb zaojia_gc_qfbl = new ZaoJiaSJ.Models.ZaoJia_GC_Qfblb();
                        zaojia_gc_qfbl.BlLb = 2;
                        zaojia_gc_qfbl.Blsz = 0;
                        zaojia_gc_qfbl.FyBh = "";
                        zaojia_gc_qfbl.FyMc = "unreadable_915_fymc";
                        KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb> ikv = new KeyValuePair<string, ZaoJiaSJ.Models.ZaoJia_GC_Qfblb>(zaojia_gc_qfbl.FyMc, zaojia_gc_qfbl);
                        listQfb.Insert(ipos, ikv);
                        gc.dwgc_data.gGchz.gDicQfbl = listQfb.ToDictionary(q => q.Key, q => q.Value);
                        // Set only on entries with a non-zero `Zzj`. The flag is stored on the
                        // loaded data, so it has to be set before the serialize call on the next
                        // line to be saved.
                        if (gc.Zzj != 0) gc.dwgc_data.gDicIsCal = true;
                        GcOpenSaveInterface.SerializeDWGC_Inter(xmProjectData, gc, false, false);
                        if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                //预算文件版本915
                xmProjectData.m_fileinfo.FileVersion = 915;
                xmProjectData.m_fileinfo.CheckVersion = 915;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换915出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换916
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _916(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Version stamp only. No entry is read or changed.
            try
            {
                string strMsg = string.Empty;
                //预算文件版本
                xmProjectData.m_fileinfo.FileVersion = 916;
                xmProjectData.m_fileinfo.CheckVersion = 916;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换916出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换，dwgc_zs中隐藏isShowPvNum
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _917dwgc_bmsf(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Hides the `isShowPvNum` property that step 905 added to Lb 3 entries. Entries
            // without it are left alone.
            try
            {
                string strMsg = string.Empty;
                foreach (ZaoJiaSJ.Models.ZaoJia_Property gc in xmProjectData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        // Only `DicProperty` is edited, so no data is loaded, saved or unloaded in
                        // this step.
                        ZaoJiaSJ.Models._Property gcPropert = gc.DicProperty["dwgc_zs"].FirstOrDefault(p => p.Bm == "isShowPvNum");
                        if (gcPropert != null)
                        {
                            gcPropert.IsShow = false;
                        }
                    }
                }
                //预算文件版本917
                xmProjectData.m_fileinfo.FileVersion = 917;
                xmProjectData.m_fileinfo.CheckVersion = 917;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换917出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }
        /// <summary>
        /// 版本转换918
        /// </summary>
        /// <param name="xmProjectData">XmProject_Data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _918(BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data xmProjectData)
        {
            // Last step in the chain. Once it returns, both header fields read 918, and the entry
            // method returns this step's empty message.
            try
            {
                string strMsg = string.Empty;
                //预算文件版本
                xmProjectData.m_fileinfo.FileVersion = 918;
                xmProjectData.m_fileinfo.CheckVersion = 918;
                return strMsg;
            }
            catch (Exception ex)
            {
                string strErrInfo = "预算文件版本转换918出错！\r\n" + ex.Message + "\r\n";
                MessageBox.Show(strErrInfo, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return strErrInfo;
            }
        }


    }
}
