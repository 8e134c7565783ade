/*
 * Runs the main window's quantity and sub-item tools against the active unit project, and keeps
 * the global active project in step with the docked document the user switches to. Most tool
 * methods follow the same path: return when no unit project is active, wait for its data via
 * GcOpenSave.WaitLoadData, often recalculate with CalGc, then open a modal dialog on the project
 * page or edit quantities in place. The docking handlers commit any pending grid or property-grid
 * edit before GlobalZaoJia.gActiveXm is replaced, so those edits land in the project they were
 * made in. All methods read and write shared static state on GlobalZaoJia.
 */
using System;
using System.Linq;
using System.Text;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using BeldeDor.WPF.ZaoJia.Views;
using Caliburn.Micro;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using System.Windows.Threading;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Runtime.CompilerServices;
using ActiproSoftware.Ribbon.Wpf;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Languages.DotNet.Reflection;
using ActiproSoftware.SyntaxEditor.Addons.DotNet;
using ActiproSoftware.Text.Languages.DotNet;
using Microsoft.Win32;
using ActiproSoftware.Win32;
using C1.WPF.Excel;
using ActiproSoftware.SyntaxEditor;
using BeldeDor.WPF.ZaoJia.Common;
using ActiproSoftware.Windows.Shapes;
using System.Windows.Forms;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class MainWindowViewModel : ModelBase
    {
        /// <summary>
        /// 按编码长度补齐前缀
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private string FormatCodePrefix(string code)
        {
            // Codes of one, two or three characters get a looked-up prefix string prepended, with
            // a separate lookup for each length; codes of four or more characters come back
            // unchanged.
            try
            {
                switch (code.Length)
                {
                    case 1:
                        return StringTable.StringLookup.GetString(62178) + code;
                    case 2:
                        return StringTable.StringLookup.GetString(70776) + code;
                    case 3:
                        return StringTable.StringLookup.GetString(15304) + code;
                    default:
                        return code;
                }
            }
            catch (Exception)
            {
                // Any exception, including a null code failing on Length, falls back to returning
                // the input as given.
                return code;
            }
        }

        /// <summary>
        /// 取端头子目名称
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowCalcQuantityDialog()
        {
            // Needs GlobalZaoJia.gActiveXm to be set; with no active unit project the method
            // returns without any message.
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null) return;
            //加载单位工程数据
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            // The page is cast with as, so a page of another type reaches the dialog as null.
            ucGongChengView m_focuspage = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
            SelectionWindow frmQDTZ = new SelectionWindow(m_focuspage);
            frmQDTZ.Owner = mainWindowView;
            frmQDTZ.ShowDialog();
        }


        /// <summary>
		/// 自己取子枟(intLx=1套定额，intLx=2统一取子枟)
		/// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowZiMuDialog(int intLx)
        {
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null) return;

            //加载单位工程数据
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            ucGongChengView m_focuspage = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;

            frmZiMuQZhCMC frmziMU = new frmZiMuQZhCMC(m_focuspage, intLx);
            frmziMU.Owner = mainWindowView;
            frmziMU.ShowDialog();

        }

        /// <summary>
        /// 定额批量换算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void DEBHPiLiangHS()
        {
            // Any exception here is swallowed, and the dialog is then simply not shown.
            try
            {
                // Unlike the silent tools, this one tells the user that no project is open.
                if (GlobalZaoJia.gActiveXm.gActiveDwgc == null)
                {
                    MessageBox.Show("没有打开工程", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                //加载单位工程数据
                GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
                // The project is recalculated before the dialog opens, so the dialog starts from
                // current values.
                CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//调用计算

                ucGongChengView m_focuspage = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
                ucGongChengViewModel vm = m_focuspage.vm;
                frmDingEBHTH frmthdge = new frmDingEBHTH(m_focuspage);
                // Only on tab index 2 is the grid selection used to prefill the replacement range;
                // on other tabs the dialog opens with its default range.
                if (m_focuspage.Tab_GC.SelectedIndex == 2) //定额
                {
                    foreach (CostItem3 item in m_focuspage.vm.DivisionAnalysisView.dg_zhys.SelectedItems)
                    {
                        // Each selected row appends a comma and its Ysid, so starting from an
                        // empty string, rows with Ysid 5 and 9 give ",5,9".
                        frmthdge.vm.StrTiHuanFW = frmthdge.vm.StrTiHuanFW + "," + item.Ysid.ToString();
                    }
                    if (frmthdge.vm.StrTiHuanFW != "")
                    {
                        // Keeping the rightmost Length-1 characters drops the single leading
                        // comma, turning ",5,9" into "5,9".
                        frmthdge.vm.StrTiHuanFW = frmthdge.vm.StrTiHuanFW.Right(frmthdge.vm.StrTiHuanFW.Length - 1);
                    }
                }
                frmthdge.Owner = mainWindowView;
                frmthdge.ShowDialog();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 工程量检查主材数量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void JianChaGCLJSS()
        {
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                MessageBox.Show("没有打开工程", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            //加载单位工程数据
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            // Recalculating first makes the check run on current quantities.
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//调用计算

            ucGongChengView m_focuspage = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
            // The check runs only when the page really is a ucGongChengView.
            if (m_focuspage != null)
                m_focuspage.vm.JianChaGCLJSS(true);
        }


        /// <summary>
        /// 格式化工程量小数位数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void NormalizeQuantities()
        {
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null) return;
            //加载单位工程数据
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);

            //提示是否定额量再数量取整数位等于0时，四舍五入取整数?
            MessageBoxResult msgresult = MessageBox.Show("定额量根据调整后数量取整数，定额和清单量相加取整数，是否继续执行？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);//是和否
            // Answering No leaves every quantity untouched.
            if (msgresult == MessageBoxResult.No)
            { return; }

            //小数点取位数后
            try
            {
				// The body returns on the first item whose Break is 1, so the loop acts as an
				// any-check: one such item aborts the whole operation before any quantity changes.
				foreach (var item in GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicFbfx.Where(a => a.Break == 1))
				{
                    MessageBox.Show("单位工程下存在分部分项不是自定义断开的，请先将目标分部分项的断开状态设置为自定义断开状态；例如图集钢筋保护层垫块、钢筋笼绑扎情况统计表、其他铝合金窗材料这样的项目。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // Records whether at least one item was rounded, so the recalculation in finally
                // runs only when something changed, even if a later item throws.
                bool isg_zhys = false;
                try
                {

                // Items from both collections with Bdelete other than 1 are processed; Union drops
                // items that compare equal, so none is rounded twice.
                foreach (var itemqd in GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicFbfx.Union(GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicDjCsxm).Where(a => a.Bdelete != 1))
                {
                    // The number of decimal places comes from the first user-defined unit rule
                    // whose dwgz equals the item's unit name Dwmc.
                    itemqd.Cysl = itemqd.Cysl.Round(GlobalZaoJia.gSet.UserDef.lstDwWs.FirstOrDefault(ws => ws.dwgz == itemqd.Dwmc).ws);
                    // Yssl is rebuilt from the rounded Cysl; for example, a rounded Cysl of 12
                    // with Zhxs 10 gives Yssl 1.2.
                    itemqd.Yssl = itemqd.Cysl / itemqd.Zhxs;
                    isg_zhys = true;
                }
                }
                finally
                {
                    if (isg_zhys)
                    {
                        // Running in finally means a partly rounded project is still recalculated
                        // before the outer catch reports the error.
                        GlobalZaoJia.gActiveXm.cal.CalAll(GlobalZaoJia.gActiveXm.gActiveDwgc.GcGuid, false, true);
                    }
                }

            }
            catch (Exception ex)
            {
                // The message points the user to the decimal-place settings, where the per-unit
                // rules used above are kept.
                MessageBox.Show("小数点位数发生错误  错误原因:" + ex.Message + ",请到群设置>其它>小数点位数设置找到对应参数修改!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

        }


        /// <summary>
        /// 工程量单价复核数据验证
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowDlfDialog()
        {
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null) return;
            //加载单位工程数据
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            // The project is recalculated before the dialog opens, and the page is cast with as,
            // as in the other tools.
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//调用计算
            frmGongChDLF frmdlf = new frmGongChDLF(GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView);
            frmdlf.Owner = mainWindowView;
            frmdlf.ShowDialog();
        }


        /// <summary>
        /// 工日定额、增减换算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowGddnDialog()
        {
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null) return;


            //加载单位工程数据
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//调用计算

            // After CalGc, a full CalAll for this unit project runs only when its gDicIsCal flag
            // is set.
            if (GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gDicIsCal)
            {
                GlobalZaoJia.gActiveXm.cal.CalAll(GlobalZaoJia.gActiveXm.gActiveDwgc.GcGuid, false, true);
            }

            frmGDDNShGBT frmdlf = new frmGDDNShGBT(GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView);
            frmdlf.Owner = mainWindowView;
            frmdlf.ShowDialog();

        }

        /// <summary>
        /// 钢筋原材及加工损耗换算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowRcjplhDialog()
        {
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null) return;

            //加载单位工程数据
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);//调用计算


            ucGongChengView m_focuspage = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
            // Mode 1 of RcjReplaceView is used without a row list, while mode 2 receives the
            // selected Ysid values.
            if (m_focuspage.Tab_GC.SelectedIndex == 2) //定额表选项卡
            {
                // With no current row on the quota tab, the dialog opens in mode 1.
                if (m_focuspage.vm.DivisionAnalysisView.vm.SelZhys == null) //未选定任何子目时
                {
                    RcjReplaceView frmsh = new RcjReplaceView(m_focuspage, 1);
                    // These dialogs are owned by the page view model's main, not by
                    // mainWindowView.
                    frmsh.Owner = m_focuspage.vm.main;
                    frmsh.ShowDialog();
                }
                else
                {
                    bool isChk = false;
                    // The scan stops at the first selected row whose Fbcch is 0.
                    foreach (CostItem3 item in m_focuspage.vm.DivisionAnalysisView.dg_zhys.SelectedItems)
                    {
                        if (item.Fbcch == 0) { isChk = true;break; }
                    }

                    if (isChk)
                    {
                        RcjReplaceView frmsh = new RcjReplaceView(m_focuspage, 2);
                        // The list holds the Ysid of every selected row, including rows whose
                        // Fbcch is non-zero.
                        frmsh.listYsid = m_focuspage.vm.DivisionAnalysisView.dg_zhys.SelectedItems.Cast<CostItem3>().Select(a => a).Select(a => a.Ysid).ToList();
                        frmsh.Owner = m_focuspage.vm.main;
                        frmsh.ShowDialog();
                    }
                    else
                    {
                        // When every selected row has a non-zero Fbcch, the result is the same as
                        // having no selection.
                        RcjReplaceView frmsh = new RcjReplaceView(m_focuspage, 1);
                        frmsh.Owner = m_focuspage.vm.main;
                        frmsh.ShowDialog();
                    }
                }
            }
            else
            {
                RcjReplaceView frmsh = new RcjReplaceView(m_focuspage, 1);
                frmsh.Owner = m_focuspage.vm.main;
                frmsh.ShowDialog();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void OnActiveDocumentChanged(object sender, EventArgs e)
        {
            try
            {
                // When no document is left, this is null and nothing changes.
                DockingWindow window = mainWindowView.dockSite.LastActiveDocument;
                if (window == null) return;
                // The handler acts only when the document belongs to a project other than the
                // current one; content that is not an XMPageView ends in the catch below.
                if (GlobalZaoJia.gActiveXm != (window.Content as XMPageView).GetXm())
                {
                    // Unless IsInputTsfh is set, pending edits are committed while gActiveXm still
                    // points at the old project: the grid finishes editing, and focusing the
                    // property grid moves focus out of its editor.
                    if (!GlobalZaoJia.g_AppVar.IsInputTsfh)
                    {
                        if (GlobalZaoJia.ActiveFlexGrid != null)
                        {
                            GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                        }
                        if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                        {
                            GlobalZaoJia.ActivePropertyGrid.Focus();
                            GlobalZaoJia.PropertyGridEditing = false;
                        }
                    }
                    // The recent-document binding, main window and menus are refreshed only after
                    // a real project switch.
                    DocumentReferenceGenerator.BindRecentDocumentManager(mainWindowView.recentDocumentManager);
                    GlobalZaoJia.gActiveXm = (window.Content as XMPageView).GetXm();
                    Application.Current.MainWindow = mainWindowView;

                    RebuildWindowMenus();
                }
            }
            catch (Exception ex)
            {
                // The error is both logged and shown, and gActiveXm keeps whatever value it had
                // reached.
                GlobalZaoJia.WriteLog("切换文件发生错误：" + ex.Message);
                MessageBox.Show("切换文件发生错误：" + ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		void OnDockingWindowActivated(object sender, DockingWindowEventArgs e)
        {
            // Docked windows that are not project pages are ignored.
            if (!(e.Window.Content is XMPageView))
                return;
            DockingWindow window = mainWindowView.dockSite.LastActiveDocument;
            // Reactivating the document that is already last active changes nothing.
            if (window == e.Window)  //判断当前关闭的页面和网格光标所在的文件是否一致
            {
                return;
            }
            else
            {
                if (!GlobalZaoJia.g_AppVar.IsInputTsfh)
                {
                    if (GlobalZaoJia.ActiveFlexGrid != null)
                    {
                        GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                    }
                    if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                    {
                        GlobalZaoJia.ActivePropertyGrid.Focus();
                        GlobalZaoJia.PropertyGridEditing = false;
                    }
                }

                // The previous page stops taking hit tests and the newly active one is enabled at
                // the end, so only the active page takes mouse input.
                if (window != null && !window.Equals(e.Window)) //解决最后一个文件关闭不需要设置
                {
                    (window.Content as XMPageView).IsHitTestVisible = false;
                }
                // The result can be null, and in that case the application name is not updated.
                GlobalZaoJia.gActiveXm = (e.Window.Content as XMPageView).GetXm();
                if (GlobalZaoJia.gActiveXm != null)
                {
                    SetApplicationName(GlobalZaoJia.gActiveXm);                    
                }
                (e.Window.Content as XMPageView).IsHitTestVisible = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public void MyActiveXmEvent(XmProject_Data xmProject_Data)
        {
            // The undo and redo flags are cleared before the status pane and the buttons are
            // refreshed.
            this.undo = false;
            this.redo = false;
			UpdateStatusPane();
            EnableAllButtons();
        }
    }
}
