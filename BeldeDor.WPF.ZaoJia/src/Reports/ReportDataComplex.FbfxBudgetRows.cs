/*
 * Turns the Fbfx entries of the project data into FeatureRecord rows for a printed report, one row
 * for each group of child entries that SplitChildrenIntoGroups returns. Each row copies its parent
 * entry's header figures and fills up to four numbered column sets (Gcm1..4, Defylst …1..4) from
 * the children that own resources whose Bh begins with 7, 8 or 9. Those resources are merged into
 * the row's Qddexx detail list, keyed by Dh. The last row of each parent also receives every
 * detail seen in that parent's earlier rows, with Sl and Je summed over all its rows, and its
 * Defylst totals replaced by the parent's own figures. When zeroAmounts is set, a final pass
 * clears the money columns of every row but keeps the quantities.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.Report;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportDataComplex : DataAccess.IReportBuilder<PrintData>
    {
        #region 预算单GGF调用方法 
        /// <summary>
        /// 分布分项预算书统计
        /// </summary>
        private List<FeatureRecord> BuildReportRows5(ZaoJia_Property zjProperty, RptGcInfo rptGcInfo, ReportModel reportModel)
        {
            // Rows are returned in parent order, and within a parent in group order. The caller
            // gets an empty list, never null, when no entry qualifies.
            List<FeatureRecord> printDatas = new List<FeatureRecord>();
            // Only entries with a non-empty Bh and an FlCMID of exactly "Fbfx" take part; the
            // comparison is case-sensitive. The query is deferred, so it is evaluated again by Any
            // and by the foreach below.
            var qds = zjProperty.dwgc_data.gZhys.gDicFbfx.Where(t => !string.IsNullOrEmpty(t.Bh) && t.FlCMID == "Fbfx");
            // With no qualifying entries the method stops here, so the zeroAmounts pass never runs
            // on an empty list.
            if (!qds.Any()) return printDatas;
            // Declared outside the loops but assigned before every use, so no value carries over
            // from one child to the next.
            string gcm = string.Empty;
            foreach (var qd in qds)
            {
                // Entries flagged IsTxy produce no rows at all.
                if (qd.IsTxy) continue;
                // Collects, across every group of this parent, the first Qddexxc created for each
                // Dh. These are the same objects that sit in the earlier rows' Qddexx lists. The
                // last group uses them to bring in details its own children lack.
                List<Qddexxc> lstQdDeXX = new List<Qddexxc>();
                // Holds every record built for the current parent. The final group sums detail
                // quantities and amounts over this list.
                List<FeatureRecord> printOnePageDatas = new List<FeatureRecord>();
                // The groups are taken in the order returned. Each group becomes one
                // FeatureRecord, whose four numbered slots are filled by that group's children.
                List<QdZmChaifen> chaifenLst = SplitChildrenIntoGroups(qd, 4);
                foreach (var parentItem in chaifenLst)
                {
                    var pQd = parentItem.Qd;
                    var pItems = parentItem.Children;
                    // The header fields below come from the group's Qd, so every record of the
                    // same parent repeats them.
                    FeatureRecord printData = new FeatureRecord();
                    printData.Qdbh = pQd.Bh;
                    printData.Qdmc = pQd.Mc;
                    printData.Qddw = pQd.Dw;
                    printData.Dw = pQd.Dw;
                    printData.Qdsl = pQd.Yssl;
                    printData.Qddj = pQd.Zhdj;
                    printData.Rgf = pQd.Rgf;
                    printData.Clf = pQd.Clf;
                    printData.Jxf = pQd.Jxf;
                    printData.Zjf = pQd.Zjf;
                    // Slot counter within this record. It moves on only after a child has actually
                    // been placed.
                    int xmIndex = 1;
                    foreach (var cpQd in pItems)
                    {
                        // Only resources whose Bh starts with the characters 7, 8 or 9 are listed.
                        // StartsWith here uses the current culture.
                        var qdItems = cpQd.ListRcj.Where(t => t.Bh.StartsWith("7") || t.Bh.StartsWith("8") || t.Bh.StartsWith("9"));
                        // A child with no such resource is skipped before xmIndex++, so the next
                        // child takes its slot. For example, with children A (no matching
                        // resource), B and C, B fills slot 1 and C fills slot 2.
                        if (!qdItems.Any()) continue;
                        // A missing DekID is derived from Zybj and written back onto the child
                        // itself, so the model object changes as a side effect of building the
                        // report.
                        if (string.IsNullOrEmpty(cpQd.DekID)) cpQd.DekID = GcDataArrange.GetDekIDByZybj(cpQd.Zybj);
                        // The lookup takes the child's DekID and its Bh after
                        // HardwareInfo.MingChengChuLi has processed it. The result is kept in gcm
                        // for the slot being filled.
                        gcm = DbEntrance.getInstance().GetDeZj(cpQd.DekID, HardwareInfo.MingChengChuLi(cpQd.Bh));
                        // Slot 1 of this record. The branches below for slots 2–4 set the matching
                        // fields with their own index.
                        if (xmIndex == 1)
                        {
                            printData.Gcm1 = gcm;
                            printData.Gcxm1 = cpQd.Zhmc;
                            printData.Dedw1 = cpQd.Dw;
                            printData.Gcsl1 = cpQd.Yssl;
                            printData.Debh1 = cpQd.Bh;
                            // Cost figures are per-unit values times Sjgcl, passed through the
                            // Round extension with 2 digits. The Zhhj, Zhdj and Yssl values are
                            // copied without scaling.
                            printData.Defylst.Zjf1 = (cpQd.Zjf * cpQd.Sjgcl).Round(2);
                            // The Def field and the rate field each call ComputeAmountByCode with
                            // the same key and argument, so both hold the same value. The same
                            // pattern repeats for each of the six keys.
                            printData.Defylst.Def1_1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154068), 1);
                            printData.Defylst.Qtgcffl1_1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154068), 1);
                            printData.Defylst.Qtgcf1_1 = (cpQd.Qtgc1 * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def1_2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154078), 1);
                            printData.Defylst.Qtgcffl1_2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154078), 1);
                            printData.Defylst.Qtgcf1_2 = (cpQd.Qtgc2 * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def1_3 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154088), 1);
                            printData.Defylst.Gffl1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154088), 1);
                            printData.Defylst.Gf1 = (cpQd.Gf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def1_4 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(60090), 1);
                            printData.Defylst.Qgffl1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(60090), 1);
                            printData.Defylst.Qgf1 = (cpQd.Glf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def1_5 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59956), 1);
                            printData.Defylst.Lrfl = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59956), 1);
                            printData.Defylst.Lr1 = (cpQd.Lr * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def1_6 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59792), 1);
                            printData.Defylst.Sjfl1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59792), 1);
                            printData.Defylst.Sj1 = (cpQd.Sj * cpQd.Sjgcl).Round(2);
                            // Jzazgcf1 and Hj1 both take the child's Zhhj.
                            printData.Defylst.Jzazgcf1 = cpQd.Zhhj;
                            printData.Defylst.Hj1 = cpQd.Zhhj;
                            printData.Defylst.Dwdj1 = cpQd.Zhdj;
                            //添加到分工料表内
                            foreach (var rcjItem in qdItems)
                            {
                                // Resources with a PbParent are left out of the detail list.
                                if (rcjItem.PbParent != null) continue;
                                // The lookup searches only this record's Qddexx, so a resource
                                // shared by several children of the same group ends up in one row,
                                // with a column per slot.
                                var temp = printData.Qddexx.FirstOrDefault(t => t.Dh == rcjItem.Bh);
                                if (temp != null)
                                {
                                    // In slot 1 a repeated Dh adds to Sl1 and Je1. Quantity is Sl
                                    // times the owning entry's Yssl (Round 6), and amount is XHj
                                    // times Yssl (Round 2).
                                    temp.Sl1 += (rcjItem.Sl*rcjItem.DeParent.Yssl).Round(6);
                                    temp.Je1 += (rcjItem.XHj * rcjItem.DeParent.Yssl).Round(2);
                                }
                                else
                                {
                                    // First time this Dh appears in the record: a new detail row
                                    // is created with the slot-1 columns, unit price Xxj and De1
                                    // holding the raw per-unit Sl.
                                    Qddexxc cPrintQdDeRcjGc = new Qddexxc();
                                    cPrintQdDeRcjGc.Dh = rcjItem.Bh;
                                    cPrintQdDeRcjGc.Gljmc = rcjItem.Mc;
                                    cPrintQdDeRcjGc.Dw = rcjItem.Dw;
                                    cPrintQdDeRcjGc.Sl1 = (rcjItem.Sl*rcjItem.DeParent.Yssl).Round(6);
                                    cPrintQdDeRcjGc.Dj = rcjItem.Xxj;
                                    cPrintQdDeRcjGc.De1 = rcjItem.Sl;
                                    cPrintQdDeRcjGc.Je1 = (rcjItem.XHj* rcjItem.DeParent.Yssl).Round(2);
                                    printData.Qddexx.Add(cPrintQdDeRcjGc);
                                    // Only the first object for each Dh across the whole parent is
                                    // remembered. Later rows for the same Dh in other groups are
                                    // not added.
                                    if (!lstQdDeXX.Any(t => t.Dh == rcjItem.Bh))
                                        lstQdDeXX.Add(cPrintQdDeRcjGc);
                                }
                            }
                        }
                        else if (xmIndex == 2)
                        {
                            // Slot 2 of this record. The fields mirror slot 1, with the index 2.
                            printData.Gcm2 = gcm;
                            printData.Gcxm2 = cpQd.Zhmc;
                            printData.Dedw2 = cpQd.Dw;
                            printData.Gcsl2 = cpQd.Yssl;
                            printData.Debh2 = cpQd.Bh;
                            printData.Defylst.Zjf2 = (cpQd.Zjf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def2_1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154068), 1);
                            printData.Defylst.Qtgcffl2_1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154068), 1);
                            printData.Defylst.Qtgcf2_1 = (cpQd.Qtgc1 * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def2_2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154078), 1);
                            printData.Defylst.Qtgcffl2_2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154078), 1);
                            printData.Defylst.Qtgcf2_2 = (cpQd.Qtgc2 * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def2_3 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154088), 1);
                            printData.Defylst.Gffl2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154088), 1);
                            printData.Defylst.Gf2 = (cpQd.Gf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def2_4 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(60090), 1);
                            printData.Defylst.Qgffl2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(60090), 1);
                            printData.Defylst.Qgf2 = (cpQd.Glf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def2_5 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59956), 1);
                            printData.Defylst.Lrf2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59956), 1);
                            printData.Defylst.Lr2 = (cpQd.Lr * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def2_6 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59792), 1);
                            printData.Defylst.Sjfl2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59792), 1);
                            printData.Defylst.Sj2 = (cpQd.Sj * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Jzazgcf2 = cpQd.Zhhj;
                            printData.Defylst.Hj2 = cpQd.Zhhj;
                            printData.Defylst.Dwdj2 = cpQd.Zhdj;
                            foreach (var rcjItem in qdItems)
                            {
                                if (rcjItem.PbParent != null) continue;
                                var temp = printData.Qddexx.FirstOrDefault(t => t.Dh == rcjItem.Bh);
                                if (temp != null)
                                {
                                    // In slots 2–4 an existing row gets its slot columns assigned
                                    // rather than added to. If a Dh appears twice under one child,
                                    // the second value is kept.
                                    temp.De2 = rcjItem.Sl;
                                    temp.Sl2 = (rcjItem.Sl * rcjItem.DeParent.Yssl).Round(6);
                                    temp.Je2 = (rcjItem.XHj * rcjItem.DeParent.Yssl).Round(2);
                                }
                                else
                                {
                                    // A Dh first met in slot 2 gets a row whose slot-1 columns are
                                    // never set by this method.
                                    Qddexxc cPrintQdDeRcjGc = new Qddexxc();
                                    cPrintQdDeRcjGc.Dh = rcjItem.Bh;
                                    cPrintQdDeRcjGc.Dj = rcjItem.Xxj;
                                    cPrintQdDeRcjGc.Gljmc = rcjItem.Mc;
                                    cPrintQdDeRcjGc.Dw = rcjItem.Dw;
                                    cPrintQdDeRcjGc.Sl2 = (rcjItem.Sl * rcjItem.DeParent.Yssl).Round(6);
                                    cPrintQdDeRcjGc.De2 = rcjItem.Sl;
                                    cPrintQdDeRcjGc.Je2 = (rcjItem.XHj * rcjItem.DeParent.Yssl).Round(2);
                                    printData.Qddexx.Add(cPrintQdDeRcjGc);
                                    if (!lstQdDeXX.Any(t => t.Dh == rcjItem.Bh))
                                        lstQdDeXX.Add(cPrintQdDeRcjGc);
                                }
                            }
                        }
                        else if (xmIndex == 3)
                        {
                            // Slot 3 of this record. The fields mirror the earlier slots, with the
                            // index 3.
                            printData.Gcm3 = gcm;
                            printData.Gcxm3 = cpQd.Zhmc;
                            printData.Dedw3 = cpQd.Dw;
                            printData.Gcsl3 = cpQd.Yssl;
                            printData.Debh3 = cpQd.Bh;
                            printData.Defylst.Zjf3 = (cpQd.Zjf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def3_1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154068), 1);
                            printData.Defylst.Qtgcffl3_1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154068), 1);
                            printData.Defylst.Qtgcf3_1 = (cpQd.Qtgc1 * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def3_2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154078), 1);
                            printData.Defylst.Qtgcffl3_2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154078), 1);
                            printData.Defylst.Qtgcf3_2 = (cpQd.Qtgc2 * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def3_3 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154088), 1);
                            printData.Defylst.Gffl3 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154088), 1);
                            printData.Defylst.Gf3 = (cpQd.Gf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def3_4 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(60090), 1);
                            printData.Defylst.Qgffl3 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(60090), 1);
                            printData.Defylst.Qgf3 = (cpQd.Glf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def3_5 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59956), 1);
                            printData.Defylst.Lrf3 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59956), 1);
                            printData.Defylst.Lr3 = (cpQd.Lr * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def3_6 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59792), 1);
                            printData.Defylst.Sjfl3 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59792), 1);
                            printData.Defylst.Sj3 = (cpQd.Sj * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Jzazgcf3 = cpQd.Zhhj;
                            printData.Defylst.Hj3 = cpQd.Zhhj;
                            printData.Defylst.Dwdj3 = cpQd.Zhdj;
                            foreach (var rcjItem in qdItems)
                            {
                                if (rcjItem.PbParent != null) continue;
                                var temp = printData.Qddexx.FirstOrDefault(t => t.Dh == rcjItem.Bh);
                                if (temp != null)
                                {
                                    temp.De3 = rcjItem.Sl;
                                    temp.Sl3 = (rcjItem.Sl * rcjItem.DeParent.Yssl).Round(6);
                                    temp.Je3 = (rcjItem.XHj * rcjItem.DeParent.Yssl).Round(2);
                                }
                                else
                                {
                                    Qddexxc cPrintQdDeRcjGc = new Qddexxc();
                                    cPrintQdDeRcjGc.Dh = rcjItem.Bh;
                                    cPrintQdDeRcjGc.Dj = rcjItem.Xxj;
                                    cPrintQdDeRcjGc.Gljmc = rcjItem.Mc;
                                    cPrintQdDeRcjGc.Dw = rcjItem.Dw;
                                    cPrintQdDeRcjGc.Sl3 = (rcjItem.Sl * rcjItem.DeParent.Yssl).Round(6);
                                    cPrintQdDeRcjGc.De3 = rcjItem.Sl;
                                    cPrintQdDeRcjGc.Je3 = (rcjItem.XHj * rcjItem.DeParent.Yssl).Round(2);
                                    printData.Qddexx.Add(cPrintQdDeRcjGc);
                                    if (!lstQdDeXX.Any(t => t.Dh == rcjItem.Bh))
                                        lstQdDeXX.Add(cPrintQdDeRcjGc);
                                }
                            }
                        }
                        else if (xmIndex == 4)
                        {
                            // Slot 4 is the last one. A child reaching xmIndex 5 or more matches
                            // no branch and is not printed, though xmIndex still advances.
                            printData.Gcm4 = gcm;
                            printData.Gcxm4 = cpQd.Zhmc;
                            printData.Dedw4 = cpQd.Dw;
                            printData.Gcsl4 = cpQd.Yssl;
                            printData.Debh4 = cpQd.Bh;
                            printData.Defylst.Zjf4 = (cpQd.Zjf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def4_1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154068), 1);
                            printData.Defylst.Qtgcffl4_1 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154068), 1);
                            printData.Defylst.Qtgcf4_1 = (cpQd.Qtgc1 * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def4_2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154078), 1);
                            printData.Defylst.Qtgcffl4_2 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154078), 1);
                            printData.Defylst.Qtgcf4_2 = (cpQd.Qtgc2 * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def4_3 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154088), 1);
                            printData.Defylst.Gffl4 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(154088), 1);
                            printData.Defylst.Gf4 = (cpQd.Gf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def4_4 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(60090), 1);
                            printData.Defylst.Qgffl4 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(60090), 1);
                            printData.Defylst.Qgf4 = (cpQd.Glf * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def4_5 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59956), 1);
                            printData.Defylst.Lrf4 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59956), 1);
                            printData.Defylst.Lr4 = (cpQd.Lr * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Def4_6 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59792), 1);
                            printData.Defylst.Sjfl4 = ComputeAmountByCode(cpQd, StringTable.StringLookup.GetString(59792), 1);
                            printData.Defylst.Sj4 = (cpQd.Sj * cpQd.Sjgcl).Round(2);
                            printData.Defylst.Jzazgcf4 = cpQd.Zhhj;
                            printData.Defylst.Hj4 = cpQd.Zhhj;
                            printData.Defylst.Dwdj4 = cpQd.Zhdj;
                            foreach (var rcjItem in qdItems)
                            {
                                if (rcjItem.PbParent != null) continue;
                                var temp = printData.Qddexx.FirstOrDefault(t => t.Dh == rcjItem.Bh);
                                if (temp != null)
                                {
                                    temp.De4 = rcjItem.Sl;
                                    temp.Sl4 = (rcjItem.Sl * rcjItem.DeParent.Yssl).Round(6);
                                    temp.Je4 = (rcjItem.XHj * rcjItem.DeParent.Yssl).Round(2);
                                }
                                else
                                {
                                    Qddexxc cPrintQdDeRcjGc = new Qddexxc();
                                    cPrintQdDeRcjGc.Dh = rcjItem.Bh;
                                    cPrintQdDeRcjGc.Dj = rcjItem.Xxj;
                                    cPrintQdDeRcjGc.Gljmc = rcjItem.Mc;
                                    cPrintQdDeRcjGc.Dw = rcjItem.Dw;
                                    cPrintQdDeRcjGc.Sl4 = (rcjItem.Sl * rcjItem.DeParent.Yssl).Round(6);
                                    cPrintQdDeRcjGc.De4 = rcjItem.Sl;
                                    cPrintQdDeRcjGc.Je4 = (rcjItem.XHj * rcjItem.DeParent.Yssl).Round(2);
                                    printData.Qddexx.Add(cPrintQdDeRcjGc);
                                    if (!lstQdDeXX.Any(t => t.Dh == rcjItem.Bh))
                                        lstQdDeXX.Add(cPrintQdDeRcjGc);
                                }
                            }
                        }
                        // Reached only by children that had at least one matching resource,
                        // because of the continue above.
                        xmIndex++;
                    }

                    // Per-row totals for this record: Sl is the sum of the four slot quantities
                    // and Je of the four slot amounts. For example, Sl1 6 and Sl2 2.5 with empty
                    // slots 3–4 give Sl 8.5.
                    foreach (var rptinfo in printData.Qddexx)
                    {
                        rptinfo.Sl = rptinfo.Sl1 + rptinfo.Sl2 + rptinfo.Sl3 + rptinfo.Sl4;
                        rptinfo.Je = rptinfo.Je1 + rptinfo.Je2 + rptinfo.Je3 + rptinfo.Je4;
                    }
                    // Record-level Defylst totals are sums of the four slot values. On the last
                    // record of a parent they are overwritten further down.
                    printData.Defylst.Qtgcf1 = printData.Defylst.Qtgcf1_1 + printData.Defylst.Qtgcf2_1 + printData.Defylst.Qtgcf3_1 + printData.Defylst.Qtgcf4_1;
                    printData.Defylst.Qtgcf2 = printData.Defylst.Qtgcf1_2 + printData.Defylst.Qtgcf2_2 + printData.Defylst.Qtgcf3_2 + printData.Defylst.Qtgcf4_2;
                    printData.Defylst.Qgf = printData.Defylst.Qgf1 + printData.Defylst.Qgf2 + printData.Defylst.Qgf3 + printData.Defylst.Qgf4;
                    printData.Defylst.Gf = printData.Defylst.Gf1 + printData.Defylst.Gf2 + printData.Defylst.Gf3 + printData.Defylst.Gf4;
                    printData.Defylst.Lr = printData.Defylst.Lr1 + printData.Defylst.Lr2 + printData.Defylst.Lr3 + printData.Defylst.Lr4;
                    printData.Defylst.Sj = printData.Defylst.Sj1 + printData.Defylst.Sj2 + printData.Defylst.Sj3 + printData.Defylst.Sj4;


                    // The record goes into both the result list and the per-parent list before the
                    // final-group block, so that block's sums include this record.
                    printDatas.Add(printData);
                    printOnePageDatas.Add(printData);
                    #region 统计明细
                    // Runs once per parent, for the group that compares equal to the list's final
                    // element.
                    if (parentItem.Equals(chaifenLst[chaifenLst.Count - 1]))
                    {
                        //添加上所有可能漏算的明细。
                        foreach (var item in lstQdDeXX)
                        {
                            // A Dh seen in an earlier group but absent here gets a blank row
                            // carrying only Dh, name, unit and unit price, so the last record
                            // lists every resource of the parent.
                            if (!printData.Qddexx.Any(t => t.Dh == item.Dh))//明细尚未添加
                            {
                                Qddexxc cPrintQdDeRcjGc = new Qddexxc();
                                cPrintQdDeRcjGc.Dh = item.Dh;
                                cPrintQdDeRcjGc.Gljmc = item.Gljmc;
                                cPrintQdDeRcjGc.Dw = item.Dw;
                                cPrintQdDeRcjGc.Dj = item.Dj;
                                printData.Qddexx.Add(cPrintQdDeRcjGc);
                            }
                            //重新计算
                            decimal vslTemp = 0;
                            decimal vjeTemp = 0;
                            // Sums the per-row totals from the loop above over all records of this
                            // parent. For example, Sl 8.5 on the first record and 3 on the second
                            // give 11.5.
                            foreach (var printDataItem in printOnePageDatas)//这里需要循环出这一页的数据
                            {
                                var pItem = printDataItem.Qddexx.FirstOrDefault(t => t.Dh == item.Dh);
                                if (pItem != null)
                                {
                                    vslTemp += pItem.Sl;
                                    vjeTemp += pItem.Je;
                                }
                            }
                            // Only the last record's row receives the parent-wide sums. Earlier
                            // records keep their own per-record Sl and Je.
                            var pddd = printData.Qddexx.FirstOrDefault(t => t.Dh == item.Dh);
                            if (pddd != null)
                            {
                                pddd.Sl = vslTemp;
                                pddd.Je = vjeTemp;
                            }
                        }
                        //计算各合计信息
                        printData.Defylst.Qtgcfhj1 = pQd.Qtgc1;
                        // Together with Qtgcfhj1 above, these totals take the parent entry's
                        // figures directly, without multiplying by any child's Sjgcl.
                        printData.Defylst.Qtgcfhj2 = pQd.Qtgc2;
                        printData.Defylst.Qgfhj = pQd.Glf;
                        printData.Defylst.Gfhj = pQd.Gf;
                        printData.Defylst.Lrhj = pQd.Lr;
                        printData.Defylst.Sjhj = pQd.Sj;
                        printData.Defylst.Hjzh = pQd.Zhhj;
                        printData.Defylst.Dwdj = pQd.Zhdj;
                        // The last record's Defylst.Qddj is set to 0, while the record-level Qddj
                        // set earlier keeps the parent's Zhdj.
                        printData.Defylst.Qddj = 0;

                        //填单
                        printData.Defylst.Zjf = pQd.Zjf;
                        printData.Defylst.Qtgcf1 = pQd.Qtgc1;
                        printData.Defylst.Qtgcf2 = pQd.Qtgc2;
                        printData.Defylst.Qgf = pQd.Glf;
                        printData.Defylst.Gf = pQd.Gf;
                        printData.Defylst.Lr = pQd.Lr;
                        printData.Defylst.Sj = pQd.Sj;
                        printData.Defylst.Jzazgcf = pQd.Zhhj;

                    }
                    #endregion
                }
            }

            // Applied after every row is built, including the parent-wide sums of the last
            // records.
            if (zeroAmounts)
            {
                foreach (var rowData in printDatas)
                {
                    // Money columns are cleared on every record. Quantity fields such as Qdsl,
                    // Gcsl1..4 and the detail Sl columns keep their values.
                    rowData.Qddj = 0;
                    rowData.Defylst.Zjf1 = 0;
                    rowData.Defylst.Def1_1 = 0;
                    rowData.Defylst.Def1_2 = 0;
                    rowData.Defylst.Def1_3 = 0;
                    rowData.Defylst.Def1_4 = 0;
                    rowData.Defylst.Def1_5 = 0;
                    rowData.Defylst.Def1_6 = 0;
                    rowData.Defylst.Qtgcffl1_1 = 0;
                    rowData.Defylst.Qtgcf1_1 = 0;
                    rowData.Defylst.Qtgcffl1_2 = 0;
                    rowData.Defylst.Qtgcf1_2 = 0;
                    rowData.Defylst.Gffl1 = 0;
                    rowData.Defylst.Gf1 = 0;
                    rowData.Defylst.Qgffl1 = 0;
                    rowData.Defylst.Qgf1 = 0;
                    rowData.Defylst.Lrfl = 0;
                    rowData.Defylst.Lr1 = 0;
                    rowData.Defylst.Sjfl1 = 0;
                    rowData.Defylst.Sj1 = 0;
                    rowData.Defylst.Hj1 = 0;
                    rowData.Defylst.Dwdj1 = 0;
                    rowData.Defylst.Zjf2 = 0;
                    rowData.Defylst.Def2_1 = 0;
                    rowData.Defylst.Def2_2 = 0;
                    rowData.Defylst.Def2_3 = 0;
                    rowData.Defylst.Def2_4 = 0;
                    rowData.Defylst.Def2_5 = 0;
                    rowData.Defylst.Def2_6 = 0;
                    rowData.Defylst.Qtgcffl2_1 = 0;
                    rowData.Defylst.Qtgcf2_1 = 0;
                    rowData.Defylst.Qtgcffl2_2 = 0;
                    rowData.Defylst.Qtgcf2_2 = 0;
                    rowData.Defylst.Gffl2 = 0;
                    rowData.Defylst.Gf2 = 0;
                    rowData.Defylst.Qgffl2 = 0;
                    rowData.Defylst.Qgf2 = 0;
                    rowData.Defylst.Lrf2 = 0;
                    rowData.Defylst.Lr2 = 0;
                    rowData.Defylst.Sjfl2 = 0;
                    rowData.Defylst.Sj2 = 0;
                    rowData.Defylst.Hj2 = 0;
                    rowData.Defylst.Dwdj2 = 0;
                    rowData.Defylst.Zjf3 = 0;
                    rowData.Defylst.Def3_1 = 0;
                    rowData.Defylst.Def3_2 = 0;
                    rowData.Defylst.Def3_3 = 0;
                    rowData.Defylst.Def3_4 = 0;
                    rowData.Defylst.Def3_5 = 0;
                    rowData.Defylst.Def3_6 = 0;
                    rowData.Defylst.Qtgcffl3_1 = 0;
                    rowData.Defylst.Qtgcf3_1 = 0;
                    rowData.Defylst.Qtgcffl3_2 = 0;
                    rowData.Defylst.Qtgcf3_2 = 0;
                    rowData.Defylst.Gffl3 = 0;
                    rowData.Defylst.Gf3 = 0;
                    rowData.Defylst.Qgffl3 = 0;
                    rowData.Defylst.Qgf3 = 0;
                    rowData.Defylst.Lrf3 = 0;
                    rowData.Defylst.Lr3 = 0;
                    rowData.Defylst.Sjfl3 = 0;
                    rowData.Defylst.Sj3 = 0;
                    rowData.Defylst.Hj3 = 0;
                    rowData.Defylst.Dwdj3 = 0;
                    rowData.Defylst.Zjf4 = 0;
                    rowData.Defylst.Def4_1 = 0;
                    rowData.Defylst.Def4_2 = 0;
                    rowData.Defylst.Def4_3 = 0;
                    rowData.Defylst.Def4_4 = 0;
                    rowData.Defylst.Def4_5 = 0;
                    rowData.Defylst.Def4_6 = 0;
                    rowData.Defylst.Qtgcffl4_1 = 0;
                    rowData.Defylst.Qtgcf4_1 = 0;
                    rowData.Defylst.Qtgcffl4_2 = 0;
                    rowData.Defylst.Qtgcf4_2 = 0;
                    rowData.Defylst.Gffl4 = 0;
                    rowData.Defylst.Gf4 = 0;
                    rowData.Defylst.Qgffl4 = 0;
                    rowData.Defylst.Qgf4 = 0;
                    rowData.Defylst.Lrf4 = 0;
                    rowData.Defylst.Lr4 = 0;
                    rowData.Defylst.Sjfl4 = 0;
                    rowData.Defylst.Sj4 = 0;
                    rowData.Defylst.Hj4 = 0;
                    rowData.Defylst.Dwdj4 = 0;
                    rowData.Defylst.Qtgcfhj1 = 0;
                    rowData.Defylst.Qtgcfhj2 = 0;
                    rowData.Defylst.Qgfhj = 0;
                    rowData.Defylst.Gfhj = 0;
                    rowData.Defylst.Lrhj = 0;
                    rowData.Defylst.Sjhj = 0;
                    rowData.Defylst.Hjzh = 0;
                    rowData.Defylst.Dwdj = 0;
                    rowData.Defylst.Qddj = 0;
                    rowData.Defylst.Zjf = 0;
                    rowData.Defylst.Qtgcf1 = 0;
                    rowData.Defylst.Qtgcf2 = 0;
                    rowData.Defylst.Qgf = 0;
                    rowData.Defylst.Gf = 0;
                    rowData.Defylst.Lr = 0;
                    rowData.Defylst.Sj = 0;
                    rowData.Defylst.Jzazgcf = 0;
                    rowData.Defylst.Jzazgcf1 = 0;
                    rowData.Defylst.Jzazgcf2 = 0;
                    rowData.Defylst.Jzazgcf3 = 0;
                    rowData.Defylst.Jzazgcf4 = 0;
                    // The header cost fields copied from the parent entry are cleared too.
                    rowData.Rgf = 0;
                    rowData.Clf = 0;
                    rowData.Jxf = 0;
                    rowData.Zjgcf = 0;
                    rowData.Zjf = 0;
                    // Each detail row loses its price, amounts and per-unit De values. Sl and
                    // Sl1..Sl4 stay as computed.
                    foreach (var rptinfo in rowData.Qddexx)
                    {
                        rptinfo.Je = 0;
                        rptinfo.Dj = 0;
                        rptinfo.De1 = 0;
                        rptinfo.Je1 = 0;
                        rptinfo.De2 = 0;
                        rptinfo.Je2 = 0;
                        rptinfo.De3 = 0;
                        rptinfo.Je3 = 0;
                        rptinfo.De4 = 0;
                        rptinfo.Je4 = 0;
                    }
                }
            }

            // The list holds all records of all parents in build order.
            return printDatas;
        }

        #endregion
    }
}
