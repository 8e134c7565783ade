/*
 * Builds the tender export XML for one project and writes its fee-analysis section. CreateTB is
 * the entry point: it checks the root element, then runs a fixed chain of helpers that all append
 * under one shared element, and it stops at the first helper that returns false. CreateFYFXB is
 * one link in that chain. It gathers cost items, adds any of seven fixed codes that are missing,
 * and writes one numbered row per item. A row's amount may be replaced by a roll-up sum, and its
 * number, name and remark may be replaced by a matching summary record. Both methods report
 * exceptions in a message box and return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;


namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 招投标XML文件操作类
    /// </summary>
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// 写入费用分析表XML文件
        /// </summary>
        bool CreateFYFXB(ref XmlDocument xmlFile, ref XmlElement rootXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                string strSjlx = string.Empty;
                XmlElement xmlelem = null;
                XmlElement xmlelem1 = null;

                // The section element is attached to the tree before any rows are built, so an
                // exception partway through leaves a partly filled section in the document.
                xmlelem = xmlFile.CreateElement(StringTable.StringLookup.GetString(166340));
                rootXML.AppendChild(xmlelem);

                // sequenceNumber is a field shared with other writers; resetting it here numbers
                // this section's rows from 1 no matter what was written before.
                sequenceNumber = 1;
                // Only items with an empty Xmlb are taken at this step; the roll-up and ZHYS00006
                // items are handled separately below.
                List<CostItem3> datalist = dwgc.dwgc_data.gZhys.gDicFbfx.Where(p =>
                { return p.Xmlb == string.Empty; }).ToList();
                // Each of the seven fixed codes is added through CreateItem only when no gathered
                // item already carries it, so this step yields each fixed code at most once.
                if (datalist.All(p => { return p.Code != StringTable.StringLookup.GetString(79472); }))
                    datalist.Add(CreateItem(StringTable.StringLookup.GetString(79472), StringTable.StringLookup.GetString(61438), StringTable.StringLookup.GetString(166354)));
                if (datalist.All(p => { return p.Code != StringTable.StringLookup.GetString(79480); }))
                    datalist.Add(CreateItem(StringTable.StringLookup.GetString(79480), StringTable.StringLookup.GetString(79392), StringTable.StringLookup.GetString(166380)));
                if (datalist.All(p => { return p.Code != StringTable.StringLookup.GetString(44570); }))
                    datalist.Add(CreateItem(StringTable.StringLookup.GetString(44570), StringTable.StringLookup.GetString(79402), StringTable.StringLookup.GetString(166406)));
                if (datalist.All(p => { return p.Code != StringTable.StringLookup.GetString(44578); }))
                    datalist.Add(CreateItem(StringTable.StringLookup.GetString(44578), StringTable.StringLookup.GetString(79412), StringTable.StringLookup.GetString(166432)));
                if (datalist.All(p => { return p.Code != StringTable.StringLookup.GetString(79488); }))
                    datalist.Add(CreateItem(StringTable.StringLookup.GetString(79488), StringTable.StringLookup.GetString(79422), StringTable.StringLookup.GetString(166464)));
                if (datalist.All(p => { return p.Code != StringTable.StringLookup.GetString(79496); }))
                    datalist.Add(CreateItem(StringTable.StringLookup.GetString(79496), StringTable.StringLookup.GetString(79432), StringTable.StringLookup.GetString(166490)));
                if (datalist.All(p => { return p.Code != StringTable.StringLookup.GetString(79504); }))
                    datalist.Add(CreateItem(StringTable.StringLookup.GetString(79504), StringTable.StringLookup.GetString(79442), StringTable.StringLookup.GetString(166530)));
                // Sorting by Sxh happens before the ZHYS00006 items are appended, so those items
                // always come last in their source order.
                datalist = datalist.OrderBy(p =>
        p.Sxh).ToList();
                datalist.AddRange(dwgc.dwgc_data.gZhys.gDicFbfx.Where(p =>
                { return p.Code.Contains("ZHYS00006"); }));
                // csz ends up true exactly when any one of the seven fixed codes occurs more than
                // once in the full item list; for example, one code present twice gives csz = true
                // even if the other six are unique.
                bool csz;
                if (dwgc.dwgc_data.gZhys.gDicFbfx.Count(p =>
                { return p.Code == StringTable.StringLookup.GetString(79472); }) <= 1 && dwgc.dwgc_data.gZhys.gDicFbfx.Count(p =>
                { return p.Code == StringTable.StringLookup.GetString(79480); }) <= 1 && dwgc.dwgc_data.gZhys.gDicFbfx.Count(p =>
                { return p.Code == StringTable.StringLookup.GetString(44570); }) <= 1 && dwgc.dwgc_data.gZhys.gDicFbfx.Count(p =>
                { return p.Code == StringTable.StringLookup.GetString(44578); }) <= 1 && dwgc.dwgc_data.gZhys.gDicFbfx.Count(p =>
                { return p.Code == StringTable.StringLookup.GetString(79488); }) <= 1 && dwgc.dwgc_data.gZhys.gDicFbfx.Count(p =>
                { return p.Code == StringTable.StringLookup.GetString(79496); }) <= 1)
                    csz = dwgc.dwgc_data.gZhys.gDicFbfx.Count(p =>
                    { return p.Code == StringTable.StringLookup.GetString(79504); }) > 1;
                else
                    csz = true;
                // Each item becomes one row, and rows are written in list order.
                foreach (CostItem3 item in datalist)
                {
                    xmlelem1 = xmlFile.CreateElement(StringTable.StringLookup.GetString(166570));
                    xmlelem.AppendChild(xmlelem1);

                    xmlelem1.SetAttribute(StringTable.StringLookup.GetString(63866), sequenceNumber.ToString());
                    // The attribute is first set to an empty string so that every row has it; a
                    // matching summary record below can fill it in.
                    xmlelem1.SetAttribute(StringTable.StringLookup.GetString(166586), "");
                    xmlelem1.SetAttribute(StringTable.StringLookup.GetString(77644), item.Zhmc);
                    // The formatted Zhhj is written first as the default amount; for fixed-code
                    // rows it may be overwritten below.
                    xmlelem1.SetAttribute(StringTable.StringLookup.GetString(65240), string.Format(StringTable.StringLookup.GetString(155602), item.Zhhj));
                    // strSjlx starts as the item's Xmlb and is replaced by a fixed label when the
                    // code is one of the seven fixed codes; the chosen value drives both the type
                    // attribute and the summary lookup.
                    strSjlx = item.Xmlb;
                    if (item.Code == StringTable.StringLookup.GetString(79472))
                        strSjlx = StringTable.StringLookup.GetString(52324);
                    else if (item.Code == StringTable.StringLookup.GetString(79480))
                        strSjlx = StringTable.StringLookup.GetString(157206);
                    else if (item.Code == StringTable.StringLookup.GetString(44570))
                        strSjlx = StringTable.StringLookup.GetString(157214);
                    else if (item.Code == StringTable.StringLookup.GetString(44578))
                        strSjlx = StringTable.StringLookup.GetString(157222);
                    else if (item.Code == StringTable.StringLookup.GetString(79488))
                        strSjlx = StringTable.StringLookup.GetString(157230);
                    else if (item.Code == StringTable.StringLookup.GetString(79496))
                        strSjlx = StringTable.StringLookup.GetString(157238);
                    else if (item.Code == StringTable.StringLookup.GetString(79504))
                        strSjlx = StringTable.StringLookup.GetString(82432);
                    // Only the seven fixed-code rows can have their amount recomputed, and only
                    // when csz is true.
                    if (item.Code == StringTable.StringLookup.GetString(79472)
                        || item.Code == StringTable.StringLookup.GetString(79480)
                        || item.Code == StringTable.StringLookup.GetString(44570)
                        || item.Code == StringTable.StringLookup.GetString(44578)
                        || item.Code == StringTable.StringLookup.GetString(79488)
                        || item.Code == StringTable.StringLookup.GetString(79496)
                        || item.Code == StringTable.StringLookup.GetString(79504))
                    {
                        if (csz)
                        {
                            // The roll-up collects every item whose Codecjfx contains this row's
                            // code as a substring, not only items with an equal code.
                            List<CostItem3> sumlist =
        dwgc.dwgc_data.gZhys.gDicFbfx.Where(p =>
        { return p.Codecjfx.Contains(item.Code); }).ToList();
                            // Setting the same attribute again replaces the amount written
                            // earlier; with Zhhj values of 10 and 5 among the matches, the row
                            // shows the formatted 15.
                            xmlelem1.SetAttribute(StringTable.StringLookup.GetString(65240), string.Format(StringTable.StringLookup.GetString(155602), sumlist.Sum(p =>
                    { return p.Zhhj; })));
                        }
                    }
                    // The type attribute is written after the amount logic, using the label chosen
                    // for this row.
                    xmlelem1.SetAttribute(StringTable.StringLookup.GetString(166594), strSjlx);
                    xmlelem1.SetAttribute(StringTable.StringLookup.GetString(34374), item.Bz);
                    // The first summary record whose FyMc equals strSjlx is used; when there is
                    // none, the values written from the item stay as they are.
                    GcDwhzRecord cjent = dwgc.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(m =>
                    { return m.FyMc == strSjlx; });
                    if (cjent != null)
                    {
                        // A matching record overrides the numbering, name and remark attributes
                        // set earlier from the item, so the summary table takes precedence.
                        xmlelem1.SetAttribute(StringTable.StringLookup.GetString(166586), cjent.FyBh);
                        xmlelem1.SetAttribute(StringTable.StringLookup.GetString(77644), cjent.FyMc);
                        xmlelem1.SetAttribute(StringTable.StringLookup.GetString(34374), cjent.Jsyj);
                    }
                    // The counter advances once per written row, which keeps the numbers
                    // contiguous.
                    sequenceNumber++;
                }
                return true;
            }
            catch (Exception e)
            {
                // The message includes the exception text and ProjectNumber; returning false makes
                // CreateTB stop before AppendItemNodes runs.
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + e.Message +
        StringTable.StringLookup.GetString(155516) + ProjectNumber + StringTable.StringLookup.GetString(166602)
        , StringTable.StringLookup.GetString(25926), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                return false;
            }
        }
        /// <summary>
        /// 格式化数据导出XML文件
        /// </summary>
        public bool CreateTB(ref XmlDocument MainXmL, ref XmlElement rootXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlElement xmlelem = null;

                // A null root is rejected before anything is appended, so the document is left
                // untouched.
                if (rootXML == null)
                {
                    MessageBox.Show(StringTable.StringLookup.GetString(161236), StringTable.StringLookup.GetString(13110), MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    return false;
                }

                // xmlelem is passed by ref, so whatever element it holds after the header step is
                // the parent that every later step writes under.
                if (!AppendHeaderElement(ref MainXmL, ref rootXML, ref xmlelem, 1, dwgc))
                    return false;
                // This call sits between the header and data steps and has no return value to
                // check, so the chain continues past it.
                RebuildSummaryItems(dwgc);
                // Each step that returns false ends the chain, and elements that earlier steps
                // already appended stay in MainXmL.
                if (!WriteDataToFile(ref MainXmL, ref xmlelem, dwgc))
                    return false;
                if (!AppendPropertyTree(ref MainXmL, ref xmlelem, dwgc))
                    return false;
                // The fee-analysis section is written after the property tree and before the item
                // nodes, which fixes its position among the sections under xmlelem.
                if (!CreateFYFXB(ref MainXmL, ref xmlelem, dwgc))
                    return false;
                if (!AppendItemNodes(ref MainXmL, ref xmlelem, dwgc))
                    return false;

                return true;
            }
            catch (Exception e)
            {
                // This catches exceptions raised outside the helpers' own handlers and reports
                // them the same way, with a different trailing message.
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + e.Message +
        StringTable.StringLookup.GetString(155516) + ProjectNumber + StringTable.StringLookup.GetString(158828)
        , StringTable.StringLookup.GetString(25926), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                return false;
            }
        }
    }
}
