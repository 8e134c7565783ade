/*
 * Recalculates costs for one project entry, found by GcGuid in pData.gGcList, along the path
 * chosen by a tab index. Before any path runs, locked labour and material prices are copied back
 * into the summary list, and if any of them changed the whole project is recalculated with CalAll.
 * The partial paths follow one order: a first calculation (CalculateCost or Calculate), then
 * ValidateDataItems, CalculateCosts, CalculateFormulas and UpdateDWGCZJ. They share the Warnings
 * list, which is cleared at the start of a run and shown through ShowMessages, while hard failures
 * go to a MessageBox and the log. Each path reports success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ConvertData;
using System.Windows.Input;


namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator: ICalculate
    {
        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="SelIndex"></param>
        /// <param name="GcGuid"></param>
        /// <returns></returns>
        public bool CalTabSwitch(int SelIndex, String GcGuid, List<int> ListQfid = null)
        {
            String pGcGuid = GcGuid;
            string retMsg = string.Empty;
            bool pSuccess = true;
            ZaoJia_Property qd = null;
            // The lookup by GcGuid returns false when no project entry has that guid, so every
            // later step can rely on qd being set.
            if (pData.gGcList.Where(e => e.GcGuid == GcGuid).Any())
            {
                qd = pData.gGcList.Where(e => e.GcGuid == pGcGuid).FirstOrDefault();
                if (qd == null)
                {
                    return false;
                }
            }
            else return false;
            // Locked prices are synced before the switch so that no branch computes with stale
            // prices. When the returned string equals the sentinel text for lookup 167586, at
            // least one row was changed and CalAll(guid, false, true) runs in place of the chosen
            // tab.
            retMsg = SyncRcjLockedItems(qd);//有些人工材料单价直接输入。计算前检查
            if (retMsg == StringTable.StringLookup.GetString(167586))//判断下人工汇总有没有锁定，有就全部计算
            {
                return CalAll(qd.GcGuid, false, true);
            }
            // A SelIndex with no case, such as 6, runs no calculation and leaves pSuccess true, so
            // the method goes on to the tail steps and returns true.
            switch (SelIndex)
            {
                case 0://计算全部
                    pSuccess = CalAll(pGcGuid, false, true);
                    break;
                case 1://计算辅材
                    pSuccess = CalculateFullCost(qd, ListQfid);
                    break;
                case 2://计算送审价
                    // ValidateProperty2 returns "" when its checks pass, the 167586 sentinel when
                    // a full recalculation is needed, or any other text (an exception message
                    // included), which is shown and stops the run.
                    retMsg = ValidateProperty2(qd);
                    if (retMsg != "")
                    {
                        if (retMsg == StringTable.StringLookup.GetString(167586))//有锁定人工，计算全部
                        {
                            return CalAll(qd.GcGuid, false, true);
                        }
                        else
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(13214) + retMsg + StringTable.StringLookup.GetString(166994), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }
                    pSuccess = CalculateWithChecks(qd);
                    break;
                case 3://计算结算价
                    // The bool from RecalculateGcCosts chooses between a full recalculation (true)
                    // and the partial recalculation limited to related entries (false).
                    bool isCalSsj = RecalculateGcCosts(qd);
                    if (isCalSsj)//有锁定人工，计算全部
                    {
                        return CalAll(qd.GcGuid, false, true);
                    }
                    else
                    {
                        pSuccess = CalculateRelatedRcj(qd);
                    }
                    break;



                    

                // Cases 5 and 4 return straight from CalAll, so they skip the gDicIsCal reset and
                // ReleaseMemory that follow the switch.
                case 5://其他项目计算
                    return CalAll(qd.GcGuid, false, true);
                case 4:
                    return CalAll(qd.GcGuid, false, true);//除反查外，再次点击反会造价都要执行一次
            }
            if (!pSuccess) return false;
            // After a successful partial run, gDicIsCal is cleared when any entry in
            // GlobalZaoJia.gSet.DeData.DeList has "sjtime" among its InputCodes.
            if (GlobalZaoJia.gSet.DeData.DeList.Any(t => t.InputCodes.Contains("sjtime")))
            {
                qd.dwgc_data.gDicIsCal = false;
            }
            GcFuctionHelper.ReleaseMemory(false);
            return true;
        }

        /// <summary>
        /// The locked list is joined to the summary list on seven key fields, and the pairs whose
        /// Xxj, Csdj, Hsdj or FzInput differ are kept. For example, locked Xxj 12.5 against summary
        /// Xxj 10 sets the summary row to 12.5, calls UpdateRcjXxj on it and returns the sentinel.
        /// Returns "" when no pair differs.
        /// </summary>
        private string SyncRcjLockedItems(ZaoJia_Property qd)
        {
            // A null lock list is replaced with an empty one, so the join yields nothing and the
            // method returns "".
            if (qd.dwgc_data.gGchz.gDicRcjLock == null) qd.dwgc_data.gGchz.gDicRcjLock = new List<RcjRecord>();
            var ListRcjHz = (from t in qd.dwgc_data.gGchz.gDicRcjLock
                             join e in qd.dwgc_data.gGchz.gDicRcjHz on new { t.UnitId, t.Rcdm, t.Frcmc, t.Gg, t.IsJs, t.WElement, t.IElement } equals new { e.UnitId, e.Rcdm, e.Frcmc, e.Gg, e.IsJs, e.WElement, e.IElement }
                             where t.Xxj != e.Xxj || t.Csdj != e.Csdj || t.Hsdj != e.Hsdj || t.FzInput != e.FzInput
                             select new { refModel = e, lockModel = t }).ToList();

            if (ListRcjHz.Any())
            {
                foreach (var item in ListRcjHz)
                {
                    item.refModel.Xxj = item.lockModel.Xxj;
                    item.refModel.Csdj = item.lockModel.Csdj;
                    item.refModel.Hsdj = item.lockModel.Hsdj;
                    // Sjfl is copied together with the prices but is not part of the comparison,
                    // so a difference in Sjfl alone never triggers a sync.
                    item.refModel.Sjfl = item.lockModel.Sjfl;
                    GcDataArrange.UpdateRcjXxj(pData, qd, item.refModel, 0);
                }
                return StringTable.StringLookup.GetString(167586);//有锁定人工
            }
            return "";
        }
        /// <summary>
        /// The checks run in a fixed order. Results from CheckDuplicateSequences, ValidateGcEntries
        /// and ValidateGcData are not inspected here, but an exception from any of them is caught
        /// and its message returned, which the caller shows and then stops on.
        /// </summary>
        private string ValidateProperty2(ZaoJia_Property qd)
        {
            try
            {
                CheckDuplicateSequences(qd);
                ValidateGcEntries(qd);
                string resultMsg = FixBlankCodeRows(qd);
                // A sentinel from FixBlankCodeRows, or true from RecalculateGcCosts, cuts the
                // checks short so that the caller falls back to CalAll.
                if (resultMsg == StringTable.StringLookup.GetString(167586))
                {
                    return StringTable.StringLookup.GetString(167586);
                }
                bool isRecalculated = RecalculateGcCosts(qd);
                if (isRecalculated)
                {
                    return StringTable.StringLookup.GetString(167586);
                }
                ValidateGcData(qd);
                // A non-empty result from MergeParentChildData is passed to the caller as an error
                // message.
                resultMsg = MergeParentChildData(qd);
                if (resultMsg != "")
                {
                    return resultMsg;
                }
            }


            catch (Exception ex)
            {
                return ex.Message;
            }

            return "";
        }
        #region 计算方法

        private bool CalculateFullCost(ZaoJia_Property qd, List<int> ListQfid = null)
        {
            try
            {
                string resultMsg = string.Empty;
                // Warnings is cleared first so that messages from an earlier run are not shown
                // again.
                Warnings.Clear();
                // The three cost lists are merged with Union, which drops items that compare
                // equal, and the merged list is calculated in one pass.
                List<CostItem3> dezcList = qd.dwgc_data.gZhys.gDicFbfx.Union(qd.dwgc_data.gZhys.gDicZjCsxm).Union(qd.dwgc_data.gZhys.gDicDjCsxm).ToList();
                // A failure in this first step is shown at once and stops the run before
                // ValidateDataItems or CalculateCosts.
                resultMsg = CalculateCost(qd, dezcList, true);//先计算辅助材料 
                if (resultMsg != "")
                {
                    MessageBox.Show(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(167340), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(167340));
                    return false;
                }
                ValidateDataItems(qd);
                resultMsg = CalculateCosts(qd);
                // A CalculateCosts failure is recorded in Warnings and the log, and false is
                // returned right away, before formulas or UpdateDWGCZJ run.
                if (resultMsg != "")
                {
                    Warnings.Add(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(168446));
                    GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(168446));
                    return false;
                }
                CalculateFormulas(qd);
                UpdateDWGCZJ();
                if (Warnings.Any())
                {
                    ShowMessages(Warnings);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(169770), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(169802));
                return false;
            }
            return true;
        }
        private bool CalculateWithChecks(ZaoJia_Property qd)
        {
            try
            {
                string resultMsg = string.Empty;
                Warnings.Clear();
                // CheckProperty has to pass before anything is calculated, and its message is
                // shown in a dialog rather than added to Warnings.
                resultMsg = CheckProperty(qd);
                if (resultMsg != "")
                {
                    MessageBox.Show(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(167134), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(167134));
                    return false;
                }
                // A Calculate failure skips ValidateDataItems and CalculateCosts and goes on to
                // the warning display below.
                resultMsg = Calculate(qd);
                if (resultMsg != "")
                {
                    Warnings.Add(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(167236));
                    GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(167236));
                }
                else
                {
                    ValidateDataItems(qd);
                    resultMsg = CalculateCosts(qd);
                    if (resultMsg != "")
                    {
                        Warnings.Add(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(168446));
                        GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(168446));
                    }
                    else
                    {
                        CalculateFormulas(qd);
                        UpdateDWGCZJ();
                        if (Warnings.Any())
                        {
                            ShowMessages(Warnings);
                        }
                        // Success returns true even when Warnings held entries and was shown.
                        return true;
                    }
                }
                // This point is reached only after Calculate or CalculateCosts reported a message,
                // which was just added to Warnings, so the list is shown and false returned.
                if (Warnings.Any())
                {
                    ShowMessages(Warnings);
                    return false;
                }
                return true;
            }

            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(169770), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(169802));
                return false;
            }
        }
        private bool CalculateRelatedRcj(ZaoJia_Property qd)
        {
            try
            {
                string resultMsg = string.Empty;
                List<int> ListRcjRelateYsid = new List<int>();
                // GetRcjRelateYsid also resets EditFlag on the rows it reads, so a second call
                // right away finds no changed rows and returns an empty list.
                ListRcjRelateYsid = GetRcjRelateYsid(qd);
                // With 99 collected ids only those entries are recalculated, while 100 or more
                // goes to the else branch and recalculates the whole project through CalAll.
                if (ListRcjRelateYsid.Count < 100)//屏蔽了价格超过规定时反查，太卡了，算了直接执行全算一遍
                {
                    Warnings.Clear();
                    // Only the entries whose ids were collected are revalued, and then the same
                    // Calculate, CalculateCosts, formulas and UpdateDWGCZJ sequence as in the
                    // other paths follows.
                    CalDingEValue(qd.GcGuid, ListRcjRelateYsid);//计算定额价值
                    resultMsg = Calculate(qd);
                    if (resultMsg != "")
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(167236), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(167236));
                        return false;
                    }

                    resultMsg = CalculateCosts(qd);
                    if (resultMsg != "")
                    {
                        Warnings.Add(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(168446));
                        GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + resultMsg + StringTable.StringLookup.GetString(168446));
                        return false;
                    }
                    CalculateFormulas(qd);
                    UpdateDWGCZJ();
                    if (Warnings.Any())
                    {
                        ShowMessages(Warnings);
                    }
                }
                else
                {
                    return CalAll(qd.GcGuid, false, true);
                }



            }

            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(169770), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(169802));
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取人材机价格关联的消耗量定额
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        public List<Int32> GetRcjRelateYsid(ZaoJia_Property dwgc)
        {
            List<Int32> ysidList = new List<int>();
            // Only summary rows with EditFlag 2 whose DePrice differs from XxDePrice are
            // processed.
            foreach (var result in from t in dwgc.dwgc_data.gGchz.gDicRcjHz where t.EditFlag == 2 && t.DePrice != t.XxDePrice select t)
            {
                // This matches top-level, non-Isxm entries with nonzero Zcxsh and Slbdbhs that
                // share the row's Frcmc and Rcdm, and grouping by Ysid gives each id once per row.
                var yList = (from t in dwgc.dwgc_data.gZhys.gDicDezc where t.Yspid == 0 && t.Isxm == 0 && t.Zcxsh != 0 && t.Slbdbhs != 0 && (t.Frcmc == result.Frcmc && t.Rcdm == result.Rcdm) group t by t.Ysid into g select g.Key).ToList();
                ysidList.AddRange(yList);
                // Setting EditFlag to 0 means each changed row is collected only once across
                // calls.
                result.EditFlag = 0;//改回没有关联
            }
            // Distinct removes ids shared by several rows, so two rows that both match Ysid 7 give
            // [7].
            ysidList = ysidList.Distinct().ToList();
            return ysidList;
        }

        /// <summary>
        /// 计算清单计算
        /// </summary>
        /// <returns></returns>
        public bool CalQtxmSwitch(String GcGuid, int SelIndex = 0)
        {
            try
            {
                string resultMsg = string.Empty;
                ZaoJia_Property qd = null;
                // Returns false when no entry has the guid and true when one does, while an
                // exception is shown and logged and gives false.
                if (pData.gGcList.Where(e => e.GcGuid == GcGuid).Any())
                {
                    qd = pData.gGcList.Where(e => e.GcGuid == GcGuid).FirstOrDefault();
                    if (qd == null)
                    {
                        return false;
                    }
                }
                else return false;



                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(169864), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(169900));

                return false;
            }
        }
        #endregion
    }
}
