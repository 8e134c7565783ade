/*
 * Handles in-place editing of the fee-item grid. The edit-start handler commits any edit open on
 * another grid, stores the cell's old text in PreviousCellText and opens an UndoRedoData record in
 * cmd. The edit-end handler validates the new value, carries renamed codes or names into other
 * items' formulas, and commits cmd to the undo/redo history. The two handlers share IsEditPending,
 * PreviousCellText and cmd, so an end event is only processed after a start event has set the
 * flag. ValidateFormulas tests a formula by putting real property values from a sample item into
 * it and asking the calculation engine whether the result evaluates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.WPF.FlexGrid;
using System.Text.RegularExpressions;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using System.Reflection;
using System.Globalization;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views;
using Caliburn.Micro;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFeiLvSZViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Returns false when any formula collected for item cannot be evaluated once its variables
        /// are replaced by numbers, or when the substitution throws. Returns true when there is no
        /// sample item to test against.
        /// </summary>
        bool ValidateFormulas(CostItem2 item)
        {
            // Keyed by the property a formula group reads; each list shares the formula taken from
            // its first entry.
            Dictionary<PropertyInfo, List<Jscx>> dicjscx = new Dictionary<PropertyInfo, List<Jscx>>();
            CollectJscxMappings(item, dicjscx);
            // Sample values come from the item whose Fbcch is 0, or from the first item in the
            // collection when there is no such item.
            CostItem3 fbfx = GetDwgcProperty().dwgc_data.gZhys.gDicFbfx.FirstOrDefault(o => o.Fbcch == 0) ??
                GetDwgcProperty().dwgc_data.gZhys.gDicFbfx.FirstOrDefault();
            if (fbfx == null) return true;
            try
            {
                Calcengine engine = new Calcengine();
                foreach (var dics in dicjscx)
                {
                    // Every entry in the list rewrites the same copy of the formula, so after the
                    // loop all of that group's variables have been substituted.
                    string str = dics.Value[0].Jsgs;
                    foreach (var jscx in dics.Value)
                    {
                        // The cast throws when the property is not a decimal or is null; the catch
                        // below turns that into false.
                        decimal value = (decimal)jscx.Info.GetValue(fbfx,null);
                        // Upper-cased property names are replaced by invariant-culture numbers, so
                        // a value of 12.5 is written as "12.5" even under a culture that uses a
                        // comma, and the expression stays parseable.
                        str = str.Replace(jscx.Info.Name.ToUpper(), value.ToString(CultureInfo.InvariantCulture));
                    }
                    if (!engine.IsEvaluate(str))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps the single item in a list so the shared GcDataInitial.GetJscxDic routine can fill
        /// the dictionary for it.
        /// </summary>
        void CollectJscxMappings(CostItem2 jjcx, Dictionary<PropertyInfo, List<Jscx>> dicjscx)
        {
            List<CostItem2> items = new List<CostItem2>();
            items.Add(jjcx);
            GcDataInitial.GetJscxDic(items, dicjscx);
        }

        #region Event

        /// <summary>
        /// Prepares undo data before a cell in the fee-item grid is edited.
        /// </summary>
        private void OnCellEditStarting2(object sender, CellEditEventArgs e)
        {
            // Only one grid is edited at a time: an edit open on another grid is committed before
            // this grid becomes the active one.
            if (GlobalZaoJia.ActiveFlexGrid!=null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            GlobalZaoJia.ActiveFlexGrid = (C1.WPF.FlexGrid.C1FlexGrid)sender;
            // Out-of-range cells return before IsEditPending is set, so the matching end event is
            // cancelled.
            if (e.Row >= ((C1.WPF.FlexGrid.C1FlexGrid)sender).Rows.Count || e.Row < 0)
                return;
            if (e.Column >= ((C1.WPF.FlexGrid.C1FlexGrid)sender).Columns.Count || e.Column < 0)
                return;
            // Set before the column checks, so the end handler runs for any in-range cell,
            // including columns that return early below.
            IsEditPending =true;
            // The selected row of the fee-rate list decides which object the edit belongs to.
            CheckedList jjcxlist =(FeeRateView.dg_fllb.Rows[FeeRateView.dg_fllb.Selection.Row].DataItem) 
                as CheckedList;
            // A list with a positive Qfid edits the fee item in the row. Otherwise only the Fl
            // column is tracked, and against the list itself.
            if (jjcxlist != null && jjcxlist.Qfid > 0)
            {
                CostItem2 soursejjcx = ((C1.WPF.FlexGrid.C1FlexGrid)sender).Rows[e.Row].DataItem as CostItem2;
                string propertyname = ((C1.WPF.FlexGrid.C1FlexGrid)sender).Columns[e.Column].BoundPropertyName;
                if (soursejjcx != null)
                {                   
                    // Each tracked column stores its current text for comparison or rollback and
                    // opens an undo record that holds the item's state before the change.
                    switch (propertyname)
                    {
                        case "FyBh":
                            PreviousCellText = soursejjcx.FyBh;
                            cmd = new UndoRedoData(soursejjcx, Operate.DataChange, GetDwgcProperty(), false);
                             break;
                        case "FyMc":
                            PreviousCellText = soursejjcx.FyMc;
                            cmd = new UndoRedoData(soursejjcx, Operate.DataChange, GetDwgcProperty(), false);
                             break;
                        case "Jsgs":
                            PreviousCellText = soursejjcx.Jsgs;
                            cmd = new UndoRedoData(soursejjcx, Operate.DataChange, GetDwgcProperty(), false);
                             break;
                        case "Fl":
                            PreviousCellText = soursejjcx.Fl.ToString();
                            cmd = new UndoRedoData(soursejjcx, Operate.DataChange, GetDwgcProperty(), false);
                             break;
                        default:
                            // Other columns start editing without an undo record.
                            return;
                    }
                }
                else
                {
                    // Rows that carry no fee item cannot be edited.
                    e.Cancel = true;
                }
            }
            else
            {
                string propertyname = ((C1.WPF.FlexGrid.C1FlexGrid)sender).Columns[e.Column].BoundPropertyName;
                if (jjcxlist != null && propertyname == "Fl")
                {
                    // For the list, the Fl column's previous value is taken from Gclb.
                    PreviousCellText = jjcxlist.Gclb;
                    cmd = new UndoRedoData(jjcxlist, Operate.DataChange, GetDwgcProperty(), false);
                }
            }
        }

        /// <summary>
        /// Validates and applies a finished cell edit. Any rejection restores PreviousCellText and
        /// returns before the undo record is saved.
        /// </summary>
        private void OnCellEditEnding2(object sender, CellEditEventArgs e)
        {
            // Without a matching start event there is no previous value or undo record, so the
            // edit is cancelled.
            if (!IsEditPending)
            {
                e.Cancel = true;
                return;
            }
            // Cleared right away so a repeated end event for the same edit is ignored.
            IsEditPending = false;
            if (e.Row >= ((C1.WPF.FlexGrid.C1FlexGrid)sender).Rows.Count || e.Row < 0)
            {
                e.Cancel = true;
                return;
            }
            if (e.Column >= ((C1.WPF.FlexGrid.C1FlexGrid)sender).Columns.Count || e.Column < 0)
                return;
            CostItem2 datarow = ((C1.WPF.FlexGrid.C1FlexGrid)sender).Rows[e.Row].DataItem as CostItem2;
            string propertyname = ((C1.WPF.FlexGrid.C1FlexGrid)sender).Columns[e.Column].BoundPropertyName;
            switch (propertyname)
            {
                // Changing a code: the new code must be non-blank, unique among JjcxItems and
                // accepted by HasWritableProperty, and a row coded "定" must still exist
                // afterwards.
                case "FyBh":
                    if (datarow.FyBh == PreviousCellText)
                        return;
                    if (!string.IsNullOrWhiteSpace(datarow.FyBh))
                    {
                        foreach (var item in JjcxItems.Where(o => o.FyBh == datarow.FyBh))
                        {
                            if(item!=datarow)
                            {
                                MessageBox.Show("编号不能重复。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                datarow.FyBh = PreviousCellText;
                                ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                                return;
                            }
                        }
                        if (!HasWritableProperty(datarow.FyBh))
                        {
                            MessageBox.Show("编号不合法,不能为符号或变量名" + datarow.FyBh + "。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            datarow.FyBh = PreviousCellText;
                            ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                            return;
                        }
                        int jjcxsum = 0;
                        foreach (var item in JjcxItems)
                        {
                            // Counting after the change means that renaming the only "定" row is
                            // rejected.
                            if (item.FyBh != "定")
                                continue;
                            jjcxsum++;
                        }
                        if (jjcxsum == 0)
                        {
                            System.Windows.MessageBox.Show("“定”变量不能丢失。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            datarow.FyBh = PreviousCellText;
                            ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                            return;
                        }
                        // Renaming to or from one of these five fixed codes sets gBoolJjcxfl.
                        if (datarow.FyBh != PreviousCellText && ((datarow.FyBh == "人" || datarow.FyBh == "材" ||
                            datarow.FyBh =="机"|| datarow.FyBh == "管"||datarow.FyBh == "仪" ) ||
                                (PreviousCellText == "人" || PreviousCellText == "材" ||  PreviousCellText == "机" 
                                    || PreviousCellText == "管"|| PreviousCellText == "仪")))
                        {
                            GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gJjcx.gBoolJjcxfl = true;
                        }
                        // 1-based position of the edited row, used to find formulas that refer to
                        // it as "[n]".
                        int xh = JjcxItems.IndexOf(datarow) + 1;
                        // A row that already had a code gets that code renamed in every formula. A
                        // row without one has its new code appended to the "定" row's formula.
                        if (PreviousCellText != "")
                        {
                            foreach (var jjcx in JjcxItems)
                            {
                                // Contains is only a substring test, so the formula is tokenized
                                // to replace exact matches of the old code only.
                                if (jjcx.Jsgs.Contains(PreviousCellText))
                                {
                                    cmd.AddData(jjcx, Operate.DataChange, false);
                                    List<string> tokens = ParseFormulaTokens(jjcx);
                                    if (tokens.Contains(PreviousCellText))
                                    {
                                        string jsgs = "";
                                        foreach (string token in tokens)
                                        {
                                            // Tokens are rejoined with "+". For example, tokens A
                                            // and B with A renamed to C build "+C+B", and the
                                            // leading "+" is dropped below to give "C+B".
                                            jsgs = token != PreviousCellText ? jsgs + "+" + token : jsgs + "+" + datarow.FyBh;
                                        }
                                        jjcx.Jsgs = jsgs.Substring(1, jsgs.Length - 1);
                                        ResolveFormulaFromExpression(jjcx);
                                    }
                                }
                                // Formulas that refer to this row by position are resolved again
                                // so their derived expression reflects the new code.
                                if (!jjcx.Jsgs.Contains("[" + xh.ToString() + "]"))
                                {
                                    continue;
                                }
                                ResolveFormulaFromExpression(jjcx);
                            }
                        }
                        else
                        {
                            // For example, a "定" formula of "A" with new code B becomes "A+B", and
                            // an empty one becomes "B".
                            CostItem2 item = JjcxItems.FirstOrDefault(o => o.FyBh == "定");
                            cmd.AddData(item, Operate.DataChange, false);
                            if ((item.Jsgs == ""))
                            {
                                item.Jsgs = datarow.FyBh;
                            }
                            else if (!item.Jsgs.Contains(datarow.FyBh))
                            {
                                item.Jsgs += "+" + datarow.FyBh;
                            }
                            else
                            {
                                // The code is already present, so nothing changes; returning here
                                // skips saving the undo record and the recalculation flag.
                                return;
                            }
                            ResolveFormulaFromExpression(item);
                        }
                        // Marks the unit data for recalculation.
                        GetDwgcProperty().dwgc_data.gDicIsCal = true;
                    }
                    else
                    {
                        // A blank code is rejected.
                        datarow.FyBh = PreviousCellText;
                        ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                        return;
                    }
                    break;
                // Changing a name: the new name must be non-blank and unique, and the old name is
                // then replaced with the trimmed new name in every formula that contains it.
                case "FyMc":
                    if (datarow.FyMc == PreviousCellText)
                        return;
                    if (string.IsNullOrWhiteSpace(datarow.FyMc))
                    {
                        MessageBox.Show("名称不能为空。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        datarow.FyMc = PreviousCellText;
                        ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                        return;
                    }
                    foreach (var item in JjcxItems.Where(o => o.FyMc == datarow.FyMc))
                    {
                        if (item != datarow)
                        {
                            MessageBox.Show("名称不能重复。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            datarow.FyMc = PreviousCellText;
                            ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                            return;
                        }
                    }
                    if (PreviousCellText != "")
                    {
                        foreach (var jjcx in JjcxItems)
                        {
                            if (!jjcx.Jsgs.Contains(PreviousCellText))
                            {
                                continue;
                            }
                            cmd.AddData(jjcx, Operate.DataChange, false);
                            // Replace works on substrings, so every occurrence inside a formula is
                            // rewritten.
                            jjcx.Jsgs = jjcx.Jsgs.Replace(PreviousCellText, datarow.FyMc.Trim());
                            ResolveFormulaFromExpression(jjcx);
                        }
                    }
                    GetDwgcProperty().dwgc_data.gDicIsCal = true;
                    break;
                // Changing a formula: it must pass the bracket counts, CheckJjcxJsgs, resolution
                // to Sjgs and a trial evaluation before it is accepted.
                case "Jsgs":
                    if (datarow.Jsgs == PreviousCellText)
                        return;
                    if (datarow.FyBh == "定")
                    {
                        // For the "定" row, answering No restores the old formula; answering Yes
                        // continues validation with the edited text.
                        if (System.Windows.MessageBox.Show("“定”变量公式是否恢复到默认。", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                            MessageBoxResult.No)
                        {
                            datarow.Jsgs = PreviousCellText;
                            ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                            return;
                        }
                    }
                    Regex rg1 = new Regex("\\(");
                    // Only counts are compared, so "(" and ")" must appear equally often, but
                    // their order is not checked.
                    if (rg1.Matches(datarow.Jsgs).Count != Regex.Matches(datarow.Jsgs, "\\)").Count)
                    {
                        System.Windows.MessageBox.Show("取费公式缺少一侧括号。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        datarow.Jsgs = PreviousCellText;
                        ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                        return;
                    }
                    Regex rg2 = new Regex("\\[");
                    if (rg2.Matches(datarow.Jsgs).Count != Regex.Matches(datarow.Jsgs, "\\]").Count)
                    {
                        System.Windows.MessageBox.Show("取费编号缺少一侧中括号。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        datarow.Jsgs = PreviousCellText;
                        ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                        return;
                    }
                    if (!(CheckJjcxJsgs(datarow)))
                    {
                        System.Windows.MessageBox.Show("检查取费，规格设置是否正确？", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        datarow.Jsgs = PreviousCellText;
                        ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                        return;
                    }
                    ChangeJsxh(datarow);
                    // The previous derived expression is kept so later rejections can restore both
                    // Jsgs and Sjgs.
                    string oldjsexp=datarow.Sjgs;
                    ResolveFormulaFromExpression(datarow);
                    // Resolution that yields an empty result or text containing "error" rejects
                    // the formula.
                    if (datarow.Sjgs == "" || datarow.Sjgs.Contains("error")
                        || (datarow.Sjgs.Length > 2 && datarow.Sjgs.Substring(0, 2) == "或")
                        || (datarow.Sjgs.Length > 2 && datarow.Sjgs.Substring(datarow.Sjgs.Length - 2, 2) == "或"))
                    {
                        System.Windows.MessageBox.Show("非法字符或取费公式缺少非市场价时的‘空’或‘||’符号。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        datarow.Jsgs = PreviousCellText;
                        datarow.Sjgs = oldjsexp;
                        ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                        return;
                    }
                    // Puts sample values into the item's formulas and rejects the edit when the
                    // engine cannot evaluate them.
                    if (!(ValidateFormulas(datarow)))
                    {
                        System.Windows.MessageBox.Show("检查取费，规格设置是否正确？", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        datarow.Jsgs = PreviousCellText;
                        datarow.Sjgs = oldjsexp;
                        ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                        return;
                    }
                    GetDwgcProperty().dwgc_data.gDicIsCal = true;
                    break;
                // Changing a rate requires confirmation. Yes sets gBoolJjcxfl; No converts the
                // stored previous text back to a decimal.
                case "Fl":
                    // The values are compared as decimals, and decimal equality ignores trailing
                    // zeros, so an entry of 5.0 for a stored 5 counts as no change.
                    if (datarow.Fl == BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(PreviousCellText))
                        return;
                    if (System.Windows.MessageBox.Show("费率是否修改。", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                        MessageBoxResult.Yes)
                    {
                        GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gJjcx.gBoolJjcxfl = true;
                    }
                    else
                    {
                        datarow.Fl = Convert.ToDecimal(PreviousCellText);
                        ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();
                        return;
                    }
                    GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = true ;
                    break;
                default:
                    return;
            }
            ((C1.WPF.FlexGrid.C1FlexGrid)sender).Invalidate();                       
            // SaveNewState must follow every change above, including the AddData calls for other
            // items, so the record holds their final state.
            cmd.SaveNewState();    
            string menuTag = "数据修改";
            GetDwgcProperty().ur.InsertInUnDoRedo(cmd, menuTag, "", HuanSuan.全部项目);
        }
        #endregion
    }
}
