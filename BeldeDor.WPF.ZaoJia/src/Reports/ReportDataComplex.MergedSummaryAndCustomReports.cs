/*
 * Builds the merged bill summary for a report. It passes the project's unit-project entries to
 * SplitIntoGroups with a size of 4, loads each unit's bill rows, merges them by code into one row
 * set per group with a separate amount column for each unit, and then derives totals, unit-price
 * indices and cost ratios. ReportZdyData picks a custom report builder by form name and swaps in
 * part of the model's report GUID only while that builder runs. The last two helpers just pass
 * thread waits and message boxes on to ReportHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DataAccess;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportDataComplex : IReportBuilder<PrintData>
    {

        #region 合并项目表汇总表
        /// <summary>
        /// 合并项目表汇总表
        /// </summary>
        private List<QbdTbhz> BuildQbdLists(ZaoJia_Property gcZjHzData, ReportModel model)
        {
           //报价合并项目
            List<QbdTbhz> gcclDataTbHzList = new List<QbdTbhz>();
            // Only entries whose Lb is a unit project take part in the merge.
            var listBjData = projectData.gGcList.Where(p => p.Lb == PropertyLbs.Item_dwgc).ToList();
            var bjGcList = SplitIntoGroups(listBjData, 4);
            foreach (var gcDataItem in bjGcList)
            {
                var bjItems = new QbdTbhz();
                // m is the child's 1-based position in its group and picks the amount column Dwje
                // m and the name Mc m. A fifth or later child still adds rows, but the switch
                // writes its amount and name nowhere.
                int m = 1;
                foreach (var dwgcChaifen in gcDataItem.Children)
                {
                    if (dwgcChaifen.dwgc_data == null)
                    {
                        // Data is deserialized only when it is not already in memory.
                        if (!GcOpenSave.DeserializeDWGC(dwgcChaifen, false, false, true))
                        {
                            //工程数据打开失败
                            MessageBox.Show("单位工程文件打开失败", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return null;
                        }
                    }
                    // 只获取分部分项的数据
                    var ZHYS_Data = dwgcChaifen.dwgc_data.gZhys.gDicFbfx.Where(p => p.Xmlb == "清单").ToList();
                    foreach (var Qditem in ZHYS_Data)
                    {
                        //算报价合并
                        var gclqdDbhbItem = bjItems.QbdgclqdXx.FirstOrDefault(p => p.Code == Qditem.Code);
                        if (gclqdDbhbItem == null)
                        {
                            var Qdxx = new Qbdgclqdxx();
                            Qdxx.Xc = Qditem.Bh;
                            Qdxx.Mc = Qditem.Mc;
                            Qdxx.Dw = Qditem.Dw;
                            Qdxx.Zsl = Qditem.Yssl;
                            Qdxx.Code = Qditem.Code;
                            // Rows from the first unit keep their source order. Rows that first
                            // appear in a later unit are placed by numeric serial.
                            if (m == 1)
                            {
                                bjItems.QbdgclqdXx.Add(Qdxx);
                            }
                            else
                            {
                                // For a serial above 99, the row goes before the first row above
                                // 99, otherwise before the first row with an empty serial,
                                // otherwise at the end. Example: serials 1, 2, 100 plus a new 101
                                // give 1, 2, 101, 100.
                                if (Qditem.Bh.StringToDecimal() > 99)
                                {
                                    var index9 =
                                    bjItems.QbdgclqdXx.IndexOf(bjItems.QbdgclqdXx.FirstOrDefault(p => p.Xc.StringToDecimal() > 99));
                                    if (index9 >= 0)
                                    {
                                        bjItems.QbdgclqdXx.Insert(index9, Qdxx);
                                    }
                                    else
                                    {
                                        index9 =
                                        bjItems.QbdgclqdXx.IndexOf(bjItems.QbdgclqdXx.FirstOrDefault(p => p.Xc == ""));
                                        if (index9 >= 0)
                                            bjItems.QbdgclqdXx.Insert(index9, Qdxx);
                                        else
                                            bjItems.QbdgclqdXx.Add(Qdxx);
                                    }
                                }
                                else
                                {
                                    // For a serial of 99 or less, the row goes before the first
                                    // row with a larger serial. Example: 1, 3, 5 plus a new 4
                                    // gives index 2, so the order is 1, 3, 4, 5. An index of 0 or
                                    // -1 appends the row instead.
                                    var index = bjItems.QbdgclqdXx.IndexOf(bjItems.QbdgclqdXx.FirstOrDefault(p => p.Xc.StringToDecimal() > Qdxx.Xc.StringToDecimal()));
                                    if (index > 0)
                                    {
                                        bjItems.QbdgclqdXx.Insert(index, Qdxx);
                                    }
                                    else
                                    {
                                        bjItems.QbdgclqdXx.Add(Qdxx);
                                    }
                                }
                            }
                            // Points at the new or the existing row, so the switch below can write
                            // the amount into either one.
                            gclqdDbhbItem = Qdxx;
                        }
                       
                        // Copies the unit's combined total Zhhj into column m and records that
                        // unit's name for the group header.
                        switch (m)
                        {
                            case 1:
                                gclqdDbhbItem.Dwje1 = Qditem.Zhhj;
                                bjItems.Mc1 = dwgcChaifen.Mc;
                                break;
                            case 2:
                                gclqdDbhbItem.Dwje2 = Qditem.Zhhj;
                                bjItems.Mc2 = dwgcChaifen.Mc;
                                break;
                            case 3:
                                gclqdDbhbItem.Dwje3 = Qditem.Zhhj;
                                bjItems.Mc3 = dwgcChaifen.Mc;
                                break;
                            case 4:
                                gclqdDbhbItem.Dwje4 = Qditem.Zhhj;
                                bjItems.Mc4 = dwgcChaifen.Mc;
                                break;
                        }
                    }
                    // When IsDwgcOpen is false, the loaded data is disposed and cleared, so a
                    // later access deserializes it again.
                    if (!dwgcChaifen.IsDwgcOpen)
                    {
                        dwgcChaifen.dwgc_data.Dispose();
                        dwgcChaifen.dwgc_data = null;
                    }
                    m++;
                }
                foreach (var item in bjItems.QbdgclqdXx)
                {
                    // Hj is the sum of the four unit columns, and Jsjjzb is Hj divided by Zsl, for
                    // example 1200 / 40 = 30. A zero quantity leaves Jsjjzb untouched.
                    item.Hj = item.Dwje1 + item.Dwje2 + item.Dwje3 + item.Dwje4;
                    if (item.Zsl != decimal.Zero)
                        item.Jsjjzb = item.Hj/item.Zsl;
                    // Fybl is a percentage of a base row: codes containing "JL" use the first row
                    // whose code contains "QD", for example 50 / 1000 * 100 = 5. A code containing
                    // both "JL" and "ZHDL" takes this branch. A missing or zero base leaves Fybl
                    // untouched.
                    if (item.Code.Contains("JL"))
                    {
                       var qditem= bjItems.QbdgclqdXx.FirstOrDefault(p => p.Code.Contains("QD"));
                        if (qditem != null)
                        {
                            if (qditem.Hj != decimal.Zero)
                            {
                                item.Fybl = item.Hj / qditem.Hj * 100;
                            }
                        }
                    }
                    else if (item.Code.Contains("ZHDL"))
                    {
                        var zhdl = bjItems.QbdgclqdXx.FirstOrDefault(p => p.Code.Contains("ZHGCDZJFY"));
                        if (zhdl != null)
                        {
                            if (zhdl.Hj != decimal.Zero)
                            {
                                item.Fybl = item.Hj / zhdl.Hj * 100;
                            }
                        }
                    }
                }
                    gcclDataTbHzList.Add(bjItems);
            }
            // When the zeroAmounts field is set, every amount, including Dwje5 and Dwje6, is
            // cleared. Rows, codes, names, quantities and unit names are kept.
            if (zeroAmounts)
            {
                foreach (var ds in gcclDataTbHzList)
                {
                    foreach (var item in ds.QbdgclqdXx)
                    {
                        item.Dwje1 = decimal.Zero;
                        item.Dwje2 = decimal.Zero;
                        item.Dwje3 = decimal.Zero;
                        item.Dwje4 = decimal.Zero;
                        item.Dwje5 = decimal.Zero;
                        item.Dwje6 = decimal.Zero;
                        item.Hj = decimal.Zero;
                        item.Jsjjzb = decimal.Zero;
                        item.Fybl = decimal.Zero;
                    }
                }
            }

            return gcclDataTbHzList;
        }
        #endregion


        #region 二次开发表格


        /// <summary>
        /// Returns an empty PrintData for any form name it does not handle.
        /// </summary>
        public PrintData ReportZdyData(ZaoJia_Property gc, ReportModel model)
        {
            var item = new PrintData();
            var reportGuid = model.ReportGuid;
            try
            {
                // When the GUID contains '@', only the second segment is used while the builder
                // runs, even if there are more segments.
                var reportchilds = model.ReportGuid.Split('@');

                if (reportchilds.Count() > 1)
                {
                    model.ReportGuid = reportchilds[1];
                }
                // The match ignores case, so "CLJG" is also sent to ReportZbData.
                switch (model.FormName.ToLower())
                {

                    #region 造价汇总表

                    case "cljg":
                        {
                            item = ReportZbData(gc, model);
                            break;
                        }

                        #endregion
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Puts the caller's GUID back whether the build returns or throws, so the model is
                // never left holding the shortened value.
                model.ReportGuid = reportGuid;
            }
            return item;
        }

        #endregion

        #region 异步调用函数
        /// <summary>
        /// Blocks until ReportHelper's WaitOneThread returns.
        /// </summary>
        private void WaitForReportThread()
        {
            ReportHelper.WaitOneThread();
        }
        /// <summary>
        /// Passes the text, title, buttons, icon and default result straight to
        /// ReportHelper.ExpMsgShow and returns the button it reports.
        /// </summary>
        private MessageBoxResult ShowReportMessage(string MsgString, string NoticeTitle, MessageBoxButton button,MessageBoxImage image, MessageBoxResult result = MessageBoxResult.None)
        {
            return ReportHelper.ExpMsgShow(MsgString, NoticeTitle, button, image, result);
        }
        #endregion
    }
}
