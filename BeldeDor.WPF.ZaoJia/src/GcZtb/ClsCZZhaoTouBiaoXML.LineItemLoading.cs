/*
 * Reads bid-document XML nodes into the cost-estimate collections held by a ZaoJia_Property: ZGJC
 * records into a summary list, one MC attribute into three directory settings, and nested
 * line-item elements into a flat list. The two recursive walkers map each matching element the
 * same way, tag it with its nesting level and give it the next value of the shared dwgc_data.Ysid
 * counter, so ids continue from whatever the counter held before the call. The notes variant also
 * writes a summary record for each level-1 item and, when m_BolJieShouDezc is set, adds
 * description sub-items and passes each to ReadDetailNodes. Every method dereferences
 * zaojia_Property, so a non-null one is required despite the null default. The two bool methods
 * catch errors, show a message box and return false, while the walkers let exceptions reach their
 * caller.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Windows.Forms;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// 加载招投标目标清单汇总表格
        /// XML结构为：
        /// //STJD/FBFX/ZGJCL/ZGJC/
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="zaojia_Property"></param>
        /// <returns></returns>
        private bool LoadBidItems(ref XmlNode xmlNode, ZaoJia_Property zaojia_Property = null)
        {
            // A missing required attribute (GetNamedItem returns null, so .Value throws) or a null
            // zaojia_Property lands in the catch; records added before the failing node stay in
            // gDicZgjcl.
            try
            {
                XmlNodeList nodeList = null;
                XmlNode xmlNodeSelect = null;

                //查找所有的子节点
                nodeList = xmlNode.SelectNodes("ZGJC");

                // No ZGJC children counts as success: true is returned and nothing is added.
                if (nodeList.Count == 0)
                {
                    return true;
                }

                //循环遍历各节点
                for (int i = 1; i <= nodeList.Count; i++)
                {
                    // The loop counter is 1-based, so the index is shifted back for the 0-based
                    // Item call.
                    xmlNodeSelect = nodeList.Item(i - 1);
                    var clsZaoJia_GCZgjclb = new GcZgjclRecord();

                    //BH MC GG DW DJ SL HJ
                    clsZaoJia_GCZgjclb.Bh = xmlNodeSelect.Attributes.GetNamedItem("BH").Value;
                    clsZaoJia_GCZgjclb.Mc = xmlNodeSelect.Attributes.GetNamedItem("MC").Value;
                    clsZaoJia_GCZgjclb.Gg = xmlNodeSelect.Attributes.GetNamedItem("GG").Value;
                    clsZaoJia_GCZgjclb.Dw = xmlNodeSelect.Attributes.GetNamedItem("DW").Value;
                    // DJ, SL and HJ are each converted on their own; HJ is stored as read and is
                    // not recomputed from DJ times SL.
                    clsZaoJia_GCZgjclb.Dj = xmlNodeSelect.Attributes.GetNamedItem("DJ").Value.StringToDecimal();
                    clsZaoJia_GCZgjclb.Sl = xmlNodeSelect.Attributes.GetNamedItem("SL").Value.StringToDecimal();
                    clsZaoJia_GCZgjclb.Hj = xmlNodeSelect.Attributes.GetNamedItem("HJ").Value.StringToDecimal();


                    //sfsb
                    clsZaoJia_GCZgjclb.IsSb = xmlNodeSelect.Attributes.GetNamedItem("SFDK").Value == "2" ? false : true;


                    //跟新到目录字典中
                    zaojia_Property.dwgc_data.gGchz.gDicZgjcl.Add(clsZaoJia_GCZgjclb);

                }
                return true;
            }
            catch (Exception ex)
            {
                // UnitProjectNo is appended so the message shows which unit project failed;
                // returning false lets the caller stop or carry on.
                MessageBox.Show(@"加载招投标目标清单汇总表发生异常：" + ex.Message + "[" + UnitProjectNo + "]", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

        }


        /// <summary>
        /// 加载目录
        /// XML结构为：
        /// //STJD/FBFX/MLCSJB/TSlJY/
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="zaojia_Property"></param>
        /// <returns></returns>
        private bool ApplyNodeAttributes(ref XmlNode xmlNode, ZaoJia_Property zaojia_Property = null)
        {
            try
            {
                XmlNode xmlNodeSelect = null;

                xmlNodeSelect = xmlNode;
                //目录信息
                if (xmlNodeSelect != null)
                {
                    // DM_DWGC, MC_DWGC and MC_MULU under "MuLu" all receive the same MC attribute
                    // value.
                    zaojia_Property.SetValue("MuLu", "DM_DWGC", xmlNodeSelect.Attributes.GetNamedItem("MC").Value);
                    zaojia_Property.SetValue("MuLu", "MC_DWGC", xmlNodeSelect.Attributes.GetNamedItem("MC").Value);
                    zaojia_Property.SetValue("MuLu", "MC_MULU", xmlNodeSelect.Attributes.GetNamedItem("MC").Value);
                }



                // A null node skips all three writes but still returns true.
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(@"加载项目信息发生异常：" + ex.Message + "[" + UnitProjectNo + "]", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

        }

        /// <summary>
        /// 加载分部分项
        /// XML结果：
        /// //FBFX/ZHYS/ZHY/XMYS/BGFS/YS
        /// </summary>
        /// <param name="nodeTemp">XML节点</param>
        /// <param name="nodeHead">父节点</param>
        /// <param name="zaojia_Property"></param>
        private void LoadLineItems(XmlNode nodeTemp, XmlNode nodeHead, ZaoJia_Property zaojia_Property = null, int iBj = 1)
        {
            XmlNode nodeBz;
            // Recursion base case: a node with no children returns at once; a node whose children
            // have no matching name also adds nothing.
            if (nodeTemp.ChildNodes.Count < 1) return;

            // Level passed to matching children; a top-level call with iBj 1 stores Fbcch 1 on
            // direct matches, 2 on their matches, and so on.
            int iCount_ = iBj + 1;
            for (int i = 1; i <= nodeTemp.ChildNodes.Count; i++)
            {
                // Only child elements named ProjectZhys are taken; text, comments and other
                // elements are skipped along with everything beneath them.
                if (nodeTemp.ChildNodes.Item(i - 1).Name == ProjectZhys)
                {
                    nodeBz = nodeTemp.ChildNodes.Item(i - 1);
                    var clsZaoJia_GCZhys = new CostItem3();

                    //给字段赋值
                    zaojia_Property.dwgc_data.Ysid++;
                    // The shared counter is incremented before copying, so ids are consecutive in
                    // depth-first order with each parent numbered before its children; starting
                    // from 0, the first item gets 1.
                    clsZaoJia_GCZhys.Ysid = zaojia_Property.dwgc_data.Ysid;
                    clsZaoJia_GCZhys.Bh = nodeBz.Attributes.GetNamedItem("MBBH").Value; // 编号
                    clsZaoJia_GCZhys.Mc = nodeBz.Attributes.GetNamedItem("MC").Value;//名称
                    clsZaoJia_GCZhys.Zhmc = clsZaoJia_GCZhys.Mc;
                    clsZaoJia_GCZhys.Dw = nodeBz.Attributes.GetNamedItem("DW").Value;//单位
                    clsZaoJia_GCZhys.Yssl = nodeBz.Attributes.GetNamedItem("SL").Value.StringToDecimal();//预算数量
                    clsZaoJia_GCZhys.Zhdj = nodeBz.Attributes.GetNamedItem("DJ").Value.StringToDecimal();//组合单价
                    clsZaoJia_GCZhys.Zhhj = nodeBz.Attributes.GetNamedItem("HJ").Value.StringToDecimal();//组合合价
                    // ISZD is the only optional attribute here; when absent, IsZd keeps its
                    // default, and only the value "Y" sets it true.
                    if (nodeBz.Attributes.GetNamedItem("ISZD") != null)
                    {
                        clsZaoJia_GCZhys.IsZd = nodeBz.Attributes.GetNamedItem("ISZD").Value == "Y" ? true : false;//是否有指定价格
                    }
                    clsZaoJia_GCZhys.Bz = nodeBz.Attributes.GetNamedItem("BZ").Value;//备注
                    clsZaoJia_GCZhys.Qdlb = 0;
                    clsZaoJia_GCZhys.Code = nodeBz.Attributes.GetNamedItem("MODENAME").Value;
                    // Fbcch records nesting depth, starting at iBj for this level.
                    clsZaoJia_GCZhys.Fbcch = iBj;

                    // A designated, non-zero unit price becomes the formula text, but the switch
                    // below overwrites Jsgs for the 03, 04, 06 and 07 categories.
                    if (clsZaoJia_GCZhys.IsZd)
                    {
                        if (clsZaoJia_GCZhys.Zhdj != 0)
                        {
                            clsZaoJia_GCZhys.Jsgs = clsZaoJia_GCZhys.Zhdj.ToString();
                        }
                    }

                    //依据费用编码识别类别
                    switch (clsZaoJia_GCZhys.Code)
                    {
                        // MODENAME picks the category code stored in Xmlb.
                        case ZCGTGTGCZAOJIAGHCODE.虚拟项目:
                            clsZaoJia_GCZhys.Xmlb = "02";
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.引用分部:
                            clsZaoJia_GCZhys.Xmlb = "03";
                            clsZaoJia_GCZhys.Jsgs = ("组价");
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.引用分项:
                            clsZaoJia_GCZhys.Xmlb = "04";
                            clsZaoJia_GCZhys.Jsgs = ("组价");
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.组价列:
                            clsZaoJia_GCZhys.Xmlb = "05";
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.固定施工措施费:
                            clsZaoJia_GCZhys.Xmlb = "06";
                            // The formula is the total as text; when the total is 0 the XYWMS text
                            // is used instead, and this is the only branch that reads XYWMS, so
                            // only such items need it.
                            clsZaoJia_GCZhys.Jsgs = (clsZaoJia_GCZhys.Zhhj.ToString());
                            if (clsZaoJia_GCZhys.Zhhj == 0)
                            {
                                clsZaoJia_GCZhys.Jsgs = (nodeBz.Attributes.GetNamedItem("XYWMS").Value);
                            }
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.分部组合措施费:
                            clsZaoJia_GCZhys.Xmlb = "07";
                            clsZaoJia_GCZhys.Jsgs = ("组价");
                            // Each item of this category overwrites Zzj, so after the walk it
                            // holds the total of the last one in document order.
                            zaojia_Property.Zzj = clsZaoJia_GCZhys.Zhhj;
                            break;
                        // These two codes, and any code not listed, leave Xmlb unset.
                        case ZCGTGTGCZAOJIAGHCODE.组合分项:
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.分项组合工程量:
                            break;
                    }

                    //跟新到目录字典中
                    zaojia_Property.dwgc_data.gZhys.gDicFbfx.Add(clsZaoJia_GCZhys);

                    // The item is added before recursing, so in gDicFbfx every parent precedes its
                    // descendants; nodeHead is passed down unchanged.
                    LoadLineItems(nodeBz, nodeHead, zaojia_Property, iCount_);
                }
            }
        }

        /// <summary>
        /// 清理数据异常数据
        /// </summary>
        /// <param name="clsFbfx"></param>
        private void ApplyDefaultQuantity(CostItem3 clsFbfx)
        {
            // A zero quantity becomes 1 in both Yssl and Cysl; a non-zero quantity leaves both
            // fields untouched.
            if (clsFbfx.Yssl 
                == 0)
            {
                clsFbfx.Yssl = 1;
                clsFbfx.Cysl = 1;
            }
        }


        
        /// <summary>
        /// 加载分部分项
        /// XML结果：
        /// //FBFX/ZHYS/ZHY/XMYS/BGFS/YS
        /// </summary>
        /// <param name="nodeTemp">XML节点</param>
        /// <param name="nodeHead">父节点</param>
        /// <param name="zaojia_Property"></param>
        private void LoadLineItemsWithNotes(XmlNode nodeTemp, XmlNode nodeHead, ZaoJia_Property zaojia_Property = null, int iBj = 1)
        {
            XmlNode nodeBz;
            // Same base case as LoadLineItems; the per-item mapping and classification below match
            // it, with extra steps for level-1 summaries and descriptions.
            if (nodeTemp.ChildNodes.Count < 1) return;

            int iCount_ = iBj + 1;
            for (int i = 1; i <= nodeTemp.ChildNodes.Count; i++)
            {
                if (nodeTemp.ChildNodes.Item(i - 1).Name == ProjectZhys)
                {
                    nodeBz = nodeTemp.ChildNodes.Item(i - 1);
                    var clsZaoJia_GCZhys = new CostItem3();

                    //给字段赋值
                    zaojia_Property.dwgc_data.Ysid++;
                    clsZaoJia_GCZhys.Ysid = zaojia_Property.dwgc_data.Ysid;
                    clsZaoJia_GCZhys.Bh = nodeBz.Attributes.GetNamedItem("MBBH").Value; // 编号
                    clsZaoJia_GCZhys.Mc = nodeBz.Attributes.GetNamedItem("MC").Value;//名称
                    clsZaoJia_GCZhys.Zhmc = clsZaoJia_GCZhys.Mc;
                    clsZaoJia_GCZhys.Dw = nodeBz.Attributes.GetNamedItem("DW").Value;//单位
                    clsZaoJia_GCZhys.Yssl = nodeBz.Attributes.GetNamedItem("SL").Value.StringToDecimal();//预算数量
                    clsZaoJia_GCZhys.Zhdj = nodeBz.Attributes.GetNamedItem("DJ").Value.StringToDecimal();//组合单价
                    clsZaoJia_GCZhys.Zhhj = nodeBz.Attributes.GetNamedItem("HJ").Value.StringToDecimal();//组合合价
                    if (nodeBz.Attributes.GetNamedItem("ISZD") != null)
                    {
                        clsZaoJia_GCZhys.IsZd = nodeBz.Attributes.GetNamedItem("ISZD").Value == "Y" ? true : false;//是否有指定价格
                    }
                    clsZaoJia_GCZhys.Bz = nodeBz.Attributes.GetNamedItem("BZ").Value;//备注
                    clsZaoJia_GCZhys.Qdlb = 0;
                    clsZaoJia_GCZhys.Code = nodeBz.Attributes.GetNamedItem("MODENAME").Value;
                    clsZaoJia_GCZhys.Fbcch = iBj;
                    // Only top-level items (iBj 1) get a summary record in gDicDwhz, written
                    // before this item enters gDicFbfx; LoadCostItem always reads XYWMS, so
                    // top-level nodes here need that attribute.
                    if (iBj == 1)
                    {
                        //子节点赋值
                        LoadCostItem(zaojia_Property, nodeBz);
                    }
                    if (clsZaoJia_GCZhys.IsZd)
                    {
                        if (clsZaoJia_GCZhys.Zhdj != 0)
                        {
                            clsZaoJia_GCZhys.Jsgs = clsZaoJia_GCZhys.Zhdj.ToString();
                        }
                    }

                    //依据费用编码识别类别
                    switch (clsZaoJia_GCZhys.Code)
                    {
                        case ZCGTGTGCZAOJIAGHCODE.虚拟项目:
                            clsZaoJia_GCZhys.Xmlb = "02";
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.引用分部:
                            clsZaoJia_GCZhys.Xmlb = "03";
                            clsZaoJia_GCZhys.Jsgs = ("组价");
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.引用分项:
                            clsZaoJia_GCZhys.Xmlb = "04";
                            clsZaoJia_GCZhys.Jsgs = ("组价");
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.组价列:
                            clsZaoJia_GCZhys.Xmlb = "05";
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.固定施工措施费:
                            clsZaoJia_GCZhys.Xmlb = "06";
                            clsZaoJia_GCZhys.Jsgs = (clsZaoJia_GCZhys.Zhhj.ToString());
                            if (clsZaoJia_GCZhys.Zhhj == 0)
                            {
                                clsZaoJia_GCZhys.Jsgs = (nodeBz.Attributes.GetNamedItem("XYWMS").Value);
                            }
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.分部组合措施费:
                            clsZaoJia_GCZhys.Xmlb = "07";
                            clsZaoJia_GCZhys.Jsgs = ("组价");
                            zaojia_Property.Zzj = clsZaoJia_GCZhys.Zhhj;
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.组合分项:
                            break;
                        case ZCGTGTGCZAOJIAGHCODE.分项组合工程量:
                            break;
                    }

                    //跟新到目录字典中
                    zaojia_Property.dwgc_data.gZhys.gDicFbfx.Add(clsZaoJia_GCZhys);
                    // Description sub-items are read only when this flag is set; otherwise the
                    // walk matches LoadLineItems apart from the summary records.
                    if (m_BolJieShouDezc)
                    {
                        //对子节点的内容分析并加载照顾
                        XmlNode nodeDesc = nodeBz.SelectSingleNode("DESCRIPTIONS");
                        // An item without a DESCRIPTIONS child adds nothing here.
                        if (nodeDesc != null)
                        {
                            for (int k = 1; k <= nodeDesc.ChildNodes.Count; k++)
                            {
                                XmlNode nodeSub = nodeDesc.ChildNodes.Item(k - 1);
                                // Only DESCRIPTION children are read; other nodes under
                                // DESCRIPTIONS are skipped.
                                if (nodeSub.Name == "DESCRIPTION")
                                {
                                    var clsZaoJia_GCZhysSub = new CostItem3();

                                    //给字段赋值
                                    zaojia_Property.dwgc_data.Ysid++;
                                    // Descriptions draw from the same counter, so a parent with id
                                    // 5 and two descriptions gives them 6 and 7, and its first
                                    // nested item comes next unless ReadDetailNodes advances the
                                    // counter.
                                    clsZaoJia_GCZhysSub.Ysid = zaojia_Property.dwgc_data.Ysid;
                                    // Sub-items read BH rather than MBBH, and no price, total or
                                    // MODENAME, so Code, Xmlb and Jsgs keep their defaults.
                                    clsZaoJia_GCZhysSub.Bh = nodeSub.Attributes.GetNamedItem("BH").Value; // 编号
                                    clsZaoJia_GCZhysSub.Mc = nodeSub.Attributes.GetNamedItem("MC").Value;//名称
                                    clsZaoJia_GCZhysSub.Zhmc = clsZaoJia_GCZhysSub.Mc;
                                    clsZaoJia_GCZhysSub.Dw = nodeSub.Attributes.GetNamedItem("DW").Value;//单位
                                    clsZaoJia_GCZhysSub.Yssl = nodeSub.Attributes.GetNamedItem("SL").Value.StringToDecimal();//预算数量
                                    clsZaoJia_GCZhysSub.Qdlb = 0;
                                    // Fbcch 0 sets description rows apart from line items, whose
                                    // levels start at 1.
                                    clsZaoJia_GCZhysSub.Fbcch = 0;
                                    //跟新到目录字典中
                                    zaojia_Property.dwgc_data.gZhys.gDicFbfx.Add(clsZaoJia_GCZhysSub);

                                    //对子节点的内容进行解析
                                    ReadDetailNodes(zaojia_Property, nodeSub, nodeHead, clsZaoJia_GCZhysSub);
                                }
                            }
                        }
                    }

                    // Nested line items are walked after the descriptions, so the list order is
                    // parent, its descriptions and what ReadDetailNodes adds, then its children.
                    LoadLineItemsWithNotes(nodeBz, nodeHead, zaojia_Property, iCount_);
                }
            }
        }

        /// <summary>
        /// 将子节点单位汇总的内容 写入字段文件
        /// </summary>
        /// <param name="pro"></param>
        /// <param name="nodeBz"></param>
        private void LoadCostItem(ZaoJia_Property pro, XmlNode nodeBz)
        {
            var clsZaoJia_GCDw = new GcDwhzRecord();
            // The summary record takes code, name and total from the same MBBH, MC and HJ
            // attributes as the line item.
            clsZaoJia_GCDw.FyBh = nodeBz.Attributes.GetNamedItem("MBBH").Value;
            clsZaoJia_GCDw.FyMc = nodeBz.Attributes.GetNamedItem("MC").Value;//名称
            clsZaoJia_GCDw.Je = nodeBz.Attributes.GetNamedItem("HJ").Value.StringToDecimal(); ;
            // XYWMS is read unconditionally here, so a missing attribute throws to the caller.
            clsZaoJia_GCDw.Jsyj = nodeBz.Attributes.GetNamedItem("XYWMS").Value;
            var codeMode = nodeBz.Attributes.GetNamedItem("MODENAME").Value;
            // Same code-to-Xmlb mapping as the line items but without setting any formula; 组合分项,
            // 分项组合工程量 and unlisted codes leave Xmlb unset.
            switch (codeMode)
            {
                case ZCGTGTGCZAOJIAGHCODE.虚拟项目:
                    clsZaoJia_GCDw.Xmlb = "02";
                    break;
                case ZCGTGTGCZAOJIAGHCODE.引用分部:
                    clsZaoJia_GCDw.Xmlb = "03";

                    break;
                case ZCGTGTGCZAOJIAGHCODE.引用分项:
                    clsZaoJia_GCDw.Xmlb = "04";
                    break;
                case ZCGTGTGCZAOJIAGHCODE.组价列:
                    clsZaoJia_GCDw.Xmlb = "05";

                    break;
                case ZCGTGTGCZAOJIAGHCODE.固定施工措施费:
                    clsZaoJia_GCDw.Xmlb = "06";
                    break;
                case ZCGTGTGCZAOJIAGHCODE.分部组合措施费:
                    clsZaoJia_GCDw.Xmlb = "07";
                    break;
            }
            //跟新到目录字典中
            pro.dwgc_data.gGchz.gDicDwhz.Add(clsZaoJia_GCDw);
        }
    }
}
