/*
 * Turns a bid item's XML detail nodes into cost rows appended to
 * pro_Data.dwgc_data.gZhys.gDicDezc. When UseDefaultPricing is on and DefaultTextValue is set,
 * ReadDetailNodes loads the item's resources from the database through GcDataOperate. Otherwise it
 * walks the children of "主人材机", adds one row per child, and then calls ReadSplitDetails, which
 * appends that row's breakdown rows right after it. Split parents and their children are linked by
 * the shared CurrentStep counter. AddDefaultDetail adds a single quantity-1 row taken from the
 * project's resource summary.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Windows;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// XML生成预算造价文件
    /// </summary>
    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// 读取子目的主人材机节点
        /// </summary>
        private void ReadDetailNodes(ZaoJia_Property pro_Data, System.Xml.XmlNode DetailsInXML, XmlNode detailGczjXml, CostItem3 dezcModel)
        {
            System.Xml.XmlNode detailInXML = null;
            //工程子目模型
            System.Xml.XmlNode ersJZXML = null;

            GcDataOperate gcData = new GcDataOperate();
            // Default pricing replaces XML parsing entirely, so no "主人材机" rows or split rows are
            // read in this mode.
            if (this.UseDefaultPricing && !string.IsNullOrEmpty(DefaultTextValue))
            {
                gcData.AddGjItemsFromDb(XmProjectData, pro_Data, DefaultTextValue,
                    HardwareInfo.MingChengChuLi(dezcModel.Bh), dezcModel, 1, null);
            }
            else
            {
                //获得主人材机材料节点
                ersJZXML = DetailsInXML.SelectSingleNode("主人材机");
                if (ersJZXML != null)
                {
                    // The 1-based counter is shifted back by one because ChildNodes.Item is
                    // zero-based.
                    for (int i = 1; i <= ersJZXML.ChildNodes.Count; i++)
                    {
                        //获得XML中单位工程的节点
                        detailInXML = ersJZXML.ChildNodes.Item(i - 1);
                        if (detailInXML != null)
                        {
                            CostItem dezcModelXML = new CostItem();
                            dezcModelXML.Ysid = dezcModel.Ysid;

                            dezcModelXML.Bh = detailInXML.Attributes["codeId"].Value;
                            // The divide branch is skipped when Yssl is zero, so a zero item
                            // amount keeps the raw sl and never divides by zero.
                            if (this.m_InttbBzJk == 1 || dezcModel.Yssl == 0)
                            {
                                dezcModelXML.Sl = detailInXML.Attributes["sl"].Value.StringToDecimal();
                            }
                            else
                            {

                                // Outside the m_InttbBzJk == 1 mode the file's sl is treated as a
                                // total for the item and divided by the item amount Yssl to get a
                                // per-unit quantity. For example, sl 12 over Yssl 4 gives 3.
                                dezcModelXML.Sl = Math.Round(detailInXML.Attributes["sl"].Value.StringToDecimal() /
                                                             dezcModel.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                            }
                            // Desl starts equal to Sl, so the base quantity and the working
                            // quantity match on import.
                            dezcModelXML.Desl = dezcModelXML.Sl;
                            // The parent row is added before ReadSplitDetails runs, so its
                            // breakdown rows follow it in gDicDezc.
                            pro_Data.dwgc_data.gZhys.gDicDezc.Add(dezcModelXML);

                            ReadSplitDetails(pro_Data, dezcModelXML, detailGczjXml, dezcModelXML.Bh);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 子目材料拆分解析
        /// </summary>
        private void ReadSplitDetails(ZaoJia_Property prData,
            CostItem dataModel, XmlNode detailsInXML, string codeId)
        {
            XmlNode findNode = null;
            string nodeStr = "组成人材机/";
            var allPath = nodeStr + codeId;
            var tempPath = "用量明细/" + codeId;
            // The breakdown is looked up under "组成人材机", then "总消耗量", then "用量", and the first path
            // that matches codeId is used.
            findNode = detailsInXML.SelectSingleNode(nodeStr + codeId);
            if (findNode == null)
            {
                nodeStr = "总消耗量/";
                findNode = detailsInXML.SelectSingleNode(nodeStr + codeId);
            }
            if (findNode == null)
            {
                nodeStr = "用量/";
                findNode = detailsInXML.SelectSingleNode(nodeStr + codeId);
            }
            if (findNode != null)
            {
                // Only a node with children turns the row into a split parent; an empty or missing
                // node leaves dataModel untouched.
                if (findNode.ChildNodes.Count > 0)
                {
                    //操作次数
                    CurrentStep++;
                    dataModel.IsChaiFen = true;
                    dataModel.PbLb = 1;
                    dataModel.RcjID = CurrentStep;

                    foreach (XmlNode node in findNode.ChildNodes)
                    {
                        // Resources sit two levels below findNode: first a group node, then the
                        // resource elements inside it.
                        foreach (XmlNode detailDERCJZCXML in node.ChildNodes)
                        {
                            CostItem dezcModelXML = new CostItem();
                            dezcModelXML.Ysid = dataModel.Ysid;
                            dezcModelXML.IsFu = true;
                            dezcModelXML.RcjID_pb = CurrentStep;
                            // The catalog is picked by element name. Machinery uses the Machinery
                            // catalog and reads its quantity from "cost"; every other element uses
                            // the Material catalog and reads "sl".
                            if (detailDERCJZCXML.Name == "机械")
                            {
                                var item = ZtbList.FirstOrDefault(p => p.Title == CodeCatalogType.Machinery).CodeList.FirstOrDefault(r => r.Name == detailDERCJZCXML.Attributes["codeId"].Value);
                                if (item != null)
                                {
                                    // The code is the third underscore-separated part of the
                                    // matched catalog name, so a name like "x_y_z" gives "z".
                                    dezcModelXML.Bh = item.Name.Split('_')[2];
                                }
                                else
                                {
                                    // If no catalog entry matches, the row still gets a
                                    // placeholder code instead of being dropped.
                                    dezcModelXML.Bh = "未匹配标准";
                                }
                                dezcModelXML.Sl = detailDERCJZCXML.Attributes["cost"].Value.StringToDecimal();
                            }
                            else
                            {
                                var item = ZtbList.FirstOrDefault(p => p.Title == CodeCatalogType.Material).CodeList.FirstOrDefault(r => r.Name == detailDERCJZCXML.Attributes["codeId"].Value);
                                if (item != null)
                                {
                                    dezcModelXML.Bh = item.Name.Split('_')[2];
                                }
                                else
                                {
                                    dezcModelXML.Bh = "未匹配标准";
                                }
                                dezcModelXML.Sl = detailDERCJZCXML.Attributes["sl"].Value.StringToDecimal();
                            }
                            dezcModelXML.Desl = dezcModelXML.Sl;
                            // Child rows with a zero quantity are never added.
                            if (dezcModelXML.Sl != 0)
                            {
                                prData.dwgc_data.gZhys.gDicDezc.Add(dezcModelXML);
                            }
                        }
                    }
                }
            }
        }
     


        /// <summary>
        /// 自动添加默认材料
        /// </summary>
        /// <param name="pro_Data"></param>
        /// <param name="dezcModel"></param>
        private void AddDefaultDetail(ZaoJia_Property pro_Data, CostItem3 dezcModel)
        {
            // A summary record with the same CLID whose Bh does not start with "8-" is preferred.
            // A record with an "8-" code is used only as a fallback, and if neither exists nothing
            // is added.
            RcjRecord RC = pro_Data.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.ClID == dezcModel.CLID && p.Bh != null && !p.Bh.StartsWith("8-"));
            if (RC == null)
                RC = pro_Data.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.ClID == dezcModel.CLID && p.Bh != null && p.Bh.StartsWith("8-"));

            if (RC !=null)
            {
                CostItem dezcModelXML = new CostItem();
                dezcModelXML.Ysid = dezcModel.Ysid;
                dezcModelXML.ClID = RC.ClID;
                // The default row always gets quantity 1, with Desl set to match.
                dezcModelXML.Sl = 1;
                dezcModelXML.Desl = dezcModelXML.Sl;
                pro_Data.dwgc_data.gZhys.gDicDezc.Add(dezcModelXML);
            }
        }
    }
}
