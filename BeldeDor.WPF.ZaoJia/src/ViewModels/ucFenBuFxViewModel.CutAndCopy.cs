/*
 * Moves the rows selected in the dg_zhys grid into the shared CopyDataYss clipboard state, either
 * as a cut or as a copy. Both paths filter the selected CostItem3 rows through DelegateCache
 * predicates and stop with a message if any row is flagged. They then record a '^'-joined source
 * path and project string, clear the four copy lists, store the rows, and call CollectChildCopies
 * to add the related entries that share each row's ysid. CutYss also deletes the rows under one
 * UndoRedoData command and refreshes the view. CopyYss changes no data, but it may widen or narrow
 * the grid selection around collapsed group rows first.
 */
#pragma warning disable CS0169
#pragma warning disable CS0414
// ucFenBuFxViewModel

using C1.WPF;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        public void CutYss()
        {
            // The cut needs both a grid and a current SelectedItem; otherwise it returns with
            // nothing changed.
            if (DistributionView.dg_zhys == null) return;
            if (SelectedItem == null) return;
            var selectedZhys = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(DelegateCache.Instance.IsNotDeletedEntry).ToList();
            if (selectedZhys.Any(DelegateCache.Instance.HasSpecialZybj))
            {
                MessageBox.Show("不允许剪切人材机。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // bolCut tells the paste side that the source rows were removed rather than
            // duplicated.
            CopyDataYss.bolCut = true;
            CopyDataYss.strPathIndex = gongChengViewModel.xmProject_Data.m_path + "^" + gongChengViewModel.Dwgc_property.GcGuid;
            CopyDataYss.strGcIndex = gongChengViewModel.xmProject_Data.gGcList[0].GetValue("guid", "gcsxguid") + "^" + gongChengViewModel.xmProject_Data.gGcList[0].GetValue("guid", "name") + "^" + GcFuctionHelper.GetDwgcCopyStr(gongChengViewModel.Dwgc_property);
            CopyDataYss.ListDezcCopy.Clear();
            CopyDataYss.ListQdGznrCopy.Clear();
            CopyDataYss.ListQdtzCopy.Clear();
            CopyDataYss.ListZhysCopy.Clear();
            // The copy list becomes the selectedZhys list itself, so the same rows drive the
            // deletion loop below.
            CopyDataYss.ListZhysCopy = selectedZhys;
            CollectChildCopies(selectedZhys);
            List<int> listDingEId = new List<int>();
            // The row index is kept so that a cell at the same position can be reselected once the
            // cut rows are gone.
            var selrow = DistributionView.dg_zhys.Selection.Row;
            cmd = new UndoRedoData();
            // The rows are registered with Operate.Delete before any deletion runs, and
            // SaveNewState is called only after every update, so one undo entry covers the whole
            // cut.
            cmd.AddData(selectedZhys.ToArray(), Operate.Delete);
            foreach (var item in selectedZhys)
            {
                var bo = gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, item, cmd);
                // Ids from every removed row are gathered so that CalDingEValue runs once for all
                // of them, after the parent/child arrangement at the next step.
                listDingEId.AddRange(gongChengViewModel.xmProject_Data.cal.CalDingE(gongChengViewModel.Dwgc_property.GcGuid, item));
                ListZhys.Remove(item);
            }
            GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid,listDingEId);
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "剪切前置任务", "");
            // The same row index now holds whichever row followed the removed block.
            DistributionView.dg_zhys.Select(selrow, DistributionView.dg_zhys.Selection.Column);
            SortQd();
            StrHasShow = "";
            RefreshActiveTab();
        }
        public void CopyYss()
        {
            if (DistributionView.dg_zhys == null) return;
            var selectedZhys = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(DelegateCache.Instance.IsNotDeletedRecord).ToList();
            if (selectedZhys.Any(DelegateCache.Instance.HasSpecialZybjRecord))
            {
                MessageBox.Show("不允许复制前置任务。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            bool bo_msg, bol;
            int row = 0;
            bo_msg = false;
            bol = false;
            foreach (var item in selectedZhys)
            {
                // IndexOf gives the row's position in ListZhys, which is the index used below for
                // the grid rows.
                row = ListZhys.IndexOf(item);
                // A collapsed group row hides its child rows, so those rows have to be selected or
                // deselected in the grid explicitly.
                if (item.Fbcch > 0 && !item.IsExpand)
                {
                    // The question is asked at most once per call, and the answer in bol applies
                    // to every later collapsed group row.
                    if (!bo_msg)
                    {
                        bo_msg = true;
                        var dialogResult = MessageBox.Show("当前选择的任务栏包含分部检验批，请注意检验批工程量将不会复制。是否继续？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (dialogResult == MessageBoxResult.Yes)
                        {
                            bol = true;
                        }
                    }
                    if (bol)
                    {
                        // The scan stops at the first row whose Fbcch is positive and no deeper
                        // than the group's. For a group with Fbcch 2 at row 5, rows with Fbcch 0
                        // or 3 are included, and a row with Fbcch 1 or 2 ends the scan.
                        for (int i = row + 1; i < ListZhys.Count; i++)
                        {
                            CostItem3 item2 = ListZhys[i];
                            if (item2.Fbcch > 0 && item.Fbcch >= item2.Fbcch)
                            {
                                break;
                            }
                            DistributionView.dg_zhys.Rows[i].Selected = true;
                        }
                    }
                    else
                    {
                        // Answering No deselects the hidden child rows, so the group row is copied
                        // without them.
                        for (int i = row + 1; i < ListZhys.Count; i++)
                        {
                            CostItem3 item2 = ListZhys[i];
                            if (item2.Fbcch > 0 && item.Fbcch >= item2.Fbcch)
                            {
                                break;
                            }
                            DistributionView.dg_zhys.Rows[i].Selected = false;
                        }
                    }

                }
            }

            // The selection is read again because the loop above may have changed which grid rows
            // are selected.
            selectedZhys = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(DelegateCache.Instance.IsNotDeletedNode).ToList();
            if (selectedZhys.Any(DelegateCache.Instance.HasSpecialZybjNode))
            {
                MessageBox.Show("不允许复制前置任务。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            CopyDataYss.bolCut = false;
            CopyDataYss.strPathIndex = gongChengViewModel.xmProject_Data.m_path + "^" + gongChengViewModel.Dwgc_property.GcGuid;
            CopyDataYss.strGcIndex = gongChengViewModel.xmProject_Data.gGcList[0].GetValue("guid", "gcsxguid") + "^" + gongChengViewModel.xmProject_Data.gGcList[0].GetValue("guid", "name") + "^" + GcFuctionHelper.GetDwgcCopyStr(gongChengViewModel.Dwgc_property);
            CopyDataYss.ListDezcCopy.Clear();
            CopyDataYss.ListQdGznrCopy.Clear();
            CopyDataYss.ListQdtzCopy.Clear();
            CopyDataYss.ListZhysCopy.Clear();
            // A further IsNotDeletedLine filter applies to the stored rows only, while
            // CollectChildCopies receives the whole selectedZhys list.
            CopyDataYss.ListZhysCopy = selectedZhys.Where(DelegateCache.Instance.IsNotDeletedLine).ToList();
            CollectChildCopies(selectedZhys);
        }

        /// <summary>
        /// Appends to the three child lists, so callers clear them first. Rows with ysid 3 and 7
        /// bring in every gDicQdtz, gDicQdGznr and gDicDezc entry whose ysid is 3 or 7.
        /// </summary>
        void CollectChildCopies(List<CostItem3> zhyslist)
        {
            var listysid = zhyslist.Select(a => a.ysid).ToList();
            CopyDataYss.ListQdtzCopy.AddRange(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.Where(a => listysid.Contains(a.ysid)).ToList());
            CopyDataYss.ListQdGznrCopy.AddRange(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.Where(a => listysid.Contains(a.ysid)).ToList());
            CopyDataYss.ListDezcCopy.AddRange(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(a => listysid.Contains(a.ysid)).ToList());
        }
    }
}
