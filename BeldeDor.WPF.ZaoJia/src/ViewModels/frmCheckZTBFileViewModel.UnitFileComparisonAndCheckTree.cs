/*
 * Compares two project files, records the differences as InspectionItem2 entries in ListAllJcxm,
 * and builds the check tree. CompareXmlFiles2 reads the raw XML of the two files whose paths
 * frmcheck holds. It checks header attributes, matches ZM rows by ZMBH in both directions, and
 * compares a material sum against a summary total. MergeAndSortResults works on deserialized
 * ZaoJia_Property data, loading it when absent, running the other collectors and finally
 * reordering ListAllJcxm. BuildCheckTree fills ListCheckTree as a flat list whose child nodes
 * point at their root, and Dispose drops the shared lists.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Appends to ListAllJcxm without clearing it first, so calling it twice reports each
        /// difference twice. Both files are loaded before any check, so a missing or malformed file
        /// makes Load throw before any item is added.
        /// </summary>
        void CompareXmlFiles2()
        {
            XmlDocument sourceDoc = new XmlDocument();
            // A null resolver stops Load from fetching external DTDs or entities that the file
            // references.
            sourceDoc.XmlResolver = null;
            sourceDoc.Load(frmcheck.m_strZbfile);
            XmlDocument targetDoc = new XmlDocument();
            targetDoc.XmlResolver = null;
            targetDoc.Load(frmcheck.m_strTbfile);

            #region 全天测试
            // Both documents are expected to have a DWGC/DW node carrying every attribute compared
            // below, since SelectSingleNode yields null for an absent path and GetNamedItem yields
            // null for an absent attribute.
            XmlNode snodedw = sourceDoc.SelectSingleNode("DWGC/DW");
            XmlNode tnodedw = targetDoc.SelectSingleNode("DWGC/DW");

            // Each header check is an ordinal string comparison, so values that differ only in
            // case or spacing still count as different. Each item locates itself by the target's
            // DWMC and DWBH and carries the source and target values as its last two arguments.
            if (snodedw.Attributes.GetNamedItem("DWMC").Value != tnodedw.Attributes.GetNamedItem("DWMC").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "表头标段名称不为空，项目不允许为空", "全天测试",
                    tnodedw.Attributes.GetNamedItem("DWMC").Value, "", tnodedw.Attributes.GetNamedItem("DWBH").Value, "是", "否", null,
                    snodedw.Attributes.GetNamedItem("DWMC").Value, tnodedw.Attributes.GetNamedItem("DWMC").Value));

            }
            if (snodedw.Attributes.GetNamedItem("DWBH").Value != tnodedw.Attributes.GetNamedItem("DWBH").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "子目分项号不允许为空", "全天测试",
                     tnodedw.Attributes.GetNamedItem("DWMC").Value, "", tnodedw.Attributes.GetNamedItem("DWBH").Value, "是", "否", null,
                     snodedw.Attributes.GetNamedItem("DWBH").Value, tnodedw.Attributes.GetNamedItem("DWBH").Value));
            }
            if (snodedw.Attributes.GetNamedItem("JDDJ").Value != tnodedw.Attributes.GetNamedItem("JDDJ").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "认证等级不允许为空", "全天测试",
                    tnodedw.Attributes.GetNamedItem("DWMC").Value, "", tnodedw.Attributes.GetNamedItem("DWBH").Value, "是", "否", null,
                    snodedw.Attributes.GetNamedItem("JDDJ").Value, tnodedw.Attributes.GetNamedItem("JDDJ").Value));
            }
            if (snodedw.Attributes.GetNamedItem("GCNR").Value != tnodedw.Attributes.GetNamedItem("GCNR").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "工程名称不允许为空", "全天测试",
                    tnodedw.Attributes.GetNamedItem("DWMC").Value, "", tnodedw.Attributes.GetNamedItem("DWBH").Value, "是", "否", null,
                    snodedw.Attributes.GetNamedItem("GCNR").Value, tnodedw.Attributes.GetNamedItem("GCNR").Value));
            }
            if (snodedw.Attributes.GetNamedItem("JHKSRQ").Value != tnodedw.Attributes.GetNamedItem("JHKSRQ").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "计划开始日期不允许为空", "全天测试",
                    tnodedw.Attributes.GetNamedItem("DWMC").Value, "", tnodedw.Attributes.GetNamedItem("DWBH").Value, "是", "否", null,
                    snodedw.Attributes.GetNamedItem("JHKSRQ").Value, tnodedw.Attributes.GetNamedItem("JHKSRQ").Value));
            }
            if (snodedw.Attributes.GetNamedItem("JHJGRQ").Value != tnodedw.Attributes.GetNamedItem("JHJGRQ").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "计划竣工日期不允许为空", "全天测试",
                    tnodedw.Attributes.GetNamedItem("DWMC").Value, "", tnodedw.Attributes.GetNamedItem("DWBH").Value, "是", "否", null,
                    snodedw.Attributes.GetNamedItem("JHJGRQ").Value, tnodedw.Attributes.GetNamedItem("JHJGRQ").Value));
            }
            #endregion

            #region 子目
            // Rows are matched by ZMBH with a nested scan, which costs source count times target
            // count comparisons. When a number is duplicated, the first target row with that
            // number is taken.
            XmlNodeList sourceNodes = sourceDoc.SelectNodes("DWGC/ZMS/ZM");
            XmlNodeList targetNodes = targetDoc.SelectNodes("DWGC/ZMS/ZM");
            XmlNode targetNode = null;

            for (int i = 0; i < sourceNodes.Count; i++)
            {
                XmlNode sourceChild = sourceNodes[i];
                targetNode = null;
                for (int j = 0; j < targetNodes.Count; j++)
                {
                    XmlNode targetChild = targetNodes[j];
                    if (sourceChild.Attributes["ZMBH"].Value == targetChild.Attributes["ZMBH"].Value)
                    {
                        targetNode = targetChild;
                        break;
                    }
                }
                // A source row whose ZMBH appears nowhere in the target is reported as deleted.
                // For example, source numbers 1,2,3 against target 1,3 yield one item, for 2.
                if (targetNode == null)
                {
                    ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "删除子目", "项目表",
                        "", "", sourceChild.Attributes["ZMBH"].Value, "是", "否", null, "", ""));
                }
                else
                {
                    if (sourceChild.Attributes["ZMBH"].Value != targetNode.Attributes["ZMBH"].Value)
                    {
                        ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "保证子目编号与行间序号一致", "项目表",
                            "", "", sourceChild.Attributes["ZMBH"].Value, "是", "否", null,
                             sourceChild.Attributes["ZMBH"].Value, targetNode.Attributes["ZMBH"].Value));
                    }
                }
            }

            // The reverse pass reports target rows absent from the source as added, so source
            // 1,2,3 against target 1,3,4 yields one item, for 4. Here targetNode is reused to hold
            // the matching source row.
            for (int i = 0; i < targetNodes.Count; i++)
            {
                XmlNode targetChild = targetNodes[i];
                targetNode = null;
                for (int j = 0; j < sourceNodes.Count; j++)
                {
                    XmlNode sourceChild = sourceNodes[j];
                    if (targetChild.Attributes["ZMBH"].Value == sourceChild.Attributes["ZMBH"].Value)
                    {
                        targetNode = sourceChild;
                        break;
                    }
                }
                if (targetNode == null)
                {
                    ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "增加子目", "项目表",
                        "", "", targetChild.Attributes["ZMBH"].Value, "是", "否", null, "", ""));
                }
            }
            #endregion


            #region 人材机核对
            //先核对合计金额
            decimal srcrcjhj = 0;
            decimal tarrcjhj = 0;


            // Sums JE over every RCJ entry whose first RCJLB child has exactly the text 材料 and
            // skips all other categories. For example, material entries with JE 100 and 50.5 give
            // 150.5. Each entry is expected to have RCJLB and JE children.
            XmlNodeList sourceRcjNodes = targetDoc.SelectNodes("DWGC/RCJS/RCJ");
            if (sourceRcjNodes != null)
            {
                foreach (XmlElement node in sourceRcjNodes)
                {
                    if (node.GetElementsByTagName("RCJLB")[0].InnerText == "材料")
                    {
                        srcrcjhj = srcrcjhj + node.GetElementsByTagName("JE")[0].InnerText.StringToDecimal();
                    }
                }
            }

            // The total is the ZHZCLF attribute of the summary node. When both the direct path and
            // the nested GLJGFXZHZS path exist, the nested one is read second and wins. If neither
            // exists, the total stays 0 and ExpectedTotal keeps its earlier value.
            XmlNode tarrcjhjNode = targetDoc.SelectSingleNode("DWGC/GLJGFX/GLJGFXZHZ");
            if (tarrcjhjNode != null)
            {
                tarrcjhj = tarrcjhjNode.Attributes["ZHZCLF"].Value.StringToDecimal();
                ExpectedTotal = tarrcjhj;
            }
            tarrcjhjNode = targetDoc.SelectSingleNode("DWGC/GLJGFX/GLJGFXZHZS/GLJGFXZHZ");
            if (tarrcjhjNode != null)
            {
                tarrcjhj = tarrcjhjNode.Attributes["ZHZCLF"].Value.StringToDecimal();
                ExpectedTotal = tarrcjhj;
            }
            // The decimal comparison is exact: 150.5 and 150.50 match, while 150.49 against 150.5
            // adds an item carrying both sums as text.
            if (srcrcjhj != tarrcjhj)
            {
                ListAllJcxm.Add(new InspectionItem2("检查项目不允许为空", "人材机表中人工费合计应与人材机分析汇总表人工费应相等", "检查项目不允许为空",
                    "", "", "", "人工费", "人材机分析汇总表", null, srcrcjhj.ToString(), tarrcjhj.ToString()));
            }
            #endregion
        }

        public void CloseView()
        {
            // Only closes the window held by frmcheck and does not call Dispose.
            frmcheck.Close();
        }
        public void Dispose()
        {
            // Only drops references and clears nothing in place, so code still holding one of
            // these lists keeps its items, and later reads of these properties see null.
            ListAllJcxm = null;
            ListCheckTree = null;
            ListJcxm = null;
            SelectedJcxm = null;
            SelTreeItem = null;
            listqdall = null;
            listRcjhzall = null;
            ListJcxmView = null;
        }

        void BuildCheckTree()
        {
            #region 核对项目初始化
            // Replaces any previous tree. Level 0 marks a root with a null parent and level 1
            // marks a child pointing at its root, with children added right after their root.
            ListCheckTree = new ObservableCollection<CheckTree>()
            {
                new CheckTree(  "全天测试",null,0,"全天测试"),
            };

            CheckTree check = new CheckTree("子目编号与子目编号行间序号属性值一致", ListCheckTree[0], 1, "子目编号与子目编号行间序号属性值一致");
            ListCheckTree.Add(check);
            check = new CheckTree("否", ListCheckTree[0], 1, "是");
            ListCheckTree.Add(check);
            check = new CheckTree("人材机分析汇总表", ListCheckTree[0], 1, "人工费");
            ListCheckTree.Add(check);

            // The second root is added after the first root's children, so ListCheckTree[0] above
            // still refers to the first root.
            CheckTree root = new CheckTree("项目表与工料机对应检查", null, 0, "项目表与工料机对应检查");
            ListCheckTree.Add(root);

            check = new CheckTree("接口单位检查", root, 1, "接口单位检查");
            ListCheckTree.Add(check);

            check = new CheckTree("工料机合计检查", root, 1, "工料机合计检查");
            ListCheckTree.Add(check);
            #endregion

        }

        /// <summary>
        /// If either property lacks dwgc_data and deserializing it fails, the method returns before
        /// collecting anything and leaves ListAllJcxm as it was.
        /// </summary>
        void MergeAndSortResults(ZaoJia_Property sourceProperty, ZaoJia_Property targetProperty)
        {
            if (sourceProperty.dwgc_data == null)
            {
                if (!GcOpenSave.DeserializeDWGC(sourceProperty, false, false, true))
                    return;
            }
            if (targetProperty.dwgc_data == null)
            {
                if (!GcOpenSave.DeserializeDWGC(targetProperty, false, false, true))
                    return;
            }

            CollectDifferences2(sourceProperty, targetProperty);

            CollectDifferences(sourceProperty, targetProperty);

            // Once the rows are built, the list is ordered by SortNum ascending, then DingWei
            // descending, then ErrorLx ascending. OrderBy is stable, so full ties keep insertion
            // order, and ToList assigns a new list rather than sorting the old one in place.
            BuildJcxmRows(targetProperty);

            //最后排下序
            ListAllJcxm = ListAllJcxm.OrderBy(x => x.SortNum).ThenByDescending(x => x.DingWei).ThenBy(x => x.ErrorLx).ToList();
        }
    }
}
