/*
 * Compares the bill rows of two unit-project data sets, zbdwgc and tbdwgc, and adds one
 * InspectionItem2 per finding to ListAllJcxm, always labelled with tbdwgc's name. First, summary
 * rows named 措施费, 其他费 and 单位工程造价 are removed from both lists, and both lists are passed through
 * SortYssXh. Then three kinds of finding are recorded: Xh values repeated in tbdwgc, and rows
 * whose Bh appears on only one side. Last, rows are paired by equal Xh, and each pair with a
 * changed field gets a record of its old and new values.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Common;
using Stimulsoft.Report;
using Newtonsoft.Json;
using Beldedor.CLPrice.Model;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        private void CollectDifferences2(ZaoJia_Property zbdwgc, ZaoJia_Property tbdwgc)
        {

            // RemoveAll changes the lists in place, so the summary rows are gone for every check
            // below and for any later reader of gDicFbfx.
            zbdwgc.dwgc_data.gZhys.gDicFbfx.RemoveAll(o => o.Mc == "措施费" || o.Mc == "其他费" || o.Mc == "单位工程造价");
            tbdwgc.dwgc_data.gZhys.gDicFbfx.RemoveAll(o => o.Mc == "措施费" || o.Mc == "其他费" || o.Mc == "单位工程造价");

            GcDataInitial.SortYssXh(zbdwgc.dwgc_data.gZhys.gDicFbfx.ToList(), false);
            GcDataInitial.SortYssXh(tbdwgc.dwgc_data.gZhys.gDicFbfx.ToList(), false);


            // Only the first row of each repeated Xh is reported. For example, three rows with Xh
            // "5" give one item, not three.
            foreach (var item in tbdwgc.dwgc_data.gZhys.gDicFbfx.Where(g => !(g.Bh.Contains("单位厅FXF") || g.Bh.Contains("-XZLMFXF"))).GroupBy(c => c.Xh).Where(p => p.Count() > 1).Select(p => p.First()))
            {
                ListAllJcxm.Add(new InspectionItem2(tbdwgc.Mc, "费用项目", "分行", item.Xh, item.Bh, item.Mc, "", "", item, "", ""));
            }

            // Rows are matched on Bh here, not Xh. A row only in zbdwgc is reported from this
            // loop, and a row only in tbdwgc is reported from the next loop.
            foreach (var item in zbdwgc.dwgc_data.gZhys.gDicFbfx.Where(g => !(g.Bh.Contains("单位厅FXF") || g.Bh.Contains("-XZLMFXF")) && !tbdwgc.dwgc_data.gZhys.gDicFbfx.Select(h => h.Bh).Contains(g.Bh)))
            {
                ListAllJcxm.Add(new InspectionItem2(tbdwgc.Mc, "单位项", "分行", item.Xh, item.Bh, item.Mc, "", "", item, "", ""));
            }

            foreach (var item in tbdwgc.dwgc_data.gZhys.gDicFbfx.Where(g => !(g.Bh.Contains("单位厅FXF") || g.Bh.Contains("-XZLMFXF")) && !zbdwgc.dwgc_data.gZhys.gDicFbfx.Select(h => h.Bh).Contains(g.Bh)))
            {
                ListAllJcxm.Add(new InspectionItem2(tbdwgc.Mc, "单位项", "分行", item.Xh, item.Bh, item.Mc, "", "", item, "", ""));
            }

            string diff;
            string old_content;
            string new_content;



            // Each tbdwgc row (c1) joins every zbdwgc row (c2) with the same Xh. If Xh "3" occurs
            // twice in tbdwgc and once in zbdwgc, two pairs are checked. The Where repeats the
            // field tests below, so only pairs with at least one difference reach the loop body.
            foreach (var plq in (from fh_zb in zbdwgc.dwgc_data.gZhys.gDicFbfx
                                 join fh_tb in tbdwgc.dwgc_data.gZhys.gDicFbfx
                                  on new { fh_zb.Xh } equals new { fh_tb.Xh }
                                 select new { c1 = fh_tb, c2 = fh_zb }).Where(pl => pl.c1.Mc != pl.c2.Mc || pl.c1.Dw != pl.c2.Dw || pl.c1.Qdtz != pl.c2.Qdtz || pl.c1.QdGznr != pl.c2.QdGznr || pl.c1.QdJsgz != pl.c2.QdJsgz || pl.c1.Yssl != pl.c2.Yssl || pl.c1.Jsjc != pl.c2.Jsjc || pl.c1.Xmlb != pl.c2.Xmlb || pl.c1.Bz != pl.c2.Bz || pl.c1.Bh != pl.c2.Bh).Select(pl => new { c1 = pl.c1, c2 = pl.c2 }).ToList())
            {
                // zbdwgc values are written as 原 (old) and tbdwgc values as 现 (current). Each
                // changed field adds one line to each text, and its label is joined onto diff with
                // no separator.
                diff = "";
                old_content = "";
                new_content = "";
                if (plq.c1.Mc != plq.c2.Mc)
                {
                    diff += "单位名称";
                    old_content += $"原:{plq.c2.Mc}\r\n";
                    new_content += $"现:{plq.c1.Mc}\r\n";
                }

                if (plq.c1.Dw != plq.c2.Dw)
                {
                    diff += "单位";
                    old_content += $"原:{plq.c2.Dw}\r\n";
                    new_content += $"现:{plq.c1.Dw}\r\n";
                }

                if (plq.c1.Qdtz != plq.c2.Qdtz)
                {
                    diff += "清单条目";
                    old_content += $"原:{plq.c2.Qdtz}\r\n";
                    new_content += $"现:{plq.c1.Qdtz}\r\n";
                }

                if (plq.c1.QdGznr != plq.c2.QdGznr)
                {
                    diff += "清单组成内容";
                    old_content += $"原:{plq.c2.QdGznr}\r\n";
                    new_content += $"现:{plq.c1.QdGznr}\r\n";
                }

                if (plq.c1.QdJsgz != plq.c2.QdJsgz)
                {
                    diff += "清单计算规则";
                    old_content += $"原:{plq.c2.QdJsgz}\r\n";
                    new_content += $"现:{plq.c1.QdJsgz}\r\n";
                }

                if (plq.c1.Yssl != plq.c2.Yssl)
                {
                    diff += "工程量";
                    old_content += $"原:{plq.c2.Yssl}\r\n";
                    new_content += $"现:{plq.c1.Yssl}\r\n";
                }

                if (plq.c1.Jsjc != plq.c2.Jsjc)
                {
                    diff += "计算基础";
                    old_content += $"原:{plq.c2.Jsjc}\r\n";
                    new_content += $"现:{plq.c1.Jsjc}\r\n";
                }

                if (plq.c1.Xmlb != plq.c2.Xmlb)
                {
                    diff += "项目类别";
                    old_content += $"原:{plq.c2.Xmlb}\r\n";
                    new_content += $"现:{plq.c1.Xmlb}\r\n";
                }

                if (plq.c1.Bz != plq.c2.Bz)
                {
                    diff += "备注";
                    old_content += $"原:{plq.c2.Bz}\r\n";
                    new_content += $"现:{plq.c1.Bz}\r\n";
                }

                if (plq.c1.Bh != plq.c2.Bh)
                {
                    diff += StringTable.StringLookup.GetString(66616);
                    old_content += StringTable.StringLookup.GetString(66632) + plq.c2.Bh + "\r\n";
                    new_content += StringTable.StringLookup.GetString(66648) + plq.c1.Bh + "\r\n";
                }
                diff = diff.Trim();
                // Removes the final line break, so "原:A\r\n原:B\r\n" becomes "原:A\r\n原:B".
                if (old_content.Right(2) == "\r\n") old_content = old_content.Left(old_content.Length - 2);
                if (new_content.Right(2) == "\r\n") new_content = new_content.Left(new_content.Length - 2);
                // The item takes its Xh, Bh and Mc from the zbdwgc row. The new text is passed
                // before the old text.
                ListAllJcxm.Add(new InspectionItem2(tbdwgc.Mc, diff, "分行", plq.c2.Xh, plq.c2.Bh, plq.c2.Mc, "", "", plq, new_content, old_content));
            }
        }
    }
}
