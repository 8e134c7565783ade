/*
 * Lets the user edit the resource summary and build the material and machine budget prices of the
 * active unit project, keeping the summary rows and the price lists in step. Ticking or unticking
 * a summary row adds or removes a price record matched by Bh and sets the row's IsJs flag. After a
 * price list changes, the record is recalculated and the summary row is refreshed through
 * UpdateRcjXxj with mode 0. The selection handlers cascade down the detail grids: material price,
 * then freight rows, then main and auxiliary quotas, then quota coefficients. Each recalculation
 * sets gDicIsCal so the unit project is calculated again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {

        #region 命令方法
        /// <summary>
        /// 多工程修改
        /// </summary>
        public void ShowGcXxjDialog()
        {
            // With no active project there is nothing to edit; the project's data is loaded before
            // the dialog reads it.
            if (GlobalZaoJia.gActiveXm == null) return;
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            EstimateView dgc = new EstimateView(GlobalZaoJia.gActiveXm);
            dgc.Owner = view.gongchengView.vm.main;
            // The dialog is modal and owned by the main window, so this method returns only after
            // it closes.
            dgc.ShowDialog();
        }
        /// <summary>
        /// 调整人材机汇总
        /// </summary>
        public void EditSelectedRcj()
        {
            RcjRecord rcjHz = FlexGridCurrent.SelectedItem as RcjRecord;
            if (rcjHz == null) return;
            // Rows with this ClID cannot be edited here.
            if (rcjHz.ClID == EncodeHelper.Decode("c8935st0")) return;
            // Seeds the edit record with the row's code, name, unit and market price (Xxj), so the
            // dialog opens on the current values.
            GcZgjclRecord zgjcl = new GcZgjclRecord();
            zgjcl.Bh = rcjHz.Bh;
            zgjcl.Mc = rcjHz.Mc;
            zgjcl.Dw = rcjHz.Dw;
            zgjcl.Dj = rcjHz.Xxj;
            // The dialog opens only when some listed field of the row differs from the seeded
            // copy, for instance when the quota price Dej differs from the market price Xxj;
            // otherwise the message below refuses the edit.
            if (rcjHz.Bh != zgjcl.Bh || rcjHz.Mc != zgjcl.Mc + (string.IsNullOrEmpty(zgjcl.Gg) ? "" : "#" + zgjcl.Gg) ||
                rcjHz.Dej != zgjcl.Dj || rcjHz.Xxj != zgjcl.Dj || rcjHz.Dw != zgjcl.Dw)
            {
                frmXuanZeZGJHSFW reg = new frmXuanZeZGJHSFW(rcjHz, zgjcl);
                // Opens the code, name, unit and price boxes for editing.
                reg.txbXCLBH.IsReadOnly = false;
                reg.txbXCLMC.IsReadOnly = false;
                reg.txbXCLDW.IsReadOnly = false;
                reg.txbXCLDJ.IsReadOnly = false;
                reg.ShowDialog();
                if (reg.m_bolOk)
                {
                    // The form is reloaded only when the dialog was confirmed, so a cancel leaves
                    // the grid as it was.
                    LoadForm();
                }
            }
            else
            {
                MessageBox.Show("此人材机市场价修改后与原有的信息没有变化，不能保存！", "安装预算", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
        }

        public void RcjXxjTxDescription()
        { }
        /// <summary>
        /// 更新人材机系数
        /// </summary>
        public void RcjUpdateFl()
        {
            string hs = InputBox.ShowInputBox("设置注册安全生产费率", "设置注册安全生产费率:", "1.5");
          
            // An empty answer, such as a cancelled input box, leaves all rates unchanged.
            if (hs.Length==0)
            {
                return;
            }
            decimal gridRcjFl = 0;
            // A plain non-negative decimal is parsed directly, so "1.5" gives 1.5; any other text
            // is evaluated as an expression, so "3/2" also gives 1.5.
            if (Regex.IsMatch(hs,@"^(\d+)(\.\d+)?$"))
            {
                gridRcjFl = hs.StringToDecimal();
            }
            else
            {
                Common.CalExpression.Calcengine cal=new Common.CalExpression.Calcengine();
                gridRcjFl=cal.Evaluate(hs);
            }
            // A negative result stops the update before anything is changed or recorded.
            if (gridRcjFl < 0)
            {
                return;
            }
            bool bolBxffl = false;
            // Yes selects UpdateRcjXxj mode 2 and No selects mode 1 for every row changed below.
            var result = MessageBox.Show("是否将材料计算程序中安全生产费取费方式和材料计算程序中的系数数值设置为相同类型？",
                "安装预算", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                bolBxffl = true;
            }
            else
            {
                bolBxffl = false;
            }
            // Works only on rows that are both selected and visible in the current grid.
            List<RcjRecord> listrcj = GetSelectedVisibleRcj(FlexGridCurrent);
            List<string> strJssxh = new List<string>();
            strJssxh.Add("0");strJssxh.Add("1");strJssxh.Add("2");strJssxh.Add("3");strJssxh.Add("4");strJssxh.Add("5");strJssxh.Add("6");

            // The undo record captures the non-composite rows before the loop changes them;
            // SaveNewState after the loop stores their new state, so the two calls must surround
            // the changes.
            undoRedo = new UndoRedoRcjHz(ObjType.rcj_bjxx, listrcj.Where(o => !o.IsZhh).ToArray(), true, strJssxh,
                          Operate.Modify, RcjTreeSel, NeedCal.True);
            foreach (RcjRecord rcj in listrcj.Where(o=>!o.IsZhh))
            {
                // Rows flagged IsJg or IsZg stay in the undo snapshot but keep their rate.
                if (!rcj.IsJg && !rcj.IsZg)
                {
                    rcj.Sjfl = gridRcjFl;
                    if (bolBxffl)
                    {
                        UpdateRcjXxj(rcj, 2);
                    }
                    else
                    {
                        //更新人材机系数
                        UpdateRcjXxj(rcj,1);
                    }                    
                }
            }
            undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, StringTable.StringLookup.GetString(141042), "", HuanSuan.False);
            // Marks the unit project for recalculation, and the grid is redrawn to show the new
            // rates.
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
        }

        /// <summary>
        /// 移除材料预算价或机械预算价
        /// </summary>
        /// <param name="intlx"></param>
        public void RemoveCLJXYsj(int intlx = 1)
        {
            #region "1材料预算价"
            if (intlx == 1)
            {
                // With no selected row there is nothing to remove.
                if (view.dg_ysjs.Selection.Row < 0) return;          
                // Material mode removes only the row the grid selection points at.
                var clysj = view.dg_ysjs.Rows[view.dg_ysjs.Selection.Row].DataItem as ZaoJia_GC_Clysj;       
                ClYsjs.Remove(clysj);
                //设置材料汇总项 选择状态
                var rcjhz = ListRcj.FirstOrDefault(obj => obj.Bh == clysj.Bh);
                if (rcjhz != null)
                {
                    rcjhz.IsJs = false;
                    UpdateRcjXxj(rcjhz, 0);
                }
            }
            #region "2 计算基价"
            else
            {//计算基价
                if (view.dg_jxjs.Selection.Row < 0) return;
                // Machine mode removes every visible selected row; they are collected first and
                // removed in a second loop, so the row loop does not run while items are being
                // removed.
                List<ZaoJia_GC_Jxysj> delItems = new List<ZaoJia_GC_Jxysj>();
                foreach (var row in view.dg_jxjs.Rows)
                {
                    if (row.Visible && row.Selected)
                    {
                        delItems.Add(row.DataItem as ZaoJia_GC_Jxysj);
                    }
                }
                foreach (var jxysj in delItems)
                {
                    JxYsjs.Remove(jxysj);
                    var rcjhz = ListRcj.FirstOrDefault(obj => obj.Bh == jxysj.Bh);
                    //设置材料汇总项 选择状态
                    if (rcjhz != null)
                    {
                        rcjhz.IsJs = false;
                        UpdateRcjXxj(rcjhz, 0);
                    }
                }
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// 材料预算价
        /// </summary>
        /// <param name="bolXz"></param>
        /// <param name="sender"></param>
        public void SetClYsj(bool bolXz,object sender)
        {
            //设置预算价
            RcjRecord rcjhz = (sender as CheckBox).DataContext as RcjRecord;
            // When the checkbox is not bound to a summary row, its tick is put back and nothing
            // changes.
            if (rcjhz == null)
            {
                (sender as CheckBox).IsChecked=!bolXz;
                return;
            }
            if (rcjhz == null)return;
            // Rows with this ClID do not take a material budget price.
            if (rcjhz.ClID == EncodeHelper.Decode("c8935st0")) return;
            rcjhz.IsJs = bolXz;
            if (bolXz)
            {
                // A new record starts with quota price, budget price and original price all equal
                // to Dej, and with gross weight and purchase-and-storage rate read from the quota
                // library.
                ZaoJia_GC_Clysj clysj = new ZaoJia_GC_Clysj();
                clysj.Bh = rcjhz.Bh;
                clysj.Mc = rcjhz.Mc;
                clysj.Dw = rcjhz.Dw;
                clysj.Dej = rcjhz.Dej;
                clysj.Ysj = rcjhz.Dej;
                clysj.Yj = rcjhz.Dej;
                clysj.Dwmz = GetClMzandCbffl(rcjhz, 1);
                clysj.Yssh = 0;
                clysj.Zxsh = 0;
                clysj.Cgbgfl = GetClMzandCbffl(rcjhz, 2);//采购保管费率；
                clysj.Hs = 0;
                clysj.Yzf = 0;
                // Each new material price starts with one freight row whose original price is Dej,
                // with Qz 1 and Zxcs 1 and every cost 0.
                ZaoJia_GC_ClYzf zc = new ZaoJia_GC_ClYzf();
                zc.Qqdd = "";
                zc.Ysfs = EncodeHelper.Decode("c00vo0b1");
                zc.Qz = 1;
                zc.ClYj = rcjhz.Dej;//原价；
                zc.Yunfei = 0;
                zc.Yunju = 0;
                zc.Yunjia = 0;
                zc.Zxcs = 1;
                zc.Zxdj = 0;//装卸单价；
                zc.Qtfy = 0;
                zc.Yfzj = 0;
                clysj.ListYzf.Add(zc);
                ClYsjs.Add(clysj);
                // Selects the record just added, the last item of the list.
                view.dg_ysjs.SelectedIndex = ClYsjs.Count - 1;
            }
            else
            {          
                // Unticking removes the first price record with the same code and refreshes the
                // summary row; with no match nothing else changes.
                ZaoJia_GC_Clysj clysj = ClYsjs.FirstOrDefault(obj => obj.Bh == rcjhz.Bh);
                if (clysj != null)
                {
                   ClYsjs.Remove(clysj);
                   UpdateRcjXxj(rcjhz, 0);
                }
            }
            //计算材料预算价          
            if (ClysjSel != null) CalClYsj(ClysjSel);      
        }
        /// <summary>
        /// 获取材料的毛重、采购保管费率
        /// </summary>
        /// <param name="Cl"></param>
        /// <param name="flag">1：毛重；2：采购保管费费率</param>
        /// <returns></returns>
        public decimal GetClMzandCbffl(RcjRecord Cl,int flag)
        {
            // Follows a chain: the cost item with the material's DeZCID, the library id derived
            // from that item's parent Zybj, then the first library record for that id and the
            // material code. A miss at any step returns 0, as does a flag other than 1 or 2.
            CostItem dezc = GetDwgcProperty().dwgc_data.gZhys.gDicDezc.FirstOrDefault(p => p.ID == Cl.DeZCID);
            if (dezc != null)
            {
                string dekid = "";
                dekid = GcDataArrange.GetDekIDByZybj(dezc.DeParent.Zybj);
                if (!string.IsNullOrEmpty(dekid))
                {
                    var reg = DbEntrance.getInstance().GetRcjZm(dekid, Cl.Bh).FirstOrDefault();
                    if (reg == null)
                        return 0;
                    if (flag == 1)//毛重
                        return reg.Mz;
                    else if (flag == 2)//采购保管费费率
                        return reg.Cbffl;
                    else
                        return 0;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        /// <summary>
        /// 设置机械预算价
        /// </summary>
        /// <param name="rcjhz"></param>
        /// <param name="bolXz"></param>
        public void SetJxYsj(RcjRecord rcjhz, bool bolXz)
        {
            if (rcjhz == null)return;
            // Rows with this name take no machine budget price.
            if (rcjhz.Mc == EncodeHelper.Decode("i388g0i1")) return;       
            rcjhz.IsJs = bolXz;
            if (bolXz)
            {             
                addJxYsj(rcjhz);               
              
            }
            else
            {
                delJxYsj(rcjhz);
               
            }
    
        }

        //添加机械预算价
        public void addJxYsj(RcjRecord jxItem)
        {
                // The helper builds the machine price record from the summary row; null means
                // nothing was added and nothing is recalculated.
                var jxysj= GcFuctionHelper.AddJxysjRecord(gongChengViewModel.xmProject_Data,gongChengViewModel.Dwgc_property, jxItem);
                if (jxysj == null) return;
                CalJxysj(jxysj);
                // Selects the last row of the machine list, where a new record is expected to
                // appear.
                if (JxYsjs.Count > 0) view.dg_jxjs.SelectedIndex = JxYsjs.Count - 1;
          
        }
        //删除机械预算价
        public void delJxYsj(RcjRecord jxItem)
        {
            // Removes only the first record matching the code, then refreshes the summary row with
            // mode 0.
            var jxysj = JxYsjs.FirstOrDefault(obj => obj.Bh == jxItem.Bh);
            if (jxysj != null)
            {
                JxYsjs.Remove(jxysj);
                UpdateRcjXxj(jxItem, 0);
            }
        }
        /// <summary>
        /// 计算机械预算价
        /// </summary>
        /// <param name="calJxysj"></param>
        public void CalJxysj(ZaoJia_GC_Jxysj calJxysj)
        {
            // The helper computes the machine price and returns the summary row to refresh, or
            // null when there is none.
            RcjRecord rcjhz= GcFuctionHelper.CalculateRcjFromJxysj(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property,calJxysj);
            if (rcjhz != null)
            {
                //更新人材机汇总
                UpdateRcjXxj(rcjhz,0);
            }
            // The recalculation flag is set even when no summary row came back.
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        /// <summary>
        /// 计算材料价
        /// </summary>
        /// <param name="calclYsj"></param>
        public void CalClYsj(ZaoJia_GC_Clysj calclYsj)
        {
              // The project's calculator computes the material price and returns the summary row
              // to refresh, or null.
              RcjRecord rcjhz = gongChengViewModel.xmProject_Data.cal.CalClYsj(GetDwgcProperty(), calclYsj);
              if (rcjhz != null)
              {
                  //更新人材机汇总
                  UpdateRcjXxj(rcjhz,0);
              }
              GetDwgcProperty().dwgc_data.gDicIsCal = true;
        }

        /// <summary>
        /// 材料预算价选择改变事件
        /// </summary>
        public void ClysjSelChange()
        {
            // Points the freight grid at the selected record's own list, so edits there go
            // straight into that record; with no selection a new empty list clears the grid.
            if (ClysjSel != null)
                ClYzf = ClysjSel.ListYzf;
            else
                ClYzf = new ObservableCollection<ZaoJia_GC_ClYzf>();
          
        }
        /// <summary>
        /// 运杂费选择改变事件
        /// </summary>
        public void ClYzfSelChange()
        {
            if (ClYzfSel != null)
            {
                // Shares the selected freight row's main and auxiliary quota lists with their
                // grids, or clears both when nothing is selected.
                ClZcde = ClYzfSel.ListZcde;
                ClZbysde = ClYzfSel.ListZbysde;
            }
            else
            {
                ClZcde = new ObservableCollection<ZaoJia_GC_ClZcde>();
                ClZbysde = new ObservableCollection<ZaoJia_GC_ClZbysde>();
            }
        }

        public void ClZcdeSelChange()
        {
            // The coefficient grid follows whichever tab is selected, main quotas or auxiliary
            // quotas; with neither tab selected it keeps its current list.
            if (view.zczbTa.IsSelected)
            {
                if (ClZcdeSel != null)
                    ClDercjxs = ClZcdeSel.ListZcrcj;
                else
                    ClDercjxs = new ObservableCollection<ZaoJia_GC_DeRcjXs>();
            }
            else if (view.zbysdeTa.IsSelected)
            {
                if (ClZbysdeSel != null)
                    ClDercjxs = ClZbysdeSel.ListZcrcj;
                else
                    ClDercjxs = new ObservableCollection<ZaoJia_GC_DeRcjXs>();
            }
        }
        /// <summary>
        /// 运输费有变化回调；
        /// </summary>
        public void GridFinishEditing(object sender)
        {
            // Commits the pending cell edit in the freight grid so the new freight value reaches
            // the bound row.
            view.YJYunfei.FinishEditing();
        }
        /// <summary>
        /// 添加运杂费
        /// </summary>
        public void AddYzf()
        {
            if (ClysjSel != null)
            {
                // Uses the same defaults as the first freight row made in SetClYsj, except that
                // the original price starts at 0; no recalculation follows.
                ZaoJia_GC_ClYzf zc = new ZaoJia_GC_ClYzf();
                zc.Qqdd = "";
                zc.Ysfs = EncodeHelper.Decode("c00vo0b1");
                zc.Qz = 1;
                zc.ClYj = 0;
                zc.Yunfei = 0;
                zc.Yunju = 0;
                zc.Yunjia = 0;
                zc.Zxcs = 1;
                zc.Zxdj = 0;
                zc.Qtfy = 0;
                zc.Yfzj = 0;
                ClysjSel.ListYzf.Add(zc);
            }
        }
        /// <summary>
        /// 删除运杂费
        /// </summary>
        public void DelYzf()
        {
            if (ClysjSel != null && ClYzfSel != null)
            {
                // Removes by the grid's selected index, so it relies on the grid rows following
                // the list order.
                ClysjSel.ListYzf.RemoveAt(view.YJYunfei.SelectedIndex);
            }
            // The price is recalculated even when nothing was removed.
            if (ClysjSel != null) CalClYsj(ClysjSel);
        }
        /// <summary>
        /// 增加主材
        /// </summary>
        public void AddZcde()
        {
            // Opens the standard library window for picking main quotas, then recalculates the
            // selected material price.
            ChaKanBZK();
            if (ClysjSel != null) CalClYsj(ClysjSel);
        }
        /// <summary>
        /// 删除主材
        /// </summary>
        public void DelZcde()
        {
            if (ClZcdeSel != null && ClYzfSel != null) 
            {
                // Removal goes by the quota grid's selected index within the selected freight
                // row's list.
                ClYzfSel.ListZcde.RemoveAt(view.zcde.SelectedIndex);
            }
            if (ClysjSel != null) CalClYsj(ClysjSel);
        }

        /// <summary>
        /// 增加辅料
        /// </summary>
        public void AddZbys()
        {
            if (ClYzfSel == null) return;
            // Auxiliary quotas are accepted only for the transport mode that the message below
            // names.
            if (ClYzfSel.Ysfs == EncodeHelper.Decode("qr0Turh"))
            {
                ChaKanBZK();
                if (ClysjSel != null) CalClYsj(ClysjSel);
            }
            else
            {
                MessageBox.Show("只有铁路方式，才可以添加辅料！","安装预算",MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// 删除辅料
        /// </summary>
        public void DelZbys()
        {
            if (ClZbysdeSel != null && ClYzfSel != null)
            {
                // Removal goes by the auxiliary grid's selected index, then the material price is
                // recalculated.
                ClYzfSel.ListZbysde.RemoveAt(view.zbys.SelectedIndex);
            }
            if (ClysjSel != null) CalClYsj(ClysjSel);
        }
        /// <summary>
        /// 查看标准库
        /// </summary>        
        public void ChaKanBZK()
        {
            try
            {
                string dekid = string.Empty;//人材机库名
                #region "设置dekid"
                // dekid starts empty, so the library id is always looked up from the unit
                // project's property.
                if (dekid == "")
                {
                    dekid = FindDekIdByMc(GetDwgcProperty().GetValue(EncodeHelper.Decode("j388g0i1"), EncodeHelper.Decode(("r388g0i1"))));
                }
                // An empty id means the project's region is not set; the user is told and no
                // window opens.
                if (dekid == "")
                {
                    MessageBox.Show("单位工程所在地区没有设置", "安装预算", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                #endregion
                // When the library file is missing, nothing opens and no message is shown.
                if (GcDataArrange.IsDeFileExist(dekid))
                {
                    var frm = new StandardQueryWindow(view.gongchengView);
                    frm.Owner = gongChengViewModel.main;
                    frm.m_IntQdLX = 5;//单工程
                    frm.m_IntYSS = 1;
                    frm.m_StrDEKID = dekid;
                    frm.m_ChaXunLX = 2;
                    // Show does not wait, so this method returns while the query window stays
                    // open.
                    frm.Show();
                }
            }
            catch (Exception e)
            {
                // Any failure is logged with its message and not passed on to the caller.
                GlobalZaoJia.WriteLog("标准库出错:" + e.Message);
            }
        }
        #endregion
    }


}
