/*
 * Shows main-material cost items from frmZcinput.SelZhys.ListRcj in the grid dg_djzc and lets the
 * user edit them. The grid works on deep copies held in GetDezc, not on the original items. Any
 * cell edit recalculates both totals of the selected row. BtnOk_Click copies the price, quantity
 * and coefficient back onto the matching original items, updates the project through
 * GcDataArrange, and records undo data. It then sets m_bolOk to true. Closing by BtnClose_Click
 * leaves m_bolOk false and discards the copies.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using Newtonsoft.Json;
using ActiproSoftware.Windows.Controls.Ribbon;

using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{ /// <summary>
  /// 主材录入功能cs文件
  /// </summary>
    public class frmZcInputViewModel : ModelBase
    {
        #region 变量
        public frmZcInput frmZcinput;

        //储存输出内容
        ObservableCollection<CostItem> _GetDezc;
        /// <summary>
        /// Backing field for SelDjzc; its setter raises the change notice even when the value is
        /// unchanged.
        /// </summary>
        CostItem _SelDjzc;
        #endregion
        #region 初始化
        public frmZcInputViewModel(frmZcInput _frmZcinput)
        {
            frmZcinput = _frmZcinput;
    
            // The collection must exist before XianShiZc runs, since that method clears it and
            // then fills it.
            GetDezc = new ObservableCollection<CostItem>();
            // The edited item is taken from the grid's current selection row and its totals are
            // recalculated.
            frmZcinput.dg_djzc.CellEditEnded += (s, e) =>
                {
                    var itemG = frmZcinput.dg_djzc.Rows[frmZcinput.dg_djzc.Selection.Row].DataItem as CostItem;
                    if (itemG != null)
                    {
                        Cal_Dezcj(itemG);
                    }
                };
            frmZcinput.dg_djzc.SetFgDefaultShowNum();
            frmZcinput.dg_djzc.CellFactory = new BeldeDor.WPF.ZaoJia.Views.Fzxs.ShowNumCellFactory();
            XianShiZc();
            // Stays false unless BtnOk_Click runs, so the caller can tell a confirmed close from a
            // cancel.
            frmZcinput.m_bolOk = false;
        }
        /// <summary>
        /// 单价直接输入时，计算合价
        /// </summary>
        /// <param name="a"></param>
        private void Cal_Dezcj(CostItem a)
        {

            // Both totals are quantity times coefficient times a price, rounded to PreZCXhj
            // decimals. DeHj uses Dej and XHj uses Xxj. For example, Dej 12.5, Sl 4 and XiShu 1.1
            // give DeHj 55.
            a.DeHj =MathExtension.Round ( a.Dej *a.Sl * a.XiShu,Convert.ToInt32( GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj));
            a.XHj =MathExtension.Round ( a.Xxj *a.Sl * a.XiShu, Convert.ToInt32(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj));
        }
        #endregion
        #region 属性


        /// <summary>
        /// 主材列表
        /// </summary>
        public ObservableCollection<CostItem> GetDezc
        {
            get
            {
                return _GetDezc;
            }
            set
            {
                // The notice is raised only when a different collection instance is assigned.
                if (_GetDezc != value)
                {
                    _GetDezc = value;

                    this.OnPropertyChanged("GetDezc"); ;
                }
            }
        }


        /// <summary>
        /// 选中记录
        /// </summary>
        public CostItem SelDjzc
        {
            get
            {
                return _SelDjzc;
            }
            set
            {
                _SelDjzc = value;
                OnPropertyChanged("SelDjzc");
            }
        }
        #endregion
        #region 函数
        /// <summary>
        /// 显示主材
        /// </summary>
        public void XianShiZc()
        {
            // Clearing first keeps a repeated call from adding duplicate rows.
            GetDezc.Clear();

            #region 添加主材

            // Only items with RcjLb 2 and RcjLbMx of 1, 2 or 3 are listed.
            foreach (var item in frmZcinput.SelZhys.ListRcj.Where(h => h.RcjLb == 2 && (h.RcjLbMx == 1 || h.RcjLbMx == 2 || h.RcjLbMx == 3)))
            {
                // Working on a deep copy means grid edits leave the original item untouched until
                // the OK button is pressed.
                CostItem tmpJx = item.DeepCopyObject<CostItem>();
                Cal_Dezcj(tmpJx);
                GetDezc.Add(tmpJx);
            }
            #endregion
        }
        #endregion
        #region 功能按钮
        /// <summary>
        /// 确定按钮   主材
        /// </summary>
        public void BtnOk_Click()
        {
            #region 重载工料
            //遍历临时工料，如果存在则赋值单价
            foreach (var item in GetDezc)
            {
                // A copy is matched back by Bh, Mc, Dw and RcjLb 2, and only the first match is
                // updated. A copy with no match is skipped.
                var jx = frmZcinput.SelZhys.ListRcj.FirstOrDefault(h => h.Bh == item.Bh && h.Mc == item.Mc && h.Dw == item.Dw && h.RcjLb == 2);
                if (jx != null)//如果原有工料包含了选择的工料
                { //原有工料单价替换
                    // The new price is set first, then the item is passed to
                    // GcDataArrange.InitialDezcXxjCsjHsj.
                    jx.Dej = item.Dej;
                    GcDataArrange.InitialDezcXxjCsjHsj(jx);

                    // TZRcjHzFromDezc runs only when IsExistRcjHz returns false for this item in
                    // the unit-project data.
                    if (!GcDataArrange.IsExistRcjHz(frmZcinput.gongchengview.vm.Dwgc_property, jx))//如果工程已经录入同名同价资料。不再转换
                    {
                        GcDataArrange.InitialDezcXxjCsjHsj(jx);
                        GcDataArrange.TZRcjHzFromDezc(frmZcinput.gongchengview.vm.xmProject_Data, frmZcinput.gongchengview.vm.Dwgc_property, jx);
                    }
                     
                    // Sl and XiShu are copied only after the GcDataArrange calls, so those calls
                    // still see the original quantity and coefficient.
                    jx.Sl = item.Sl;
                    jx.XiShu = item.XiShu;
                    // Undo data is recorded only when a command object was supplied, as an Insert
                    // that needs a full recalculation.
                    if (frmZcinput.cmd!=null)
                    {
                        frmZcinput.cmd.AddData(jx,BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Insert ,false,BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.All);
                    }
                }
            }
            #endregion
            // The flag is set before closing so the caller can read it once the window has closed.
            frmZcinput.m_bolOk = true;
            frmZcinput.Close();

        }
        
        /// <summary>
        /// 关闭界面
        /// </summary>
        public void BtnClose_Click()
        {
            // m_bolOk is not changed here and stays false from the constructor. The edited copies
            // are dropped.
            frmZcinput.Close();
        }
        #endregion
    }
}
