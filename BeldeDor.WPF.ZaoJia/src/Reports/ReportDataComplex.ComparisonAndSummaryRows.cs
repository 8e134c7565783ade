/*
 * Builds the row lists for four reports on a cost estimate. The first compares the current unit
 * project's bill items with those of one other unit project that the user picks. The second lists
 * project and seal fields as name/value pairs. The last two spread each item's children across
 * fixed columns: three columns of totals in one, five columns of unit prices in the other. Each
 * builder reads the item tree at property.dwgc_data.gZhys.gDicFbfx. The three row builders other
 * than the summary honour the shared zeroAmounts flag and clear money fields only after all rows
 * are built.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportDataComplex : DataAccess.IReportBuilder<PrintData>
    {
        /// <summary>
        /// Returns a one-element list whose Qddbb holds one row per current-project item (side 1),
        /// then merges the chosen project's items in as side 2. Control runs in this order: gather
        /// the candidate names, wait for the report thread, show the selection dialog on the UI
        /// thread, load the data, fill side 1, then match side 2. Returns null instead of a list
        /// when either project's data fails to deserialize, so callers must handle null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.List<BeldeDor.WPF.ZaoJia.Models.Report.Qddbb> BuildComparisonReport(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property property, BeldeDor.WPF.ZaoJia.Models.Report.RptGcInfo gcInfo, ReportModel model)
        {
            // The state object carries the property, the candidate names and the selected name
            // between this worker code and the dialog callback that runs on the dispatcher.
            var state = new PriceReportState();
            state.Property = property;
            var qddbbs = new System.Collections.Generic.List<Qddbb>();

            // 创建报表数据对象
            var zjwjbcde = new Zjwjbcde();

            // Candidates are the IsLbThree projects minus the one being reported, so the dialog
            // never offers the current project as its own comparison.
            var dwgcs = projectData.gGcList.Where(PredicateCache.Instance.IsLbThree).ToList();
            state.dwgcMcList = new List<string>();
            foreach (var item in dwgcs)
            {
                if (item.Mc == state.Property.Mc)
                    continue;
                state.dwgcMcList.Add(item.Mc);
            }
            WaitForReportThread();
            ReportHelper.m_TreadCreatReport.IsShowingWindow = true;

            // Cleared before the dialog opens so that, if the dialog leaves it empty, the side-2
            // merge below is skipped and the report holds side 1 only.
            state.selectSwgcMc = "";
            // Dispatcher.Invoke is synchronous, so this thread resumes only after ShowSelectDialog
            // returns and selectSwgcMc holds the choice.
            this.reportView.Dispatcher.Invoke(new Action(state.ShowSelectDialog), new object[0]);

            var qddbb = new Qddbb();
            // Data is loaded on demand. A failed load shows a message and aborts the whole report.
            if (state.Property.dwgc_data == null)
            {
                if (!GcOpenSave.DeserializeDWGC(state.Property, false, false, true))
                {
                    MessageBox.Show(StringTable.StringLookup.GetString(23650), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return null;
                }
            }

            // The list order is the IsPrimaryXmlb item followed by its direct children, then each
            // IsSecondaryXmlb item with its children, in gDicFbfx order. With no primary item a
            // message is shown, but building goes on with the secondary items only.
            var qdList = new List<CostItem3>();
            var firstQd = state.Property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsPrimaryXmlb);
            if (firstQd != null)
            {
                qdList.Add(firstQd);
                qdList.AddRange(firstQd.Children);
            }
            else
            {
                ShowReportMessage(StringTable.StringLookup.GetString(98312), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
            }
            var otherQds = state.Property.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.IsSecondaryXmlb);
            foreach (var qd in otherQds)
            {
                qdList.Add(qd);
                qdList.AddRange(qd.Children);
            }

            // Side 1 maps Yssl, Zhdj and Zhhj to Sl1, Dj1 and Je1. Side-2 fields and the
            // differences stay at their defaults until a match fills them.
            qddbb.Mc1 = state.Property.Mc;
            foreach (var qd in qdList)
            {
                var row = new SjdbList();
                row.Bh = qd.Bh;
                row.Mc = qd.Mc;
                row.Dw = qd.Dw;
                row.Sl1 = qd.Yssl;
                row.Dj1 = qd.Zhdj;
                row.Je1 = qd.Zhhj;
                qddbb.Sjdblist.Add(row);
            }

            if (!string.IsNullOrEmpty(state.selectSwgcMc))
            {
                var dwgc = projectData.gGcList.FirstOrDefault(state.MatchesSelectedMc);
                if (dwgc != null)
                {
                    if (dwgc.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(dwgc, false, false, true))
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(23650), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return null;
                        }
                    }

                    // Side 2 selects its items with the IsPrimaryXmlbItem and IsSecondaryXmlbItem
                    // predicates, not the pair used for side 1, but builds the list in the same
                    // order.
                    qdList = new List<CostItem3>();
                    firstQd = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsPrimaryXmlbItem);
                    if (firstQd != null)
                    {
                        qdList.Add(firstQd);
                        qdList.AddRange(firstQd.Children);
                    }
                    else
                    {
                        ShowReportMessage(StringTable.StringLookup.GetString(98312), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
                    }
                    otherQds = dwgc.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.IsSecondaryXmlbItem);
                    foreach (var qd in otherQds)
                    {
                        qdList.Add(qd);
                        qdList.AddRange(qd.Children);
                    }

                    qddbb.Mc2 = dwgc.Mc;
                    // Each side-2 item is matched against the existing rows. On a match, side 2
                    // and the differences are filled: Sl1=10 and Sl2=8 give Slc=2, and Je1=500 and
                    // Je2=420 give Jec=80. Without a match, a side-2-only row is appended with no
                    // Bh and no differences. Side-1 rows that nothing matches keep empty side-2
                    // values, and when several rows match, only the first is filled.
                    foreach (var qd in qdList)
                    {
                        var matcher = new QdItemMatcher();
                        matcher.Qditem = qd;
                        var row = qddbb.Sjdblist.FirstOrDefault(matcher.MatchesQdItem);
                        if (row != null)
                        {
                            row.Sl2 = matcher.Qditem.Yssl;
                            row.Dj2 = matcher.Qditem.Zhdj;
                            row.Je2 = matcher.Qditem.Zhhj;
                            row.Slc = row.Sl1 - row.Sl2;
                            row.Jec = row.Je1 - row.Je2;
                        }
                        else
                        {
                            var newRow = new SjdbList();
                            newRow.Mc = matcher.Qditem.Mc;
                            newRow.Dw = matcher.Qditem.Dw;
                            newRow.Sl2 = matcher.Qditem.Yssl;
                            newRow.Dj2 = matcher.Qditem.Zhdj;
                            newRow.Je2 = matcher.Qditem.Zhhj;
                            qddbb.Sjdblist.Add(newRow);
                        }
                    }
                }
            }

            qddbbs.Add(qddbb);

            // Prices, amounts and differences are cleared, but Sl1 and Sl2 stay, so quantities
            // still show with amounts suppressed.
            if (zeroAmounts)
            {
                foreach (var report in qddbbs)
                {
                    foreach (var row in qddbb.Sjdblist)
                    {
                        row.Dj2 = 0;
                        row.Je2 = 0;
                        row.Dj1 = 0;
                        row.Je1 = 0;
                        row.Slc = 0;
                        row.Jec = 0;
                    }
                }
            }

            return qddbbs;
        }

        /// <summary>
        /// Returns a single Zjwjbcde holding two ordered name/value lists: Xmxx for project
        /// information and Dwgcxx for the unit project and its seal entries. Nothing is loaded
        /// here, so property.dwgc_data must already be deserialized. gGcList must also be
        /// non-empty, and an IsLbThreeAlt project must exist, because GetValue is called on it
        /// directly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.List<Zjwjbcde> BuildProjectSummary(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property property, BeldeDor.WPF.ZaoJia.Models.Report.RptGcInfo gcInfo, ReportModel model)
        {
            var zjwjbcdes = new List<Zjwjbcde>();
            // 创建报表数据对象
            var zjwjbcde = new Zjwjbcde();

            // firstgc supplies most project-level fields. The whole-project name and amount come
            // from gGcList[0] instead.
            var firstgc = projectData.gGcList.FirstOrDefault(PredicateCache.Instance.IsLbThreeAlt);
            // The QfList entries of the reported unit project feed the seal rows built at the end.
            var ocl = property.dwgc_data.gJjcx.QfList;

            #region 填充签章文件
            #region 工程文件
            #region 项目信息
            //项目全称
            Zjwjbcdexx entry = new Zjwjbcdexx();
            entry.Mc = ("项目全称");
            // Project name and total amount are read from the first entry of gGcList, whatever its
            // kind.
            entry.Csz = projectData.gGcList[0].Mc;
            zjwjbcde.Xmxx.Add(entry);

            //项目名称
            entry = new Zjwjbcdexx();
            entry.Mc = StringTable.StringLookup.GetString(153638);
            // Entries whose value is written as an empty string still appear as labelled rows with
            // a blank value.
            entry.Csz = "";
            zjwjbcde.Xmxx.Add(entry);

            //项目金额
            entry = new Zjwjbcdexx();
            entry.Mc = ("项目金额");
            entry.Csz = projectData.gGcList[0].SjHj.ToString();
            zjwjbcde.Xmxx.Add(entry);

            entry = new Zjwjbcdexx();
            entry.Mc = ("编制日期");
            // Each field is looked up with a group key and a field key, both taken from
            // StringTable. Every firstgc lookup here uses the same group key.
            entry.Csz = firstgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(153674));
            zjwjbcde.Xmxx.Add(entry);

            //建设单位
            entry = new Zjwjbcdexx();
            entry.Mc = ("建设单位");
            entry.Csz = firstgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(153704));
            zjwjbcde.Xmxx.Add(entry);

            //施工单位
            entry = new Zjwjbcdexx();
            entry.Mc = ("施工单位");
            entry.Csz = firstgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(81738));
            zjwjbcde.Xmxx.Add(entry);

            entry = new Zjwjbcdexx();
            entry.Mc = StringTable.StringLookup.GetString(153730);
            entry.Csz = firstgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(81726));
            zjwjbcde.Xmxx.Add(entry);

            //工程规模
            entry = new Zjwjbcdexx();
            entry.Mc = ("工程规模");
            entry.Csz = "";
            zjwjbcde.Xmxx.Add(entry);

            //投资比例
            entry = new Zjwjbcdexx();
            entry.Mc = ("投资比例");
            entry.Csz = "";
            zjwjbcde.Xmxx.Add(entry);

            //建设比例
            entry = new Zjwjbcdexx();
            entry.Mc = ("建设比例");
            entry.Csz = "";
            zjwjbcde.Xmxx.Add(entry);

            //建设期限
            entry = new Zjwjbcdexx();
            entry.Mc = ("建设期限");
            entry.Csz = firstgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(153824));
            zjwjbcde.Xmxx.Add(entry);

            //开工日期
            entry = new Zjwjbcdexx();
            entry.Mc = ("开工日期");
            entry.Csz = firstgc.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(153856));
            zjwjbcde.Xmxx.Add(entry);

            //竣工日期
            entry = new Zjwjbcdexx();
            entry.Mc = ("竣工日期");
            // This date is read from the reported unit project itself, under a different group key
            // from the firstgc fields.
            entry.Csz = property.GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(153888));
            zjwjbcde.Xmxx.Add(entry);

            entry = new Zjwjbcdexx();
            entry.Mc = ("竣工日期");
            entry.Csz = property.GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(153888));
            zjwjbcde.Xmxx.Add(entry);
            #endregion

            #region 单位工程对比信息
            // 上
            entry = new Zjwjbcdexx();
            // Dwgcxx starts with the reported unit project's name, followed by four fixed entries.
            entry.Mc = ("上");
            entry.Csz = property.Mc;
            zjwjbcde.Dwgcxx.Add(entry);

            //常规要素
            entry = new Zjwjbcdexx();
            entry.Mc = ("常规要素");
            entry.Csz = "";
            zjwjbcde.Dwgcxx.Add(entry);

            //格式文件
            entry = new Zjwjbcdexx();
            entry.Mc = ("格式文件");
            entry.Csz = ("造价部分");
            zjwjbcde.Dwgcxx.Add(entry);

            //》》全章
            entry = new Zjwjbcdexx();
            entry.Mc = ("》》全章");
            // Yields an empty string when no QfList entry matches IsQfflMcMatch.
            entry.Csz = ocl.FirstOrDefault(PredicateCache.Instance.IsQfflMcMatch)?.SelectStr ?? "";
            zjwjbcde.Dwgcxx.Add(entry);


            //》》上左
            entry = new Zjwjbcdexx();
            entry.Mc = ("》》上左");
            entry.Csz = "";
            zjwjbcde.Dwgcxx.Add(entry);

            // One entry per QfList item, named with the "《《" suffix, so Dwgcxx ends up with five
            // fixed entries plus one per QfList item.
            foreach (var qf in ocl)
            {
                entry = new Zjwjbcdexx();
                entry.Mc = (qf.Mc + "《《");
                entry.Csz = qf.SelectStr;
                zjwjbcde.Dwgcxx.Add(entry);
            }
            #endregion
            #endregion
            #endregion
            zjwjbcdes.Add(zjwjbcde);
            return zjwjbcdes;
        }

        /// <summary>
        /// Each gDicFbfx item that matches HasEmptyChild and is not IsTxy has its children split by
        /// SplitChildrenIntoGroups with a limit of 3. Each group with children becomes one row. The
        /// row repeats the group's Qd fields and places children in the Mc1..3, Je1..3 and Sldw1..3
        /// columns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.List<CostReportRow> BuildBreakdownRows(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property property, BeldeDor.WPF.ZaoJia.Models.Report.RptGcInfo gcInfo, ReportModel model)
        {
            var djfxhjList = new List<CostReportRow>();

            var nrs = property.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.HasEmptyChild);
            // With no matching items, an empty list is returned, never null.
            if (!nrs.Any())
                return djfxhjList;

            foreach (var gc_wrong in nrs)
            {
                if (gc_wrong.IsTxy)
                    continue;

                var chaifens = SplitChildrenIntoGroups(gc_wrong, 3);
                foreach (var chaifen in chaifens)
                {
                    // Groups without children produce no row.
                    if (chaifen.Children.Count == 0)
                        continue;

                    var ccgg = chaifen.Qd;
                    // Je is the string form of Zhhj, kept beside the numeric Hj. Sl and Dj carry
                    // the quantity and unit price.
                    var djfxbhj = new CostReportRow
                    {
                        Ysid = ccgg.Ysid,
                        Bh = GcFuctionHelper.GetZhysParentBh(ccgg),
                        Mc = ccgg.Mc,
                        Tz = ccgg.Qdtz,
                        Dw = ccgg.Dw,
                        Je = "" + ccgg.Zhhj,

                        Sl = ccgg.Yssl,
                        Dj = ccgg.Zhdj,
                        Hj = ccgg.Zhhj
                    };

                    var qdchildren = chaifen.Children;
                    // Columns are filled by position. A group [a, b] gives Mc1=a and Mc2=b and
                    // leaves column 3 at its default, and any child past the third is not placed.
                    var column = 1;
                    foreach (var qd in qdchildren)
                    {
                        if (column == 1)
                        {
                            djfxbhj.Mc1 = qd.Mc;
                            djfxbhj.Je1 = qd.Zhhj;
                            djfxbhj.Sldw1 = qd.Dw;
                        }
                        else if (column == 2)
                        {
                            djfxbhj.Mc2 = qd.Mc;
                            djfxbhj.Je2 = qd.Zhhj;
                            djfxbhj.Sldw2 = qd.Dw;
                        }
                        else if (column == 3)
                        {
                            djfxbhj.Mc3 = qd.Mc;
                            djfxbhj.Je3 = qd.Zhhj;
                            djfxbhj.Sldw3 = qd.Dw;
                        }
                        column++;
                    }

                    djfxhjList.Add(djfxbhj);
                }
            }
            // Clears Dj, Hj, Je and every Je column, but keeps Sl, names and units. Je4 and Je5
            // are never set by this builder, so clearing them changes nothing.
            if (zeroAmounts)
            {
                foreach (var item in djfxhjList)
                {
                    item.Dj = 0;
                    item.Hj = 0;
                    item.Je = "";
                    item.Je1 = 0;
                    item.Je2 = 0;
                    item.Je3 = 0;
                    item.Je4 = 0;
                    item.Je5 = 0;
                }
            }
            return djfxhjList;

        }

        /// <summary>
        /// Same grouping scheme as the breakdown builder, but it selects items with
        /// HasZeroFbcchChild, uses groups of 5 and shows unit prices (Zhdj) instead of totals,
        /// without unit columns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.List<CostReportRow> BuildUnitPriceRows(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property property, BeldeDor.WPF.ZaoJia.Models.Report.RptGcInfo gcInfo, ReportModel model)
        {
            var djfxhjList = new List<CostReportRow>();

            var nrs = property.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.HasZeroFbcchChild);
            if (!nrs.Any())
                return djfxhjList;

            foreach (var gc_wrong in nrs)
            {
                if (gc_wrong.IsTxy)
                    continue;

                var chaifens = SplitChildrenIntoGroups(gc_wrong, 5);
                foreach (var chaifen in chaifens)
                {
                    if (chaifen.Children.Count == 0)
                        continue;

                    var ccgg = chaifen.Qd;

                    var djfxbhj = new CostReportRow
                    {
                        Bh = GcFuctionHelper.GetZhysParentBh(ccgg)
                    };
                    // Only the first group's row carries the parent's name, unit and price. Later
                    // rows for the same item hold just Bh and the child columns, so they read as
                    // continuation lines.
                    if (chaifen.Equals(chaifens[0]))
                    {
                        djfxbhj.Mc = ccgg.Mc;
                        djfxbhj.Dw = ccgg.Dw;
                        djfxbhj.Je = "" + ccgg.Zhdj;
                    }

                    var qdchildren = chaifen.Children;
                    // Up to five children fill Mc1..Mc5 and Je1..Je5 by position. Unused columns
                    // stay at their defaults.
                    var column = 1;
                    foreach (var qd in qdchildren)
                    {
                        if (column == 1)
                        {
                            djfxbhj.Mc1 = qd.Mc;
                            djfxbhj.Je1 = qd.Zhdj;
                        }
                        else if (column == 2)
                        {
                            djfxbhj.Mc2 = qd.Mc;
                            djfxbhj.Je2 = qd.Zhdj;
                        }
                        else if (column == 3)
                        {
                            djfxbhj.Mc3 = qd.Mc;
                            djfxbhj.Je3 = qd.Zhdj;
                        }
                        else if (column == 4)
                        {
                            djfxbhj.Mc4 = qd.Mc;
                            djfxbhj.Je4 = qd.Zhdj;
                        }
                        else if (column == 5)
                        {
                            djfxbhj.Mc5 = qd.Mc;
                            djfxbhj.Je5 = qd.Zhdj;
                        }
                        column++;
                    }

                    djfxhjList.Add(djfxbhj);
                }
            }
            // Clears the parent price string and all five child price columns, but keeps every
            // name.
            if (zeroAmounts)
            {
                foreach (var item in djfxhjList)
                {
                    item.Je = "";
                    item.Je1 = 0;
                    item.Je2 = 0;
                    item.Je3 = 0;
                    item.Je4 = 0;
                    item.Je5 = 0;
                }
            }
            return djfxhjList;

        }
    }
}
