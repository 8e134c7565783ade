/*
 * Main-window menu actions that open project dialogs: project checking, bill unit-price
 * comparison, bill adjustment management, fee coefficient and material name management, password
 * and save settings, bill adjustment generation, and same-kind unit price updates. Each action
 * that needs a project first checks GlobalZaoJia.gActiveXm and shows a prompt or returns if none
 * is open. Several then load the active unit project with GcOpenSave.WaitLoadData and recompute it
 * with CalGc before building the dialog, so the dialog works on current data. Some also call
 * ResetXmTabSelection, which moves the project navigation tab off its third page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using ActiproSoftware.Windows.Themes;
using Caliburn.Micro;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using Beldedor.Lock;
using Microsoft.Win32;
using C1.WPF;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class MainWindowViewModel : ModelBase
    {
        /// <summary>
        /// When intlx is 1, an active unit project is required and the check view opens in mode 1.
        /// Any other value opens mode 2, even with no active unit project. Both views are modeless
        /// and owned by the main window.
        /// </summary>
        public void CheckGc(int intlx = 1)
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请先打开或新建工程文件！", "消息提醒！", MessageBoxButton.OK,MessageBoxImage.Asterisk);
                return;
            }
            // Loading and recalculation run only when a unit project is active; otherwise the view
            // is built from the project as it stands.
            if (GlobalZaoJia.gActiveXm.gActiveDwgc != null)
            {
                //加载主要数据
                GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
                //生成清单
                CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            }
            if (intlx == 1)
            {
                if (GlobalZaoJia.gActiveXm.gActiveDwgc == null)
                {
                    MessageBox.Show("该工程下没有单位工程，无法检查！", "消息提醒！", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // The last argument is the label "全部单位/分部工程" only when the first gGcList entry's
                // ISPAUSE value equals that label; the default "0" or any other value gives
                // "单位(分部)工程". Reading gGcList[0] needs at least one entry.
                frmCheckGcView frm = new frmCheckGcView(GlobalZaoJia.gActiveXm, 1, false, GlobalZaoJia.gActiveXm.gGcList[0].GetValue("ISPAUSE", "0") != "全部单位/分部工程" ? "单位(分部)工程" : "全部单位/分部工程");
                frm.Owner = mainWindowView;
                frm.Show();
            }
            else
            {
                frmCheckGcView frm = new frmCheckGcView(GlobalZaoJia.gActiveXm, 2, false, GlobalZaoJia.gActiveXm.gGcList[0].GetValue("ISPAUSE", "0") != "全部单位/分部工程" ? "单位(分部)工程" : "全部单位/分部工程");
                frm.Owner = mainWindowView;
                frm.Show();
            }
        }

        /// <summary>
        /// For intlx 1 the comparison is tied to the unit project page: it returns silently with no
        /// active unit project, and switches that page's Tab_GC to index 2 before the form opens.
        /// Other values pass a null page instead.
        /// </summary>
        public void CompareQDDJ(int intlx)
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请先打开或新建工程文件！", "消息提醒！", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (GlobalZaoJia.gActiveXm.gActiveDwgc != null)
            {
                //加载主要数据
                GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
                //生成清单
                CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            }
            //显示导航栏
            ResetXmTabSelection();

            if (intlx == 1)
            {
                if (GlobalZaoJia.gActiveXm.gActiveDwgc == null)
                    return;
                //工程总造价，且在读取数据库已经最新的 确定清单和退补与清单其的表格是一样的生成的  
                //把清单表格传过去，根据清单表格的信息，点击切换自动改变 退补清单表格的核对信息
                ucGongChengView gongchengview = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
                if (gongchengview.Tab_GC.SelectedIndex != 2)
                {
                    gongchengview.Tab_GC.SelectedIndex = 2;
                }
                frmCompareQDKZJ com = new frmCompareQDKZJ(gongchengview, GlobalZaoJia.gActiveXm.gActiveDwgc, GlobalZaoJia.gActiveXm, intlx);
                com.Owner = mainWindowView;
                com.Show();
            }
            else
            {
                frmCompareQDKZJ com = new frmCompareQDKZJ(null, GlobalZaoJia.gActiveXm.gActiveDwgc, GlobalZaoJia.gActiveXm, intlx);
                com.Owner = mainWindowView;
                com.Show();
            }
        }

        /// <summary>
        /// 显示清单调整管理
        /// </summary>
        public void ShowQingdanAdjustment()
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请先打开或新建工程文件！", "消息提醒！", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            //加载主要数据
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            //生成清单
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            frmQingDanTZhGL frmQingdantzVew = new frmQingDanTZhGL(GlobalZaoJia.gActiveXm.gActiveDwgc);
            frmQingdantzVew.Owner = mainWindowView;
            frmQingdantzVew.ShowDialog();
        }

        /// <summary>
        /// 显示费用系数管理
        /// </summary>
        public void XianShiRcJkgl(int intlx)
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请先打开或新建工程文件！", "消息提醒！", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            //加载主要数据
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            //生成清单
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            MessageBoxResult res = MessageBox.Show("修改费用系数提取文件后，您需要重新选择费用文件并完成取费，\r\r是否要修改？", "消息提醒！", MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (res == MessageBoxResult.Cancel)
                return;

            //按取费类型，控制调用界面
            if (intlx == 1)
            {
                frmRenCaiJKGL frmrcjkglVew = new frmRenCaiJKGL(GlobalZaoJia.gActiveXm.gActiveDwgc,1);
                frmrcjkglVew.Owner = mainWindowView;
                frmrcjkglVew.ShowDialog();
            }
            else if (intlx == 2)
            {
                frmRenCaiJKGL frmrcjkglVew = new frmRenCaiJKGL(GlobalZaoJia.gActiveXm.gActiveDwgc, 2);
                frmrcjkglVew.Owner = mainWindowView;
                frmrcjkglVew.ShowDialog();
            }
            else if (intlx == 3)
            {
                frmRenCaiJKGL frmrcjkglVew = new frmRenCaiJKGL(GlobalZaoJia.gActiveXm.gActiveDwgc, 3);
                frmrcjkglVew.Owner = mainWindowView;
                frmrcjkglVew.ShowDialog();
            }
        }

        /// <summary>
        /// 显示材料名称管理
        /// </summary>
        public void XianShiCLMCGL()
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请先打开或新建工程文件！", "消息提醒！", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null)
                return;
            frmDekCLMCGL frmclmcglVew = new frmDekCLMCGL(GlobalZaoJia.gActiveXm.gActiveDwgc);
            frmclmcglVew.Owner = mainWindowView;
            frmclmcglVew.ShowDialog();
        }

        /// <summary>
        /// The stored Pwd decides the path. If it is non-blank, the user must confirm a reset, and
        /// No leaves it unchanged. If it is null, empty or whitespace, the dialog opens directly.
        /// The current value is passed to the dialog.
        /// </summary>
        void ShowPasswordSetting()
        {
            if (GlobalZaoJia.gActiveXm == null)
                return;
            string bz = GlobalZaoJia.gActiveXm.m_fileinfo.Pwd;

            if (!string.IsNullOrWhiteSpace(bz))
            {
                if (MessageBox.Show("该工程文件已加密，您是否要重新设置口令？", "消息提醒！", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }

            frmSettingPasswordView frm = new frmSettingPasswordView(bz);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        /// <summary>
        /// Public entry that delegates to ShowPasswordSetting.
        /// </summary>
        public void Setpassword()
        {
            ShowPasswordSetting();
        }

        /// <summary>
        /// Opens the save settings dialog without requiring an open project.
        /// </summary>
        public void SaveAndGetSet()
        {
            frmSaveSet frm = new frmSaveSet();
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        /// <summary>
        /// 显示倒挂入材投资估算表
        /// </summary>
        public void ApplyQingdanAdjustment()
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请先打开或新建工程文件！", "消息提醒！", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            //显示导航栏
            ResetXmTabSelection();
            //挑选用的是纯单位工程的主要数据
            ZaoJia_Property dwgc = GlobalZaoJia.gActiveXm.gActiveDwgc;
            List<CostItem3> listZhys = new List<CostItem3>();
            if (dwgc != null)
            {
                // A CopyJSGS value of "1" selects items whose Zmlb is "S" or "X". A missing value
                // defaults to "0", which selects items that pass IsLittleQd(h, false) and have
                // IsBzj set.
                bool IsCopyJsgs = dwgc.GetValue("CopyJSGS", "0") == "1" ? true : false;
                listZhys = dwgc.dwgc_data.gZhys.gDicFbfx.Where(h => IsCopyJsgs ? (h.Zmlb == "S" || h.Zmlb == "X") : (GcDataInitial.IsLittleQd(h, false) && h.IsBzj == true)).ToList();
                foreach (CostItem3 item in listZhys)
                {
                    item.Bzbh = dwgc.GcGuid;
                    item.IsSel = true;//默认都选上
                }
            }
            
            // Looks up the record for the current project path. The result is null when there is
            // no list or no match.
            ClsZjFile zjfile = GetZjFile(GlobalZaoJia.gActiveXm.m_path);
            // The same project object is passed twice.
            frmQdTyzj frm = new frmQdTyzj(mainWindowView, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm, listZhys, zjfile, false);


            frm.Owner = mainWindowView;
            frm.ShowDialog();

            // This restores the tag set before the dialog. IsSel stays true, so a later call
            // starts with every item selected again.
            foreach (CostItem3 item in listZhys)
            {
                item.Bzbh = "";
                item.IsSel = true;//默认都选上
            }

            // Opens a file only if the dialog set m_bolNewTyZj and the shared list has entries. It
            // opens the FileNew of the last entry, the one appended most recently.
            if (frm.vm.m_bolNewTyZj && frmQdTyzjViewModel.G_ListZjFiles.Count > 0)
            {
                OpenFile(frmQdTyzjViewModel.G_ListZjFiles[frmQdTyzjViewModel.G_ListZjFiles.Count-1].FileNew);
            }
        }

        /// <summary>
        /// 获取需要生成的新Z文件的信息
        /// </summary>
        /// <param name="strFilePathNew"></param>
        /// <returns></returns>
        public ClsZjFile GetZjFile(string strFilePathNew)
        {
            // Matching compares FileNew with the path as an exact string, so a path that differs
            // only in case or separators finds nothing. The first match wins.
            if (frmQdTyzjViewModel.G_ListZjFiles == null)
                return null;
            return frmQdTyzjViewModel.G_ListZjFiles.FirstOrDefault(h => h.FileNew == strFilePathNew);
        }

        /// <summary>
        /// 显示同类单价更新
        /// </summary>
        public void RbtnUpdateXmData()
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                MessageBox.Show("请先打开或新建工程文件！", "消息提醒！", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            //显示导航栏
            ResetXmTabSelection();
            frmTongYiUpdateData frm = new frmTongYiUpdateData(GlobalZaoJia.gActiveXm);
            frm.Owner = mainWindowView;
            frm.ShowDialog();
        }

        /// <summary>
        /// 导航栏停在第三页时切回第一页
        /// </summary>
        void ResetXmTabSelection()
        {
            if (GlobalZaoJia.gActiveXm == null || !GlobalZaoJia.gActiveXm.IsXm)
                return;
            XMPageView xmView = OperateView.GetXmpageView(GlobalZaoJia.gActiveXm);
            if (xmView != null)
            {
                // The direct cast and Items[0] need at least one tab item of type C1TabItem.
                var tabitem = (C1.WPF.C1TabItem)xmView.tabControl.Items[0];
                if (tabitem != null && tabitem.Content is ucXMGLView)
                {
                    C1.WPF.C1TabControl tab = (tabitem.Content as ucXMGLView).tabControl;
                    int index = tab.SelectedIndex;
                    if (index == 2)
                    {
                        tab.SelectedIndex = 0;
                    }
                }
            }
        }
    }
}
