/*
 * Holds the bound lists and current selections for the summary view, restores and defaults the
 * view's project settings on load, and writes back pending changes on unload. Most collections
 * come in pairs: a raw property that only wraps a backing field, and a public one that goes
 * through it and raises OnPropertyChanged. LoadForm runs the four child views' display calls,
 * makes sure a grid is shown, sets the buttons from the left tree's selected row, then reads three
 * keys of the "工程特性" section of Dwgc_property and writes defaults for any that are empty.
 * UnLoadForm runs SetZgjOrJgclLast and SetLockRcj only when their flags are set, clearing each
 * flag first.
 */
using ActiproSoftware.Windows.Controls.Docking;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Views;
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using C1.WPF;
using C1.WPF.Excel;
using C1.WPF.Extended;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {
        #region Properity
        /// <summary>
        /// Plain wrappers over changeYsfsList and qfidList with no change notification, so a
        /// binding is not told when either list is replaced.
        /// </summary>
        public List<string> ListChangeYsfs
        {
            get { return changeYsfsList; }
            set { changeYsfsList = value; }
        }
        /// <summary>
        /// 区分ID
        /// </summary>
        public List<string> ListQfid
        {
            get { return qfidList; }
            set { qfidList = value; }
        }

        /// <summary>
        /// 人材机表树数据
        /// </summary>
        public ObservableCollection<RcjLeibie> RcjTree
        {
            get { return _RcjTree; }
            set
            {
                // For an ObservableCollection, != compares references, so assigning the same
                // instance raises nothing; changes inside the collection reach the view through
                // the collection's own events.
                if (_RcjTree != value)
                {
                    _RcjTree = value;
                    OnPropertyChanged("RcjTree");
                }
            }
        }
        /// <summary>
        /// Public raw access to rcjLeibieCache: assigning here skips OnPropertyChanged("RcjTree"),
        /// so bindings on RcjTree keep showing the old tree until they read again.
        /// </summary>
        public ObservableCollection<RcjLeibie> _RcjTree
        {
            get { return rcjLeibieCache; }
            set { rcjLeibieCache = value; }
        }

        /// <summary>
        /// 材料预算分
        /// </summary>
        public ObservableCollection<ZaoJia_GC_ClYzf> ClYzfStore
        {
            get { return clYzf; }
            set { clYzf = value; }
        }
        /// <summary>
        /// Reads and writes through ClYzfStore; only a write through ClYzf notifies, so new lists
        /// must be assigned here, not to ClYzfStore, for the grid to refresh.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_ClYzf> ClYzf
        {
            get { return ClYzfStore; }
            set
            {
                if (ClYzfStore != value)
                {
                    ClYzfStore = value;
                    OnPropertyChanged("ClYzf");
                }
            }
        }
        /// <summary>
        /// 材料综合调整
        /// </summary>
        public ObservableCollection<ZaoJia_GC_ClZcde> ClZcdeStore
        {
            get { return clZcde; }
            set { clZcde = value; }
        }
        public ObservableCollection<ZaoJia_GC_ClZcde> ClZcde
        {
            get { return ClZcdeStore; }
            set
            {
                if (ClZcdeStore != value)
                {
                    ClZcdeStore = value;
                    OnPropertyChanged("ClZcde");
                }
            }
        }
        /// <summary>
        /// 材料暂估价
        /// </summary>
        public ObservableCollection<ZaoJia_GC_ClZbysde> ClZbysdeStore
        {
            get { return clZbysde; }
            set { clZbysde = value; }
        }
        public ObservableCollection<ZaoJia_GC_ClZbysde> ClZbysde
        {
            get { return ClZbysdeStore; }
            set
            {
                if (ClZbysdeStore != value)
                {
                    ClZbysdeStore = value;
                    OnPropertyChanged("ClZbysde");
                }
            }
        }
        /// <summary>
        /// 材料价格显示
        /// </summary>
        public ObservableCollection<ZaoJia_GC_DeRcjXs> _ClDercjxs
        {
            get { return clDercjxs; }
            set { clDercjxs = value; }
        }
        /// <summary>
        /// Here the underscore name is the raw store and ClDercjxs is the notifying one, the
        /// reverse of the RcjTree pair's naming.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_DeRcjXs> ClDercjxs
        {
            get { return _ClDercjxs; }
            set
            {
                if (_ClDercjxs != value)
                {
                    _ClDercjxs = value;
                    OnPropertyChanged("ClDercjxs");
                }
            }
        }
        /// <summary>
        /// 材料预算价
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Clysj> ClYsjStore
        {
            get { return clysjList; }
            set { clysjList = value; }
        }
        /// <summary>
        /// Writing ClYsjStore directly changes what ClYsjs returns without telling the view.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Clysj> ClYsjs
        {
            get { return ClYsjStore; }
            set
            {
                if (ClYsjStore != value)
                {
                    ClYsjStore = value;
                    OnPropertyChanged("ClYsjs");
                }
            }
        }

        /// <summary>
        /// 机械预算价
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Jxysj> JxysjStore
        {
            get { return jxysjList; }
            set { jxysjList = value; }
        }
        /// <summary>
        /// Same pattern as ClYsjs; JxysjStore is the silent store for jxysjList.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Jxysj> JxYsjs
        {
            get { return JxysjStore; }
            set
            {
                if (JxysjStore != value)
                {
                    JxysjStore = value;
                    OnPropertyChanged("JxYsjs");
                }
            }
        }

        /// <summary>
        /// 人材机表树预选中值
        /// </summary>
        public RcjLeibie RcjTreeSel
        {
            // The selection properties store straight into their fields and notify only when the
            // new value differs by !=.
            get { return rcjLeibieCurrent; }
            set
            {
                if (rcjLeibieCurrent != value)
                {
                    rcjLeibieCurrent = value;
                    OnPropertyChanged("RcjTreeSel");
                }
            }
        }


        /// <summary>
        /// 材料预算价
        /// </summary>
        public ZaoJia_GC_Clysj ClysjSel
        {
            get { return clysjCurrent; }
            set
            {
                if (clysjCurrent != value)
                {
                    clysjCurrent = value;
                    OnPropertyChanged("ClysjSel");
                }
            }
        }

        /// <summary>
        /// 机械预算价
        /// </summary>
        public ZaoJia_GC_Jxysj JxysjSel
        {
            get { return jxysjCurrent; }
            set
            {
                if (jxysjCurrent != value)
                {
                    jxysjCurrent = value;
                    OnPropertyChanged("JxysjSel");
                }
            }
        }


        /// <summary>
        /// 材料预算分
        /// </summary>
        public ZaoJia_GC_ClYzf ClYzfSel
        {
            get { return clYzfCurrent; }
            set
            {
                if (clYzfCurrent != value)
                {
                    clYzfCurrent = value;
                    OnPropertyChanged("ClYzfSel");
                }
            }
        }

        /// <summary>
        /// 材料综合调整
        /// </summary>
        public ZaoJia_GC_ClZcde ClZcdeSel
        {
            get { return clZcdeCurrent; }
            set
            {
                if (clZcdeCurrent != value)
                {
                    clZcdeCurrent = value;
                    OnPropertyChanged("ClZcdeSel");
                }
            }
        }
        /// <summary>
        /// 材料暂估价
        /// </summary>
        public ZaoJia_GC_ClZbysde ClZbysdeSel
        {
            get { return clZbysdeCurrent; }
            set
            {
                if (clZbysdeCurrent != value)
                {
                    clZbysdeCurrent = value;
                    OnPropertyChanged("ClZbysdeSel");
                }
            }
        }


        /// <summary>
        /// 工种属性
        /// </summary>
        public RenGongZdjXX LaborRateInfo
        {
            // Notifies under the name "LaborRateInfo", matching the property name, so bindings
            // must use that name.
            get { return _renGongZdjXx; }
            set
            {
                if (_renGongZdjXx != value)
                {
                    _renGongZdjXx = value;
                    OnPropertyChanged("LaborRateInfo");
                }
            }
        }
        #endregion


        public void Dispose()
        {
        }
        public void LoadForm()
        {
            // The four child display calls run before the grid check and button update below;
            // XianShiJxcl is the only one given an argument.
            view.rg.vm.XianShiRg();
            view.cl.vm.XianShiCl();
            view.jx.vm.XianShiJx();
            view.jxcl.vm.XianShiJxcl(false);
            // Before a category is picked the tree has no selection; SetRcjVisble then shows the
            // labour grid, so the summing and price edits have a current grid and list.
            if (FlexGridCurrent == null) SetRcjVisble();

            // Runs after SetRcjVisble so the button states match whatever row the left tree ends
            // up with.
            UpdateButtonsForSelection();


            //判断是否有存储过数据，存储过数据加载存储数据
            string value = view.vm.gongChengViewModel.Dwgc_property.GetValue("工程特性", "市场价");//材价市场价
            if (!string.IsNullOrEmpty(value))
            {
                view.ccsmc.SelectedItem = value;
            }
            else
            {
                view.vm.gongChengViewModel.Dwgc_property.SetValue("工程特性", "市场价", GlobalZaoJia.gSet.DeData.CcsList[0].Mc);
            }
            // On a project with nothing stored, "5" is written both to the property and to bbfbox,
            // so the box and the saved setting agree from the start.
            value = view.vm.gongChengViewModel.Dwgc_property.GetValue("工程特性", "保留小数");//保留小数5位
            if (!string.IsNullOrEmpty(value))
            {
                view.bbfbox.Text = value;
            }
            else
            {
                view.vm.gongChengViewModel.Dwgc_property.SetValue("工程特性", "保留小数", "5");
                view.bbfbox.Text = "5";
            }
            // The stored text is turned into the check state by StringToBool; the default is saved
            // as the bool false, unlike the two string defaults above.
            value = view.vm.gongChengViewModel.Dwgc_property.GetValue("工程特性", "以量定价");
            if (!string.IsNullOrEmpty(value))
            {
                view.ck_bjylf.IsChecked = value.StringToBool();
            }
            else
            {
                view.vm.gongChengViewModel.Dwgc_property.SetValue("工程特性", "以量定价", false);//是否以量见到
                view.ck_bjylf.IsChecked = false;
            }
        }

        private void UpdateButtonsForSelection()
        {
            // Both buttons are reset on every call so a previous row's state never carries over;
            // with no selection (Row below zero) these defaults stay.
            view.BtnClearXxj.IsEnabled = true;
            view.BtnQuRgzdj.IsEnabled = false;
            if (view.LeftTree.Selection.Row < 0)
            {
                return;
            }
            // Chooses by the Qfid cell of the selected row, so that cell must hold a value. For
            // example "1020", "0028" or "0029" enable BtnQuRgzdj; "1322" or "1323" disable
            // BtnClearXxj; any other code keeps the defaults set above.
            switch (view.LeftTree.Rows[view.LeftTree.Selection.Row]["Qfid"].ToString())
            {
                case "1020"://人工费
                    view.BtnQuRgzdj.IsEnabled = true;
                    break;
                case "1322"://艺术费
                case "1323"://水保环保环卫费
                    view.BtnClearXxj.IsEnabled = false;
                    break;
                case "0028"://定额机械
                case "0029":
                    view.BtnQuRgzdj.IsEnabled = true;
                    break;
            }
        }
        public void UnLoadForm()
        {
            // Each flag is cleared before its action, so a pending update runs once per time it is
            // flagged, even if the action then throws. SetZgjOrJgclLast runs before SetLockRcj.
            if (bolUpdateZgJgcl)
            {
                bolUpdateZgJgcl = false;
                SetZgjOrJgclLast();
            }
            if (bolUpdateLockRcj)
            {
                bolUpdateLockRcj = false;
                SetLockRcj();
            }
        }

        /// <summary>
        /// 设置锁定的人材机
        /// </summary>
        public void SetLockRcj()
        {
            // Creates the list when it is null so the Clear and AddRange below have a target.
            if (GetDwgcProperty().dwgc_data.gGchz.gDicRcjLock == null) GetDwgcProperty().dwgc_data.gGchz.gDicRcjLock = new List<RcjRecord>();
            // The lock list is rebuilt from scratch on each call, so a record whose Lock_qf is no
            // longer true drops out.
            GetDwgcProperty().dwgc_data.gGchz.gDicRcjLock.Clear();
            // Takes from gDicRcjHz only the records whose Lock_qf is true; with none, the lock
            // list ends up empty.
            List<RcjRecord> lDic = GetDwgcProperty().dwgc_data.gGchz.gDicRcjHz.Where(p => p.Lock_qf == true).ToList();
            // Adds what DeepCopyObjectWithSerializable returns for the filtered records.
            GetDwgcProperty().dwgc_data.gGchz.gDicRcjLock.AddRange(lDic.DeepCopyObjectWithSerializable());
            // gDicIsCal is set on every call, even when the lock list is unchanged.
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
        }

        public void ClearXxj_Click()
        {
            // Reachable only while BtnClearXxj is enabled, which UpdateButtonsForSelection turns
            // off for the "1322" and "1323" rows.
            ResetXxjValues(true);
        }

    }
}
