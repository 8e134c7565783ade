/*
 * Backs a fee-rate settings view with bindable lists, selection state and commands that change fee
 * data. InitJjcxFl builds the fee-category rows from filter entries, filling their properties
 * through reflection. SetMrqf, SetZhysRates and ApplyFlToAll follow one undo pattern: create the
 * shared cmd, AddData each item before it changes, change it, call SaveNewState, then pass cmd to
 * InsertInUnDoRedo. LoadForm fills the data, rebuilds the category view only while
 * ChangeJjffOrJsff is set, and then calls RefreshSelection to mark and colour the schemes in use.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Inquiry;
using System.Windows.Media;
using System.Reflection;

#endregion

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFeiLvSZViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Each collection and selection property here raises PropertyChanged only when a different
        /// instance is assigned; adding to or removing from the same collection relies on
        /// ObservableCollection's own notifications.
        /// </summary>
        public ObservableCollection<JjcxFlItem> FlCategoryItems
        {
            set
            {
                if (flItems != value)
                {
                    flItems = value;
                    OnPropertyChanged("FlCategoryItems");
                }
            }
            get { return flItems; }
        }


        public ObservableCollection<CostInquiryViewModel> ListGcAllFl
        {
            set
            {
                if (allFlItems != value)
                {
                    allFlItems = value;
                    OnPropertyChanged("ListGcAllFl");
                }
            }
            get { return allFlItems; }
        }


        public ObservableCollection<CostItem2> JjcxItems
        {
            set
            {
                if (jjcxItemCache != value)
                {
                    jjcxItemCache = value;
                    OnPropertyChanged("JjcxItems");
                }
            }
            get { return jjcxItemCache; }
        }


        public ObservableCollection<CheckedList> JjcxListItems
        {
            set
            {
                if (jjcxListCache != value)
                {
                    jjcxListCache = value;
                    OnPropertyChanged("JjcxListItems");
                }
            }
            get { return jjcxListCache; }
        }

        public ObservableCollection<ZaoJia_GC_QfflList> QfflListItems
        {
            set
            {
                if (qfflListCache != value)
                {
                    qfflListCache = value;
                    OnPropertyChanged("QfflListItems");
                }
            }
            get { return qfflListCache; }
        }

        //获取选中的取费表
        public CheckedList JjcxList_Sel
        {
            set
            {
                if (currentJjcxList != value)
                {
                    currentJjcxList = value;
                    OnPropertyChanged("JjcxList_Sel");
                }
            }
            get { return currentJjcxList; }
        }

        public CostItem2 SelectedCalcItem
        {
            set
            {
                if (jjcxSel != value)
                {
                    jjcxSel = value;
                    OnPropertyChanged("SelectedCalcItem");
                }
            }
            get { return jjcxSel; }
        }

        /// <summary>
        /// Each call assigns a new collection, so bound views receive a fresh instance rather than
        /// an appended one.
        /// </summary>
        public void InitJjcxFl()
        {
            this.FlCategoryItems = new ObservableCollection<JjcxFlItem>();

            // The source entries come from the first JsffList item that matches
            // IsJsffMatchingSettingC; First throws if no item matches.
            List<ItemFilterEntry> list = GlobalZaoJia.gSet.DeData.GetJjff(this.GetDwgcProperty().GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(63620))).JsffList.First(IsJsffMatchingSettingC).JjcxFlList;

            var jjcxFlListGroupbyNum = from nums in list
                                       group nums by nums.Sszhh;



            foreach (var nums in jjcxFlListGroupbyNum)
            {
                // Groups whose Sszhh key is 20000 or more produce no row; for example, key 19999
                // is kept and key 20001 is skipped.
                if (nums.Key >= 20000)
                    continue;
                else
                {
                    // Inside one Sszhh group the entries are grouped again by Zhh, so each
                    // distinct (Sszhh, Zhh) pair yields exactly one JjcxFlItem.
                    var jjcxFlListGroupbyZhh = from strs in list.Where(delegate(ItemFilterEntry jjcxFl)
                                                                        {
                                                                            return jjcxFl.Sszhh == nums.Key;
                                                                        }).ToList()
                                               group strs by strs.Zhh;
                    foreach (var strs in jjcxFlListGroupbyZhh)
                    {
                        // This query is deferred, so it is evaluated again each time it is
                        // enumerated below.
                        var jjcxFlListByNum = from jjcxFs in list
                                              where
                                              jjcxFs.Sszhh == nums.Key && jjcxFs.Zhh == strs.Key
                                              select
                                              jjcxFs;
                        //先选取编号相同的第一个，取得创建分类表实体的属性值
                        JjcxFlItem jjcxFlNew = new JjcxFlItem()
                        {
                            Qfid = nums.Key,
                            Label = strs.Key,
                            Caption = jjcxFlListByNum.ToList()[0].Gclx,
                            GroupName = ""
                        };
                        // For every public property of JjcxFlItem, the value is found in two
                        // steps: a JjcxMx whose Cspz equals the property name, then an entry of
                        // this pair with that same Cspz, whose Fl is written to the property.
                        // Properties without both matches keep the values set above.
                        PropertyInfo[] properInfos = typeof(JjcxFlItem).GetProperties();
                        foreach (PropertyInfo pro in properInfos)
                        {
                            // This lookup depends only on the Sszhh key, so it returns the same
                            // Jjcx for every property of the row; First throws if no JjffList item
                            // matches IsJjffMatchingSetting.
                            Jjcx firstjjcx = GlobalZaoJia.gSet.DeData.JjffList.First(IsJjffMatchingSetting).JjcxList.FirstOrDefault(delegate(Jjcx jjcx) { return jjcx.ZjjcxId == nums.Key; });
                            if (firstjjcx != null)
                            {
                                JjcxMx firstjjcxsys = firstjjcx.LstJjcxMx.FirstOrDefault(delegate(JjcxMx jjcxmx) { return jjcxmx.Cspz == pro.Name; });
                                if (firstjjcxsys != null)
                                {
                                    //找到当前属性对应的源数据，在jjcxfllist中查此条属性值应赋为几
                                    ItemFilterEntry newjjcxFl = jjcxFlListByNum.Where(delegate(ItemFilterEntry jjcxfl)
                                                              {
                                                                  return jjcxfl.Cspz == firstjjcxsys.Cspz;
                                                              }).FirstOrDefault();
                                    if (newjjcxFl != null)
                                    {

                                        // Reflection requires Fl to be assignable to the
                                        // property's type, or SetValue throws; a Cspz named like
                                        // Qfid or Label would also overwrite that initial value.
                                        pro.SetValue(jjcxFlNew, newjjcxFl.Fl, null);
                                    }

                                }
                            }

                        }
                        this.FlCategoryItems.Add(jjcxFlNew);
                    }
                }

            }
        }

        #region "Event"

        /// <summary>
        /// Each setter raises PropertyChanged when a non-null value is cleared, so bound controls
        /// see the empty state.
        /// </summary>
        public void Dispose()
        {
            ListGcAllFl = null;
            JjcxListItems = null;
            FlCategoryItems = null;
            JjcxItems = null;
            ListChangeGclb = null;
            ListGclb = null;
            FydmList = null;
            cmd = null;
            JjcxFlCollectionView = null;
        }


        /// <summary>
        /// Makes the scheme in the grid's selected row the default one and records the change as a
        /// single undo step.
        /// </summary>
        public void SetMrqf()
        {
            C1.WPF.FlexGrid.C1FlexGrid c1flexgrid = this.FeeRateView.dg_fllb;
            string index = c1flexgrid.Columns[c1flexgrid.Selection.Column].BoundPropertyName;
            // A selection in the column bound to Mrqf leaves everything unchanged.
            if (index == "Mrqf") return;
            // If the row's DataItem is not a CheckedList, dataItem is null and the next line
            // throws.
            var dataItem = c1flexgrid.Rows[c1flexgrid.Selection.Row].DataItem as CheckedList;
            // Only a positive Qfid that is not already the default is changed; Qfid 0 or a row
            // already marked produces no undo step.
            if (dataItem.Qfid > 0 && dataItem.Mrqf == false)
            {
                string cmdstr = string.Empty;

                // The clicked row and every row of other schemes are captured before any flag
                // changes, so the undo step holds their old Mrqf values.
                cmd = new UndoRedoData();
                cmd.AddData(dataItem);


                foreach (CheckedList item in this.GetDwgcProperty().dwgc_data.gJjcx.gJjcxList.Where(delegate(CheckedList jjcxlist) { return jjcxlist.Qfid != dataItem.Qfid; }))
                {
                    cmd.AddData(item);
                }




                // Rows that share the clicked Qfid, other than the clicked row itself, are neither
                // captured nor changed.
                dataItem.Mrqf = true;
                foreach (CheckedList item in this.GetDwgcProperty().dwgc_data.gJjcx.gJjcxList.Where(delegate(CheckedList jjcxlist) { return jjcxlist.Qfid != dataItem.Qfid; }))
                {
                    item.Mrqf = false;
                }



                // SaveNewState records the values after the change, pairing with the snapshots
                // taken by AddData.
                cmd.SaveNewState();

                cmdstr = "设置默认取费";

                this.GetDwgcProperty().ur.InsertInUnDoRedo(cmd, cmdstr);
                // BolChangeJjcx marks that scheme settings changed; UnLoadForm and ApplyFlTs reset
                // it.
                BolChangeJjcx = true;
            }

        }


        /// <summary>
        /// When gBoolJjcxfl is still set on leaving, the flag is turned into gDicIsCal = true and
        /// then cleared.
        /// </summary>
        public void UnLoadForm()
        {
            if (BolChangeJjcx)
            {
                BolChangeJjcx = false;
            }
            if (this.GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl)
            {
                this.GetDwgcProperty().dwgc_data.gDicIsCal = true;
                this.GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = false;
            }
        }

        /// <summary>
        /// Copies the rates of selected fee rows onto every item whose Zhclgf is null, empty or
        /// whitespace only.
        /// </summary>
        private void SetZhysRates()
        {

            string cmdstr = string.Empty;

            cmd = new UndoRedoData();
            // Union uses the default equality of CostItem3, so an item present in more than one
            // dictionary is visited once.
            IEnumerable<CostItem3> zhysAll = this.GetDwgcProperty().dwgc_data.gZhys.gDicFbfx.Union(this.GetDwgcProperty().dwgc_data.gZhys.gDicZjCsxm).Union(this.GetDwgcProperty().dwgc_data.gZhys.gDicDjCsxm);
            // Only selected rows are read, and only the two fixed FyBh codes act; any other
            // selected row changes nothing.
            foreach (var result in this.GetDwgcProperty().dwgc_data.gJjcx.gJjcx.Where(delegate(CostItem2 jjcx) { return jjcx.IsSelected == true; }))
            {
                if (result.FyBh == "总管理费")
                {
                    foreach (var zhys in zhysAll.Where(delegate(CostItem3 zhysnew)
                    {
                        return zhysnew.Zhclgf == null || zhysnew.Zhclgf.Trim() == "";
                    }))
                    {
                        cmd.AddData(zhys, Operate.更新, false, NeedCal.需要计算);
                        // Fl is divided by 100 before it is stored as Glffl.
                        zhys.Glffl = result.Fl / 100;
                    }
                }
                if (result.FyBh == "总利润")
                {
                    foreach (var zhys in zhysAll.Where(delegate(CostItem3 zhysnew)
                    {
                        return zhysnew.Zhclgf == null || zhysnew.Zhclgf.Trim() == "";
                    }))
                    {
                        zhys.Lrfl = result.Fl / 100;
                    }
                }
            }

            cmd.SaveNewState();

            cmdstr = "把取费下所有费用修改为同一费率";

            this.GetDwgcProperty().ur.InsertInUnDoRedo(cmd, cmdstr);
        }


        /// <summary>
        /// Handles the opposite set from SetZhysRates: items that have a non-blank Zhclgf get their
        /// rates reset through SetFL_FromQfid.
        /// </summary>
        private void ApplyFlToAll()
        {
            string cmdstr = string.Empty;

            cmd = new UndoRedoData();
            IEnumerable<CostItem3> zhysAll = this.GetDwgcProperty().dwgc_data.gZhys.gDicFbfx.Union(this.GetDwgcProperty().dwgc_data.gZhys.gDicZjCsxm).Union(this.GetDwgcProperty().dwgc_data.gZhys.gDicDjCsxm);
            foreach (var zhys in zhysAll.Where(delegate(CostItem3 zhysnew)
                {
                    return zhysnew.Zhclgf != null && zhysnew.Zhclgf.Trim() != "";
                }))
            {
                // The snapshot is taken before SetFL_FromQfid so that undo restores the item's
                // earlier rates.
                cmd.AddData(zhys, Operate.更新, false, NeedCal.需要计算);
                this.FeeRateView.gongchengView.vm.fbfx.vm.SetFL_FromQfid(zhys);
            }
            // CalAll runs before SaveNewState, so whatever it changes on the captured items
            // becomes part of the after-state.
            this.GetXmProjectData().cal.CalAll(this.GetDwgcProperty().GcGuid, false, true);
            cmd.SaveNewState();

            cmdstr = "把参与共享的费用修改为统一费标";

            this.GetDwgcProperty().ur.InsertInUnDoRedo(cmd, cmdstr);
        }

        /// <summary>
        /// Nothing changes unless the user answers Yes.
        /// </summary>
        public void ApplyFlTs()
        {
            MessageBoxResult result = System.Windows.MessageBox.Show("将取费名称下的所有跟取费表相同的费用调整为同一费率，您是否要继续？", "确认信息", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
            {
                ApplyFlToAll();
                // Clearing gBoolJjcxfl here means a later UnLoadForm no longer sets gDicIsCal.
                this.GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = false;
                BolChangeJjcx = false;
            }
        }

        public void LoadForm()
        {
            // BolXianShi is reset first, so XianshiAllData runs on every call.
            BolXianShi = false;
            if (!BolXianShi)
            {
                XianshiAllData();
                BolXianShi = true;
            }
            // The category view is rebuilt only while ChangeJjffOrJsff is set; clearing it makes
            // later loads skip the rebuild until it is set again.
            if (ChangeJjffOrJsff)
            {
                BuildJjcxFlView();
                ChangeJjffOrJsff = false;
            }
            RefreshSelection();
        }

        private void RefreshSelection()
        {
            // The current row is saved before the rows are restyled so the same row can be
            // selected again afterwards.
            int index = FeeRateView.dg_fllb.Selection.Row;
            // Schemes in use are those referenced by Qfid on items in gDicFbfx or gDicDjCsxm;
            // gDicZjCsxm is not taken into account here.
            List<int> selectNumList = this.GetDwgcProperty().dwgc_data.gZhys.gDicFbfx.Union(this.GetDwgcProperty().dwgc_data.gZhys.gDicDjCsxm).Select(delegate(CostItem3 zhys) { return zhys.Qfid; }).Distinct().ToList();
            foreach (var item in JjcxListItems)
            {
                // A Qfid of 0 is never marked, even when items refer to it.
                if (selectNumList.Contains(item.Qfid) && item.Qfid > 0)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }
            foreach (C1.WPF.FlexGrid.Row item in FeeRateView.dg_fllb.Rows)
            {
                var jjcxListitem = item.DataItem as CheckedList;
                // Rows whose item is not a CheckedList, or is not selected, are drawn in Black;
                // selected schemes are drawn in MediumBlue.
                if (jjcxListitem != null && jjcxListitem.IsSelected)
                {
                    item.Foreground = new SolidColorBrush(Colors.MediumBlue);
                }
                else
                {
                    item.Foreground = new SolidColorBrush(Colors.Black);
                }
            }
            // When no row was selected (Selection.Row is -1), row 0 is selected instead.
            FeeRateView.dg_fllb.Select(index >= 0 ? index : 0, 0);
            if (JjcxList_Sel == null) return;
            // Without a selected scheme, RefreshByQfid is not called.
            RefreshByQfid(JjcxList_Sel.Qfid);
        }

        /// <summary>
        /// Returns false when the strings from ParseFormulaTokens show a circular reference
        /// involving selJjcx, and true otherwise. For example, if A's tokens include B and B's
        /// tokens include A, checking B returns false.
        /// </summary>
        public bool CheckJjcxJsgs(CostItem2 selJjcx)
        {
            bool bol = true;
            foreach (CostItem2 item in JjcxItems)
            {
                List<string> IncludeStrs = ParseFormulaTokens(item);
                // The else branch covers the row whose FyBh equals selJjcx's when selJjcx's own
                // tokens name that code or name, which means selJjcx refers to itself.
                if (item.FyBh != selJjcx.FyBh || (!ParseFormulaTokens(selJjcx).Contains(item.FyBh) && !ParseFormulaTokens(selJjcx).Contains(item.FyMc.Trim())))
                {
                    // Otherwise the result is false only when this item names selJjcx and selJjcx
                    // names this item back, by FyBh or trimmed FyMc.
                    if (IncludeStrs.Contains(selJjcx.FyBh) || IncludeStrs.Contains(selJjcx.FyMc.Trim()))
                    {
                        List<string> IncludeStrs2 = ParseFormulaTokens(selJjcx);
                        if (IncludeStrs2.Contains(item.FyBh) || IncludeStrs2.Contains(item.FyMc.Trim()))
                        {
                            bol = false;
                            break;
                        }
                    }
                }
                else
                {
                    bol = false;
                    break;
                }
            }
            return bol;
        }
        #endregion
    }
}
