/*
 * Builds the auxiliary panel for the row selected in dg_zhys. XianShiGJCL and XianShiJJCX rebuild
 * the cost-breakdown lists. ShowQdtzNotes loads the feature and work-content lists. BuildXmtzText
 * and BuildGznrText turn those grids into numbered text and rewrite the stored rows. Each
 * XianShi/Show method records a marker in StrHasShow and does nothing while that marker is
 * present. The two Build methods delete, then re-insert, the rows keyed by QdYsidLiteral of
 * SelectedItem.Bh and then resize the selected dg_zhys row.
 */
using System;
using System.Globalization;
using System.Linq;
using Caliburn.Micro;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using C1.WPF.FlexGrid;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using ActiproSoftware.Windows.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Turns the Left(9) prefix of a code into an SQL literal. Under NumberStyles.None only
        /// plain digits parse, so "000123456" becomes 123456. Anything else becomes a quoted string
        /// with its single quotes doubled, so A1' becomes 'A1'''. Nine digits always fit in a long,
        /// so parsing cannot overflow.
        /// </summary>
        private static string QdYsidLiteral(string bh)
        {
            var code = bh.Left(9);
            long value;
            if (long.TryParse(code, NumberStyles.None, CultureInfo.InvariantCulture, out value))
                return value.ToString(CultureInfo.InvariantCulture);
            return "'" + code.Replace("'", "''") + "'";
        }
        /// <summary>
        /// Relies on dg_djzc rows lining up index for index with GetDezc; a row that is not a
        /// GroupRow is left alone.
        /// </summary>
        private void RefreshGroupRow(CostItem dz)
        {
            ucFuZhuView fz = gongChengViewModel.DivisionAuxView;
            var index = fz.vm.GetDezc.IndexOf(dz);
            // Only -1 (not found) is skipped, so an item at the very top of the list is refreshed
            // as well.
            if (index >= 0)
            {
                var fzRow = fz.GongliaojiView.dg_djzc.Rows[index] as GroupRow;
                if (fzRow != null)
                {
                    djzcGrid.SetDezc(fzRow,dz);
                }
            }
        }
        #region 计算的显示
        public void XianShiGJCL()
        {
            // The marker check is an ordinal substring search on StrHasShow.
            if (StrHasShow.IndexOf("XianShiGJCL", StringComparison.Ordinal) >= 0) return;
            // The marker is stored before the checks below, so a call that finds nothing to show
            // is still not repeated.
            StrHasShow += "XianShiGJCL";
            // The list is cleared before the early returns, so a skipped row leaves the panel
            // empty rather than stale.
            gongChengViewModel.DivisionAuxView.vm.GetDezc.Clear();
            if (DistributionView.dg_zhys.Rows.Count < 1) return;
            // Only rows with Fbcch 0 get a breakdown.
            if (SelectedItem.Fbcch != 0) return;
            if (IsEmptyRowOfYss(SelectedItem)) return;
            if (SelectedItem.Fbcch == 0)
            {
                var zhysItem = SelectedItem;
                var fuzhuVm = gongChengViewModel.DivisionAuxView;
                // Items with RcjID -10 are group headers. Each header is followed by the selected
                // item's resources whose RcjLbString equals the spaced category label exactly.
                var item = new CostItem { Bh = "人工费", Bz = "不含税价", RcjLb = 1, RcjID = -10 };
                fuzhuVm.vm.GetDezc.Add(item);
                var rels = zhysItem.ListRcj.Where(a => a.RcjLbString == "人 工 费").ToList();
                fuzhuVm.vm.GetDezc.AddRange(rels);
                item = new CostItem { RcjID = -10, Bh = "材料费", Bz = "不含税价", RcjLb = 2 };
                fuzhuVm.vm.GetDezc.Add(item);
                rels = zhysItem.ListRcj.Where(a => a.RcjLbString == "材 料 费").ToList();
                fuzhuVm.vm.GetDezc.AddRange(rels);
                item = new CostItem { RcjID = -10, Bh = "机械费", Bz = "不含税价", RcjLb = 3 };
                fuzhuVm.vm.GetDezc.Add(item);
                rels = zhysItem.ListRcj.Where(a => a.RcjLbString == "机 械 费").ToList();
                fuzhuVm.vm.GetDezc.AddRange(rels);
                // Collapses the grid so each category group starts folded at level 1.
                fuzhuVm.GongliaojiView.dg_djzc.CollapseGroupsToLevel(1);
                //计算
                SyncSubItemPrices(zhysItem, fuzhuVm.vm.GetDezc.Where(a => a.RcjID == -10).ToList());
               
            }
            else
            {
                //无子项
                return;
            }
            // Filters first and then selects the Sl cell of the first row, so the first display
            // opens on an editable quantity.
            gongChengViewModel.DivisionAuxView.vm.FilterRowsByType();
            //初次显示定位于第一条
            if (gongChengViewModel.DivisionAuxView.vm.GetDezc.Count>0)
                gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Select(0,gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Columns["Sl"].Index);
        }
        public void XianShiJJCX()
        {
            if (StrHasShow.IndexOf("XianShiJJCX", StringComparison.Ordinal) >= 0) return;
            StrHasShow += "XianShiJJCX";
            gongChengViewModel.DivisionAuxView.vm.GetJjcx.Clear();
            if (DistributionView.dg_zhys.Rows.Count < 1) return;
            if (SelectedItem.Fbcch != 0) return;
            if (IsEmptyRowOfYss(SelectedItem)) return;
            if (SelectedItem.Fbcch == 0)
            {
                var zhys = SelectedItem;
                // Takes the gJjcx entries that share the selected row's Qfid. Each becomes a row
                // with the fee code in Bh, the formula in Bz and the rate in Sl.
                var resListJccx = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcx.Where(a => a.Qfid == zhys.Qfid).ToList();
                foreach (var gLJ in resListJccx)
                {
                    var item = new CostItem { Bh = gLJ.FyBh, Mc = gLJ.FyMc, Bz = gLJ.Jsgs, Sl = gLJ.Fl, RcjID = -10 };
                    gongChengViewModel.DivisionAuxView.vm.GetJjcx.Add(item);
                }
                // Amounts are filled from the selected item's own properties, matched by fee code.
                GetJjcxValue(zhys, gongChengViewModel.DivisionAuxView.vm.GetJjcx.ToList());
                return;
            }
            else
            {
                //无子项
                return;
            }
        }
        /// <summary>
        /// Matches each item's Bh to a CostItem3 property of exactly that name and skips read-only
        /// ones. The value is unboxed as decimal, so the property must be decimal. Example: a value
        /// of 12.5 with Sjgcl 4 gives Dej 12.5 and DeHj 50. Items with no matching property keep
        /// their values.
        /// </summary>
        public void GetJjcxValue(CostItem3 zhys, List<CostItem> dezclist)
        {
            var properties = typeof(CostItem3).GetProperties();
            foreach (var item in dezclist)
            {
                var pro = properties.FirstOrDefault(a => a.Name == item.Bh);
                if (pro != null)
                {
                    if (pro.CanWrite == false) continue;
                    var val = (decimal)pro.GetValue(zhys, null);
                    item.Dej = val;
                    item.DeHj = val * zhys.Sjgcl;//用的也是工程量小数
                }
            }
        }
        public void ShowQdtzNotes()
        {
            var intYsId = 0;
            if (StrHasShow.IndexOf("XianShiQDTZ", StringComparison.Ordinal) >= 0) return;
            StrHasShow += "XianShiQDTZ";
            // Lists and texts are reset before the null check, so no earlier selection's data
            // stays visible.
            gongChengViewModel.DivisionAuxView.vm.ListQdtz .Clear();
            gongChengViewModel.DivisionAuxView.vm.ListGznr.Clear();
            gongChengViewModel.DivisionAuxView.QingdanTzView.TextJSGZ.Text = "";
            gongChengViewModel.DivisionAuxView.QingdanTzView.txtqdfz.Text = "";
            if (SelectedItem == null) return;
            UpdateSelectedQingDan();
            // The feature panel is hidden for top-level rows and for rows that have IsYss
            // children; only other rows load features, looked up by Ysid.
            if (SelectedItem.Fbcch == 0 || SelectedItem.Children.Any(a => a.IsYss))
            {
                gongChengViewModel.DivisionAuxView.QingdanTzView.Visibility = Visibility.Collapsed;
            }
            else
            {
                gongChengViewModel.DivisionAuxView.vm.ListXmtzms.Clear();
                gongChengViewModel.DivisionAuxView.QingdanTzView.Visibility = Visibility.Visible;
                intYsId = SelectedItem.Ysid;
                gongChengViewModel.DivisionAuxView.vm.ListQdtz =
                    gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.Where(a => a.QdYsid == intYsId).ToObservableCollection();
                var tzGznr = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.Where(a => a.QdYsid == intYsId).ToObservableCollection();
                gongChengViewModel.DivisionAuxView.vm.ListGznr = tzGznr;
                gongChengViewModel.DivisionAuxView.QingdanTzView.TextJSGZ.Text = SelectedItem.QdJsgz;
                // An empty selected grid row stops before the description list and the note are
                // filled.
                if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row)) return;
                gongChengViewModel.DivisionAuxView.vm.XianShiQdtzmsList(gongChengViewModel.DivisionAuxView.QingdanTzView.dg_qdtz.Selection.Row);
                try
                {
                    // The note is looked up by the nine-character code prefix. Any exception is
                    // swallowed, which leaves the note text empty.
                    var qdSm = DbEntrance.getInstance().GetQdsm(GlobalVariable.DwgcPath, SelectedItem.Bh.Left(9)).FirstOrDefault();
                    if (qdSm != null)
                        gongChengViewModel.DivisionAuxView.QingdanTzView.txtqdfz.Text = qdSm.Sm;
                }
                catch {
                }
            }
        }
        /// <summary>
        /// 得到项目特征
        /// </summary>
        /// <returns></returns>
        public void BuildXmtzText()
        {
            var intMsNo = 0;
            var strMs = "";
            var strAllQdtz = "";
            var strShowQdtz = "";
            // Text is read from the grid rows, while the database rows written below come from
            // ListQdtz.
            for (int i = 0; i < gongChengViewModel.DivisionAuxView.QingdanTzView.dg_qdtz.Rows.Count; i++)
            {
                var item = gongChengViewModel.DivisionAuxView.QingdanTzView.dg_qdtz.Rows[i].DataItem as ListItemEntry;
                if (item.Xmtz.Trim()!=""||item.XmtzMs.Trim()!="")
                {
                    strAllQdtz = strAllQdtz == "" ? strAllQdtz : strAllQdtz + "\r\n" + item.Xmtz + "\r\n" + item.XmtzMs;
                    strShowQdtz = strShowQdtz == "" ? strShowQdtz : strShowQdtz + "\r\n";
                }
                // The counter counts every row with a description, shown or not, so numbers can
                // skip. Rows 1 and 3 shown with row 2 hidden give "1." and "3.".
                if (item.XmtzMs.Trim() != "")
                    {
                        intMsNo++;
                        // Rows with a feature name render as "n. name: description"; rows without
                        // render as "n. description". IsHuan puts a line break before the entry.
                        if (item.IsShow && item.Xmtz != "")
                        {
                            if (item.IsHuan)
                            {
                                strMs = strMs + "\r\n" + intMsNo.ToString() + ". " + item.Xmtz + ": " + item.XmtzMs;
                            }
                            else
                            {
                                strMs = strMs + intMsNo.ToString() + ". " + item.Xmtz + ": " + item.XmtzMs;
                            }
                        }
                else if (item.IsShow)
                        {
                            if (item.IsHuan)
                            {
                                strMs = strMs + "\r\n" + intMsNo.ToString() + ". " + item.XmtzMs;
                            }
                            else
                            {
                                strMs = strMs  + intMsNo.ToString() + ". " + item.XmtzMs;
                            }
                        }
                    }
            }
            // Drops a leading CRLF so the text does not open with a blank line when the first
            // shown entry has IsHuan.
            if (strMs.IndexOf("\r\n") == 0)
            {
                strMs = strMs.Substring(2, strMs.Length - 2);
            }
                gongChengViewModel.DivisionAuxView.QingdanTzView.TextQDTZ.Text = strMs;
                // Delete-then-insert replaces every stored feature row for this code. Only entries
                // with a non-empty Xmtz are written, with the IsShow and IsHuan flags stored as 1
                // or 0.
                DbEntrance.getInstance().SetQdSqlExcute(GlobalVariable.DwgcPath,
                "Delete from ZaoJia_GC_Qdtz_Xmtzms Where Ysid=" + QdYsidLiteral(SelectedItem.Bh) + ";");
                foreach (var item in gongChengViewModel.DivisionAuxView.vm.ListQdtz.Where(a => a.Xmtz != ""))
                {
                    DbEntrance.getInstance().SetQdSqlExcute(GlobalVariable.DwgcPath,
                        "Insert into ZaoJia_GC_Qdtz_Xmtzms (Ysid, Xmtz,IsShow,IsHuan) Values (" + QdYsidLiteral(SelectedItem.Bh) + ",'" + (item.Xmtz ?? "").Replace("'", "''") + "'," + (item.IsShow ? 1 : 0) + "," + (item.IsHuan ? 1 : 0) + ")");
                }
                DistributionView.dg_zhys.AutoSizeRow(DistributionView.dg_zhys.Selection.Row);
        }
        public void BuildGznrText()
        {
            var intGznrNo = 0;
            var strAllGznr="";
            var strShowGznr = "";
            var strMs="";
            // Unlike the feature text, the numbering here counts only rows that are shown and
            // non-empty, so numbers never skip.
            for (int i = 0; i < gongChengViewModel.DivisionAuxView.QingdanTzView.dg_gznr.Rows.Count; i++)
            {
                var item = gongChengViewModel.DivisionAuxView.QingdanTzView.dg_gznr.Rows[i].DataItem as WorkContentEntry;
                if (item.Gznr.Trim() != "")
                {
                    strAllGznr = strAllGznr == "" ? strAllGznr : strAllGznr + "\r\n" + item.Gznr ;
                    strShowGznr = strShowGznr == "" ? strShowGznr : strShowGznr + "\r\n" + item.Gznr;
                }
                if (item.IsShow && item.Gznr != "")
                {
                    intGznrNo++;
                    if (item.IsHuan)
                    {
                        strMs = strMs + "\r\n" + intGznrNo.ToString() + ". " +  item.Gznr + "";
                    }
                    else
                    {
                        strMs = strMs  + intGznrNo.ToString() + ". " + item.Gznr + "";
                    }
                }
            }
            // The label is added only when at least one item was shown.
            if (strMs != "") strMs = "工作内容:" + strMs;
            gongChengViewModel.DivisionAuxView.QingdanTzView.TextGZNR.Text=strMs;
            DbEntrance.getInstance().SetQdSqlExcute(GlobalVariable.DwgcPath,
                                            "Delete from ZaoJia_GC_Qdtz_Gznr Where Ysid=" + QdYsidLiteral(SelectedItem.Bh) + ";");
            // Every ListGznr entry is written, including empty ones, with IsHuan stored in the
            // IsHhangbr column.
            foreach (var item in gongChengViewModel.DivisionAuxView.vm.ListGznr)
            {
                DbEntrance.getInstance().SetQdSqlExcute(GlobalVariable.DwgcPath,
                    "INSERT INTO ZaoJia_GC_Qdtz_Gznr(Ysid, Gznr,IsHhangbr) Values(" +QdYsidLiteral(SelectedItem.Bh) + ",'" + (item.Gznr ?? "").Replace("'", "''") + "'," + (item.IsHuan ? 1 : 0) + ")");
            }
                // Resizes the selected row so its height fits the changed text.
                DistributionView.dg_zhys.AutoSizeRow(DistributionView.dg_zhys.Selection.Row);
        }
        #endregion


      
    }
}
