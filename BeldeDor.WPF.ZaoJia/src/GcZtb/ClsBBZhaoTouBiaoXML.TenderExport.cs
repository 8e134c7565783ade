/*
 * Builds the tender-mode XML for one unit project and renumbers its resource summary links before
 * writing. CreateTB runs a fixed chain of writer steps that share the XmlDocument and the item
 * element, and it stops at the first step that returns false. Any exception becomes an error box
 * and a false result. Between the project node and the other writers it calls RebuildCostRows.
 * That method gives summary rows sequential ClIDs, links quota and bill resource records to them
 * by matching fields, and refills the shared generatedRows list with derived rows for the quota
 * records.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ZaoJia.Common;
using System.Windows;
using System.Xml;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {
        #region 生成新标书模式的XML
        #region 建立XML节点
        /// <summary>
        /// 建立工程XML节点
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CreateTB(ref XmlDocument MainXmL, ref XmlElement rootXML, ZaoJia_Property dwgc = null) {
            try {
                XmlElement item = null;
                // A null root stops the export before any node is written. The warning box is
                // shown and false is returned.
                if (rootXML == null) {
                    System.Windows.Forms.MessageBox.Show("请先确定生成编辑节点参数", "温馨提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return false;
                }
                // item starts null and is passed by ref here. Whatever it holds afterwards is the
                // element handed to every later step.
                if (!CreateDWGCXml(ref MainXmL, ref rootXML, ref item, 1, dwgc))
                    return false;
                // Renumbering runs after the project node and before every other writer, so those
                // later steps see the rebuilt ClIDs and the refilled generatedRows.
                RebuildCostRows(dwgc);
                if (!CreatDQBZXml(ref MainXmL, ref item, dwgc, ""))
                    return false;
                if (!Write_XMX_FBF_CLQD_Data(ref MainXmL, ref item, 1, dwgc))
                    return false;
                if (!AppendCostSummary(ref MainXmL, ref item, 1, dwgc))
                    return false;
                if (!AppendMeasureFeatures(ref MainXmL, ref item, 1, dwgc))
                    return false;
                if (!AppendZgjclNodes(ref MainXmL, ref item, 2, dwgc))
                    return false;
                if (!AppendRcjHzNodes(ref MainXmL, ref item, dwgc))
                    return false;

                return true;
            } catch (Exception ex) {
                // Any exception in the chain ends here, including a NullReferenceException from
                // RebuildCostRows when dwgc is null. The message is shown with UnitProjectCode2
                // and false is returned.
                System.Windows.Forms.MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(155516) + UnitProjectCode2 + StringTable.StringLookup.GetString(158828), StringTable.StringLookup.GetString(25926), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
        #region 创建日科进汇总
        /// <summary>
        /// 日科进汇总节点生成编号,预算列表序号重新生成
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RebuildCostRows(ZaoJia_Property dwgc = null)
        {
            var n = 1;
            // The parameter dwgc must not be null despite its default, since it is dereferenced at
            // once. Summary rows get ClIDs 1..N, and n keeps counting so generated rows below
            // never reuse a number.
            foreach (var m in dwgc.dwgc_data.gGchz.gDicRcjHz)
            {
                m.ClID = n++.ToString();
            }

            // Clearing every link first means no record keeps a ClID from an earlier run. The
            // empty string then marks an unlinked record for the where clauses further down.
            foreach (var m in dwgc.dwgc_data.gZhys.gDicDezc)
            {
                m.ClID = "";
            }
            foreach (var m in dwgc.dwgc_data.gZhys.gDicQdRcj)
            {
                m.ClID = "";
            }

            //处理定额主材
            var DezcRcjhzSQ = from dwzjRcj in GcDataInitial.RcjhzListBySl(dwgc)
                              join qdDezc in dwgc.dwgc_data.gZhys.gDicDezc
                              on new { dwzjRcj.Bh, dwzjRcj.Mc, dwzjRcj.Dw, dwzjRcj.Dej, dwzjRcj.RcjLb, SDType = 0 }
                              equals
                              new { qdDezc.Bh, qdDezc.Mc, qdDezc.Dw, qdDezc.Dej, qdDezc.RcjLb, qdDezc.SDType }
                              select new { dwzjRcj.ClID, qdDezc };

            // Only quota records with SDType 0 can match, because the summary side fixes SDType to
            // 0 in the key, and all five other fields must be equal. If several summary rows match
            // one record, the last match in the list sets its ClID.
            var twt = DezcRcjhzSQ.ToList();
            foreach (var t in twt)
            {
                t.qdDezc.ClID = t.ClID;
            }

            var QdRcjhzSQ = from dwzjRcj in GcDataInitial.RcjhzListBySl(dwgc)
                            join qdRcj in dwgc.dwgc_data.gZhys.gDicQdRcj
                            on new { dwzjRcj.Bh, dwzjRcj.Mc, dwzjRcj.Dw, dwzjRcj.Dej, dwzjRcj.RcjLb, SDType = 0 }
                            equals
                            new { qdRcj.Bh, qdRcj.Mc, qdRcj.Dw, qdRcj.Dej, qdRcj.RcjLb, qdRcj.SDType }
                            select new { dwzjRcj.ClID, qdRcj };

            // The bill resource records are linked in the same way, with the same key and the same
            // SDType rule.
            var wtw = QdRcjhzSQ.ToList();
            foreach (var t in wtw)
            {
                t.qdRcj.ClID = t.ClID;
            }

            //定额子目未关联
            var rcjHzGroup = from qdDeHj in dwgc.dwgc_data.gZhys.gDicDezc
                             where qdDeHj.Sl >0
                             group qdDeHj by new
                             {
                                 qdDeHj.Bh,
                                 qdDeHj.Mc,
                                 qdDeHj.RcjLb
                             }
                                 into g
                                 select new
                                 {
                                     g.Key,
                                     sl = g.Sum(u => u.Lz * u.Sl)
                                 };
            // generatedRows is a shared field, and clearing it here makes it hold only the rows
            // built by this call.
            generatedRows.Clear();
            foreach (var r in rcjHzGroup)
            {
                // Lump row example: records with Lz 3, Sl 2 and Lz 1.5, Sl 4 share Bh/Mc/RcjLb, so
                // sl is 6 + 6 = 12. The row gets Dw "项", price 1, quantity 12 and totals of 12.00.
                // This grouping also takes records already linked by the summary joins; only the
                // join below skips them.
                var temp = new RcjRecord();
                temp.ClID = (n++).ToString();
                temp.Bh = r.Key.Bh;
                temp.Mc = r.Key.Mc;
                temp.Dw = "项";
                temp.Dej = 1M;
                temp.Xxj = 1M;
                temp.Sl = r.sl;
                temp.DeHj = r.sl.Round(2);
                temp.XHj = r.sl.Round(2);
                temp.IsZycl = false;
                temp.IsZg = false;
                temp.IsChaiFen = false;
                temp.RcjLbMx = 0;
                temp.RcjLb = r.Key.RcjLb;
                generatedRows.Add(temp);
            }
            // Every record with Sl > 0 that matches Bh/Mc/RcjLb and is not yet linked gets the
            // lump row's ClID. Links set by the earlier join are kept.
            var qdDezcs = (from gcList1 in generatedRows
                           join dwgcRcj in dwgc.dwgc_data.gZhys.gDicDezc
                           on new { gcList1.Bh, gcList1.Mc, gcList1.RcjLb }
                           equals
                           new { dwgcRcj.Bh, dwgcRcj.Mc, dwgcRcj.RcjLb }
                           where dwgcRcj.Sl > 0 && dwgcRcj.ClID == ""
                           select new { temp = gcList1, row = dwgcRcj }).ToList();
            foreach (var c in qdDezcs)
            {
               c.row.ClID = c.temp.ClID;
            }

            //未关联定额子目
            var rcjHzGroupChaifen = from qdDeHj in dwgc.dwgc_data.gZhys.gDicDezc
                                    where qdDeHj.Sl>0
                                    group qdDeHj by new
                                    {
                                        qdDeHj.Bh,
                                        qdDeHj.Mc,
                                        qdDeHj.Dw,
                                        Dej = qdDeHj.Dej + qdDeHj.Lzj,
                                        Xxj = qdDeHj.Dej + qdDeHj.Lzj,
                                        qdDeHj.RcjLb
                                    }
                                        into g
                                        select new
                                        {
                                            g.Key,
                                            sl = g.Sum(u => u.Sl)
                                        };

            // Split row example: Dej 10 and Lzj 2.5 give 12.5 as both Dej and Xxj. Quantities 3
            // and 1 sum to 4, so DeHj and XHj are 50.00. Records that differ in Dw or in Dej + Lzj
            // become separate rows.
            foreach (var rcj in rcjHzGroupChaifen)
            {
                var temp = new RcjRecord();
                // Numbering continues after the lump rows. For example, 5 summary rows and 2 lump
                // rows mean the split rows start at 8.
                temp.ClID = (n++).ToString();
                temp.Bh = rcj.Key.Bh;
                temp.Mc = rcj.Key.Mc;
                temp.Dw = rcj.Key.Dw;
                temp.Dej = rcj.Key.Dej;
                temp.Xxj = rcj.Key.Xxj;
                temp.Sl = rcj.sl;
                temp.DeHj = (temp.Dej * temp.Sl).Round(2);
                temp.XHj = (temp.Xxj * temp.Sl).Round(2);
                temp.IsZycl = false;
                temp.IsZg = false;
                temp.IsChaiFen = true;
                temp.RcjLbMx = 0;
                temp.RcjLb = rcj.Key.RcjLb;
                generatedRows.Add(temp);
            }

            // The key must rebuild Dej + Lzj exactly as the grouping above did, or no record will
            // match. Only records not linked by the summary joins above are linked, including
            // those that only hold a lump row's ClID.
            var qdDezcss = (from gcList1 in generatedRows
                            join dwgcRcj in dwgc.dwgc_data.gZhys.gDicDezc
                            on new { gcList1.Bh, gcList1.Mc, gcList1.Dw, gcList1.Dej, gcList1.Xxj, gcList1.RcjLb }
                            equals
                            new { dwgcRcj.Bh, dwgcRcj.Mc, dwgcRcj.Dw, Dej = dwgcRcj.Dej + dwgcRcj.Lzj, Xxj = dwgcRcj.Dej + dwgcRcj.Lzj, dwgcRcj.RcjLb }
                            where dwgcRcj.ClID == "" || qdDezcs.Any(q => q.row == dwgcRcj)
                            select new { temp = gcList1, row = dwgcRcj }).ToList();
            // This join has no Sl > 0 filter, so an unlinked record with Sl <= 0 whose key equals
            // a split row's key is linked as well. Split rows follow the lump rows in
            // generatedRows, and the join keeps that order. As a result, a record linked in the
            // lump step ends with its split row's ClID.
            foreach (var c in qdDezcss)
            {
                c.row.ClID = c.temp.ClID;
            }
        }
        #endregion


        #endregion
        #endregion

    }
}
