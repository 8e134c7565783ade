/*
 * Runs the full cost calculation for one project entry of the loaded XmProject_Data, chosen by
 * guid. CalAll drives a fixed chain of steps: preparation through RunCalculationSteps, property
 * recalculation and checks, several CalculateCost passes, and the rate-priced measure pass in
 * CalCsfxm. Each step returns an empty string on success or a message on failure, and a failure
 * stops the chain. Messages gather in the Warnings list, which is cleared at the start of each run
 * and shown through ShowMessages at the end. The project data in pData, the Warnings list and the
 * formula engine live on the instance and carry over from one run to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// 计算总价
    /// </summary>
    public partial class CostCalculator : ICalculate
    {
        #region 1 初使化私有变量
        /// <summary>
        /// Messages from the current run; CalAll clears it first, and later steps and SunCalMsg
        /// append to it.
        /// </summary>
        List<string> Warnings;
        /// <summary>
        /// One formula engine is created with the calculator and reused by CalCsfxm for every
        /// rate-priced row on every run.
        /// </summary>
        Calcengine g_CalEngine = new Calcengine();
        /// <summary>
        /// Prefix put in front of each shown message; it is filled only when g_BolAddTSInfo is true
        /// at the start of CalAll.
        /// </summary>
        string GcTsInfo;
        #endregion
        #region  2 构造函数
        /// <summary>
        /// The name prefix is off by default; callers set g_BolAddTSInfo before CalAll to turn it
        /// on.
        /// </summary>
        public CostCalculator(XmProject_Data _pData)
        {
            Warnings = new List<string>();
            pData = _pData;
            g_BolAddTSInfo = false;
            GcTsInfo = string.Empty;
        }
        #endregion
        #region 3 公共属性
        public XmProject_Data pData { get; set; }                        //工程文件
        public bool g_BolAddTSInfo { get; set; }
        #endregion

        #region 4 外部可调用函数
        /// <summary>
        /// 调用计算
        /// </summary>
        /// <param name="GcGuid">工程造价guid</param>
        /// <returns></returns>
        public bool CalAll(string GcGuid, bool ShowProcess = false,bool bolShowTiShi=true)
        {
            var g_gcguid = GcGuid;
            try
            {
                //1 判断选择数据
                string strresult = string.Empty;
                ZaoJia_Property g_gc = null;
                #region 判断选择数据
                // If several entries share the guid, the first match is used.
                if (pData.gGcList.Where(p => p.Guid == g_gcguid).Any())
                {
                    g_gc = pData.gGcList.Where(p => p.Guid == g_gcguid).FirstOrDefault();
                    if (g_gc == null) return false;
                }
                else
                    return false;
                #endregion

                // Only entries whose Lb equals 3 are calculated; any other value returns false
                // before Warnings or gDicIsCal are touched.
                if (g_gc.Lb != 3) return false;
                //2 初始化
                if (g_BolAddTSInfo) AddTSInfo(g_gc);
                Warnings.Clear();
                // The flag stays true after the run unless the check near the end resets it.
                g_gc.dwgc_data.gDicIsCal = true;
                #region 初始化
                // Runs before the progress window opens, so this failure path has no splasher to
                // close.
                strresult = RunCalculationSteps(g_gc);
                if (strresult != "")
                {
                    ExpMessageBox.Show(null, "计算初始化出错.出错信息\n" + strresult, "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GcDataInitial.SetEditFlagErrorFirtHang(g_gc);
                    return false;
                }
                if (ShowProcess)
                {
                    WaitingDlg.InitSplasher("正在计算......", 10, false);
                    WaitingDlg.SetProgress(20);
                }
                #endregion

                // ValidatePropertyData returns an empty string every time, so this check always
                // goes on to the else branch.
                strresult = ValidatePropertyData(g_gc);
                if (strresult != "")
                {
                    Warnings.Add("计算全局变量出错,出错信息\n" + strresult + "\n");
                    GlobalZaoJia.WriteLog("计算全局变量出错,出错信息\n" + strresult + "\n");
                }
                else
                {
                    if (ShowProcess) WaitingDlg.SetProgress(30);
                    // Union drops repeated rows by the row type's equality. The combined list is
                    // built once, before RecalculateProperty, and the same snapshot is passed to
                    // the three later cost passes.
                    var listallzhys = (g_gc.dwgc_data.gZhys.gDicFbfx.Union(g_gc.dwgc_data.gZhys.gDicZjCsxm).Union(g_gc.dwgc_data.gZhys.gDicDjCsxm)).ToList();
                    var listdezc = g_gc.dwgc_data.gZhys.gDicDezc;
                    strresult = RecalculateProperty(g_gc);
                    // Unlike the other steps, a failure here is shown at once and ends the run
                    // without going through Warnings.
                    if (strresult != "")
                    {
                        ExpMessageBox.Show(null, "计算【工程量表达式】出错,出错信息\n" + strresult + "\n如果没有添加工程造价系数，自动添加工程造价系数系统会默认为1，但不会添加到数据库，需手动添加", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        GlobalZaoJia.WriteLog("计算【工程量表达式】出错,出错信息\n" + strresult + "\n如果没有添加工程造价系数，自动添加工程造价系数系统会默认为1，但不会添加到数据库，需手动添加");
                        GcDataInitial.SetEditFlagErrorFirtHang(g_gc);
                        return false;
                    }

                    if (ShowProcess) WaitingDlg.SetProgress(40);
                    strresult = CheckProperty(g_gc);
                    if (strresult != "")
                    {
                        Warnings.Add("计算人材机数量出错,出错信息\n" + strresult + "\n");
                        GlobalZaoJia.WriteLog("计算人材机数量出错,出错信息\n" + strresult + "\n");
                    }
                    else
                    {
                        if (ShowProcess) WaitingDlg.SetProgress(45);
                        strresult = CalculateGcCost(g_gc, listallzhys, listdezc);
                        if (strresult != "")
                        {
                            Warnings.Add("计算换算部分换算信息出错,出错信息\n" + strresult + "\n");
                            GlobalZaoJia.WriteLog("计算换算部分换算信息出错,出错信息\n" + strresult + "\n");
                        }
                        else
                        {
                            if (ShowProcess) WaitingDlg.SetProgress(50);
                            // The three CalculateCost calls in this chain are different overloads:
                            // this one takes only a flag, the next takes both row lists, and the
                            // one after CalCsfxm takes the combined list with true.
                            strresult = CalculateCost(g_gc, false);
                            if (strresult != "")
                            {
                                Warnings.Add("计算单位子项费用计算前准备信息出错,出错信息\n" + strresult + "\n");
                                GlobalZaoJia.WriteLog("计算单位子项费用计算前准备信息出错,出错信息\n" + strresult + "\n");
                            }
                            else
                            {
                                if (ShowProcess) WaitingDlg.SetProgress(55);
                                strresult = Calculate(g_gc);
                                if (strresult != "")
                                {
                                    Warnings.Add("计算单位子项费用出错,出错信息\n" + strresult + "\n");
                                    GlobalZaoJia.WriteLog("计算单位子项费用出错,出错信息\n" + strresult + "\n");
                                }
                                else
                                {
                                    if (ShowProcess) WaitingDlg.SetProgress(66);
                                    strresult = CalculateCost(g_gc, listallzhys, listdezc);
                                    if (strresult != "")
                                    {
                                        Warnings.Add("计算子项合价出错,出错信息\n" + strresult + "\n");
                                        GlobalZaoJia.WriteLog("计算子项合价出错,出错信息\n" + strresult + "\n");
                                    }
                                    else
                                    {
                                        if (ShowProcess) WaitingDlg.SetProgress(75);
                                        strresult = CalCsfxm(g_gc);
                                        if (strresult != "")
                                        {
                                            Warnings.Add("计算措施费项目出错,出错信息\n" + strresult + "\n");
                                            GlobalZaoJia.WriteLog("计算措施费项目出错,出错信息\n" + strresult + "\n");
                                        }
                                        else
                                        {
                                            if (ShowProcess) WaitingDlg.SetProgress(82);
                                            strresult = CalculateCost(g_gc, listallzhys, true);
                                            if (strresult != "")
                                            {
                                                Warnings.Add("计算措施费费用出错,出错信息\n" + strresult + "\n");
                                                GlobalZaoJia.WriteLog("计算措施费费用出错,出错信息\n" + strresult + "\n");
                                            }
                                            else
                                            {
                                                // This block is reached only when every step
                                                // returned an empty string. The totals update and
                                                // the data checks run before SunCalMsg adds its
                                                // note.
                                                UpdateDWGCZJ();
                                                if (ShowProcess) WaitingDlg.SetProgress(88);
                                                ValidateDataItems(g_gc);
                                                if (ShowProcess) WaitingDlg.SetProgress(90);
                                                SunCalMsg(GcGuid);
                                                if (ShowProcess) WaitingDlg.SetProgress(98);
                                                // gDicIsCal goes back to false only when some DeList
                                                // entry has zhi equal to 20; otherwise it stays
                                                // true.
                                                if (GlobalZaoJia.gSet.DeData.DeList.Any(p => p.zhi == 20))
                                                {
                                                    g_gc.dwgc_data.gDicIsCal = false;
                                                }
                                                if (ShowProcess) WaitingDlg.SetProgress(99);
                                                if (ShowProcess) WaitingDlg.ExitSplasher();
                                                // Warnings can hold only the SunCalMsg note here,
                                                // because every earlier failure leaves this branch.
                                                // The run still returns true when that note exists.
                                                // Memory is released only when messages are shown.
                                                if (bolShowTiShi)
                                                {
                                                    if (Warnings.Any())
                                                    {
                                                        ShowMessages(Warnings);
                                                    }
                                                    GcFuctionHelper.ReleaseMemory(false);
                                                }
                                                return true;
                                            }

                                        }
                                    }
                                }
                            }
                        }


                    }
                }
                // Reached only after a step has failed. Every such branch adds to Warnings, so the
                // messages are shown and the first row is flagged as an error.
                if (Warnings.Any())
                {
                    if (ShowProcess) WaitingDlg.ExitSplasher();
                    ShowMessages(Warnings);
                    GcDataInitial.SetEditFlagErrorFirtHang(g_gc);
                    return false;
                }
                GcFuctionHelper.ReleaseMemory(false);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception in the chain ends up here. It is shown and logged with its
                // message, and the run returns false.
                ExpMessageBox.Show(null, "计算造价出错\n" + ex.Message + "\n" + "计算造价出错,请向程序开发人员联系。", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog("计算造价出错\n" + ex.Message + "\n" + "计算造价出错,请向程序开发人员联系。");
                return false;
            }
        }
        #endregion


       #region 5 内部辅助函数
        /// <summary>
        /// 增加基本信息
        /// </summary>
        /// <param name="_gc"></param>
        private void AddTSInfo(ZaoJia_Property _gc)
        {
            // For a project named A this gives "A在", which ShowMessages places in front of each
            // message.
            GcTsInfo = _gc.Mc + "在";
        }

        /// <summary>
        /// Each message gets its own box. Example: "计算措施费项目出错,出错信息\nX\n" is shown as "计算措施费项目\nX\n"
        /// with the Warning icon. Text without the marker, such as the SunCalMsg note, keeps its
        /// wording and gets the Information icon.
        /// </summary>
        private void ShowMessages(List<string> listtishi)
        {
            foreach (var item in listtishi)
            {
                string strTs = item.Replace("出错,出错信息", "");
                if (g_BolAddTSInfo) strTs = GcTsInfo + strTs;
                ExpMessageBox.Show(null, strTs, "提示信息", MessageBoxButton.OK, item.Contains("出错,出错信息") ? MessageBoxImage.Warning : MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Returns an empty string for every input.
        /// </summary>
        private string ValidatePropertyData(ZaoJia_Property _gc)
        {
            return "";
        }
        /// <summary>
        /// The six steps run in this order. Their return values are not used, so only a thrown
        /// exception's message reaches CalAll and stops the run; the text MergeParentChildData
        /// returns is dropped here.
        /// </summary>
        private string RunCalculationSteps(ZaoJia_Property _gc)
        {
            try
            {
                CheckDuplicateSequences(_gc);
                ValidateGcEntries(_gc);
                FixBlankCodeRows(_gc);
                ValidateGcData(_gc);
                MergeParentChildData(_gc);
                SyncRcjLockedItems(_gc);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }
        /// <summary>
        /// Looks only at gDicFbfx and gDicDjCsxm rows that have both kinds of children.
        /// </summary>
        private string MergeParentChildData(ZaoJia_Property _gc)
        {
            var listzhys = _gc.dwgc_data.gZhys.gDicFbfx.Union(_gc.dwgc_data.gZhys.gDicDjCsxm);
            var listparent = listzhys.Where(DelegateCache.Instance.HasBothChildKinds).ToList();
            if (listparent.Any())
            {
                // CreateUndoRedoData may return null, in which case no undo entry is recorded but
                // the rows are still rearranged.
                UndoRedoData undoData = CreateUndoRedoData();
                foreach (var item in listparent)
                {
                    // The first child is reset using the Fbcch of the first child that has a
                    // non-zero code.
                    ResetBlankEntry(_gc, item.Children[0], item.Children.FirstOrDefault(DelegateCache.Instance.HasNonZeroCodeItem).Fbcch);
                    // Each parent is added to the undo data before ChuliParentAndChildrenZhys
                    // rearranges the rows, and SaveNewState runs after it, so one undo step covers
                    // the whole change.
                    if (undoData != null) undoData.AddData(item, Operate.Update, false, NeedCal.NoNeed);
                }
                GcDataArrange.ChuliParentAndChildrenZhys(_gc);
                if (undoData != null)
                {
                    undoData.SaveNewState();
                    _gc.ur.InsertInUnDoRedo(undoData, "整理父子项", "", HuanSuan.None);
                }
                // The row number shown is the position of the first parent in gDicFbfx only, and
                // the box is shown once however many parents were merged.
                ExpMessageBox.Show(null, "第" + _gc.dwgc_data.gZhys.gDicFbfx.IndexOf(listparent[0]) + "行数据已整理", "提示信息", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return "父子项数据已整理";
            }
            else return "";
        }
        /// <summary>
        /// 计算措施费项目
        /// Rate-priced measure items (gDicZjCsxm rows with a calculation base Jsjc) take their base
        /// from the fee variables and coded rows through EvaluateFormula and the formula engine, and
        /// the base times their rate in percent as their amount; the sections above them are then
        /// summed again from their children, deepest first, for the fee step that follows.
        /// </summary>
        private string CalCsfxm(ZaoJia_Property _gc)
        {
            try
            {
                // Coded rows from all three lists, which EvaluateFormula draws on to resolve code
                // references in a base formula.
                List<CostItem3> listcode = _gc.dwgc_data.gZhys.gDicFbfx.Union(_gc.dwgc_data.gZhys.gDicZjCsxm).Union(_gc.dwgc_data.gZhys.gDicDjCsxm).Where(DelegateCache.Instance.HasCodeB).ToList();
                // Only rows with Fbcch equal to 0 and a non-empty Jsjc are priced by rate.
                List<CostItem3> listcs = _gc.dwgc_data.gZhys.gDicZjCsxm.Where(p => p.Fbcch == 0 && !string.IsNullOrEmpty(p.Jsjc)).ToList();
                // Passed by reference and shared across all rows, so a change made by
                // EvaluateFormula for one row carries over to the rows after it.
                bool bolTs = true;
                foreach (CostItem3 cs in listcs)
                {
                    cs.Jsjs = MathExtension.Round(g_CalEngine.Evaluate(EvaluateFormula(cs.Jsjc, _gc.dwgc_data.gGchz.gDicQfbl, listcode, ref bolTs)), GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                    // Example: base 200000 and rate 3 give 200000 × 3 / 100 = 6000, rounded to the
                    // PreDeGLJ precision.
                    cs.Zhhj = MathExtension.Round(cs.Jsjs * cs.Fl / 100, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                    cs.Zhhj_Before = cs.Zhhj;
                    // With quantity 2 the unit price is 6000 / 2 = 3000. With quantity zero the
                    // unit price takes the whole amount, 6000, so no division by zero occurs.
                    cs.Zhdj = cs.Sjgcl == decimal.Zero ? cs.Zhhj : MathExtension.Round(cs.Zhhj / cs.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                    UpdateDeviationRate(cs);
                }
                // Distinct keeps an ancestor shared by several rate rows from being summed more
                // than once. Sorting by each ancestor's own ancestor count puts a section with two
                // ancestors before its parent with one, so each parent sums children that are
                // already up to date.
                listcs.SelectMany(GetAncestors).Distinct().OrderByDescending(p => GetAncestors(p).Count).ToList().ForEach(CalculateParentPrice);
                return "";
            }
            catch (Exception ex)
            {
                // The exception message becomes this step's failure text, which CalAll adds to
                // Warnings.
                return ex.Message;
            }
        }
        /// <summary>
        /// 计算后提示信息
        /// After a full run, apportionment rows whose source or target amount no longer equals the
        /// amount recorded when it was apportioned add one note to Warnings, which CalAll shows.
        /// </summary>
        private void SunCalMsg(string GcGuid)
        {
            // The guid is wrapped in a request object so its matching predicates can be passed
            // straight to the LINQ calls.
            CalRequest request = new CalRequest();
            request.GcGuid = GcGuid;
            if (!pData.gGcList.Where(request.MatchesGuid).Any()) return;
            ZaoJia_Property gc = pData.gGcList.FirstOrDefault(request.MatchesGuidAlt);
            // Returns without a note when the project is missing or has no apportionment details.
            if (gc == null || gc.dwgc_data.gZhys.gDicFtmx == null) return;
            // The first query pairs each apportioned source row with its gDicFbfx row by Ysid key
            // and keeps the gDicFbfx row wherever the amounts differ.
            List<CostItem3> listzhys = gc.dwgc_data.gZhys.gDicFtmx.Where(DelegateCache.Instance.HasListFty).SelectMany(DelegateCache.Instance.GetListFty, DelegateCache.Instance.SelectFty)
                .Join(gc.dwgc_data.gZhys.gDicFbfx, DelegateCache.Instance.ToYsidKey, DelegateCache.Instance.ZhysToYsidKey, DelegateCache.Instance.PairFtYWithZhys)
                .Where(DelegateCache.Instance.IsJeMismatch).Select(DelegateCache.Instance.ClonePairFtY).Select(p => p.c2).ToList();
            // The second query does the same for target rows, joined on their own Ysid keys.
            listzhys.AddRange(gc.dwgc_data.gZhys.gDicFtmx.Where(DelegateCache.Instance.HasListFtMb).SelectMany(DelegateCache.Instance.GetListFtMb, DelegateCache.Instance.SelectFtMb)
                .Join(gc.dwgc_data.gZhys.gDicFbfx, DelegateCache.Instance.MbToYsidKey, DelegateCache.Instance.ZhysToYsidKeyForMb, DelegateCache.Instance.PairMbWithZhys)
                .Where(DelegateCache.Instance.IsYsJeMismatch).Select(DelegateCache.Instance.ClonePairFtMb).Select(p => p.c2));
            if (listzhys.Any())
            {
                // One note is added however many rows differ, and it names only the first of them.
                // Its text has no error marker, so ShowMessages shows it as information.
                Warnings.Add("分摊明细中，分摊项目的金额已改变,如：【" + listzhys[0].Mc + "】,请重新分摊。\n");
            }
        }
        #endregion
    }
}
