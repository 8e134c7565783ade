/*
 * Provides the lock, unlock and "set as bill" actions for cost rows on the distribution grid of
 * the view model. Lock and unlock each start a new UndoRedoData in the shared cmd field, register
 * the affected CostItem3 rows, change their Zybj and QdtzEnable fields, then save the new state
 * and push one named undo entry. ResetItemDistribution clears a row's marking, sets its Fbcch,
 * refreshes the grid and can trigger recalculation, and it relies on cmd already being set by its
 * caller. FenbuClick and SetSheweiChecked keep the five toolbar buttons and five context-menu
 * items in step with the selected row's Fbcch.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 在配置标准--清单费用页面--分部分项子目列表页的主界面的视图模型类
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {

        /// <summary>
        /// 锁定清单子目
        /// </summary>
        /// <param name="BoLAll">true锁定全部子目，false锁定选中子目</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QingDanSuoDing(bool BoLAll)
        {
            //创建一个新事务
            cmd = new UndoRedoData();

            List<CostItem3> items;
            // With BoLAll false only the grid's selected rows are locked; otherwise every row in
            // ListZhys is considered.
            if (BoLAll == false)
            {
                // A negative selection row means nothing is selected, so no undo entry is pushed,
                // although cmd has already been replaced by a fresh transaction.
                if (DistributionView.dg_zhys.Selection.Row < 0) return;

                // Only rows that are not yet locked and whose QdtzEnable is exactly true qualify;
                // rows with a null QdtzEnable are skipped entirely.
                items = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(p => (p.Zybj != "A" && p.QdtzEnable != null && p.QdtzEnable == true)).ToList();
                // The rows are registered with cmd before their fields change and SaveNewState
                // runs after, so the pair brackets the edit for undo.
                cmd.AddData(items.ToArray(), Operate.Modify, true, NeedCal.Both);
                foreach (var item in items)
                {
                    item.Zybj = "A";
                    item.QdtzEnable = false; //清单锁定的，“清单调整系数”不允许编辑
                }
                //保存到缓存中
                cmd.SaveNewState();
                // Even when no row qualified, an undo entry is still pushed, holding an empty
                // change set.
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "清单锁定", "", 0);
            }
            else
            {
                // No selection is needed here; the same filter is applied to the whole list.
                items = ListZhys.Where(p => (p.Zybj != "A" && p.QdtzEnable != null && p.QdtzEnable == true)).ToList();
                cmd.AddData(items.ToArray(), Operate.Modify, true, NeedCal.Both);
                foreach (var item in items)
                {
                    item.Zybj = "A";
                    item.QdtzEnable = false; //清单锁定的，“清单调整系数”不允许编辑
                }
                //保存到缓存中
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "清单全部锁定", "", 0);
            }

        }

        /// <summary>
        /// 解锁清单子目
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QingDanJieSuo(bool BoLAll)
        {
            //创建一个新事务
            cmd = new UndoRedoData();
            // Unlocking runs two passes over the selection but only the first pass over the whole
            // list.
            List<CostItem3> items;
            if (BoLAll == false)
            {
                //清单子目
                items = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(p => (p.Zybj == "A" && p.QdtzEnable != null && p.QdtzEnable == false)).ToList();
                cmd.AddData(items.ToArray(), Operate.Modify, true, NeedCal.Both);
                foreach (var item in items)
                {
                    item.Zybj = "";
                    item.QdtzEnable = true; //清单解锁后，“清单调整系数”允许编辑
                }
                //分部分项判断
                items = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(p => (p.Zybj != "A" && p.QdtzEnable != null)).Except(items).ToList();
                cmd.AddData(items.ToArray(), Operate.Modify, true, NeedCal.Both);
                foreach (var item in items)
                {
                    item.Zybj = "";
                    item.QdtzEnable = true;
                }
                // Both passes are saved together, so one undo step reverts them both.
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "清单解锁", "", 0);
            }
            else
            {
                //清单子目
                items = ListZhys.Where(p => (p.Zybj == "A" && p.QdtzEnable != null && p.QdtzEnable == false)).ToList();
                cmd.AddData(items.ToArray(), Operate.Modify, true, NeedCal.Both);
                foreach (var item in items)
                {
                    item.Zybj = "";
                    item.QdtzEnable = true; //清单解锁后，“清单调整系数”允许编辑
                }

                //保存到缓存中
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "清单全部解锁", "", 0);
            }

        }
        /// <summary>
        /// 标记清单--或者修改字段值Fbcch之后，之后的相关操作
        /// </summary>
        /// <param name="zhys"></param>
        /// <param name="Fbcch"></param>
        /// <param name="IsCal">是否计算,如果只是修改备注，就不用计算直接保存</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetItemDistribution(CostItem3 zhys, int Fbcch, bool IsCal)
        {
            // Locked rows keep their marking and are never changed by this method.
            if (zhys.Zybj == "A") return;
            // The call writes into the current cmd field, so a caller must have created the
            // transaction first; its boolean result is ignored.
            if (gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, zhys, cmd))
            { }//如果是费率的组价方式，删除定义的计量的数据
            //行修改为标记信息信息，其他各已经预先改变
            zhys.Zybj = "";
            zhys.Zmlb = "";
            zhys.Fbcch = Fbcch;
            // The display name Mc is rebuilt from Zhmc, while Zmlb and Xh are cleared.
            zhys.Mc = zhys.Zhmc;
            zhys.Xh = "";
            // Runs after the row's fields change so that the parent and child arrangement is based
            // on the new Fbcch.
            GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
            // If zhys is not in ListZhys, IndexOf yields -1 and the grid selection is cleared.
            DistributionView.dg_zhys.SelectedIndex = ListZhys.IndexOf(zhys);
            DistributionView.dg_zhys.ScrollIntoView(DistributionView.dg_zhys.Selection.Row, 0, true);
            // 刷新dg_zhys界面的整行数据
            DistributionView.dg_zhys.Invalidate();
            // The flag is set even when IsCal is false, so the data is marked for recalculation
            // later.
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            if (IsCal)
                gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, zhys);
        }


        /// <summary>
        /// 为了使“设为清单选项”与鼠标右键菜单“设为清单”对应的菜单项处于选中状态
        /// </summary>
        /// <param name="shewei"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSheweiChecked(int shewei)
        {
            //设为清单处理
            ((ButtonBase)DistributionView.ButShewei1).IsChecked = false;
            ((ButtonBase)DistributionView.ButShewei2).IsChecked = false;
            ((ButtonBase)DistributionView.ButShewei3).IsChecked = false;
            ((ButtonBase)DistributionView.ButShewei4).IsChecked = false;
            ((ButtonBase)DistributionView.ButShewei5).IsChecked = false;

            ((ButtonBase)DistributionView.menuShewei1).IsChecked = false;
            ((ButtonBase)DistributionView.menuShewei2).IsChecked = false;
            ((ButtonBase)DistributionView.menuShewei3).IsChecked = false;
            ((ButtonBase)DistributionView.menuShewei4).IsChecked = false;
            ((ButtonBase)DistributionView.menuShewei5).IsChecked = false;

            // Values 1 to 5 check the matching button and menu item, for example Fbcch 3 checks
            // ButShewei3 and menuShewei3; any other value, such as 0, leaves all ten unchecked.
            switch (shewei)
            {
                case 1:
                    ((ButtonBase)DistributionView.ButShewei1).IsChecked = true;
                    ((ButtonBase)DistributionView.menuShewei1).IsChecked = true;
                    break;
                case 2:
                    ((ButtonBase)DistributionView.ButShewei2).IsChecked = true;
                    ((ButtonBase)DistributionView.menuShewei2).IsChecked = true;
                    break;
                case 3:
                    ((ButtonBase)DistributionView.ButShewei3).IsChecked = true;
                    ((ButtonBase)DistributionView.menuShewei3).IsChecked = true;
                    break;
                case 4:
                    ((ButtonBase)DistributionView.ButShewei4).IsChecked = true;
                    ((ButtonBase)DistributionView.menuShewei4).IsChecked = true;
                    break;
                case 5:
                    ((ButtonBase)DistributionView.ButShewei5).IsChecked = true;
                    ((ButtonBase)DistributionView.menuShewei5).IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// 按选中子目的费别刷新“设为清单”按钮与菜单的选中状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FenbuClick()
        {
            // With no selected row, passing 0 clears every "set as bill" check.
            if (SelectedItem == null)
            {
                SetSheweiChecked(0);
                return;
            }
            // The selected row's Fbcch picks which button and menu item pair is checked.
            SetSheweiChecked(SelectedItem.Fbcch);
        }

        /// <summary>
        /// Raising the property change makes bound views pick up a newly assigned font style.
        /// </summary>
        public UserDef_FontStyle YssFont
        {
            get { return distributionFont; }
            set { distributionFont = value; OnPropertyChanged("YssFont"); }
        }
    }
}
