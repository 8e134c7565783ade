/*
 * Imports a unit project's division-and-quantity data from its XML node into the cost-item list
 * `gDicFbfx` and the unit-summary list `gDicDwhz` held by `dwgc`. `ImportDivisionQuantities` first
 * drops items at level 2 or deeper and loads fee items. It then walks the `WorksheetGC` sections:
 * each one adds a summary record through `AddUnitSummary`, and each one that is not a merged type
 * becomes a level-1 item. The section named 分部分项工程 also pulls level-2 and level-3 rows from
 * `WorksheetFBTreeList`. Afterwards it makes sure one level-1 item is coded LFB, then normalises
 * quantities, unit factors and quota binding on every item. `dwgc_data.Ysid` is a shared counter
 * that is bumped before each new item.
 */
using System;
using System.Xml;
using System.Linq;
using System.Windows.Forms;

using ActiproSoftware.Windows.Extensions;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 结算书对象
    /// </summary>
    public partial class ClsZhaoTouBiaoXML
    {
        #region FbfxFxFarmProperty.xml

        /// <summary>
        /// 分部分项
        /// </summary>
        /// <param name="DanWeiGCXML">单位工程数据Xml节点</param>
        /// <returns>成功</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ImportDivisionQuantities(ref XmlNode DanWeiGCXML, int nType, ZaoJia_Property dwgc = null)
        {
            // Every step sits inside this try, so a missing attribute, whose `GetNamedItem` result
            // has no `.Value`, ends up as an exception in the handler below, which shows an error
            // and returns false. A null `dwgc` also ends there, so callers must pass one.
            try
            {
                XmlNode DanWeiHuiZongXML = null;
                XmlNode fSectionNodeXML = null;

                XmlNode SectionXML = null;

                XmlNode DetailXML = null;
                GcDataOperate gcDataOperate = new GcDataOperate();

                // 单位工程汇总
                DanWeiHuiZongXML = DanWeiGCXML.SelectSingleNode("WorksheetQDList/WorksheetGC");
                // Without the `WorksheetGC` summary node the method stops here, before `dwgc` is
                // changed at all.
                if (DanWeiHuiZongXML == null)
                {
                    MessageBox.Show("结算书" + ProjectNumber + "项目工程项目数据不存在！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Items with `Fbcch` 2 or 3 from an earlier import are removed so that the tree
                // rows below are not duplicated. Level 1, level 0 and level -1 items are kept, so
                // existing level-1 items can be matched by name further down.
                dwgc.dwgc_data.gZhys.gDicFbfx.RemoveAll(x => x.Fbcch >= 2);
                LoadFeeItems(DanWeiHuiZongXML, dwgc, 2);

                // These three values remember the last section whose `GCType` is "1". After the
                // loop they label the level-1 LFB item; if no such section is seen, they stay
                // empty strings.
                string ldwgcName = "";
                string tzgcName = "";
                string xmlb = "";

                fSectionNodeXML = DanWeiGCXML.SelectSingleNode("WorksheetFBList/Worksheet");
                if (fSectionNodeXML != null)
                {
                    // The summary list is cleared only when a section list exists, so that each
                    // run rebuilds it instead of appending to old records.
                    dwgc.dwgc_data.gGchz.gDicDwhz.Clear();
                    for (int i = 1; i <= fSectionNodeXML.ChildNodes.Count; i++)
                    {
                        if (fSectionNodeXML.ChildNodes.Item(i - 1).Name == "WorksheetGC")
                        {
                            SectionXML = fSectionNodeXML.ChildNodes.Item(i - 1);
                            // Every `WorksheetGC` section gets a summary record, including the
                            // merged types that are skipped further down.
                            AddUnitSummary(dwgc, SectionXML);

                            var gifMc = SectionXML.Attributes.GetNamedItem("Name").Value;
                            var sfgcType = SectionXML.Attributes.GetNamedItem("GCType").Value;

                            if (sfgcType == "1")
                            {
                                tzgcName = SectionXML.Attributes.GetNamedItem("BH").Value;
                                xmlb = sfgcType;
                                ldwgcName = gifMc;
                            }

                            // An existing item is searched in three tries: exact `Zhmc`, then a
                            // level-1 item with the same `BH`, then a trimmed name comparison. For
                            // example, an item named " 安装工程 " is found for XML name "安装工程" only by
                            // the third try.
                            var entity = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Zhmc == gifMc);
                            if (entity == null)
                            {
                                entity = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Fbcch == 1 && x.Bh == SectionXML.Attributes.GetNamedItem("BH").Value);
                            }

                            if (entity == null)
                            {
                                entity = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => (x.Zhmc ?? "").Trim() == gifMc.Trim());
                            }

                            if (entity != null)
                            {

                                // Types "1" to "7" all relabel the matched item as RFB. Any other
                                // `GCType` leaves its `Code` unchanged.
                                switch (sfgcType)
                                {
                                    case "1":
                                        entity.Code = "RFB";
                                        break;
                                    case "2":
                                        entity.Code = "RFB";
                                        break;
                                    case "3":
                                        entity.Code = "RFB";
                                        break;
                                    case "4":
                                        entity.Code = "RFB";
                                        break;
                                    case "5":
                                        entity.Code = "RFB";
                                        break;
                                    case "6":
                                        entity.Code = "RFB";
                                        break;
                                    case "7":
                                        entity.Code = "RFB";
                                        break;
                                }
                            }

                            // 合并专业
                            if (sfgcType == "1" ||
                              MathExtension.StringToDecimal(sfgcType) >= 11 &&
                              MathExtension.StringToDecimal(sfgcType) <= 17)
                            {
                                // `GCType` "1" and values 11 to 17 create no new item; they only
                                // contribute the summary record and the relabelling above. For
                                // example, "13" parses to 13 and is skipped, while "8" falls
                                // through and is added.
                                continue;
                            }

                            CostItem3 gc_fbfx = new CostItem3();
                            // The counter is incremented before it is assigned, so each new item
                            // takes the next id after the highest one handed out so far on this
                            // `dwgc_data`.
                            dwgc.dwgc_data.Ysid += 1;
                            gc_fbfx.Ysid = dwgc.dwgc_data.Ysid;
                            gc_fbfx.Bh = SectionXML.Attributes.GetNamedItem("BH").Value;
                            gc_fbfx.Mc = gifMc;
                            gc_fbfx.Zhmc = gc_fbfx.Mc;
                            gc_fbfx.Zhhj = SectionXML.Attributes.GetNamedItem("FBMoney").Value.StringToDecimal();

                            gc_fbfx.Fbcch = 1;
                            gc_fbfx.Xmlb = sfgcType;
                            // Types without a case, such as "6", "7" or "8", get neither `Code`
                            // nor `Jsgs`. Type "4" stores its own amount as text in `Jsgs`.
                            switch (gc_fbfx.Xmlb)
                            {
                                case "1":
                                    gc_fbfx.Code = "LFB";
                                    gc_fbfx.Jsgs = "单位工程造价";
                                    break;
                                case "2":
                                    gc_fbfx.Code = "RFB";
                                    gc_fbfx.Jsgs = "单位工程各专业造价";
                                    break;
                                case "3":
                                    gc_fbfx.Code = "RMN";
                                    break;
                                case "4":
                                    gc_fbfx.Code = "SL";
                                    gc_fbfx.Jsgs = gc_fbfx.Zhhj.ToString();
                                    break;
                                case "5":
                                    gc_fbfx.Code = "UMN";
                                    gc_fbfx.Jsgs = "单位工程各专业造价";
                                    // The project total `Zzj` is taken from the type "5" section;
                                    // if several appear, the last one read wins.
                                    dwgc.Zzj = gc_fbfx.Zhhj;
                                    break;
                            }

                            gc_fbfx.Bz = SectionXML.Attributes.GetNamedItem("Remark").Value;
                            dwgc.dwgc_data.gZhys.gDicFbfx.Add(gc_fbfx);

                            // FBFX_父子模式
                            if (gc_fbfx.Zhmc == "分部分项工程")
                            {
                                // The tree list is read only while handling the section named
                                // 分部分项工程, and its rows are appended right after that level-1 item.
                                XmlNode fbfxTreeNode = DanWeiGCXML.SelectSingleNode("WorksheetFBTreeList");
                                if (fbfxTreeNode != null)
                                {
                                    for (int pntz = 1; pntz <= fbfxTreeNode.ChildNodes.Count; pntz++)
                                    {
                                        if (fbfxTreeNode.ChildNodes.Item(pntz - 1).Name == "Worksheet")
                                        {
                                            DetailXML = fbfxTreeNode.ChildNodes.Item(pntz - 1);

                                            var type = DetailXML.Attributes.GetNamedItem("Type").Value;
                                            // A worksheet of type "0" is skipped together with all
                                            // of its `WorksheetFB` children.
                                            if (type == "0") continue;

                                            CostItem3 pntzEntity = new CostItem3();
                                            // The id is taken before the name check below, so a
                                            // worksheet that repeats the parent's name still uses
                                            // up an id even though it is skipped along with its
                                            // children.
                                            dwgc.dwgc_data.Ysid += 1;
                                            pntzEntity.Ysid = dwgc.dwgc_data.Ysid;
                                            pntzEntity.Mc = DetailXML.Attributes.GetNamedItem("Name").Value;
                                            if (pntzEntity.Mc == gc_fbfx.Zhmc)
                                                continue;
                                            pntzEntity.Zhmc = pntzEntity.Mc;
                                            // For a level-2 group, both the unit price and the
                                            // total are the group's `Money`.
                                            pntzEntity.Zhdj = DetailXML.Attributes.GetNamedItem("Money").Value.StringToDecimal();
                                            pntzEntity.Zhhj = DetailXML.Attributes.GetNamedItem("Money").Value.StringToDecimal();
                                            pntzEntity.Fbcch = 2;
                                            // Types other than "2", "4" and "5" (for example "3")
                                            // leave the group without a `Code`.
                                            switch (type)
                                            {
                                                case "2":
                                                    pntzEntity.Code = "AFB";
                                                    break;
                                                case "4":
                                                    pntzEntity.Code = "BMN";
                                                    break;
                                                case "5":
                                                    pntzEntity.Code = "CMN";
                                                    break;
                                            }

                                            dwgc.dwgc_data.gZhys.gDicFbfx.Add(pntzEntity);

                                            // 分部分项节点
                                            for (int kntz = 1; kntz <= DetailXML.ChildNodes.Count; kntz++)
                                            {
                                                // Each `WorksheetFB` child becomes a level-3 item
                                                // added straight after its group. The flat list
                                                // therefore keeps tree order: level 1, then level 2,
                                                // then its level-3 rows.
                                                if (DetailXML.ChildNodes.Item(kntz - 1).Name == "WorksheetFB")
                                                {
                                                    XmlNode FBXML = DetailXML.ChildNodes.Item(kntz - 1);
                                                    // 分部分项节点
                                                    CostItem3 fbfx = new CostItem3();
                                                    dwgc.dwgc_data.Ysid += 1;
                                                    fbfx.Ysid = dwgc.dwgc_data.Ysid;
                                                    fbfx.Bh = FBXML.Attributes.GetNamedItem("BH").Value;
                                                    fbfx.Mc = FBXML.Attributes.GetNamedItem("Name").Value;
                                                    fbfx.Zhmc = fbfx.Mc;
                                                    fbfx.Dw = FBXML.Attributes.GetNamedItem("Unit").Value;
                                                    fbfx.Yssl = FBXML.Attributes.GetNamedItem("Amount").Value.StringToDecimal();
                                                    fbfx.Zhdj = FBXML.Attributes.GetNamedItem("Price").Value.StringToDecimal();
                                                    fbfx.Zhhj = FBXML.Attributes.GetNamedItem("Money").Value.StringToDecimal();
                                                    // `Jsgs` is set only for a non-zero price, so
                                                    // zero-priced rows keep whatever default `Jsgs` the
                                                    // item has.
                                                    if (fbfx.Zhdj != 0)
                                                    {
                                                        fbfx.Jsgs = fbfx.Zhdj.ToString();
                                                    }
                                                    fbfx.Fbcch = 3;
                                                    dwgc.dwgc_data.gZhys.gDicFbfx.Add(fbfx);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }

                }

                // This takes the first level-1 item in list order, whether it was kept from before
                // or created above.
                var landWork = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Fbcch == 1);
                if (landWork == null)
                {
                    // When no type "1" section was read, the new item falls back to the name
                    // 场区外土石方工程 with an empty `BH` and `Xmlb`.
                    if (string.IsNullOrEmpty(ldwgcName))
                        ldwgcName = "场区外土石方工程";

                    CostItem3 entity = new CostItem3();
                    dwgc.dwgc_data.Ysid += 1;
                    entity.Ysid = dwgc.dwgc_data.Ysid;
                    entity.Bh = tzgcName;
                    entity.Mc = ldwgcName;
                    entity.Zhmc = entity.Mc;
                    entity.Fbcch = 1;
                    entity.Code = "LFB";
                    entity.Xmlb = xmlb;
                    // Inserting at index 1 needs at least one item already in the list; with an
                    // empty list the insert throws, and the handler returns false.
                    dwgc.dwgc_data.gZhys.gDicFbfx.Insert(1, entity);
                }
                else
                {
                    // The found item is relabelled as the LFB item. Its `Bh` and `Xmlb` are
                    // overwritten with the remembered type "1" values, even when those are empty.
                    landWork.Fbcch = 1;
                    landWork.Code = "LFB";
                    landWork.Bh = tzgcName;
                    landWork.Xmlb = xmlb;
                }

                foreach (var t in dwgc.dwgc_data.gZhys.gDicFbfx)
                {
                    // Items at level -1 are left completely untouched by this pass.
                    if (t.Fbcch == -1) continue;

                    switch (t.Code)
                    {
                        case "LFB":
                        case "RFB":
                        case "RMN":
                        case "SL":
                        case "UMN":
                        case "AFB":
                        case "BMN":
                        case "CMN":
                        case "单位工程":
                            // Only these codes get the zero-to-one quantity rule; items with other
                            // codes or no code keep a zero quantity.
                            EnsureNonZeroQuantity(t);
                            break;
                        default:
                            break;
                    }

                    // Level-0 items are skipped here because their `Zybj` is set in the
                    // quota-binding block below.
                    if (t.Fbcch != 0)
                        t.Zybj = "定额套取";
                    t.QdtzEnable = false;
                    // The factor is reset to 1 before the unit-prefix checks, so any earlier
                    // factor is discarded. `Cysl` is recomputed here, which replaces the 1 set by
                    // `EnsureNonZeroQuantity` with `Yssl` times the factor.
                    t.Zhxs = 1;
                    t.Cysl = t.Yssl * t.Zhxs;
                    t.Cgdw = t.Dw;
                    if (t.Dw.Left(2) == "分部")
                    {
                        t.Zhxs = 10;
                        t.Cysl = t.Yssl * t.Zhxs;
                        t.Cgdw = t.Dw.Right(t.Dw.Length - 2);
                    }
                    // The checks are separate ifs, but their prefixes do not overlap: "1000m"
                    // starts with "1000", not "100m". For example, `Dw` "100m3" with `Yssl` 2.5
                    // gives `Zhxs` 100, `Cysl` 250, and `Cgdw` "m3" (the last 5−3=2 characters).
                    if (t.Dw.Left(4) == "100米")
                    {
                        t.Zhxs = 100;
                        t.Cysl = t.Yssl * t.Zhxs;
                        t.Cgdw = t.Dw.Right(t.Dw.Length - 3);
                    }
                    if (t.Dw.Left(4) == "100m")
                    {
                        t.Zhxs = 100;
                        t.Cysl = t.Yssl * t.Zhxs;
                        t.Cgdw = t.Dw.Right(t.Dw.Length - 3);
                    }
                    if (t.Dw.Left(5) == "1000m")
                    {
                        t.Zhxs = 1000;
                        t.Cysl = t.Yssl * t.Zhxs;
                        t.Cgdw = t.Dw.Right(t.Dw.Length - 4);
                    }
                    if (t.Dw.Left(6) == "10000m")
                    {
                        t.Zhxs = 10000;
                        t.Cysl = t.Yssl * t.Zhxs;
                        t.Cgdw = t.Dw.Right(t.Dw.Length - 5);
                    }

                    // 绑定定额
                    if (t.Fbcch == 0)
                    {
                        // Main-material entries are added only for import type 2.
                        if (nType == 2)
                            AddMainMaterialDezc(dwgc, t);
                        // Item numbers starting with 补充 are treated as supplementary sub-items
                        // with an empty `Zybj` and no quota-book id. All other level-0 items take
                        // `ProjectCode` as their quota book and the `Zybj` derived from it.
                        if (t.Bh.Left(2) == "补充")
                        {
                            t.Zmlb = "补充子目";
                            t.Zybj = "";
                        }
                        else
                        {
                            t.DekID = ProjectCode;
                            t.Zybj = GcDataArrange.GetZyBjByDekID(ProjectCode);
                            t.Zmlb = "定额子目";
                        }
                        // Rates are applied to every level-0 item, supplementary or not, with the
                        // inverse of `BzdeFlag`.
                        SetFL_FromQfid(XmProjectData, dwgc, t, !BzdeFlag);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The message shows the exception text and the project number, and the method
                // reports failure with false. Changes already made to `dwgc` before the exception
                // are not undone.
                MessageBox.Show("获取【】项目工程分部分项工作时发生提取错误:" + ex.Message + "\r\n结算书" + ProjectNumber + "分部分项转换数据失败！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 工程量为0时置为1
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EnsureNonZeroQuantity(CostItem3 item)
        {
            // Only an exact zero is replaced; negative quantities stay as they are.
            if (item.Yssl == decimal.Zero)
            {
                item.Yssl = 1;
                item.Cysl = 1;
            }
        }

        /// <summary>
        /// 读取单位工程汇总项并加入汇总表
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddUnitSummary(ZaoJia_Property dwgc, XmlNode node)
        {
            // All six attributes must exist, otherwise `.Value` throws into the caller's handler.
            // `Xmlb` here comes from the `Type` attribute, whereas the caller classifies sections
            // by `GCType`.
            GcDwhzRecord entity = new GcDwhzRecord();
            entity.Xh = node.Attributes.GetNamedItem("BH").Value;
            entity.FyBh = node.Attributes.GetNamedItem("DefineFeeNumber").Value;
            entity.FyMc = node.Attributes.GetNamedItem("Name").Value;
            entity.Je = MathExtension.StringToDecimal(node.Attributes.GetNamedItem("Money").Value);
            entity.Jsyj = node.Attributes.GetNamedItem("Remark").Value;
            entity.Xmlb = node.Attributes.GetNamedItem("Type").Value;

            dwgc.dwgc_data.gGchz.gDicDwhz.Add(entity);
        }

        #endregion
    }
}
