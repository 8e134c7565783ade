/*
 * Loads two XML files and reports every difference it finds as an InspectionItem2 added to
 * ListAllJcxm. It first compares seven attributes of the 档案信息 node of the first file with the same
 * attributes in the second. It then matches 单位工程 nodes by their ID attribute in both directions to
 * find units that were removed, renamed or added. Finally, within the second file only, it checks
 * that the summed 费用行 amounts equal the recorded total.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Nothing is returned; results accumulate in ListAllJcxm, which is not cleared here, so
        /// calling this twice appends duplicate items.
        /// </summary>
        private void CompareXmlFiles()
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Setting the resolver to null stops Load from fetching external resources that a
            // document references, such as a DTD.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(frmcheck.m_strZbfile);
            XmlDocument xmlDocument2 = new XmlDocument();
            xmlDocument2.XmlResolver = null;
            xmlDocument2.Load(frmcheck.m_strTbfile);

            #region 标段基本信息
            // "//" selects the first matching node anywhere in the document. If either file lacks
            // it, or lacks any attribute named below, the Value access throws a
            // NullReferenceException.
            XmlNode xmlNode = xmlDocument.SelectSingleNode("//档案信息");
            XmlNode xmlNode2 = xmlDocument2.SelectSingleNode("//档案信息");
            //标段名称
            if (xmlNode.Attributes.GetNamedItem("标段名称").Value != xmlNode2.Attributes.GetNamedItem("标段名称").Value)
            {
                // Each item in this region uses the second file's section name and number as
                // context, then the first file's value and the second file's value as the last two
                // arguments. The != comparison is ordinal and case-sensitive.
                ListAllJcxm.Add(new InspectionItem2("标段基本信息", "标段名称", "标段信息对比", xmlNode2.Attributes.GetNamedItem("标段名称").Value, "", xmlNode2.Attributes.GetNamedItem("标段编号").Value, "成功", "失败", null, xmlNode.Attributes.GetNamedItem("标段名称").Value, xmlNode2.Attributes.GetNamedItem("标段名称").Value));
            }
            //标段编号
            if (xmlNode.Attributes.GetNamedItem("标段编号").Value != xmlNode2.Attributes.GetNamedItem("标段编号").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("标段基本信息", "标段编号", "标段信息对比", xmlNode2.Attributes.GetNamedItem("标段名称").Value, "", xmlNode2.Attributes.GetNamedItem("标段编号").Value, "成功", "失败", null, xmlNode.Attributes.GetNamedItem("标段编号").Value, xmlNode2.Attributes.GetNamedItem("标段编号").Value));
            }
            //项目名称
            if (xmlNode.Attributes.GetNamedItem("项目名称").Value != xmlNode2.Attributes.GetNamedItem("项目名称").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("标段基本信息", "项目名称", "标段信息对比", xmlNode2.Attributes.GetNamedItem("标段名称").Value, "", xmlNode2.Attributes.GetNamedItem("标段编号").Value, "成功", "失败", null, xmlNode.Attributes.GetNamedItem("项目名称").Value, xmlNode2.Attributes.GetNamedItem("项目名称").Value));
            }
            //项目地点
            if (xmlNode.Attributes.GetNamedItem("项目地点").Value != xmlNode2.Attributes.GetNamedItem("项目地点").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("标段基本信息", "项目地点", "标段信息对比", xmlNode2.Attributes.GetNamedItem("标段名称").Value, "", xmlNode2.Attributes.GetNamedItem("标段编号").Value, "成功", "失败", null, xmlNode.Attributes.GetNamedItem("项目地点").Value, xmlNode2.Attributes.GetNamedItem("项目地点").Value));
            }
            //标段类型
            if (xmlNode.Attributes.GetNamedItem("标段类型").Value != xmlNode2.Attributes.GetNamedItem("标段类型").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("标段基本信息", "标段类型", "标段信息对比", xmlNode2.Attributes.GetNamedItem("标段名称").Value, "", xmlNode2.Attributes.GetNamedItem("标段编号").Value, "成功", "失败", null, xmlNode.Attributes.GetNamedItem("标段类型").Value, xmlNode2.Attributes.GetNamedItem("标段类型").Value));
            }
            //模版算法
            if (xmlNode.Attributes.GetNamedItem("模版与定额的匹配算法").Value != xmlNode2.Attributes.GetNamedItem("模版与定额的匹配算法").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("标段基本信息", "模版算法", "标段信息对比", xmlNode2.Attributes.GetNamedItem("标段名称").Value, "", xmlNode2.Attributes.GetNamedItem("标段编号").Value, "成功", "失败", null, xmlNode.Attributes.GetNamedItem("模版与定额的匹配算法").Value, xmlNode2.Attributes.GetNamedItem("模版与定额的匹配算法").Value));
            }
            //取费算法
            if (xmlNode.Attributes.GetNamedItem("取费的匹配算法").Value != xmlNode2.Attributes.GetNamedItem("取费的匹配算法").Value)
            {
                ListAllJcxm.Add(new InspectionItem2("标段基本信息", "取费算法", "标段信息对比", xmlNode2.Attributes.GetNamedItem("标段名称").Value, "", xmlNode2.Attributes.GetNamedItem("标段编号").Value, "成功", "失败", null, xmlNode.Attributes.GetNamedItem("取费的匹配算法").Value, xmlNode2.Attributes.GetNamedItem("取费的匹配算法").Value));
            }
            #endregion
            #region 单位工程
            // Units are paired by ID alone with nested scans, so the work grows as the product of
            // the two counts.
            XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//单位工程");
            XmlNodeList xmlNodeList2 = xmlDocument2.SelectNodes("//单位工程");
            XmlNode xmlNode8 = null;
            for (int j = 0; j < xmlNodeList.Count; j++)
            {
                XmlNode xmlNode9 = xmlNodeList[j];
                xmlNode8 = null;
                for (int k = 0; k < xmlNodeList2.Count; k++)
                {
                    XmlNode xmlNode10 = xmlNodeList2[k];
                    // Only the first unit with an equal ID is used, because of the break. A unit
                    // without an ID attribute makes this line throw.
                    if (xmlNode9.Attributes["ID"].Value == xmlNode10.Attributes["ID"].Value)
                    {
                        xmlNode8 = xmlNode10;
                        break;
                    }
                }
                if (xmlNode8 == null)
                {
                    // The unit's ID has no match in the second file, so the unit is reported as
                    // removed, using its name from the first file.
                    ListAllJcxm.Add(new InspectionItem2("标段基本信息", "删减单位", "单位工作对比", "", "", xmlNode9.Attributes["名称"].Value, "成功", "失败", null, "", ""));
                }
                else
                {
                    if (xmlNode9.Attributes["名称"].Value != xmlNode8.Attributes["名称"].Value)
                    {
                        ListAllJcxm.Add(new InspectionItem2("标段基本信息", "单位名称", "单位工作对比", "", "", xmlNode9.Attributes["名称"].Value, "成功", "失败", null, xmlNode9.Attributes["名称"].Value, xmlNode8.Attributes["名称"].Value));
                    }
                }
            }
            // This reverse pass only detects units present in the second file but not the first.
            // Name differences were already reported by the first pass.
            for (int x = 0; x < xmlNodeList2.Count; x++)
            {
                XmlNode xmlNode11 = xmlNodeList2[x];
                xmlNode8 = null;
                for (int x2 = 0; x2 < xmlNodeList.Count; x2++)
                {
                    XmlNode xmlNode12 = xmlNodeList[x2];
                    if (xmlNode11.Attributes["ID"].Value == xmlNode12.Attributes["ID"].Value)
                    {
                        xmlNode8 = xmlNode12;
                        break;
                    }
                }
                if (xmlNode8 == null)
                {
                    ListAllJcxm.Add(new InspectionItem2("标段基本信息", "增加单位", "单位工作对比", "", "", xmlNode11.Attributes["名称"].Value, "成功", "失败", null, "", ""));
                }
            }
            #endregion
            #region 单位合计
            decimal d = 0m, d2 = 0m;
            // The total is rebuilt from the second file alone. SelectNodes returns an empty list
            // when nothing matches, so d stays 0 in that case.
            XmlNodeList xmlNodeList3 = xmlDocument2.SelectNodes("//单位合计取费/费用行");
            if (xmlNodeList3 != null)
            {
                foreach (XmlNode xmlNode20 in xmlNodeList3)
                {
                    d += xmlNode20.Attributes["费用金额"].Value.StringToDecimal();
                }
            }
            // xmlNode is reused here. If both totals exist, the tax-inclusive value read next
            // overwrites this one, so 100 without tax and 109 with tax gives d2 = 109.
            xmlNode = xmlDocument2.SelectSingleNode("//单位合计/金额/不含税工程造价");
            if (xmlNode != null)
            {
                d2 = xmlNode.Attributes["值"].Value.StringToDecimal();
            }
            xmlNode = xmlDocument2.SelectSingleNode("//单位合计/金额/含税工程造价");
            if (xmlNode != null)
            {
                d2 = xmlNode.Attributes["值"].Value.StringToDecimal();
            }
            // Decimal equality ignores trailing zeros, so rows of 50.00 and 59.00 summing to
            // 109.00 match a total of 109. If neither total node exists, d2 stays 0, and any
            // nonzero sum is reported.
            if (d != d2)
            {
                // Both amounts are formatted with the current culture when they are placed into
                // the item.
                ListAllJcxm.Add(new InspectionItem2("标段基本信息", "金额", "标段基本信息", "", "", "", "成功", "失败", null, $"{d}", $"{d2}"));
            }
            #endregion
        }
    }
}
