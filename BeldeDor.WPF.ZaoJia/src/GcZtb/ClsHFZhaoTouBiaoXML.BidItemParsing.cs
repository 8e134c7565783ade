/*
 * Reads a bid XML tree into cost items and detail rows kept on zaojia.dwgc_data.gZhys.
 * ParseBidItems walks a container's children, adding a CostItem3 for each "遵写子容器" and recursing
 * into it one level deeper; "材料容器" children become a header item plus its sub-items. When
 * m_BolJieShouDezc is set, each "假容器" entry becomes an item whose details come from
 * ParseDetailRecords, which either loads them from the database or reads quantities from the XML
 * and hands each row to ParseSplitDetails. All items draw ids from the shared counter
 * zaojia.dwgc_data.Ysid, and ExportLevel ties each split parent to its child rows.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        /// <summary>
        /// Recursive walk of fxmxNode. fbcch is the level given to items made here, and nchcch is
        /// the level for nested ones. zaojia defaults to null, but every matching child
        /// dereferences it, so callers must pass it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseBidItems(XmlNode fxmxNode, XmlNode zygcNode, ZaoJia_Property zaojia = null, int fbcch = 2)
        {
            // These hold only the node currently being read and are overwritten on each pass of
            // the loops below.
            XmlNode njfxmxNode = null;
            XmlNode jyfxmxNode = null;
            XmlNode jycsNode = null;
            XmlNode cslNode = null;
            XmlNode clNode = null;
            XmlNode fcslNode = null;

            // A node with no children adds nothing; this is where the recursion stops at leaf
            // containers.
            if (fxmxNode.ChildNodes.Count < 1) return;
            // Example: a top call with fbcch 2 gives material sub-items and nested containers
            // level 3, and their own children level 4.
            int nchcch = fbcch + 1;

            for (int i = 0; i < fxmxNode.ChildNodes.Count; i++)
            {
                switch (fxmxNode.ChildNodes[i].Name)
                {
                    case "遵写子容器":
                        njfxmxNode = fxmxNode.ChildNodes[i];
                        CostItem3 uu = new CostItem3();
                        // The counter holds the last id used, so it is raised before being copied;
                        // starting from 0, the first item gets id 1.
                        zaojia.dwgc_data.Ysid++;
                        uu.Ysid = zaojia.dwgc_data.Ysid;
                        // Apart from "取费框架", each attribute read here is required: GetNamedItem
                        // returns null for a missing one and .Value then throws.
                        uu.Bh = njfxmxNode.Attributes.GetNamedItem("编号").Value;
                        uu.Mc = njfxmxNode.Attributes.GetNamedItem("名称").Value;
                        uu.Zhmc = uu.Mc;
                        if (njfxmxNode.Attributes.GetNamedItem("取费框架") != null)
                            uu.Qdtz = njfxmxNode.Attributes.GetNamedItem("取费框架").Value;
                        uu.Dw = njfxmxNode.Attributes.GetNamedItem("单位").Value;
                        uu.Yssl = njfxmxNode.Attributes.GetNamedItem("工程量").Value.StringToDecimal();
                        uu.Zhdj = njfxmxNode.Attributes.GetNamedItem("总价").Value.StringToDecimal();
                        uu.Zhhj = njfxmxNode.Attributes.GetNamedItem("综合合价").Value.StringToDecimal();
                        uu.IsZd = njfxmxNode.Attributes.GetNamedItem("是否暂定").Value.StringToBool();
                        uu.IsDj = njfxmxNode.Attributes.GetNamedItem("是否定价").Value.StringToBool();
                        uu.Qdlb = 0;
                        uu.Bz = njfxmxNode.Attributes.GetNamedItem("备注").Value;
                        uu.Fbcch = fbcch;
                        // Jsgs holds the total as text only for provisional items with a nonzero
                        // total; for example, Zhdj 1500 gives "1500".
                        if (uu.IsZd && uu.Zhdj != Decimal.Zero)
                        {
                            uu.Jsgs = uu.Zhdj.ToString();
                        }
                        // Only these seven Bh values get a fixed Code; any other Bh leaves Code
                        // unset.
                        switch (uu.Bh)
                        {
                            case "B.1":
                                uu.Code = "031301001";
                                break;
                            case "B.2":
                                uu.Code = "031301003";
                                break;
                            case "C.1":
                                uu.Code = "031301011";
                                break;
                            case "C.2":
                                uu.Code = "031301012";
                                break;
                            case "D":
                                uu.Code = "031301013";
                                break;
                            case "E":
                                uu.Code = "031301015";
                                break;
                            case "F":
                                uu.Code = "031301017";
                                break;
                        }
                        // The item is added before the recursive call, so a container always comes
                        // before its contents in gDicFbfx.
                        zaojia.dwgc_data.gZhys.gDicFbfx.Add(uu);
                        // 具体
                        ParseBidItems(njfxmxNode, zygcNode, zaojia, nchcch);

                        // The "假容器" entries are read only when this flag is set; otherwise they
                        // are ignored.
                        if (this.m_BolJieShouDezc)
                        {
                            jyfxmxNode = njfxmxNode.SelectSingleNode("假容器");
                            if (jyfxmxNode != null)
                            {
                                for (int m = 0; m < jyfxmxNode.ChildNodes.Count; m++)
                                {
                                    jycsNode = jyfxmxNode.ChildNodes[m];
                                    CostItem3 zhys = new CostItem3();
                                    zaojia.dwgc_data.Ysid++;
                                    zhys.Ysid = zaojia.dwgc_data.Ysid;
                                    zhys.Bh = jycsNode.Attributes.GetNamedItem("编号").Value;
                                    zhys.Mc = jycsNode.Attributes.GetNamedItem("名称").Value;
                                    zhys.Zhmc = zhys.Mc;
                                    zhys.Dw = jycsNode.Attributes.GetNamedItem("单位").Value;
                                    zhys.Yssl = jycsNode.Attributes.GetNamedItem("工程量").Value.StringToDecimal();
                                    zhys.Qdlb = 0;
                                    // These items get level 0 rather than fbcch.
                                    zhys.Fbcch = 0;
                                    zaojia.dwgc_data.gZhys.gDicFbfx.Add(zhys);

                                    // Called after the item is added because the details are keyed
                                    // by zhys.Ysid and may divide by zhys.Yssl.
                                    ParseDetailRecords(zaojia, jycsNode, zygcNode, zhys);
                                }
                            }
                        }
                        break;
                    case "材料容器":
                        cslNode = fxmxNode.ChildNodes[i];
                        string materialType = string.Empty;
                        // materialType decides the bill code below; unknown
                        // types leave Code unset.
                        for (int j = 0; j < cslNode.ChildNodes.Count; j++)
                        {
                            clNode = cslNode.ChildNodes[j];
                            CostItem3 zhys = new CostItem3();
                            zaojia.dwgc_data.Ysid++;
                            zhys.Ysid = zaojia.dwgc_data.Ysid;
                            zhys.Mc = clNode.Attributes.GetNamedItem("名称").Value;
                            zhys.Zhmc = zhys.Mc;
                            zhys.Zhdj = clNode.Attributes.GetNamedItem("预算定价").Value.StringToDecimal();
                            // Both prices come from the same attribute, so Zhhj always equals Zhdj
                            // for a material header.
                            zhys.Zhhj = clNode.Attributes.GetNamedItem("预算定价").Value.StringToDecimal();
                            zhys.Bz = clNode.Attributes.GetNamedItem("备注").Value;
                            zhys.Fbcch = fbcch;
                            materialType = clNode.Attributes.GetNamedItem("类型").Value;
                            switch (materialType)
                            {
                                case "暂列金额":
                                    zhys.Code = "031302001";
                                    break;
                                case "暂定不含税材料设备费":
                                    zhys.Code = "031302002";
                                    break;
                                case "计日工费":
                                    zhys.Code = "031302009";
                                    break;
                            }

                            // The header is added before its sub-items, keeping each group
                            // together in gDicFbfx order.
                            zaojia.dwgc_data.gZhys.gDicFbfx.Add(zhys);
                            for (int k = 0; k < clNode.ChildNodes.Count; k++)
                            {
                                fcslNode = clNode.ChildNodes[k];
                                zhys = new CostItem3();
                                zaojia.dwgc_data.Ysid++;
                                zhys.Ysid = zaojia.dwgc_data.Ysid;
                                zhys.Bh = fcslNode.Attributes.GetNamedItem("编号").Value;
                                zhys.Mc = fcslNode.Attributes.GetNamedItem("名称").Value;
                                zhys.Zhmc = zhys.Mc;
                                zhys.Dw = fcslNode.Attributes.GetNamedItem("单位").Value;
                                zhys.Yssl = fcslNode.Attributes.GetNamedItem("工程量").Value.StringToDecimal();
                                // Cysl starts equal to the quantity read from the file.
                                zhys.Cysl = zhys.Yssl;
                                zhys.Zhdj = fcslNode.Attributes.GetNamedItem("预算单价").Value.StringToDecimal();
                                zhys.Zhhj = fcslNode.Attributes.GetNamedItem("预算合价").Value.StringToDecimal();
                                // Sub-items sit one level below their header, which uses fbcch.
                                zhys.Fbcch = nchcch;

                                zaojia.dwgc_data.gZhys.gDicFbfx.Add(zhys);
                            }
                        }
                        break;
                }

            }


        }

        /// <summary>
        /// Fills gDicDezc with the detail rows for one item, jyFbfx, taking them either from the
        /// database or from the "工程量设备项" node.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseDetailRecords(ZaoJia_Property zaojia, XmlNode jycsNode, XmlNode zyXml, CostItem3 jyFbfx)
        {
            XmlNode sbXm = null;
            XmlNode gcl_sbXm = null;
            GcDataOperate GcOperate = new GcDataOperate();
            // The database path is used only when recalculation is skipped and ProjectCode is
            // non-empty; it passes the item's Bh through HardwareInfo.MingChengChuLi with a
            // quantity of one.
            if (SkipRecalculation && !string.IsNullOrEmpty(ProjectCode))
            {
                GcOperate.AddGjItemsFromDb(XmProjectData, zaojia, ProjectCode, HardwareInfo.MingChengChuLi(jyFbfx.Bh), jyFbfx, Decimal.One, null);
            }
            else
            {
                // If this node is absent, the item gets no detail rows.
                gcl_sbXm = jycsNode.SelectSingleNode("工程量设备项");

                if (gcl_sbXm != null)
                {
                    for (int i = 0; i < gcl_sbXm.ChildNodes.Count; i++)
                    {
                        sbXm = gcl_sbXm.ChildNodes[i];
                        if (sbXm != null)
                        {
                            CostItem sbXm_new = new CostItem();
                            // Detail rows carry their parent item's Ysid, which is what ties them
                            // to it.
                            sbXm_new.Ysid = jyFbfx.Ysid;
                            sbXm_new.ClID = sbXm.Attributes.GetNamedItem("组价ID").Value;
                            // In mode 1 the file quantity is taken as is; otherwise it becomes a
                            // per-unit amount. Example: 20 over an item quantity of 4 gives 5,
                            // rounded to the configured precision. An item quantity of zero keeps
                            // the file quantity as is.
                            if (this.m_InttbBzJk == 1 || jyFbfx.Yssl == Decimal.Zero)
                            {
                                sbXm_new.Sl = sbXm.Attributes.GetNamedItem("工程量").Value.StringToDecimal();
                            }
                            else
                            {
                                sbXm_new.Sl = Decimal.Round(sbXm.Attributes.GetNamedItem("工程量").Value.StringToDecimal() / jyFbfx.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                            }
                            // Desl holds the quantity after any division, not the raw file value.
                            sbXm_new.Desl = sbXm_new.Sl;
                            zaojia.dwgc_data.gZhys.gDicDezc.Add(sbXm_new);
                            // The row's ClID picks the breakdown entries in zyXml.
                            this.ParseSplitDetails(zaojia, sbXm_new, zyXml, sbXm_new.ClID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks dezc as split and adds its breakdown rows when zygcNode holds entries for clid;
        /// otherwise dezc is left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseSplitDetails(ZaoJia_Property zaojia, CostItem dezc, XmlNode zygcNode, string clid)
        {
            // The path is relative to zygcNode and uses clid as an element name between "人材机分布行"
            // and "内人材机".
            XmlNode rcjfbfxNode = zygcNode.SelectSingleNode("人材机分布行/" + clid + "/内人材机");
            if (rcjfbfxNode != null && rcjfbfxNode.ChildNodes.Count > 0)
            {
                // ExportLevel is raised once per split parent, so the parent's RcjID and each
                // child's RcjID_pb share one number; for example, a first split gives both the
                // value 1 when ExportLevel starts at 0.
                ExportLevel++;
                dezc.IsChaiFen = true;
                dezc.PbLb = 1;
                dezc.RcjID = ExportLevel;

                foreach (XmlNode ndmx in rcjfbfxNode.ChildNodes)
                {
                    // Rows are read two levels down: each child of the breakdown node is a group,
                    // and each group's children become rows.
                    foreach (XmlNode rcjItem in ndmx.ChildNodes)
                    {
                        CostItem dezc_new = new CostItem();
                        dezc_new.Ysid = dezc.Ysid;
                        dezc_new.IsFu = true;
                        dezc_new.RcjID_pb = ExportLevel;
                        dezc_new.ClID = rcjItem.Attributes.GetNamedItem("组价ID").Value;
                        dezc_new.Sl = rcjItem.Attributes.GetNamedItem("工程量").Value.StringToDecimal();
                        dezc_new.Desl = dezc_new.Sl;
                        zaojia.dwgc_data.gZhys.gDicDezc.Add(dezc_new);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one detail row of quantity one for zyys, using the ClID of a matching record in
        /// gDicRcjHz.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddMatchedDetail(ZaoJia_Property zaojia, CostItem3 zyys)
        {
            ItemMatchContext context = new ItemMatchContext();
            context.zhysde = zyys;
            // A match by context.MatchesKey is tried first, and context.ContainsKey is used only
            // when that finds none.
            RcjRecord dyzc = zaojia.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(new Func<RcjRecord, bool>(context.MatchesKey));
            if (dyzc == null)
            {
                dyzc = zaojia.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(new Func<RcjRecord, bool>(context.ContainsKey));
            }
            // With no matching record, nothing is added.
            if (dyzc != null)
            {
                CostItem fbfxxtx = new CostItem();
                fbfxxtx.Ysid = context.zhysde.Ysid;
                fbfxxtx.ClID = dyzc.ClID;
                fbfxxtx.Sl = Decimal.One;
                fbfxxtx.Desl = fbfxxtx.Sl;
                zaojia.dwgc_data.gZhys.gDicDezc.Add(fbfxxtx);
            }
        }

    }
}
