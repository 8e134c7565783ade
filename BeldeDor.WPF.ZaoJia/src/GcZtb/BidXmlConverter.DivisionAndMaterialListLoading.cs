/*
 * Reads one unit project's section of a bid XML document into the cost model held by a
 * ZaoJia_Property. LoadDivisionItems turns each summary row into a top-level CostItem3 and a
 * matching GcDwhzRecord, then passes the row to ImportItemNodes. A second pass over the whole
 * gDicFbfx list fills default quantities, unit conversion factors and, for level-0 items, catalog
 * data. The other two loaders fill the provisional-material and equipment lists from their own
 * sections. Each loader clears its target list before filling it, and reports failure through a
 * message box and a false return rather than by throwing.
 */
using System;
using System.Linq;
using System.Xml;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions; 

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {
        /// <summary>
        /// Returns true once both passes finish, and false when the dwgcsx section is absent or any
        /// read throws. dwgc is dereferenced without a check, so callers pass a real instance.
        /// nType only matters in the second pass: the value 2 adds AddMatchingRcj for level-0
        /// items.
        /// </summary>
        public bool LoadDivisionItems(ref XmlNode DanWeiGCXML, int nType, ZaoJia_Property dwgc=null)
        {
            try
            {
                //单位工程属性
                XmlNode dwgcsxxml = null;
                XmlNode dwgcsxNode = null;
                BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataOperate gcHelper = new BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataOperate();

                //    //查找单位工程属性
                dwgcsxxml = DanWeiGCXML.SelectSingleNode("dwgcsx");
                //    //没有找到单位工程则跳出
                if (dwgcsxxml == null)
                {
                    // The message names ProjectCode, and nothing in dwgc has been cleared yet when
                    // this early exit is taken.
                    System.Windows.Forms.MessageBox.Show("标段工程" + ProjectCode + "中第一行不是属性行，请修改后重试！", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }


                dwgc.dwgc_data.gZhys.gDicFbfx.RemoveAll(delegate(CostItem3 zhys) { return false; });
                // Clearing here means that after a successful run gDicDwhz holds one GcDwhzRecord
                // per dwgchzxx row, in document order, all added by AddUnitSummary.
                dwgc.dwgc_data.gGchz.gDicDwhz.Clear();

                //    // 遍历每一个单位属性xml，并读取数据
                for (int i = 1; i <= dwgcsxxml.ChildNodes.Count; i++)

                {
                    // Only dwgchzxx children become summary rows; any other child of dwgcsx is
                    // skipped.
                    if (dwgcsxxml.ChildNodes.Item(i - 1).Name == "dwgchzxx")
                    {

                        dwgcsxNode = dwgcsxxml.ChildNodes.Item(i - 1);

                        ///费用子项
                        CostItem3 fyzxTemp = new CostItem3();
                        // The counter on dwgc_data is incremented before it is assigned, so the
                        // row gets the next id after the last one issued. For example, a counter
                        // at 5 gives this row 6.
                        dwgc.dwgc_data.Ysid++;
                        fyzxTemp.Ysid = dwgc.dwgc_data.Ysid;
                        // GetNamedItem returns null for an absent attribute, so a missing bh, mc,
                        // mark, cbhj, xmlb or memo throws here and ends in the catch below.
                        fyzxTemp.Bh = dwgcsxNode.Attributes.GetNamedItem("bh").Value;
                        fyzxTemp.Mc = dwgcsxNode.Attributes.GetNamedItem("mc").Value;
                        fyzxTemp.Zhmc = fyzxTemp.Mc;
                        fyzxTemp.Code = dwgcsxNode.Attributes.GetNamedItem("mark").Value;
                        fyzxTemp.Zhhj = dwgcsxNode.Attributes.GetNamedItem("cbhj").Value.StringToDecimal();
                        fyzxTemp.Xmlb = dwgcsxNode.Attributes.GetNamedItem("xmlb").Value;
                        // For a fixed set of categories, the xmlb text replaces the mark-derived
                        // Code, and some of them also set Jsgs to "JZF". The second pass switches
                        // on these codes.
                        if (fyzxTemp.Xmlb == "部优质工程费")
                        {
                            fyzxTemp.Code = "TSZJ01";
                        }
                        if (fyzxTemp.Xmlb == "自优质工程费")
                        {
                            fyzxTemp.Code = "TSZJ02";
                        }
                        if (fyzxTemp.Xmlb == "仪器设备营改增税额已计入总价措施费")
                        {
                            fyzxTemp.Code = "YJSBJRZJ";
                            fyzxTemp.Jsgs = "JZF";
                        }
                        if (fyzxTemp.Xmlb == "夜间施工增加费")
                        {
                            fyzxTemp.Code = "JR0206";
                            fyzxTemp.Jsgs = "JZF";
                        }

                        // For this category Jsgs holds a number as text: the row total, or the
                        // JSFL attribute parsed by StringToDecimal when the total is 0. JSFL is
                        // only read in that zero case.
                        if (fyzxTemp.Xmlb == "总价措施定额费用")
                        {
                            fyzxTemp.Code = "CSZC";
                            fyzxTemp.Jsgs = fyzxTemp.Zhhj.ToString();
                            if (fyzxTemp.Zhhj == 0)
                            {
                                fyzxTemp.Jsgs = dwgcsxNode.Attributes.GetNamedItem("JSFL").Value.StringToDecimal().ToString();
                            }
                        }

                        if (fyzxTemp.Xmlb == "总承包服务费")
                        {
                            fyzxTemp.Code = "ZCBZL";
                            fyzxTemp.Jsgs = "JZF";
                            // The total is also copied to dwgc.Zzj, so when several rows carry
                            // this category the last one wins.
                            dwgc.Zzj = fyzxTemp.Zhhj;
                        }
                        fyzxTemp.Bz = dwgcsxNode.Attributes.GetNamedItem("memo").Value;

                        // Fbcch 1 marks these as top-level rows. In the second pass they get Zybj
                        // "0.000" and skip the catalog lookup that is reserved for Fbcch 0.
                        fyzxTemp.Qdlb = 0;
                        fyzxTemp.Fbcch = 1;
                        dwgc.dwgc_data.gZhys.gDicFbfx.Add(fyzxTemp);

                        // Each summary row is stored twice: as a CostItem3 in gDicFbfx and as a
                        // GcDwhzRecord in gDicDwhz.
                        AddUnitSummary(dwgc, dwgcsxNode);

                        this.ImportItemNodes(dwgcsxNode, DanWeiGCXML, dwgc, 2);

                    }
                }

                // This pass runs only after every row has been imported, and it walks everything
                // in gDicFbfx at that point, not only the rows created above. Items with Fbcch -1
                // are left untouched.
                foreach (CostItem3 fyzxprivate in dwgc.dwgc_data.gZhys.gDicFbfx)
                {
                    if (fyzxprivate.Fbcch == -1)
                        continue;

                    // For these codes a zero Yssl becomes 1 before Cysl is recomputed below, so
                    // such an item ends up with Cysl equal to Zhxs.
                    switch (fyzxprivate.Code)
                    {
                        case "TSZJ01":
                        case "TSZJ02":
                        case "YJSBJRZJ":
                        case "JR0206":
                        case "CSZC":
                        case "FKGFXM":
                        case "SLCLF":
                        case "ZJXJL":
                        case "13_CSZJ":
                        case "ZCBZL":
                            this.EnsureDefaultQuantity(fyzxprivate);
                            break;
                    }

                    if (fyzxprivate.Fbcch != 0)
                        fyzxprivate.Zybj = "0.000";

                    // Every item starts from factor 1, with Cysl equal to Yssl and Cgdw equal to
                    // Dw. The prefix checks below overwrite all three when Dw begins with a
                    // money-scaled unit.
                    fyzxprivate.QdtzEnable = false;
                    fyzxprivate.Zhxs = 1;
                    fyzxprivate.Cysl = fyzxprivate.Yssl * fyzxprivate.Zhxs;
                    fyzxprivate.Cgdw = fyzxprivate.Dw;

                    if (fyzxprivate.Dw.Left(2) == "元2")
                    {
                        fyzxprivate.Zhxs = 10;
                        fyzxprivate.Cysl = fyzxprivate.Yssl * fyzxprivate.Zhxs;
                        fyzxprivate.Cgdw = fyzxprivate.Dw.Right(fyzxprivate.Dw.Length - 2);

                    }

                    if (fyzxprivate.Dw.Left(3) == "10元")
                    {
                        fyzxprivate.Zhxs = 10;
                        fyzxprivate.Cysl = fyzxprivate.Yssl * fyzxprivate.Zhxs;
                        fyzxprivate.Cgdw = fyzxprivate.Dw.Right(fyzxprivate.Dw.Length - 3);
                    }

                    // Example: Dw "百元" with Yssl 3 gives Zhxs 100, Cysl 300, and Cgdw set to
                    // whatever follows the two-character prefix.
                    if (fyzxprivate.Dw.Left(2) == "百元")
                    {
                        fyzxprivate.Zhxs = 100;
                        fyzxprivate.Cysl = fyzxprivate.Yssl * fyzxprivate.Zhxs;
                        fyzxprivate.Cgdw = fyzxprivate.Dw.Right(fyzxprivate.Dw.Length - 2);
                    }

                    if (fyzxprivate.Dw.Left(5) == "1000元")
                    {
                        fyzxprivate.Zhxs = 1000;
                        fyzxprivate.Cysl = fyzxprivate.Yssl * fyzxprivate.Zhxs;
                        fyzxprivate.Cgdw = fyzxprivate.Dw.Right(fyzxprivate.Dw.Length - 4);
                    }

                    if (fyzxprivate.Dw.Left(2) == "万元")
                    {
                        fyzxprivate.Zhxs = 10000;
                        fyzxprivate.Cysl = fyzxprivate.Yssl * fyzxprivate.Zhxs;
                        fyzxprivate.Cgdw = fyzxprivate.Dw.Right(fyzxprivate.Dw.Length - 2);
                    }

                    // Only Fbcch 0 items get catalog data. When nType is 2, AddMatchingRcj is
                    // called for them first.
                    if (fyzxprivate.Fbcch == 0)
                    {
                        if (nType == 2)
                            AddMatchingRcj(dwgc, fyzxprivate);


                        // A Bh beginning with "JR" is classed as 分部分项工程量清单 with an empty Zybj. Any
                        // other item takes DefaultCatalogCode as DekID, the Zybj looked up for
                        // that code, and the 措施项目费 class.
                        if (fyzxprivate.Bh.Left(2) == "JR")
                        {
                            fyzxprivate.Zmlb = "分部分项工程量清单";
                            fyzxprivate.Zybj = "";
                        }
                        else
                        {
                            fyzxprivate.DekID = DefaultCatalogCode;
                            fyzxprivate.Zybj = BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.GetZyBjByDekID(DefaultCatalogCode);
                            fyzxprivate.Zmlb = "措施项目费";
                        }

                        //更新章节ID
                        DwgjRecord ziya = BeldeDor.WPF.ZaoJia.Models.DbDatas.DbEntrance.getInstance().DwgjFromDebh(DefaultCatalogCode, HardwareInfo.MingChengChuLi(fyzxprivate.Bh), false).FirstOrDefault();
                        if (ziya != null)
                        {
                            fyzxprivate.Qfid = ziya.QfID;
                        }

                        //若取不到子目，现取子目分类
                        if (fyzxprivate.Qfid <= 0)
                            SetFL_FromQfid(XmProjectData, dwgc, fyzxprivate, !SkipRebuild);
                    }
                }

                return true;
            }
            catch (Exception err)
            {
                // Lists cleared and partly refilled before an exception stay that way; the caller
                // only sees false.
                System.Windows.Forms.MessageBox.Show("错误:" + err.Message + "  取单位工程总计表中的" + ProjectCode + "出现了数据读取错误,请联系管理员,并且检查导入的标段本身是否有问题。", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

        }

        /// <summary>
        /// Only a zero Yssl is replaced, and then both Yssl and Cysl become 1; a nonzero quantity
        /// is left as is.
        /// </summary>
        private void EnsureDefaultQuantity(CostItem3 zys)
        {
            if (zys.Yssl == 0)
            {
                zys.Yssl = 1;
                zys.Cysl = 1;
            }
        }

        /// <summary>
        /// Fills gDicZgjcl from the zgjcllb section. It returns false with no message when the
        /// section is missing, and with a message when reading throws.
        /// </summary>
        private bool LoadProvisionalMaterials(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode fbfxxml = null;
                XmlNode fbfxnode = null;
                GcZgjclRecord pZaoJia_GC_Zgjclb = null;

                fbfxxml = DanWeiGCXML.SelectSingleNode("zgjcllb");

                if (fbfxxml == null)
                {
                    return false;
                }

                // The list is cleared only after the section is found, so a missing section leaves
                // the earlier contents in place.
                dwgc.dwgc_data.gGchz.gDicZgjcl.Clear();
                for (int i = 1; i <= fbfxxml.ChildNodes.Count; i++)

                {
                    // Every child node is read, with no name filter; each must carry all nine
                    // attributes or GetNamedItem yields null and the catch runs.
                    fbfxnode = fbfxxml.ChildNodes.Item(i - 1);

                    pZaoJia_GC_Zgjclb = new GcZgjclRecord();
                    //获取序号
                    pZaoJia_GC_Zgjclb.Xh = fbfxnode.Attributes.GetNamedItem("xh").Value;
                    pZaoJia_GC_Zgjclb.Bh = fbfxnode.Attributes.GetNamedItem("bh").Value;
                    // The attribute-to-field pairs are taken as they stand, and the same pairs are
                    // used in LoadEquipmentItems.
                    pZaoJia_GC_Zgjclb.Mc = fbfxnode.Attributes.GetNamedItem("jldw").Value;
                    pZaoJia_GC_Zgjclb.Gg = fbfxnode.Attributes.GetNamedItem("yjfycj").Value;
                    pZaoJia_GC_Zgjclb.Dw = fbfxnode.Attributes.GetNamedItem("zczb").Value;
                    pZaoJia_GC_Zgjclb.Dj = fbfxnode.Attributes.GetNamedItem("zfycj").Value.StringToDecimal();
                    pZaoJia_GC_Zgjclb.Sl = fbfxnode.Attributes.GetNamedItem("sggs").Value.StringToDecimal();
                    pZaoJia_GC_Zgjclb.Hj = fbfxnode.Attributes.GetNamedItem("sgglf").Value.StringToDecimal();

                    pZaoJia_GC_Zgjclb.Bz = fbfxnode.Attributes.GetNamedItem("memo").Value;
                    dwgc.dwgc_data.gGchz.gDicZgjcl.Add(pZaoJia_GC_Zgjclb);
                }
                return true;
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show("错误:" + err.Message + "  取单位工程总计表中的" + ProjectCode + "时出现了数据读取错误,请联系管理员,并且检查导入的标段本身是否有问题。", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Same shape as LoadProvisionalMaterials, but it reads the gljjfbfxxx section into
        /// gDicJpcl as CostJpclbItem records.
        /// </summary>
        private bool LoadEquipmentItems(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode fbfxxml = null;
                XmlNode fbfxnode = null;
                CostJpclbItem pZaoJia_GC_Jpclb = null;

                fbfxxml = DanWeiGCXML.SelectSingleNode("gljjfbfxxx");

                if (fbfxxml == null)
                {
                    return false;
                }

                // As above, the list is cleared only after the section is found; a throw partway
                // leaves it partly filled.
                dwgc.dwgc_data.gGchz.gDicJpcl.Clear();
                for (int i = 1; i <= fbfxxml.ChildNodes.Count; i++)

                {
                    fbfxnode = fbfxxml.ChildNodes.Item(i - 1);

                    pZaoJia_GC_Jpclb = new CostJpclbItem();
                    //获取序号
                    pZaoJia_GC_Jpclb.Xh = fbfxnode.Attributes.GetNamedItem("xh").Value;
                    pZaoJia_GC_Jpclb.Bh = fbfxnode.Attributes.GetNamedItem("bh").Value;
                    pZaoJia_GC_Jpclb.Mc = fbfxnode.Attributes.GetNamedItem("jldw").Value;
                    pZaoJia_GC_Jpclb.Gg = fbfxnode.Attributes.GetNamedItem("yjfycj").Value;
                    pZaoJia_GC_Jpclb.Dw = fbfxnode.Attributes.GetNamedItem("zczb").Value.ToString();
                    pZaoJia_GC_Jpclb.Dj = fbfxnode.Attributes.GetNamedItem("zfycj").Value.StringToDecimal();
                    pZaoJia_GC_Jpclb.Sl = fbfxnode.Attributes.GetNamedItem("sggs").Value.StringToDecimal();
                    pZaoJia_GC_Jpclb.Hj = fbfxnode.Attributes.GetNamedItem("sgglf").Value.StringToDecimal();

                    pZaoJia_GC_Jpclb.Bz = fbfxnode.Attributes.GetNamedItem("memo").Value;
                    dwgc.dwgc_data.gGchz.gDicJpcl.Add(pZaoJia_GC_Jpclb);
                }
                return true;
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show("错误:" + err.Message + "  取单位工程总计表中的" + ProjectCode + "时出现了数据读取错误,请联系管理员,并且检查导入的标段本身是否有问题。", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Builds one summary record from the same dwgchzxx row that LoadDivisionItems turns into a
        /// CostItem3, reading xh, bh, mc, cbhj, memo and xmlb. A missing attribute throws into the
        /// caller's catch.
        /// </summary>
        private void AddUnitSummary(ZaoJia_Property zjzs, XmlNode node)
        {
            GcDwhzRecord dwhzTemp = new GcDwhzRecord();
            ////行内部流水号
            dwhzTemp.Xh = node.Attributes.GetNamedItem("xh").Value;

            // 费用编号
            dwhzTemp.FyBh = node.Attributes.GetNamedItem("bh").Value;

            // 费用名称
            dwhzTemp.FyMc = node.Attributes.GetNamedItem("mc").Value;

            // 金额
            dwhzTemp.Je = node.Attributes.GetNamedItem("cbhj").Value.StringToDecimal();

            // 计算依据
            dwhzTemp.Jsyj = node.Attributes.GetNamedItem("memo").Value;

            // 项目类别
            dwhzTemp.Xmlb = node.Attributes.GetNamedItem("xmlb").Value;

            // Appended without a duplicate check; gDicDwhz is cleared once before the row loop in
            // LoadDivisionItems.
            zjzs.dwgc_data.gGchz.gDicDwhz.Add(dwhzTemp);

           
        }
    }
}
