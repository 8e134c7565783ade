/*
 * Opens the cost-adjustment dialogs and runs two merge commands and a fee renumbering, all on the
 * active project (GlobalZaoJia.gActiveXm) and its active sub-project (gActiveDwgc). Most commands
 * follow the same order. They return early when nothing is active, wait for the data with
 * WaitLoadData, recalculate with CalGc(false, ...), then switch the sub-project page to tab index
 * 2 and open a modal window owned by mainWindowView. Two openers first check that a stored name
 * contains a required phrase. RenumberStandaloneFees assigns shared "fbf" codes to items with the
 * same name, unit and price, records undo data and recalculates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using MessageBox = System.Windows.MessageBox;



namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class MainWindowViewModel : ModelBase
    {
        #region 造价

        /// <summary>
        /// NoInlining keeps this method from being inlined by the JIT, so it is always its own call
        /// frame; every public method here carries the same attribute.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenTzzjDialog()
        {
            // This opener and OpenQdtzDialog check only gActiveXm. The other openers check
            // gActiveXm and then gActiveXm.gActiveDwgc.
            if (GlobalZaoJia.gActiveXm == null)
            {
                return;
            }

            // WaitLoadData runs before CalGc, so the calculation and the dialog work on fully
            // loaded data rather than a partly loaded sub-project.
            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            // Unlike the openers below, this one resets the project tab selection instead of
            // forcing the sub-project page to tab index 2.
            ResetXmTabSelection();
            frmTongYiTZZJ frm = new frmTongYiTZZJ(GlobalZaoJia.gActiveXm);
            frm.Owner = mainWindowView;
            // ShowDialog is modal and blocks here until the window closes. Setting Owner first
            // keeps the dialog above the main window.
            frm.ShowDialog();
        }

        #endregion

        #region 导入旧版清单快捷键

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenQdtzDialog()
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            // The recalculation runs before ImportWindow is built, so the import dialog starts
            // from current totals.
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            ImportWindow frm = new ImportWindow(GlobalZaoJia.gActiveXm);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #endregion

        #region 商品土处理方式调整

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenShangPingTchlDialog()
        {
            // The openers from here on also need an active sub-project, because they cast its page
            // (m_dwgcpage) and pass it to the dialog.
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            // The direct cast throws InvalidCastException if m_dwgcpage holds any other view type,
            // so the page must be a ucGongChengView.
            ucGongChengView ucView = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            // Tab index 2 is selected before the dialog opens, so that tab is showing while the
            // dialog edits its data; when it is already selected, the assignment is skipped.
            if (ucView.Tab_GC.SelectedIndex != 2)
            {
                ucView.Tab_GC.SelectedIndex = 2;
            }
            frm2014ShangPingTChL frm =
                new frm2014ShangPingTChL((ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage, 1);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #endregion

        #region 商品土挖装汽车运输调整

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenShangPingTkbcfDialog()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            ucGongChengView ucView = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            if (ucView.Tab_GC.SelectedIndex != 2)
            {
                ucView.Tab_GC.SelectedIndex = 2;
            }
            frmShangPingTKBCF frm =
                new frmShangPingTKBCF((ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #endregion

        #region 设置弃土挖装汽车运输便道里程

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenShaJShgfDialog()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            ucGongChengView ucView = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            if (ucView.Tab_GC.SelectedIndex != 2)
            {
                ucView.Tab_GC.SelectedIndex = 2;
            }
            frm2014ShaJShGF frm =
                new frm2014ShaJShGF((ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #endregion

        #region 定额系数处理

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenJsdxjxDialog()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            ucGongChengView ucView = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            if (ucView.Tab_GC.SelectedIndex != 2)
            {
                ucView.Tab_GC.SelectedIndex = 2;
            }
            MajorItemWindow frm =
                new MajorItemWindow((ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #endregion

        #region 安装费用总电机压安装套用系数

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DoNothing()
        {
        }

        #endregion

        #region 计算压桥扁挖工程量

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenYqbwCalculation()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            // Reads the stored value for the two looked-up keys from the active sub-project; the
            // result decides whether this feature may run.
            var strPname = GlobalZaoJia.gActiveXm.gActiveDwgc.GetValue(StringTable.StringLookup.GetString(23758),
                StringTable.StringLookup.GetString(61370));
            // The check is an ordinal substring test, so the phrase must appear exactly; for
            // example, a name containing "XX桥梁工程一标" passes, and any name without it is rejected.
            if (strPname.IndexOf("桥梁工程", StringComparison.Ordinal) < 0)
            {
                MessageBox.Show("当前工程的项目名称不包含'桥梁工程'，无法执行该功能！", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Returning here, before CalGc, means a rejected sub-project is neither
                // recalculated nor switched to tab 2.
                return;
            }
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            ucGongChengView ucView = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            if (ucView.Tab_GC.SelectedIndex != 2)
            {
                ucView.Tab_GC.SelectedIndex = 2;
            }
            EquipmentSpecWindow frm =
                new EquipmentSpecWindow(ucView, GcDataArrange.GetDekIDByZybj("210100011"));
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenShiZhXjhDialog()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            var strPname = GlobalZaoJia.gActiveXm.gActiveDwgc.GetValue(StringTable.StringLookup.GetString(23758),
                StringTable.StringLookup.GetString(61370));
            // Same gate as OpenYqbwCalculation, but with a different required phrase; the warning
            // names the missing phrase.
            if (strPname.IndexOf("竖种项计划", StringComparison.Ordinal) < 0)
            {
                MessageBox.Show("当前工程的项目名称不包含'竖种项计划'，无法执行该功能！", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            ucGongChengView ucView = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            if (ucView.Tab_GC.SelectedIndex != 2)
            {
                ucView.Tab_GC.SelectedIndex = 2;
            }
            ItemSelectWindow frm =
                new ItemSelectWindow((ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #region 挖装运石计算调整

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenJsylDialog()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ucGongChengView ucDwgc = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            if (ucDwgc.Tab_GC.SelectedIndex != 2)
            {
                ucDwgc.Tab_GC.SelectedIndex = 2;
            }
            // CostTypeWindow receives the sub-project view after the recalculation, so it reads
            // up-to-date values.
            CostTypeWindow frm = new CostTypeWindow(ucDwgc);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #endregion

        #region 通用综合计算明表工程量

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TongYiJSMB()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ucGongChengView ucDwgc = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            if (ucDwgc.Tab_GC.SelectedIndex != 2)
            {
                ucDwgc.Tab_GC.SelectedIndex = 2;
            }
            ModelSettingWindow frm = new ModelSettingWindow(ucDwgc);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #endregion

        #region 通用综合计算边坡绿化工程量

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TongYiChaKanMBGJ()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ucGongChengView ucDwgc = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            if (ucDwgc.Tab_GC.SelectedIndex != 2)
            {
                ucDwgc.Tab_GC.SelectedIndex = 2;
            }
            ApprovalWindow frm = new ApprovalWindow(ucDwgc);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void munMergeMB_Click()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ucGongChengView ucDwgc = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            // The view's view model is taken before the tab switch. The merge itself runs in the
            // DivisionAnalysisView's own view model.
            var ucViewModel = ucDwgc.vm;

            if (ucDwgc.Tab_GC.SelectedIndex != 2)
            {
                ucDwgc.Tab_GC.SelectedIndex = 2;
            }

            // Control passes to the handler of the same name on the division analysis view; this
            // method only prepares data and the tab.
            ucViewModel.DivisionAnalysisView.vm.munMergeMB_Click();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void munMergeGj_Click()
        {
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }

            GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ucGongChengView ucDwgc = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
            var ucViewModel = ucDwgc.vm;

            if (ucDwgc.Tab_GC.SelectedIndex != 2)
            {
                ucDwgc.Tab_GC.SelectedIndex = 2;
            }

            // Same preparation as munMergeMB_Click, then hands off to the division analysis view's
            // munMergeGj_Click.
            ucViewModel.DivisionAnalysisView.vm.munMergeGj_Click();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RenumberStandaloneFees()
        {
            // Any exception in the renumbering lands in the catch below. Bh values already changed
            // before the failure are not restored there.
            try
            {
                if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
                {
                    return;
                }

                GcDatas.GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

                // The prompt offers Yes and No. Only No stops the command, and it does so before
                // any recalculation or edits.
                MessageBoxResult res = System.Windows.MessageBox.Show("重排编号将按“专业、清单、章节”顺序重排材料编号\n按确定重排编号，按取消按钮取消重排编号", "系统提示",
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (res == MessageBoxResult.No)
                {
                    return;
                }

                CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
                ucGongChengView ucDwgc = (ucGongChengView)GlobalZaoJia.gActiveXm.m_dwgcpage;
                var ucViewModel = ucDwgc.vm;

                if (ucDwgc.Tab_GC.SelectedIndex != 2)
                {
                    ucDwgc.Tab_GC.SelectedIndex = 2;
                }

                // num counts distinct name/unit/price groups and feeds the next code. listFbfxMust
                // holds one CostItem3 per group, and listDezc collects the linked items whose Bh
                // was rewritten.
                var isNew = false;
                var num = 0;
                bool isRepat;
                List<CostItem3> listFbfxMust = new List<CostItem3>();
                List<CostItem> listDezc = new List<CostItem>();
                // murund gathers every item before its Bh is overwritten. It is committed to the
                // undo history only when linked items were changed.
                UndoRedoData murund = new UndoRedoData();

                // The three item collections are joined with LINQ Union, which also drops elements
                // that the default equality comparer treats as equal.
                var zyList = ucViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(ucViewModel.Dwgc_property
                    .dwgc_data.gZhys.gDicDjCsxm)
                    .Union(ucViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm);
                // Items whose Zhmc is empty or only whitespace are skipped, so they keep their Bh
                // and receive no code.
                foreach (var itemzm in zyList.Where(itemzm =>
                    !string.IsNullOrEmpty(itemzm.Zhmc) && !string.IsNullOrWhiteSpace(itemzm.Zhmc)))
                {
                    isNew = true;
                    isRepat = false;
                    // A linear search over the groups seen so far: an item whose Zhmc, Dw and Zhdj
                    // all equal an earlier group's takes that group's Bh, and num is not advanced.
                    foreach (var dbz in listFbfxMust)
                    {
                        if (itemzm.Zhmc == dbz.Zhmc && itemzm.Dw == dbz.Dw && itemzm.Zhdj == dbz.Zhdj)
                        {
                            murund.AddData(itemzm, Operate.OP_DELETE, false);
                            itemzm.Bh = dbz.Bh;
                            isRepat = true;
                            break;
                        }
                    }

                    // No match means a new group. For example, items (A, m, 10), (A, m, 10), (B,
                    // t, 5) give num 1, 1, 2, so the first two share one code and the third gets
                    // the next.
                    if (!isRepat)
                    {
                        num++;
                        murund.AddData(itemzm, Operate.OP_DELETE, false);
                        // The code is "fbf" followed by whatever FormatCodePrefix returns for the
                        // current count.
                        itemzm.Bh = "fbf" + FormatCodePrefix(num.ToString());
                        // A separate CostItem3 copy stores the group's key and code, so later
                        // items are compared against these values.
                        CostItem3 zhys = new CostItem3();
                        zhys.Bh = itemzm.Bh;
                        zhys.Zhmc = itemzm.Zhmc;
                        zhys.Dw = itemzm.Dw;
                        zhys.Zhdj = itemzm.Zhdj;
                        listFbfxMust.Add(zhys);
                    }


                    // A linked item matches when csxmID1, csxmID2, csxmID3 or fbfxID equals the
                    // item's ID. For slots 11 through 100 it matches when csxmIDnn is non-zero and
                    // cskzcsidnn equals the ID; a zero csxmIDnn makes that slot's cskzcsidnn count
                    // for nothing.
                    foreach (var itemdezc in ucViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                                 itemxm =>
                                     itemxm.csxmID1 ==
                                     itemzm.ID || itemxm.csxmID2 == itemzm.ID || itemxm.csxmID3 == itemzm.ID ||
                                     itemxm.fbfxID == itemzm.ID
                                     || (itemxm.csxmID11 != 0 && itemxm.cskzcsid11 == itemzm.ID)
                                     || (itemxm.csxmID22 != 0 && itemxm.cskzcsid22 == itemzm.ID)
                                     || (itemxm.csxmID33 != 0 && itemxm.cskzcsid33 == itemzm.ID)
                                     || (itemxm.csxmID44 != 0 && itemxm.cskzcsid44 == itemzm.ID)
                                     || (itemxm.csxmID55 != 0 && itemxm.cskzcsid55 == itemzm.ID)
                                     || (itemxm.csxmID66 != 0 && itemxm.cskzcsid66 == itemzm.ID)
                                     || (itemxm.csxmID77 != 0 && itemxm.cskzcsid77 == itemzm.ID)
                                     || (itemxm.csxmID88 != 0 && itemxm.cskzcsid88 == itemzm.ID)
                                     || (itemxm.csxmID99 != 0 && itemxm.cskzcsid99 == itemzm.ID)
                                     || (itemxm.csxmID100 != 0 && itemxm.cskzcsid100 == itemzm.ID)))
                    {
                        // Each linked item takes the code of the item it hangs on. An item linked
                        // to several of them is added to listDezc once per match, and its Bh ends
                        // with the last match's code.
                        murund.AddData(itemdezc, Operate.OP_DELETE, false);
                        itemdezc.Bh = itemzm.Bh;
                        listDezc.Add(itemdezc);
                    }
                    
                }

                // When nothing linked was found, the Bh changes on the grouped items stay, but no
                // undo entry, summary update or recalculation follows.
                if (listDezc.Any())
                {
                    // The state is saved after all edits and then inserted into the sub-project's
                    // undo/redo list as a single step.
                    murund.SaveNewState();
                    ucViewModel.Dwgc_property.ur.InsertInUnDoRedo(murund, "分部分项重名");
                    // The changed linked items are passed to TZRcjHzFromDezc before CalAll, so the
                    // full recalculation of this sub-project (GcGuid) runs after that update.
                    GcDataArrange.TZRcjHzFromDezc(ucViewModel.xmProject_Data, ucViewModel.Dwgc_property, listDezc);
                    ucViewModel.xmProject_Data.cal.CalAll(ucViewModel.Dwgc_property.GcGuid, isCommand: false);
                }

                // This notice appears whenever the loop finishes without an exception, including
                // when no linked items changed.
                MessageBox.Show("分部分项名称相同的重新编号", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception e)
            {
                // The exception text is shown along with advice to restart; nothing is rethrown,
                // so the caller never sees the failure.
                MessageBox.Show("操作失败：" + e.Message + "\r\n建议重启程序，检查是否有个别单位了工程量信息导致操作失败", "系统提示", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
        }
    }
}
