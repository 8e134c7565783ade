/*
 * Adds insulation sub-item rows below a selected item after a dialog confirms them, and moves
 * items up or down in the flat ListZhys grid list while keeping parent/child links, undo history
 * and calculated values in step. ImportYouQi inserts one row for each code the dialog filled in
 * and gives it a quantity and coefficient derived from pipe diameter and layer thickness. MoveUp
 * and MoveDown collect the selected item with its descendants and recalculate them. They then pass
 * the block to TryMoveItems, which uses either MoveSiblings (moves the whole subtree among
 * same-parent siblings) or MoveWithinList (moves one row and resets its relationships). After the
 * move they rebuild parent links and recalculate again when the item's parent or kind calls for
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Common;
using C1.WPF.FlexGrid;
using C1.WPF;
using System.Media;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Func;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Looks up the record whose BaoWenDylm equals a in the data loaded for b and shows the
        /// insulation dialog for it. On OK, it inserts new rows directly after the selected grid
        /// row, one for each non-empty code chosen in the dialog. Every early return leaves the
        /// grid unchanged.
        /// </summary>
        private void ImportYouQi(string a, string b)
        {
            // An empty b means no data source, so nothing is loaded and no dialog is shown.
            if (b == "")
            {
                return;
            }
            if (!GcDataArrange.IsDeFileExist(b))
            {
                return;
            }
            // If no record matches a, the method stops before the dialog is created.
            ObservableCollection<ZaoJia_De_YouQiBaoWen> lstzaojia = new ObservableCollection<ZaoJia_De_YouQiBaoWen>(DbEntrance.getInstance().GetAllAzYouQiBw(b));
            ZaoJia_De_YouQiBaoWen zaojia_yqbw = lstzaojia.FirstOrDefault(z => { return z.BaoWenDylm == a; });
            if (zaojia_yqbw == null)
            {
                return;
            }
            // The dialog is modal and owned by the main window. Rows are added only if it was
            // closed with m_bolOk set.
            frmYouQiBWJS yqbw = new frmYouQiBWJS(DistributionView.gongchengView, b, a);
            yqbw.zaojia_yqbw = zaojia_yqbw;
            yqbw.Owner = gongChengViewModel.main;
            yqbw.ShowDialog();
            if (yqbw.m_bolOk)
            {
                try
                {
                    // The wait cursor is set inside the try, so the finally resets it on every
                    // exit, including the guard returns below.
                    DistributionView.Cursor = System.Windows.Input.Cursors.Wait;

                    int iCur = 0;
                    // The selected item and grid row are captured before any insertion, and iCur
                    // is kept so the original row can be reselected at the end.
                    CostItem3 qdtemp = SelectedItem;
                    int n = DistributionView.dg_zhys.Selection.Row;
                    iCur = DistributionView.dg_zhys.Selection.Row;
                    // Only a real selection is accepted: the selected item must have Fbcch 0 and a
                    // Zybj equal to the Zybm_yq of entry 3 in BanBenSet.zyType; otherwise nothing
                    // is inserted.
                    if (n < 0)
                    {
                        return;
                    }
                    if (qdtemp.Fbcch != 0)
                    {
                        return;
                    }
                    if (qdtemp.Zybj != BanBenSet.zyType[3].Zybm_yq)
                    {
                        return;
                    }
                    int iQdId, iZhuXs;
                    decimal decQdSl, decWj, decXs, decGl, LngBWHD;
                    string strDeBh, strDeId, StrBWGG;
                    // A second lookup matches a against BaoWen in the global list to get the
                    // prefix (Tzz) and the DekId used for the wrapping-layer detail query.
                    DeList bh = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(z => { return z.BaoWen == a; });
                    if (bh == null)
                    {
                        return;
                    }
                    if (!GcDataArrange.IsDeFileExist(bh.DekId))
                    {
                        return;
                    }
                    strDeId = bh.DekId;
                    // The import stops if any item in gDicFbfx or gDicDjCsxm already has a Bh
                    // equal to the dialog's BaoWenDylm.
                    var exitsreplace = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Where(z => { return z.Bh == yqbw.zaojia_yqbw.BaoWenDylm; });
                    if (exitsreplace.Any())
                    {
                        return;
                    }
                    strDeBh = HardwareInfo.MingChengChuLi(qdtemp.Bh);
                    // The selected row's quantity, id and Zhxs are copied to locals here. Later
                    // writes go to SelectedItem after rows are inserted, so these values stay tied
                    // to the original row.
                    decQdSl = qdtemp.Yssl;
                    iQdId = qdtemp.Ysid;
                    iZhuXs = qdtemp.Zhxs;
                    decWj = yqbw.vm.m_DblWaiJing;
                    StrBWGG = zaojia_yqbw.BaoWenLx;
                    LngBWHD = yqbw.vm.m_LngBWCHD;
                    decXs = yqbw.vm.m_LngBHCHD;
                    // Each block follows the same pattern: advance n, add an empty row at n, fill
                    // it from the prefixed code, then set its quantity, its link back to the
                    // original row (Ysid_Gl) and its coefficient Glxs. Rows therefore appear in
                    // block order after the original.
                    if (yqbw.vm.m_StrCXBH != "")
                    {
                        n++;
                        XinZengJL_YSS(n, 0);
                        ShuaXinYSS(bh.Tzz + yqbw.vm.m_StrCXBH, n, true, "");
                        // This uses circumference per metre, π·D/1000, scaled by iZhuXs/Zhxs.
                        // Because Cysl multiplies by Zhxs again, Zhxs cancels out. Example: D=100
                        // mm, iZhuXs=2, Zhxs=1 gives decGl 0.62831852, and a quantity of 10 gives
                        // Cysl 6.28 and Yssl 6.28.
                        decGl = 3.1415926M * (decWj / 1000) * iZhuXs / SelectedItem.Zhxs;
                        // Cysl is rounded to 2 places first, and Yssl is derived from the rounded
                        // value, so Yssl·Zhxs always equals Cysl exactly. A Zhxs of zero throws
                        // here; the catch reports the error and the rows added so far stay in
                        // place.
                        SelectedItem.Cysl = (decQdSl * decGl * (SelectedItem.Zhxs)).Round(2);
                        SelectedItem.Yssl = SelectedItem.Cysl / SelectedItem.Zhxs;
                        SelectedItem.Gcljss = "";
                        SelectedItem.Ysid_Gl = iQdId;
                        SelectedItem.Glxs = decGl;
                    }
                    // This block uses the same circumference coefficient as the previous block,
                    // for the first code of this kind.
                    if (yqbw.vm.m_StrDQBH1 != "")
                    {
                        n++;
                        XinZengJL_YSS(n, 0);
                        ShuaXinYSS(bh.Tzz + yqbw.vm.m_StrDQBH1, n, true, "");
                        decGl = 3.1415926M * (decWj / 1000) * iZhuXs / SelectedItem.Zhxs;
                        SelectedItem.Cysl = (decQdSl * decGl * SelectedItem.Zhxs).Round(2);
                        SelectedItem.Yssl = SelectedItem.Cysl / SelectedItem.Zhxs; ;
                        SelectedItem.Gcljss = "";
                        SelectedItem.Ysid_Gl = iQdId; ;
                        SelectedItem.Glxs = decGl;
                    }
                    // The same coefficient and steps apply to the second code of this kind.
                    if (yqbw.vm.m_StrDQBH2 != "")
                    {
                        n++;
                        XinZengJL_YSS(n, 0);
                        ShuaXinYSS(bh.Tzz + yqbw.vm.m_StrDQBH2, n, true, "");
                        decGl = 3.1415926M * (decWj / 1000) * iZhuXs / SelectedItem.Zhxs;
                        SelectedItem.Cysl = (decQdSl * decGl * SelectedItem.Zhxs).Round(2);
                        SelectedItem.Yssl = SelectedItem.Cysl / SelectedItem.Zhxs; ;
                        SelectedItem.Gcljss = "";
                        SelectedItem.Ysid_Gl = iQdId; ;
                        SelectedItem.Glxs = decGl;
                    }
                    // The next code uses the same π·D/1000 coefficient.
                    if (yqbw.vm.m_StrMQBH1 != "")
                    {
                        n++;
                        XinZengJL_YSS(n, 0);
                        ShuaXinYSS(bh.Tzz + yqbw.vm.m_StrMQBH1, n, true, "");
                        decGl = 3.1415926M * (decWj / 1000) * iZhuXs/ SelectedItem.Zhxs;
                        SelectedItem.Cysl = (decQdSl * decGl * SelectedItem.Zhxs).Round(2);
                        SelectedItem.Yssl =SelectedItem.Cysl / SelectedItem.Zhxs; ;
                        SelectedItem.Gcljss = "";
                        SelectedItem.Ysid_Gl = iQdId;
                        SelectedItem.Glxs = decGl;
                    }
                    // The last code of this group also uses π·D/1000.
                    if (yqbw.vm.m_StrMQBH2 != "")
                    {
                        n++;
                        XinZengJL_YSS(n, 0);
                        ShuaXinYSS(bh.Tzz + yqbw.vm.m_StrMQBH2, n, true, "");
                        decGl = 3.1415926M * (decWj / 1000) * iZhuXs / SelectedItem.Zhxs;
                        SelectedItem.Cysl = (decQdSl * decGl * SelectedItem.Zhxs).Round(2);
                        SelectedItem.Yssl = SelectedItem.Cysl / SelectedItem.Zhxs; ;
                        SelectedItem.Gcljss = "";
                        SelectedItem.Ysid_Gl = iQdId;
                        SelectedItem.Glxs = decGl;
                    }
                    // The wrapping-layer row needs both a code and a non-empty BaoWenLx. Its code
                    // comes from the detail record whose BaoWenSm equals the fixed description
                    // text; if no such record exists, no row is added.
                    if (yqbw.vm.m_StrBWCLX != "" && StrBWGG != "")
                    {
                        ObservableCollection<ZaoJia_De_BaoWenMx> lstzaojia1 = new ObservableCollection<ZaoJia_De_BaoWenMx>(DbEntrance.getInstance().GetAllAzBaoWenMx(strDeId));
                        ZaoJia_De_BaoWenMx zaojia_yqbw1 = lstzaojia1.FirstOrDefault(z => { return z.BaoWenSm == "包绕层展开长 单位：mm"; });
                        if (zaojia_yqbw1 != null)
                        {
                            n++;
                            XinZengJL_YSS(n, 0);
                            ShuaXinYSS(bh.Tzz + zaojia_yqbw1.Debh, n, true, "");
                            // This coefficient multiplies π·(D+1.033·L)/1000 by a thickness of
                            // 1.033·L/1000. Example: D=100, L=50, iZhuXs/Zhxs=1 gives
                            // 3.1415926·0.15165·0.05165 ≈ 0.02461.
                            decGl = 3.1415926M * (decWj + 1.033M * LngBWHD) / 1000 * (1.033M * LngBWHD) / 1000 * iZhuXs / SelectedItem.Zhxs;
                            SelectedItem.Cysl = (decQdSl * decGl * SelectedItem.Zhxs).Round(2); ;
                            SelectedItem.Yssl = SelectedItem.Cysl / SelectedItem.Zhxs; ;
                            SelectedItem.Gcljss = "";
                            SelectedItem.Ysid_Gl = iQdId;
                            SelectedItem.Glxs = decGl;
                        }
                        lstzaojia1 = null;
                    }
                    // This row is also skipped when BaoWenLx is empty.
                    if (yqbw.vm.m_StrBHCLX != "" && StrBWGG != "")
                    {
                        n++;
                        XinZengJL_YSS(n, 0);
                        ShuaXinYSS(bh.Tzz + yqbw.vm.m_StrBHCLX, n, true, "");
                        // Here the circumference adds 2.1·L plus 8.2 mm to D. Example: D=100, L=50
                        // gives π·213.2/1000 ≈ 0.66978.
                        decGl = 3.1415926M * (decWj + 2.1M * LngBWHD + 8.2M) / 1000 * iZhuXs / SelectedItem.Zhxs;
                        SelectedItem.Cysl = (decQdSl * decGl * SelectedItem.Zhxs).Round(2); ;
                        SelectedItem.Yssl = SelectedItem.Cysl / SelectedItem.Zhxs; ;
                        SelectedItem.Gcljss = "";
                        SelectedItem.Ysid_Gl = iQdId;
                        SelectedItem.Glxs = decGl;
                    }
                    // Both protective-face rows use the outer circumference π·(D+2·L)/1000.
                    // Example: D=100, L=50 gives π·0.2 ≈ 0.62832.
                    if (yqbw.vm.ProtectiveFaceCodeFirst != "")
                    {
                        n++;
                        XinZengJL_YSS(n, 0);
                        ShuaXinYSS(bh.Tzz + yqbw.vm.ProtectiveFaceCodeFirst, n, true, "");

                        decGl = 3.1415926M * (decWj + 2 * LngBWHD) / 1000 * iZhuXs / SelectedItem.Zhxs;
                        SelectedItem.Cysl = (decQdSl * decGl * SelectedItem.Zhxs).Round(2); ;
                        SelectedItem.Yssl = SelectedItem.Cysl / SelectedItem.Zhxs; ;
                        SelectedItem.Gcljss = "";
                        SelectedItem.Ysid_Gl = iQdId;
                        SelectedItem.Glxs = decGl;
                    }
                    // The second protective-face code gets its own row with the same coefficient
                    // as the first.
                    if (yqbw.vm.ProtectiveFaceCodeSecond != "")
                    {
                        n++;
                        XinZengJL_YSS(n, 0);
                        ShuaXinYSS(bh.Tzz + yqbw.vm.ProtectiveFaceCodeSecond, n, true, "");

                        decGl = 3.1415926M * (decWj + 2 * LngBWHD) / 1000 * iZhuXs / SelectedItem.Zhxs;
                        SelectedItem.Cysl = (decQdSl * decGl * SelectedItem.Zhxs).Round(2); ;
                        SelectedItem.Yssl = SelectedItem.Cysl / SelectedItem.Zhxs; ;
                        SelectedItem.Gcljss = "";
                        SelectedItem.Ysid_Gl = iQdId;
                        SelectedItem.Glxs = decGl;
                    }
                    // The original row is reselected, so the selection returns to where it was
                    // before the inserts.
                    DistributionView.dg_zhys.Select(iCur, DistributionView.dg_zhys.Selection.Column);
                }
                catch (Exception ex)
                {
                    // A failure partway through shows its message and is logged. Rows inserted
                    // before the failure remain.
                    System.Windows.MessageBox.Show(ex.Message, "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    GlobalZaoJia.WriteLog("ImportYouQi : " + ex.Message);
                }
                finally
                {
                    // The cursor goes back to the control's default whatever the outcome.
                    DistributionView.Cursor = null;
                }
            }
        }




        /// <summary>
        /// Moves the selected item and its whole subtree one step up. Items with Fbcch -1 are
        /// refused, and grid row 1 is treated as the top.
        /// </summary>
        public void MoveUp()
        {
            if (SelectedItem == null)
                return;
            if (SelectedItem.Fbcch == -1)
            {
                return;
            }
            if (DistributionView.dg_zhys.Selection.Row == 1)
                return;
            CostItem3 movezhys = SelectedItem;
            CostItem3 pazhys = SelectedItem.Parent;
            List<int> ids = new List<int>();
            List<CostItem3> exceptall = new List<CostItem3>();
            List<CostItem3> listmove = new List<CostItem3>();

            // listmove is filled in pre-order, so its first element is the moved item itself,
            // which TryMoveItems relies on.
            this.CollectWithChildren2(movezhys, listmove);
            foreach (CostItem3 item in listmove)
            {
                // The calculation runs for each collected item at its old position, and the
                // returned ids are kept for the final value recalculation. Fbcch 0 items use
                // CalDingE, IsLittleQd items use CalQingDan, and all others use CalFenBu.
                if (item.Fbcch == 0)
                    ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalDingE(gongChengViewModel.Dwgc_property.GcGuid, item));
                else
                    if (item.IsLittleQd())
                        ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalQingDan(gongChengViewModel.Dwgc_property.GcGuid, item));
                    else
                        ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalFenBu(gongChengViewModel.Dwgc_property.GcGuid, item));

            }

            // The undo record is created before the move and SaveNewState is called after it, so
            // it holds both the old and new layout.
            cmd = new UndoRedoData(SelectedItem, Operate.子目上下移动);
            bool bolok = TryMoveItems(true, listmove);
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "子目上移", "");

            // Parent/child links are rebuilt from the new list order before the parent comparison
            // below.
            GcDataArrange.ChuliParentAndChildren(ListZhys);
            // A Fbcch 0 item that kept its parent skips recalculation. In every other case the
            // items are recalculated at the new position, and the ids from before and after go to
            // CalDingEValue together.
            if (movezhys.Fbcch == 0 && movezhys.Parent == pazhys)
            {
            }
            else
            {
                foreach (CostItem3 item in listmove)
                {
                    if (item.Fbcch == 0)
                        ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalDingE(gongChengViewModel.Dwgc_property.GcGuid, item));
                    else
                        if (item.IsLittleQd())
                            ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalQingDan(gongChengViewModel.Dwgc_property.GcGuid, item));
                        else
                            ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalFenBu(gongChengViewModel.Dwgc_property.GcGuid, item));

                }
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, ids);
            }
            // gDicIsCal is set to true whether or not recalculation ran.
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            // The moved item is selected again. Non-Fbcch-0 items also trigger SortQd.
            SelectedItem = movezhys;
            if (movezhys.Fbcch != 0)
            {
                SortQd();
            }
        }
        /// <summary>
        /// This mirrors MoveUp for a downward move. The last grid row (ListZhys.Count − 1) is
        /// treated as the bottom.
        /// </summary>
        public void MoveDown()
        {
            if (SelectedItem == null)
                return;
            if (SelectedItem.Fbcch == -1)
            {
                return;
            }
            if (DistributionView.dg_zhys.Selection.Row == ListZhys.Count - 1)
                return;

            CostItem3 movezhys = SelectedItem;
            CostItem3 pazhys = SelectedItem.Parent;
            List<int> ids = new List<int>();
            List<CostItem3> exceptall = new List<CostItem3>();
            List<CostItem3> listmove = new List<CostItem3>();
            this.CollectWithChildren2(movezhys, listmove);
            foreach (CostItem3 item in listmove)
            {
                if (item.Fbcch == 0)
                    ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalDingE(gongChengViewModel.Dwgc_property.GcGuid, item));
                else
                    if (item.IsLittleQd())
                        ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalQingDan(gongChengViewModel.Dwgc_property.GcGuid, item));
                    else
                        ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalFenBu(gongChengViewModel.Dwgc_property.GcGuid, item));

            }

            // cmd is created on this instance, while SaveNewState and the undo insertion are
            // called on gongChengViewModel.DivisionAnalysisView.vm.cmd.
            cmd = new UndoRedoData(SelectedItem, Operate.子目上下移动);

            bool bolok = TryMoveItems(false, listmove);

            gongChengViewModel.DivisionAnalysisView.vm.cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(gongChengViewModel.DivisionAnalysisView.vm.cmd, "子目下移", "");
            GcDataArrange.ChuliParentAndChildren(ListZhys);
            if (movezhys.Fbcch == 0 && movezhys.Parent == pazhys)
            {

            }
            else
            {
                foreach (CostItem3 item in listmove)
                {
                    if (item.Fbcch == 0)
                        ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalDingE(gongChengViewModel.Dwgc_property.GcGuid, item));
                    else
                        if (item.IsLittleQd())
                            ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalQingDan(gongChengViewModel.Dwgc_property.GcGuid, item));
                        else
                            ids.AddRange(gongChengViewModel.xmProject_Data.cal.CalFenBu(gongChengViewModel.Dwgc_property.GcGuid, item));
                }
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, ids);
            }
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            SelectedItem = movezhys;
            if (movezhys.Fbcch != 0)
            {
                SortQd();
            }
        }

        /// <summary>
        /// Adds the node, then recurses into each child depth-first. A null Children list marks a
        /// leaf.
        /// </summary>
        private void CollectWithChildren2(CostItem3 mzhys, List<CostItem3> listzhys)
        {
            listzhys.Add(mzhys);
            if (mzhys.Children == null)
            {
                return;
            }
            mzhys.Children.ForEach(item =>
            {
                CollectWithChildren2(item, listzhys);
            });
        }

        /// <summary>
        /// Fbcch 0 items scan the flat list for a landing place; any other item is moved among its
        /// siblings. Any exception, such as a null Parent, shows a cannot-move message and returns
        /// false.
        /// </summary>
        private bool TryMoveItems(bool up, List<CostItem3> listzhys)
        {
            try
            {
                CostItem3 zhystemp = listzhys.FirstOrDefault();
                ObservableCollection<CostItem3> Listzhys = this.ListZhys;
                if (zhystemp.Fbcch == 0)
                {
                    bool move = true;
                    // Moving down skips rows with Fbcch ≠ 0 that are not IsLittleQd. It stops at
                    // the first IsLittleQd row or Fbcch 0 row. Example: in [Q0, D1, F2, Q3],
                    // moving D1 down skips F2 and calls MoveWithinList(3), giving [Q0, F2, Q3,
                    // D1].
                    int i_1 = Listzhys.IndexOf(zhystemp);
                    if (!up)
                    {
                        for (int i = i_1 + 1; i < Listzhys.Count; i++)
                        {
                            if (Listzhys[i].Fbcch != 0)
                            {
                                if (Listzhys[i].IsLittleQd())
                                {
                                    move = MoveWithinList(i, zhystemp, Listzhys);
                                    return move;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                // A directly adjacent Fbcch 0 row is treated as a sibling swap. A
                                // farther one, reached after skipping, is a single-row relocation,
                                // and because of the removal shift the row ends up after it.
                                if (i - i_1 == 1)
                                {
                                    move = MoveSiblings(up, listzhys, zhystemp, Listzhys);
                                    return move;
                                }
                                else
                                {
                                    move = MoveWithinList(i, zhystemp, Listzhys);
                                    return move;
                                }
                            }
                        }
                        // If the scan reaches the end without a target, nothing moves and false is
                        // returned.
                        move = false;
                    }
                    else
                    {
                        // Moving up skips non-IsLittleQd rows with Fbcch ≠ 0 and an IsLittleQd row
                        // that is directly adjacent. The item lands at i+1, just after the row
                        // found. Example: in [Q0, D1, F2, D3], moving D3 up calls
                        // MoveWithinList(2), giving [Q0, D1, D3, F2].
                        for (int i = i_1 - 1; i >= 0; i--)
                        {
                            if (Listzhys[i].Fbcch != 0)
                            {
                                if (Listzhys[i].IsLittleQd() && i - i_1 != -1)
                                {
                                    move = MoveWithinList(i + 1, zhystemp, Listzhys);
                                    return move;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (i - i_1 == -1)
                                {
                                    move = MoveSiblings(up, listzhys, zhystemp, Listzhys);
                                    return move;
                                }
                                else
                                {
                                    move = MoveWithinList(i + 1, zhystemp, Listzhys);
                                    return move;
                                }
                            }
                        }
                        move = false;
                    }
                    return move;
                }
                else
                {
                    // Only this branch and the MoveSiblings calls carry the descendants along.
                    // MoveWithinList moves zhystemp alone.
                    return MoveSiblings(up, listzhys, zhystemp, Listzhys);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show( "子目不能移动", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                GlobalZaoJia.WriteLog( "子目不能移动 : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Swaps zhystemp's subtree with the neighbouring sibling's subtree in both the flat list
        /// and Parent.Children. It assumes each subtree sits contiguously after its root in the
        /// flat list. Having no sibling in the chosen direction returns false before anything is
        /// removed.
        /// </summary>
        private bool MoveSiblings(bool up,List<CostItem3> listMovezhys,CostItem3 zhystemp, ObservableCollection<CostItem3> listall)
        {
            int num = -1;
            int index = -1;
            if (zhystemp.Fbcch == -1)
            {
                return false;
            }
            if(!up)
            {
                index = zhystemp.Parent.Children.IndexOf(zhystemp) + 1;
                if (index >= zhystemp.Parent.Children.Count)
                    return false;
                listMovezhys.ForEach(item => { listall.Remove(item); });
                CostItem3 zhystemp1 = zhystemp.Parent.Children[index];

                // After the block is removed, the target slot is the next sibling's index plus all
                // of its descendants plus one. Example: with flat list [P, A, a1, a2, B, b1],
                // moving A down leaves [P, B, b1], so num = 1 + 1 + 1 = 3, giving [P, B, b1, A,
                // a1, a2].
                num = listall.IndexOf(zhystemp1) + CountChildren(zhystemp1) + 1;
            }
            else
            {
                index = zhystemp.Parent.Children.IndexOf(zhystemp) - 1;
                if (index < 0)
                    return false;
                listMovezhys.ForEach(item => { listall.Remove(item); });
                CostItem3 zhystemp1 = zhystemp.Parent.Children[index];

                // Moving up inserts the block at the previous sibling's own index, ahead of its
                // subtree. Example: in [P, A, a1, a2, B], moving B up gives [P, B, A, a1, a2].
                num = listall.IndexOf(zhystemp1);
            }
            listMovezhys.ForEach(item => { listall.Insert(num++, item); });
            // For a downward move, index was computed before the removal, so reinserting at it
            // after the list shrinks puts zhystemp just after the sibling.
            zhystemp.Parent.Children.Remove(zhystemp);
            zhystemp.Parent.Children.Insert(index, zhystemp);

            return true;
        }
        /// <summary>
        /// Relationships are removed while the item is still at its old position and rebuilt after
        /// it is inserted at a. The result is always true.
        /// </summary>
        private bool  MoveWithinList(int a,CostItem3 zhystemp,ObservableCollection<CostItem3> ListZhysAll)
        {
            ZhysFunctionService.SetRelationShipDelete(ListZhysAll, zhystemp);
            ListZhysAll.Remove(zhystemp);
            ListZhysAll.Insert(a, zhystemp);
            ZhysFunctionService.SetRelationShipInsert(ListZhysAll, zhystemp);
            return true;
        }

        /// <summary>
        /// Returns the total number of descendants at every depth, not only direct children. It
        /// reads Children.Count without a null check, so every node it visits needs a non-null
        /// Children list.
        /// </summary>
        public int CountChildren(CostItem3 selZhys)
        {
            int count = selZhys.Children.Count;
            foreach (var item in selZhys.Children)
            {
                count += CountChildren(item);
            }
            return count;
        }
        /// <summary>
        /// Commits any pending cell edit in the grid recorded as active. Nothing happens when none
        /// is set.
        /// </summary>
        public void GridFinishEditing(object sender)
        {
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
        }

    }
}
