/*
 * Imports one unit project from bid XML into its ZaoJia_Property data. ImportUnitProjectItems
 * reads bill items from the BeldeDor.Solution node and then normalises each loaded CostItem3.
 * LoadRcjDetails rebuilds the labour, material and machine summary list from a resource node. Both
 * methods write straight into dwgc.dwgc_data, and on an exception they report it in a message box
 * and return false instead of throwing. Neither method undoes changes made before a failure, so a
 * false result can leave the lists partly updated.
 */
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// 获取单位工程分部分项工程量
        /// </summary>
        /// <param name="DanWeiGCXML"></param>
        /// <param name="Pract"></param>
        /// <param name="nType"></param>
        /// <returns></returns>
        public bool ImportUnitProjectItems(ref XmlNode DanWeiGCXML, XmlNode Pract, int nType, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode node = null;

                GcDataOperate gcOpt = new GcDataOperate();
                // Bill items are read only from the BeldeDor.Solution child node. Without it, the
                // method reports the unit project number and returns false before any data is
                // changed.
                node = DanWeiGCXML.SelectSingleNode("BeldeDor.Solution");
                if (node == null)
                {
                    System.Windows.Forms.MessageBox.Show("没有查到该单位（子单位）工程" + UnitProjectNo + "清单格式(BeldeDor.Solution)！", "招投标造价模块", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Every item flagged IsCsf is removed from the bill list before loading. Other
                // items stay and also go through the loop below. This is the first use of dwgc, so
                // a null dwgc ends in the catch message.
                dwgc.dwgc_data.gZhys.gDicFbfx.RemoveAll(t => t.IsCsf == true);

                //子目格式处理
                if (nType == 2)
                {
                    // nType selects the loader: 2 uses LoadLineItems and 1 uses
                    // LoadLineItemsWithNotes. Any other value loads nothing, so the loop then only
                    // reprocesses the items already present.
                    LoadLineItems(node, Pract, dwgc, 1);
                }
                if (nType == 1)
                {
                    LoadLineItemsWithNotes(node, Pract, dwgc, 1);
                }

                // Items with Fbcch -1 are skipped entirely. All others go through the fixed-code
                // check and the unit factor. Those with Fbcch 0 also get DekID, Zybj, Zmlb and
                // Qfid assigned.
                foreach (CostItem3 zhys in dwgc.dwgc_data.gZhys.gDicFbfx)
                {
                    if (zhys.Fbcch == -1)
                    {
                        continue;
                    }
                    switch (zhys.Code)
                    {
                        // Only these listed codes and the code 0 get ApplyDefaultQuantity; every
                        // other code passes through unchanged here.
                        case "C1Z010101001":
                        case "C1Z010302001":
                        case "C1Z010303001":
                        case "C1Z010305001":
                        case "C1Z020103003":
                        case "C1Z020103004":
                        case "C1Z020105003":
                        case "C1Z020102001":
                        case "0":
                            ApplyDefaultQuantity(zhys);
                            break;
                    }

                    // Zybj is forced to 1 for every item whose Fbcch is not 0, and QdtzEnable is
                    // cleared for all processed items. Items with Fbcch 0 get their Zybj in the
                    // block further down.
                    if (zhys.Fbcch != 0)
                        zhys.Zybj = "1";
                    zhys.QdtzEnable = false;

                    // Start from factor 1 with Cgdw equal to Dw, so a unit with no numeric prefix
                    // keeps Cysl equal to Yssl. The prefix tests below run in sequence, and each
                    // later match overwrites the earlier one, which lets the longer prefixes win.
                    // For example, unit 1000m3 with Yssl 2.5 matches the 100 test and then the
                    // 1000 test. It ends with Zhxs 1000, Cysl 2500 and Cgdw m3 after four leading
                    // characters are dropped.
                    zhys.Zhxs = 1;
                    zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                    zhys.Cgdw = zhys.Dw;
                    // A unit like 10m2 gives factor 10, and dropping the two leading digits gives
                    // Cgdw m2.
                    if (zhys.Dw.Left(3) == "10m")
                    {
                        zhys.Zhxs = 10;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 2);
                    }
                    if (zhys.Dw.Left(3) == "10m3")
                    {
                        zhys.Zhxs = 10;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
                    }
                    if (zhys.Dw.Left(3) == "100")
                    {
                        zhys.Zhxs = 100;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
                    }
                    if (zhys.Dw.Left(4) == "1000")
                    {
                        zhys.Zhxs = 1000;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 4);
                    }
                    if (zhys.Dw.Left(5) == "10000")
                    {
                        zhys.Zhxs = 10000;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 5);
                    }

                    // Only Fbcch 0 items get the category and fee data below. With nType 2, a
                    // default detail is added first.
                    if (zhys.Fbcch == 0)
                    {
                        //二级项目取其类别
                        if (nType == 2)
                            AddDefaultDetail(dwgc, zhys);

                        // Codes starting with CS are classed 安措 and have Zybj cleared. All others
                        // take DefaultTextValue as DekID, a Zybj derived from it, and the 土建
                        // class.
                        if (zhys.Bh.Left(2) == "CS")
                        {
                            zhys.Zmlb = "安措";
                            zhys.Zybj = "";
                        }
                        else
                        {
                            zhys.DekID = DefaultTextValue;
                            zhys.Zybj = GcDataArrange.GetZyBjByDekID(DefaultTextValue);
                            zhys.Zmlb = "土建";
                        }
                        // The fee id comes from the first match for DefaultTextValue and the
                        // processed Bh. When nothing matches, any Qfid set while loading is kept.
                        // Only a Qfid of zero or below falls back to SetFL_FromQfid, which
                        // receives the negated UseDefaultPricing flag as its last argument.
                        var it = Models.DbDatas.DbEntrance.getInstance().DwgjFromDebh(DefaultTextValue, HardwareInfo.MingChengChuLi(zhys.Bh), false).FirstOrDefault();

                        if (it != null)
                        {
                            zhys.Qfid = it.QfID;
                        }
                        if (zhys.Qfid <= 0)
                            SetFL_FromQfid(XmProjectData, dwgc, zhys, !UseDefaultPricing);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception in loading or processing lands here. Changes already made,
                // including the IsCsf removal, stay in place, and the caller only sees false.
                System.Windows.Forms.MessageBox.Show("批量导入投标文件出错：" + ex.Message + "在单位工程" + UnitProjectNo + "部位.", "招投标造价模块", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 从人材机文档转换（仅对清华版 单位工程文件有效）
        /// </summary>
        /// <param name="rcjXml"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool LoadRcjDetails(ref XmlNode rcjXml, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode Ria = null;

                XmlNode Rjbj = null;

                // The hash is stored only when a BeldeDor.CalAnalysis node exists. Otherwise any
                // earlier RCJHASH32 value is left as it is.
                if (rcjXml.SelectSingleNode("BeldeDor.CalAnalysis") != null)
                {
                    // If a BeldeDor.CalAnalysis node has no HashCode attribute, GetNamedItem
                    // returns null and reading Value throws. The method then returns false before
                    // the list is cleared.
                    string StrHash = rcjXml.SelectSingleNode("BeldeDor.CalAnalysis").Attributes.GetNamedItem("HashCode").Value;

                    dwgc.SetValue("GcProperty", "RCJHASH32", StrHash);
                }
                #region 人材机

                // The summary list is emptied here and refilled from the Labors, Materials and
                // Machines children; child nodes with any other name are ignored. The hash above
                // is already stored, so a failure after this point leaves it set while the list is
                // only partly rebuilt.
                dwgc.dwgc_data.gGchz.gDicRcjHz.Clear();
                for (int i = 1; i <= rcjXml.ChildNodes.Count; i++)
                {
                    // The loops count from 1 and read Item(i - 1), so every child from index 0 to
                    // Count - 1 is visited in document order.
                    Rjbj = rcjXml.ChildNodes.Item(i - 1);

                    if (Rjbj.Name == "BeldeDor.Labors")
                    {
                        for (int j = 1; j <= Rjbj.ChildNodes.Count; j++)
                        {
                            Ria = Rjbj.ChildNodes.Item(j - 1);

                            RcjRecord item = new RcjRecord();

                            // Every attribute read here is required. A missing one yields null
                            // from GetNamedItem, and the resulting exception ends the whole method
                            // through the catch.
                            item.Bh = Ria.Attributes.GetNamedItem("Code").Value;

                            // An empty Specification leaves Mc as the plain Name. Otherwise the
                            // two are joined with @, so Name Pipe and Specification DN50 give Mc
                            // Pipe@DN50, while Gg keeps the Specification alone.
                            if (Ria.Attributes.GetNamedItem("Specification").Value == "")
                            {
                                item.Mc = Ria.Attributes.GetNamedItem("Name").Value;
                            }
                            else
                            {
                                item.Mc = Ria.Attributes.GetNamedItem("Name").Value + "@" + Ria.Attributes.GetNamedItem("Specification").Value;
                            }

                            item.Gg = Ria.Attributes.GetNamedItem("Specification").Value;

                            item.Dw = Ria.Attributes.GetNamedItem("Unit").Value;
                            item.Dej = Ria.Attributes.GetNamedItem("Price").Value.StringToDecimal();
                            item.Xxj = Ria.Attributes.GetNamedItem("MarketPrice").Value.StringToDecimal();
                            item.Sl = Ria.Attributes.GetNamedItem("UnitWastage").Value.StringToDecimal();
                            item.XHj = Ria.Attributes.GetNamedItem("LoseageRate").Value.StringToDecimal();

                            // Labour rows are category 1.
                            item.RcjLb = 1;
                            // When m_BolChuliSpeCL is set, units 元 and 项 are replaced by m3 before
                            // the row is stored. The same rule is repeated for materials and
                            // machines.
                            if (item.Dw == "元" || item.Dw == "项")
                            {
                                if (m_BolChuliSpeCL)
                                {
                                    item.Dw = "m3";
                                }
                            }
                            dwgc.dwgc_data.gGchz.gDicRcjHz.Add(item);
                        }
                    }

                    if (Rjbj.Name == "BeldeDor.Materials")
                    {
                        for (int jj = 1; jj <= Rjbj.ChildNodes.Count; jj++)
                        {
                            Ria = Rjbj.ChildNodes.Item(jj - 1);

                            RcjRecord item = new RcjRecord();
                            item.Bh = Ria.Attributes.GetNamedItem("Code").Value;

                            if (Ria.Attributes.GetNamedItem("Specification").Value == "")
                            {
                                item.Mc = Ria.Attributes.GetNamedItem("Name").Value;
                            }
                            else
                            {
                                item.Mc = Ria.Attributes.GetNamedItem("Name").Value + "@" + Ria.Attributes.GetNamedItem("Specification").Value;
                            }

                            item.Gg = Ria.Attributes.GetNamedItem("Specification").Value;
                            item.Dw = Ria.Attributes.GetNamedItem("Unit").Value;
                            item.Dej = Ria.Attributes.GetNamedItem("Price").Value.StringToDecimal();
                            item.Xxj = Ria.Attributes.GetNamedItem("MarketPrice").Value.StringToDecimal();
                            item.Sl = Ria.Attributes.GetNamedItem("UnitWastage").Value.StringToDecimal();
                            item.XHj = Ria.Attributes.GetNamedItem("LoseageRate").Value.StringToDecimal();

                            // Material rows are marked IsZycl and start as category 2 with detail
                            // class 0.
                            item.IsZycl = true;

                            item.RcjLb = 2;
                            item.RcjLbMx = 0;
                            // A Code shorter than two characters makes Substring throw, which ends
                            // the method through the catch.
                            string mPrefix = item.Bh.Substring(0, 1);

                            switch (mPrefix)
                            {
                                case "0":
                                    item.RcjLb = 2;
                                    item.RcjLbMx = 0;
                                    break;
                            }
                            string mPrefix2 = item.Bh.Substring(0, 2);
                            switch (mPrefix2)
                            {
                                case "CA":
                                case "CB":
                                case "CC":
                                case "CF":
                                case "CG":
                                case "NC":
                                case "SJ":

                                    item.RcjLb = 2;
                                    item.RcjLbMx = 0;
                                    break;

                                // Only QG changes anything, setting detail class 4. The other
                                // listed prefixes, like the leading 0 test above, assign the same
                                // 2 and 0 already set.
                                case "QG":
                                    item.RcjLb = 2;
                                    item.RcjLbMx = 4;
                                    break;
                            }
                            if (item.Dw == "元" || item.Dw == "项")
                            {
                                if (m_BolChuliSpeCL)
                                {
                                    item.Dw = "m3";
                                }
                            }
                            dwgc.dwgc_data.gGchz.gDicRcjHz.Add(item);
                        }
                    }

                    if (Rjbj.Name == "BeldeDor.Machines")
                    {
                        for (int jjj = 1; jjj <= Rjbj.ChildNodes.Count; jjj++)
                        {
                            Ria = Rjbj.ChildNodes.Item(jjj - 1);

                            RcjRecord item2 = new RcjRecord();
                            item2.Bh = Ria.Attributes.GetNamedItem("Code").Value;
                            if (Ria.Attributes.GetNamedItem("Specification").Value == "")
                            {
                                item2.Mc = Ria.Attributes.GetNamedItem("Name").Value;
                            }
                            else
                            {
                                item2.Mc = Ria.Attributes.GetNamedItem("Name").Value + "@" + Ria.Attributes.GetNamedItem("Specification").Value;
                            }

                            item2.Gg = Ria.Attributes.GetNamedItem("Specification").Value;
                            item2.Dw = Ria.Attributes.GetNamedItem("Unit").Value;
                            item2.Dej = Ria.Attributes.GetNamedItem("Price").Value.StringToDecimal();
                            item2.Xxj = Ria.Attributes.GetNamedItem("MarketPrice").Value.StringToDecimal();
                            item2.Sl = Ria.Attributes.GetNamedItem("UnitWastage").Value.StringToDecimal();
                            item2.XHj = Ria.Attributes.GetNamedItem("LoseageRate").Value.StringToDecimal();
                            // Machine rows are category 3.
                            item2.RcjLb = 3;
                            item2.RcjLbMx = 0;
                            // A machine node with child nodes is marked IsChaiFen and keeps detail
                            // class 0. A leaf gets 12 for unit m3 and 11 otherwise. If its Bh
                            // equals the string form of any gDicDezc ID, the class is reset to 0.
                            if (Ria.ChildNodes.Count > 0)
                            {
                                item2.IsChaiFen = true;
                            }
                            else
                            {
                                // This test sees the unit as read from the file, before the 元/项
                                // rewrite below. So a leaf with unit 元 gets class 11 even when its
                                // unit is later changed to m3.
                                if (item2.Dw == "m3")
                                {
                                    item2.RcjLbMx = 12;
                                }
                                else
                                {
                                    item2.RcjLbMx = 11;
                                }

                                if (dwgc.dwgc_data.gZhys.gDicDezc.Any(t => t.ID.ToString() == item2.Bh))
                                {
                                    item2.RcjLbMx = 0;
                                }
                            }

                            if (item2.Dw == "元" || item2.Dw == "项")
                            {
                                if (m_BolChuliSpeCL)
                                {
                                    item2.Dw = "m3";
                                }
                            }
                            dwgc.dwgc_data.gGchz.gDicRcjHz.Add(item2);
                        }
                    }
                }
                #endregion
                // True means every child node was read without an exception.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception in the hash read or the rebuild lands here, and the list keeps
                // whatever rows were added before the failure.
                System.Windows.Forms.MessageBox.Show("批量导入投标文件出错：" + ex.Message + "在单位工程" + UnitProjectNo + "电文件.", "招投标造价模块", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
