/*
 * Writes the material price section of the bid XML: a CLJGSC element is appended to the given
 * parent, with one Item per summarized material whose quantity Sl is nonzero, ordered by RcjLb.
 * Split items get a Children list built from the quota material records whose FID matches the item
 * ID. For items flagged IsZg or IsJp, Code, Name, Specfi and Unit are replaced with the values
 * from the matching entry in an RCFZC or JJGLXZMXB element that must already be under the same
 * parent. Any exception, including one from a null zaoJiaProperty, is shown in a message box and
 * the method returns false.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Forms;
	
namespace BeldeDor.WPF.ZaoJia.GcZtb	
{
    /// <summary>
    /// 现场招标招投标CS文件的XML文件处理
    /// </summary>
    public partial class BidXmlConverter
    {
        /// <summary>
        /// 招投标XML生成
        /// </summary>
        private bool BuildRcjXml(ref XmlDocument _DocXML, ref XmlElement _NodeParent, ZaoJia_Property zaoJiaProperty = null)
        {
			#region 初始化变量
            XmlElement nodeGroup = null;
            XmlElement nodeItem = null;
            XmlElement nodeChild = null;
            string tmpStr = "0";
			#endregion
			#region 民族类区分，生成乌鲁木齐xml文件的材料部分
            try
            {
                //增加一级节点
                nodeGroup = _DocXML.CreateElement("CLJGSC");
                _NodeParent.AppendChild(nodeGroup);
                // Set once the group element is in place and before any Item is written, so a
                // failure inside the loop leaves it at 1.
                ExportStep = 1;
                //逐条写入复杂结构的数据
				foreach (var item in zaoJiaProperty.dwgc_data.gGchz.gDicRcjHz.Where(item => item.Sl != 0).OrderBy(item => item.RcjLb).ToList())
				{
		                    //增加节点数据
		                    nodeItem = _DocXML.CreateElement("Item");
		                    nodeGroup.AppendChild(nodeItem);
		                    nodeItem.SetAttribute("ID", item.ClID);
		                    nodeItem.SetAttribute("Code", item.Bh);
		                    // In ExtendedMode, the name, specification and unit are trimmed of
		                    // surrounding whitespace; otherwise they are written exactly as
		                    // stored.
		                    nodeItem.SetAttribute("Name", ExtendedMode ? item.Mc.Trim() : item.Mc);
		                    nodeItem.SetAttribute("Specfi", ExtendedMode ? item.Gg.Trim() : item.Gg);
		                    nodeItem.SetAttribute("Unit", ExtendedMode ? item.Dw.Trim() : item.Dw);
		                    // string.Format uses the current culture, so the decimal separator of
		                    // Price, Amount and MarketPrice follows the machine's settings.
		                    nodeItem.SetAttribute("Price", string.Format("{0}", item.Xxj));
		                    nodeItem.SetAttribute("Amount", string.Format("{0}", item.Sl));
		                    nodeItem.SetAttribute("MarketPrice", string.Format("{0}", item.XHj));
		                    nodeItem.SetAttribute("Model", item.Cd ?? "");
		                    nodeItem.SetAttribute("Supplier", item.Gys ?? "");
		                    nodeItem.SetAttribute("ItemType", item.RcjLb.ToString());
		                    nodeItem.SetAttribute("IsPrice", item.IsJg ? "1" : "0");
		                    nodeItem.SetAttribute("IsEquipment", item.IsZycl ? "1" : "0");
		                    nodeItem.SetAttribute("IsMainMateria", item.IsZg ? "1" : "0");
							// Only the pair RcjLb 2 with RcjLbMx 1 yields "1"; for example RcjLb 2
							// with RcjLbMx 0, or RcjLb 1 with RcjLbMx 1, yields "0".
							if (item.RcjLb == 2 && item.RcjLbMx == 1)
		                    {
		                        tmpStr = "1";
		                    }
		                    else
		                    {
		                        tmpStr = "0";
		                    }
		                    nodeItem.SetAttribute("IsTemporaryPrice", tmpStr);
		                    //增加拆分子节点数据
		                    if (item.IsChaiFen)
		                    {
								// This lookup only checks that at least one matching record exists
								// before creating Children; the element can still end up empty if
								// every match is skipped below.
								var firstdezc = zaoJiaProperty.dwgc_data.gZhys.gDicDezc.FirstOrDefault(rcjz => rcjz.FID == item.ID);
								if (firstdezc != null)
								{
				                    nodeChild = _DocXML.CreateElement("Children");
				                    nodeItem.AppendChild(nodeChild);
				                    XmlElement nodeChildren = nodeChild;
									foreach (var dezc in zaoJiaProperty.dwgc_data.gZhys.gDicDezc.Where(rcjz => rcjz.FID == item.ID).ToList())
									{
					                        // Records with ClID "0", an empty ClID or a zero
					                        // quantity add no Material node but stay counted in
					                        // the check above.
					                        if (dezc.ClID == "0" || dezc.ClID == "" || dezc.Sl == 0) //增加判断，如果材料ID为0或增加的材料的工程量为0，不增加子节点
					                            continue;
					
					                        nodeChild = _DocXML.CreateElement("Material");
					                        nodeChildren.AppendChild(nodeChild);
					                        nodeChild.SetAttribute("ID", dezc.ClID);
					                        nodeChild.SetAttribute("Amount", string.Format("{0}", dezc.Sl));
					                }
								}
		                    }
		                    //增加当前节点是主材的子节点
		                    if (item.IsZg)
		                    {
		                        XmlNode doc2 = null;
		                        XmlNode doc2_ChildNode = null;
		                        string attrValue = string.Empty;
		
		                        // SelectSingleNode with a bare name only finds a direct child of
		                        // the parent; if RCFZC is absent, the attributes written above are
		                        // kept.
		                        doc2 = _NodeParent.SelectSingleNode("RCFZC");
		                        if (doc2 != null)
		                        {
		                            // The counter runs from 1 and is shifted down by one for the
		                            // zero-based Item index; the first child whose ID equals ClID
		                            // wins and the search stops.
		                            for (int j = 1; j <= doc2.ChildNodes.Count; j++)
		                            {
		                                doc2_ChildNode = doc2.ChildNodes.Item(j - 1);
		                                // A child without an ID attribute makes GetNamedItem
		                                // return null, and the resulting exception ends the whole
		                                // export through the catch block.
		                                if (item.ClID != doc2_ChildNode.Attributes.GetNamedItem("ID").Value) 
		                                    continue;
		                                nodeItem.SetAttribute("Code", doc2_ChildNode.Attributes.GetNamedItem("Code").Value);
		                                nodeItem.SetAttribute("Name", doc2_ChildNode.Attributes.GetNamedItem("Name").Value);
		                                nodeItem.SetAttribute("Specfi", doc2_ChildNode.Attributes.GetNamedItem("Specfi").Value);
		                                nodeItem.SetAttribute("Unit", doc2_ChildNode.Attributes.GetNamedItem("Unit").Value);
		                                break;
		                            }
		                        }
		                    }
		                    //增加当前节点是甲供的子节点
		                    if (item.IsJp)
		                    {
		                        XmlNode doc2 = null;
		                        XmlNode doc2_ChildNode =null;
		                        string attrValue = string.Empty;
		
								// This runs after the RCFZC override, so an item with both IsZg
								// and IsJp ends up with the values from JJGLXZMXB when both
								// contain a match.
								doc2 = _NodeParent.SelectSingleNode("JJGLXZMXB");
		                        if (doc2 != null)
		                        {
		                            for (int j = 1; j <= doc2.ChildNodes.Count; j++)
		                            {
		                                doc2_ChildNode = doc2.ChildNodes.Item(j - 1);
		                                if (item.ClID != doc2_ChildNode.Attributes.GetNamedItem("ID").Value) 
		                                    continue;
		                                nodeItem.SetAttribute("Code", doc2_ChildNode.Attributes.GetNamedItem("Code").Value);
		                                nodeItem.SetAttribute("Name", doc2_ChildNode.Attributes.GetNamedItem("Name").Value);
		                                nodeItem.SetAttribute("Specfi", doc2_ChildNode.Attributes.GetNamedItem("Specfi").Value);
		                                nodeItem.SetAttribute("Unit", doc2_ChildNode.Attributes.GetNamedItem("Unit").Value);
		                                break;
		                            }
		                        }
		                    }
				}
				// Reached only after every item has been written; the document has then been
				// changed in place through the parent element.
				return true;
			} 
			catch (Exception ex) 			    
            {
            	// The error text combines the exception message, the project code and a looked-up
            	// string, and then false is returned to the caller.
            	MessageBox.Show("生成民族材料文件处理错误："+ex.Message+"，工程号："+this.ProjectCode+StringTable.StringLookup.GetString(159326),"错误",MessageBoxButtons.OK,MessageBoxIcon.Error);	
				return false;
            }
			#endregion 
        }
    }
}
