/*
 * Numbers the material records and builds the summary list for export, then writes the detail-item
 * root of the XML export. RebuildSummaryItems gives each resource-summary row a running ClID and
 * copies those IDs onto the matching local-material and fixed-material rows. It then appends
 * grouped door/window rows and grouped split rows to SummaryItems, continuing the same counter,
 * and stamps their IDs back onto the local-material rows. GetData adds a RootCIIs element, picks
 * the fee section and its first section node, resets the two sequence counters and writes that
 * node's detail items beneath RootCIIs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// DataBase is dereferenced straight away, so a caller must pass it even though it defaults
        /// to null. A single counter nClID runs through the whole method, so every ClID it hands
        /// out differs from every other.
        /// </summary>
        private void RebuildSummaryItems(ZaoJia_Property DataBase = null)
        {
            //资源单价赋值标识
            int nClID = 1;

            //人材机表，增加ClID
            foreach (var item in DataBase.dwgc_data.gGchz.gDicRcjHz)
            {
                // Post-increment numbers rows from 1: with three summary rows they get "1", "2"
                // and "3", and nClID is left at 4.
                item.ClID = nClID++.ToString();
            }

            //地材表增加ClID
            foreach (var item in DataBase.dwgc_data.gZhys.gDicDezc)
            {
                // Material rows are reset to "0" first, so any row that no later join matches
                // keeps "0" rather than an ID from an earlier run.
                item.ClID = "0";
            }

            //取定材料增加ClID
            foreach (var item in DataBase.dwgc_data.gZhys.gDicQdRcj)
            {
                item.ClID = "0";
            }

            //将人材机表的ClId赋值到地材表
            var dezcWithClIDList = GcDataInitial.RcjhzListBySl(DataBase).Join(DataBase.dwgc_data.gZhys.gDicDezc,
                rcjhz => new {BH = rcjhz.Bh, MC = rcjhz.Mc, GGXH = rcjhz.GgXh, DEJ = rcjhz.Dej, RCJLB = rcjhz.RcjLb, RCJLBMX = rcjhz.RcjLbMx},
                dezc => new {BH = dezc.Bh, MC = dezc.Mc, GGXH = dezc.GgXh, DEJ = dezc.Dej, RCJLB = dezc.RcjLb, RCJLBMX = dezc.RcjLbMx},
                (rcjhz, dezc) => new {rcjhz.ClID, Dezc = dezc}).ToList();

            // Rows are matched on all six of code, name, spec, quota price, category and category
            // detail. ClIDs come from the records that RcjhzListBySl returns.
            foreach (var item in dezcWithClIDList)
            {
                item.Dezc.ClID = item.ClID;
            }

            //将人材机表的ClId赋值到取定材料表
            var qdRcjWithClIDList = GcDataInitial.RcjhzListBySl(DataBase).Join(DataBase.dwgc_data.gZhys.gDicQdRcj,
                RcjHz => new {BH = RcjHz.Bh, MC = RcjHz.Mc, GGXH = RcjHz.GgXh, DEJ = RcjHz.Dej, RCJLB = RcjHz.RcjLb, RCJLBMX = RcjHz.RcjLbMx},
                Rcj => new {BH = Rcj.Bh, MC = Rcj.Mc, GGXH = Rcj.GgXh, DEJ = Rcj.Dej, RCJLB = Rcj.RcjLb, RCJLBMX = Rcj.RcjLbMx},
                (rcjhz, qdrcj) => new {rcjhz.ClID, Qdrcj = qdrcj}).ToList();

            foreach (var item in qdRcjWithClIDList)
            {
                item.Qdrcj.ClID = item.ClID;
            }

            // From here on, ClIDs continue after the summary-row numbers. For example, after three
            // summary rows the first door/window group gets "4".
            SummaryItems.Clear();
            //先按照门窗汇总地材
            var dezccount = DataBase.dwgc_data.gZhys.gDicDezc.Where(e => e.IsMenChuang == true).GroupBy(e => new
            {
                e.Bh,
                e.Mc,
                e.RcjLb
            }).Select(t => new
            {
                t.Key,
                sl = t.Sum(form => form.SlYs)
            }).ToList();
            foreach (var item in dezccount)
            {
                RcjRecord rcj = new RcjRecord();
                rcj.ClID = nClID++.ToString();
                rcj.Bh = item.Key.Bh;
                rcj.Mc = item.Key.Mc;
                // Unit is fixed text and both prices are set to 1, so each total equals the summed
                // quantity. A group of rows with SlYs 2 and 3.5 gives Sl 5.5 and both totals equal
                // 5.5 rounded with Round(2).
                rcj.Dw = "门窗";
                rcj.Dej = 1;
                rcj.Xxj = 1;
                rcj.Sl = item.sl;
                rcj.DeHj = item.sl.Round(2);
                rcj.XHj = item.sl.Round(2);
                rcj.IsZycl = false;
                rcj.IsZg = false; //暂估
                rcj.IsChaiFen = false;
                rcj.RcjLbMx = 0;
                rcj.RcjLb = item.Key.RcjLb;
                SummaryItems.Add(rcj);
            }

            //将门窗汇总的ClId赋值到地材表
            var menChuangDezc = SummaryItems.Join(DataBase.dwgc_data.gZhys.gDicDezc,
                RcjHz => new {BH = RcjHz.Bh, MC = RcjHz.Mc, RCJLB = RcjHz.RcjLb},
                dezc => new {BH = dezc.Bh, MC = dezc.Mc, RCJLB = dezc.RcjLb},
                (rcjhz, dezc) => new {Hz = rcjhz, Dezc = dezc}).Where(e => e.Dezc.IsMenChuang == true)
                .Select(e => new {e.Hz.ClID, e.Dezc}).ToList();
            // At this point SummaryItems holds only the door/window rows. These assignments
            // overwrite whatever ClID the six-field join gave those material rows.
            foreach (var item in menChuangDezc)
            {
                item.Dezc.ClID = item.ClID;
            }

            //汇总拆分的地材
            var chaiFenDezc = DataBase.dwgc_data.gZhys.gDicDezc.Where(e => e.ChaiMitaZa == 2).GroupBy(e => new
            {
                e.Bh,
                e.Mc,
                e.Dw,
                e.Dej,
                e.Xxj,
                e.RcjLb
            }).Select(t => new
            {
                t.Key,
                sl = t.Sum(form => form.Sl)
            }).ToList();
            // Only rows at ChaiMitaZa 2 are grouped. Price and unit are part of the key, so the
            // same item at two prices gives two summary rows.
            foreach (var item in chaiFenDezc)
            {
                RcjRecord rcj = new RcjRecord();
                rcj.ClID = nClID++.ToString();
                rcj.Bh = item.Key.Bh;
                rcj.Mc = item.Key.Mc;
                rcj.Dw = item.Key.Dw;
                rcj.Dej = item.Key.Dej;
                rcj.Xxj = item.Key.Xxj;
                rcj.Sl = item.sl;
                // Totals are price times summed quantity. For example, Dej 2.5 and Sl 4 give DeHj
                // 10, passed through Round(2).
                rcj.DeHj = (rcj.Dej * rcj.Sl).Round(2);
                rcj.XHj = (rcj.Xxj * rcj.Sl).Round(2);
                rcj.IsZycl = false;
                rcj.IsZg = false; //暂估
                rcj.IsChaiFen = true;
                rcj.RcjLbMx = 0;
                rcj.RcjLb = item.Key.RcjLb;
                SummaryItems.Add(rcj);
            }

            //将拆分汇总的ClId赋值到地材表
            var dezcItem = SummaryItems.Join(DataBase.dwgc_data.gZhys.gDicDezc,
                RcjHz => new {BH = RcjHz.Bh, MC = RcjHz.Mc, DW = RcjHz.Dw, DEJ = RcjHz.Dej, XXJ = RcjHz.Xxj, RCJLB = RcjHz.RcjLb},
                dezc => new {BH = dezc.Bh, MC = dezc.Mc, DW = dezc.Dw, DEJ = dezc.Dej, XXJ = dezc.Xxj, RCJLB = dezc.RcjLb},
                (rcjhz, dezc) => new {Hz = rcjhz, Dezc = dezc}).Where(e => e.Dezc.ChaiMitaZa == 2)
                .Select(e => new {e.Hz.ClID, e.Dezc}).ToList();
            // Here the join runs over both door/window and split summary rows, but only material
            // rows with ChaiMitaZa 2 are kept. Its matches on unit and both prices overwrite the
            // earlier ClIDs for those rows.
            foreach (var item in dezcItem)
            {
                item.Dezc.ClID = item.ClID;
            }
        }

        /// <summary>
        /// Returns true when the export step finishes and false after showing an error box.
        /// Failures are not rethrown, so a caller must check the result.
        /// </summary>
        private bool GetData(ref XmlDocument NewDataBase, ref XmlElement XMLRoot, ZaoJia_Property DataBase = null)
        {
            try
            {
                XmlElement RootCIIsNode = null;
                int nQFID = 0;
                // RootCIIs is attached to XMLRoot before anything is written, so it stays in the
                // document even if a later step throws.
                RootCIIsNode = NewDataBase.CreateElement("RootCIIs");
                XMLRoot.AppendChild(RootCIIsNode);
                // nQFID stays 0 when no Jjcx entry has Fid equal to GcDataInitial.QFID. The
                // section lookup then searches for Qfid 0.
                var Jjcx2 = DataBase.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(e => e.Fid == GcDataInitial.QFID);
                if (Jjcx2 != null)

                {
                    nQFID = Jjcx2.Qfid;
                }

                List<CostItem3> CZhys = new List<CostItem3>();

                var Zhys2 = DataBase.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(e => e.Qfid == nQFID);
                // Both counters are reset before every write, so numbering in a new export starts
                // at 1 and does not continue from a previous call.
                sequenceNumber = 1;
                NodeSequence = 1;

                if (Zhys2 != null)
                {
                    // Only the first section node with this Qfid is walked. If there is none,
                    // RootCIIs stays empty and the method still returns true.
                    CollectLeafItems(Zhys2, CZhys);
                    GcDataInitial.SortYssXh(CZhys, true);
                    WriteDetailItems(Zhys2, NewDataBase, RootCIIsNode, nQFID);
                }

                return true;
            }
            catch (Exception e)
            {
                // The message includes ProjectNumber so the user can tell which unit project
                // failed.
                MessageBox.Show(@"保存到XML出现错误：" + e.Message + @"
" + ProjectNumber + @"工程项目会在接口验证出错，请先处理再进行操作。", @"单位工程价格接口导出出错", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
