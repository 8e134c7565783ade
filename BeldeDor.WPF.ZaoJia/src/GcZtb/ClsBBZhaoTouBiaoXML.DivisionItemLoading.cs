/*
 * Imports one unit project's bill-of-quantities XML into the cost item lists held by the given
 * ZaoJia_Property. The main-materials section is read into a temporary list and into the unit
 * summary list. Items are then emitted into gDicFbfx in two passes, one before and one after the
 * quantity-item import, and the levels of nested equipment and material rows are derived from
 * their parent rows. A final normalisation pass fills in default quantities, purchase units and
 * conversion factors, quota marks and fee-rate ids. All generated rows share the dwgc_data.Ysid
 * counter, and the passes must run in this order because later steps read flags and levels set by
 * earlier ones.
 */
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {
        /// <summary>
        /// Returns false after showing an error box when the quantity list node is missing or any
        /// exception is raised; otherwise it returns true. dwgc is dereferenced throughout, so
        /// callers pass the unit being filled. nType is passed on to ImportItemWithChildren, and
        /// when it is 2 it also enables AddFallbackDecomposition.
        /// </summary>
        public Boolean LoadDivisionItems(ref XmlNode DanWeiGCXML, int nType, ZaoJia_Property dwgc = null)
        {
            // Changes made before a failure, such as the clears and removals below, are not undone
            // when the catch returns false.
            try
            {
                XmlNode Gclist;
                XmlNode Dwgc;
                XmlNode ZhysList;
                var GcDataOperate = new GcDataOperate();
                // The XPath starts with "/", so it is resolved from the owner document's root
                // rather than from DanWeiGCXML itself.
                Gclist = DanWeiGCXML.SelectSingleNode("/项目/取费文件/工程量清单");
                if (Gclist == null)
                {
                    MessageBox.Show("读取单位工程" + UnitProjectCode2 + "的工程量清单出错!", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // This section is optional; when it is absent the loop below adds nothing and sfdf
                // stays empty.
                ZhysList = DanWeiGCXML.SelectSingleNode("/项目/招投标/招标/主要材料设备");

                // sfdf is the working list of main-material rows; entries are removed from it
                // between passes so that each row is emitted into gDicFbfx at most once.
                List<CostItem3> sfdf = new List<CostItem3>();
                //主要材料设备

                dwgc.dwgc_data.gGchz.gDicDwhz.Clear();
                {

                    // Each child must contain every tag read below. A missing tag makes the [0]
                    // index return null, and the resulting NullReferenceException is reported by
                    // the catch block.
                    bool bDefBz = true;
                    if (ZhysList != null)
                    foreach (XmlElement Child in ZhysList)
                    {
                        var curMa = new CostItem3();
                        // Ysid is incremented before it is assigned, so every row created in this
                        // method gets the next value of one shared counter.
                        dwgc.dwgc_data.Ysid += 1;
                        curMa.Ysid = dwgc.dwgc_data.Ysid;
                        curMa.Xh = Child.GetElementsByTagName("序号")[0].InnerText;
                        curMa.Bh = Child.GetElementsByTagName("材料名称")[0].InnerText;
                        curMa.Mc = Child.GetElementsByTagName("规格型号")[0].InnerText;
                        curMa.Xmlb = Child.GetElementsByTagName("项目类别")[0].InnerText;
                        curMa.Bzbh = Child.GetElementsByTagName("价格标准编号")[0].InnerText;
                        curMa.Jsgs = Child.GetElementsByTagName("计算公式")[0].InnerText;
                        curMa.Zhhj = Child.GetElementsByTagName("金额")[0].InnerText.StringToDecimal();
                        curMa.Bz = Child.GetElementsByTagName("备注")[0].InnerText;
                        // 200 only marks these as temporary rows; they are never added to gDicFbfx
                        // themselves, and only copies with Fbcch 1 are added.
                        curMa.Fbcch = 200;
                        sfdf.Add(curMa);
                        // The same XML fields are also recorded as a summary row (fee number,
                        // name, amount, basis, category) in gDicDwhz, which was cleared above, so
                        // repeated loads do not accumulate entries.
                        var A = new GcDwhzRecord();
                        A.Xh = Child.GetElementsByTagName("序号")[0].InnerText;
                        A.FyBh = Child.GetElementsByTagName("材料名称")[0].InnerText;
                        A.FyMc = Child.GetElementsByTagName("规格型号")[0].InnerText;
                        A.Je = Child.GetElementsByTagName("金额")[0].InnerText.StringToDecimal();
                        A.Jsyj = Child.GetElementsByTagName("备注")[0].InnerText;
                        A.Xmlb = Child.GetElementsByTagName("项目类别")[0].InnerText;
                        dwgc.dwgc_data.gGchz.gDicDwhz.Add(A);
                    }

                    // The default-remark mode holds when every non-empty remark other than "暂列金额"
                    // contains "80自筹". With no such remarks it is vacuously true, so an empty sfdf
                    // starts as true here.
                    bDefBz = sfdf.Where(_ => _.Bz != "").Where(_ => _.Bz != "暂列金额").All(_ => _.Bz.Contains("80自筹"));
                    if (bDefBz)
                    {
                        // Even when the remarks qualify, the mode also needs a row with Bit == 1
                        // whose Bzbh contains "80自筹" and the looked-up text. For an empty sfdf
                        // item is null, so bDefBz ends false.
                        var item = sfdf.Where(_ => _.Bit == 1).FirstOrDefault(_ => _.Bzbh.Contains("80自筹"));
                        if (item == null || item.Bzbh.Contains(StringTable.StringLookup.GetString(61438)) == false) bDefBz = false;
                    }



                    //临时预留设备材料 清空
                    dwgc.dwgc_data.gZhys.gDicFbfx.RemoveAll(_ => _.JhzjLx == 0 && _.DataType == eZhysDataType.Cailiao_YuLiuJianZan);

                    // The first pass emits only rows of the 21838 category, so they come before
                    // the quantity items imported below; they are removed from sfdf later so they
                    // are not emitted a second time.
                    foreach (var item in sfdf)
                    {
                        if (item.Xmlb == StringTable.StringLookup.GetString(21838))
                        {
                            var c = new CostItem3();
                            dwgc.dwgc_data.Ysid += 1;
                            c.Ysid = dwgc.dwgc_data.Ysid;
                            c.Bh = item.Xh;
                            // In default-remark mode the displayed name comes from the price
                            // standard number field, otherwise from the specification text.
                            c.Mc = bDefBz ? item.Bzbh : item.Mc;
                            c.Zhmc = c.Mc;
                            c.Zhhj = item.Zhhj;
                            c.Bz = "";
                            c.Code = StringTable.StringLookup.GetString(77578);
                            c.Qdlb = 0;
                            c.Fbcch = 1;
                            c.Xmlb = item.Xmlb;
                            dwgc.dwgc_data.gZhys.gDicFbfx.Add(c);
                        }
                    }

                    int i = 1;
                    // The index is 1-based and runs up to Count inclusive, so Item(i - 1) visits
                    // each child once; only elements named "工程量" are imported, together with their
                    // children.
                    for (; !(i > Gclist.ChildNodes.Count); i++)
                    {
                        if (Gclist.ChildNodes.Item(i - 1).Name == "工程量")
                        {
                            Dwgc = Gclist.ChildNodes.Item(i - 1);
                            ImportItemWithChildren(Dwgc, DanWeiGCXML, nType, dwgc);
                        }
                    }

                    //材料   同时删除已确定的
                    sfdf.RemoveAll(_ => _.Sfdf == true || _.Xmlb == StringTable.StringLookup.GetString(21838));
                    // These are the rows with JhzjLx > 1 present after the import; their level is
                    // derived from the row whose Bh equals their Bzbh.
                    List<CostItem3> Gcsbcls = dwgc.dwgc_data.gZhys.gDicFbfx.Where(_ => _.JhzjLx > 1).ToList();

                    foreach (var sbcl in Gcsbcls)
                    {
                        // This is a single pass in list order, so a parent must come before its
                        // child to pass on its updated level. For example, row A with no parent
                        // gets 2, and then B with Bzbh = A.Bh gets 3. A row that names itself also
                        // gets 2.
                        var parent = Gcsbcls.FirstOrDefault(_ => _.Bh == sbcl.Bzbh);
                        if (parent == null || parent.Equals(sbcl))
                        {
                            sbcl.Fbcch = 2;
                        }
                        else
                        {
                            sbcl.Fbcch = parent.Fbcch + 1;
                        }
                    }

                    // This second pass emits all remaining rows at level 1. Rows outside the 19158
                    // category get Code/Jsgs by category, and the 21868 category is renamed. Rows
                    // in that category also trigger ImportNestedGroups once per row.
                    foreach (var item in sfdf)
                    {
                        if (item.Xmlb != StringTable.StringLookup.GetString(19158))
                        {
                            var c = new CostItem3();
                            dwgc.dwgc_data.Ysid += 1;
                            c.Ysid = dwgc.dwgc_data.Ysid;
                            c.Bh = item.Xh;
                            c.Mc = bDefBz ? item.Bzbh : item.Mc;
                            c.Zhmc = c.Mc;
                            c.Zhhj = item.Zhhj;
                            c.Bz = "";
                            c.Xmlb = item.Xmlb;

                            string xmlb = item.Xmlb;
                            if (xmlb == StringTable.StringLookup.GetString(21868))
                            {
                                c.Xmlb = StringTable.StringLookup.GetString(58962);
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(21862))
                            {
                                c.Code = StringTable.StringLookup.GetString(77578);
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(21844))
                            {
                                c.Code = StringTable.StringLookup.GetString(159010);
                                c.Jsgs = StringTable.StringLookup.GetString(159022);
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(21850))
                            {
                                c.Code = StringTable.StringLookup.GetString(85140);
                                c.Jsgs = StringTable.StringLookup.GetString(159064);
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(19164))
                            {
                                c.Code = StringTable.StringLookup.GetString(159016);
                                // For this category the calculation formula is just the amount as
                                // text, e.g. an amount of 1500.00 becomes "1500.00".
                                c.Jsgs = c.Zhhj.ToString();
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(21856))
                            {
                                c.Code = StringTable.StringLookup.GetString(122170);
                                c.Jsgs = StringTable.StringLookup.GetString(159074);
                                // If several rows fall in this category, the last one processed
                                // sets dwgc.Zzj.
                                dwgc.Zzj = c.Zhhj;
                            }
                            c.Qdlb = 0;
                            c.Fbcch = 1;
                            // Xmlb was set from the source row above, so the assignment in the
                            // 21868 branch is the only override that lasts.
                            dwgc.dwgc_data.gZhys.gDicFbfx.Add(c);
                        }
                        else
                        {
                            var c = new CostItem3();
                            dwgc.dwgc_data.Ysid += 1;
                            c.Ysid = dwgc.dwgc_data.Ysid;
                            c.Bh = item.Xh;
                            c.Mc = bDefBz ? item.Bzbh : item.Mc;
                            c.Zhmc = c.Mc;
                            c.Zhhj = item.Zhhj;
                            c.Bz = "";

                            string xmlb = item.Xmlb;
                            if (xmlb == StringTable.StringLookup.GetString(21862))
                            {
                                c.Code = StringTable.StringLookup.GetString(77578);
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(21844))
                            {
                                c.Code = StringTable.StringLookup.GetString(159010);
                                c.Jsgs = StringTable.StringLookup.GetString(159022);
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(21850))
                            {
                                c.Code = StringTable.StringLookup.GetString(85140);
                                c.Jsgs = StringTable.StringLookup.GetString(159064);
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(19158))
                            {
                                c.Code = StringTable.StringLookup.GetString(48404);
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(19164))
                            {
                                c.Code = StringTable.StringLookup.GetString(159016);
                                c.Jsgs = c.Zhhj.ToString();
                            }
                            else if (xmlb == StringTable.StringLookup.GetString(21856))
                            {
                                c.Code = StringTable.StringLookup.GetString(122170);
                                c.Jsgs = StringTable.StringLookup.GetString(159074);
                                dwgc.Zzj = c.Zhhj;
                            }
                            c.Qdlb = 0;
                            c.Fbcch = 1;
                            c.Xmlb = item.Xmlb;
                            dwgc.dwgc_data.gZhys.gDicFbfx.Add(c);

                            // Called once per row in this category, with level 2 for the groups it
                            // imports.
                            ImportNestedGroups(DanWeiGCXML, dwgc, 2);
                        }

                    }

                }
                #region 数据整理

                // From here on sfdf is no longer used; the loop below normalises every row in
                // gDicFbfx, including the ones just added.
                sfdf.Clear();
                foreach (var ysitem in dwgc.dwgc_data.gZhys.gDicFbfx)
                {
                    // Rows with level -1 are skipped entirely and keep their values unchanged.
                    if (ysitem.Fbcch == -1)
                    {
                        continue;
                    }

                    string RQJCS = ysitem.Code;
                    // Rows whose Code is one of these values are lump-sum style entries: a zero
                    // quantity is replaced by 1 before the unit conversion below.
                    if (RQJCS == StringTable.StringLookup.GetString(77578)
                        || RQJCS == StringTable.StringLookup.GetString(159010)
                        || RQJCS == StringTable.StringLookup.GetString(85140)
                        || RQJCS == StringTable.StringLookup.GetString(48404)
                        || RQJCS == StringTable.StringLookup.GetString(150846)
                        || RQJCS == StringTable.StringLookup.GetString(150854)
                        || RQJCS == StringTable.StringLookup.GetString(150862)
                        || RQJCS == StringTable.StringLookup.GetString(159016)
                        || RQJCS == StringTable.StringLookup.GetString(84464)
                        || RQJCS == StringTable.StringLookup.GetString(122170))
                    {
                        EnsureQuantityDefaults(ysitem);
                    }

                    {

                        // Every row with a nonzero level gets quota mark "30"; level-0 rows get
                        // their mark in the block further down.
                        if (ysitem.Fbcch != 0) ysitem.Zybj = "30";
                        ysitem.QdtzEnable = false;


                        #region 算值

                        // Defaults first: factor 1 and purchase unit equal to the budget unit.
                        // Each matching prefix check below then overrides all three values, and a
                        // later match replaces an earlier one.
                        ysitem.Zhxs = 1;
                        ysitem.Cysl = ysitem.Yssl * ysitem.Zhxs;
                        ysitem.Cgdw = ysitem.Dw;


                        // Example: with Dw "百米" and Yssl 3, Zhxs becomes 10, Cysl becomes 30, and
                        // Cgdw becomes the text that follows the two-character prefix.
                        if (ysitem.Dw.Left(2) == "百米")
                        {
                            ysitem.Zhxs = 10;
                            ysitem.Cysl = ysitem.Yssl * ysitem.Zhxs;
                            ysitem.Cgdw = ysitem.Dw.Right(ysitem.Dw.Length - 2);
                        }

                        if (ysitem.Dw.Left(3) == "百立方")
                        {
                            ysitem.Zhxs = 10;
                            ysitem.Cysl = ysitem.Yssl * ysitem.Zhxs;
                            ysitem.Cgdw = ysitem.Dw.Right(ysitem.Dw.Length - 3);
                        }

                        // This prefix comes from the string table, and a match gives factor 100.
                        if (ysitem.Dw.Left(3) == StringTable.StringLookup.GetString(61438))
                        {
                            ysitem.Zhxs = 100;
                            ysitem.Cysl = ysitem.Yssl * ysitem.Zhxs;
                            ysitem.Cgdw = ysitem.Dw.Right(ysitem.Dw.Length - 3);
                        }

                        if (ysitem.Dw.Left(4) == "十千克")
                        {
                            ysitem.Zhxs = 1000;
                            ysitem.Cysl = ysitem.Yssl * ysitem.Zhxs;
                            ysitem.Cgdw = ysitem.Dw.Right(ysitem.Dw.Length - 4);
                        }

                        if (ysitem.Dw.Left(5) == "十立方米")
                        {
                            ysitem.Zhxs = 10000;
                            ysitem.Cysl = ysitem.Yssl * ysitem.Zhxs;
                            ysitem.Cgdw = ysitem.Dw.Right(ysitem.Dw.Length - 5);
                        }
                        #endregion

                        // Only level-0 rows get a quota library, quota mark, item kind and
                        // fee-rate id here.
                        if (ysitem.Fbcch == 0)
                        {
                            if (nType == 2) AddFallbackDecomposition(dwgc, ysitem);
                            // Numbers starting "YY" are marked as kind "赢五" with an empty quota
                            // mark; all other rows are tied to ProjectId and take the mark
                            // returned by GcDataArrange.GetZyBjByDekID.
                            if (ysitem.Bh.Left(2) == "YY")
                            {
                                ysitem.Zmlb = "赢五";
                                ysitem.Zybj = "";
                            }
                            else
                            {
                                ysitem.DekID = ProjectId;
                                ysitem.Zybj = GcDataArrange.GetZyBjByDekID(ProjectId);
                                ysitem.Zmlb = "清单";
                            }

                            // The fee-rate id comes from the first unit price record that matches
                            // the processed number, when there is one.
                            string mc = HardwareInfo.MingChengChuLi(ysitem.Bh);
                            DwgjRecord dwgj = DbEntrance.getInstance().DwgjFromDebh(ProjectId, mc, false).FirstOrDefault();
                            if (dwgj != null)
                            {
                                ysitem.Qfid = dwgj.QfID;
                            }
                            // When the lookup left no positive id, SetFL_FromQfid fills the rates;
                            // its last argument is the negation of SkipSummary.
                            if (ysitem.Qfid <= 0)
                                SetFL_FromQfid(XmProjectData, dwgc, ysitem, (SkipSummary == false) ? true : false);
                        }

                    }
                }

                #endregion

                return true;
            }
            catch (Exception ex)
            {
                // Any failure in the import, including missing XML tags, is reported with the unit
                // code, and the method returns false.
                MessageBox.Show("异常" + ex.Message + "！在单位工程" + UnitProjectCode2 + "内!", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 默认数量为一
        /// 20151224
        /// </summary>
        private void EnsureQuantityDefaults(CostItem3 item)
        {
            // Only a zero quantity is changed. Cysl is set to 1 here, but the caller then
            // recomputes it as Yssl times the unit factor, e.g. 1 × 10 for a "百米" unit.
            if (item.Yssl == 0)
            {
                item.Yssl = 1;
                item.Cysl = 1;
            }
        }
    }
       
}
