/*
 * Compares two XML documents, loaded from the paths in frmcheck.m_strZbfile and
 * frmcheck.m_strTbfile, and appends one InspectionItem2 to ListAllJcxm for each difference it
 * finds. CompareFiles checks five attributes of a single node, matches two node lists by a key
 * attribute in both directions, and compares a summed amount with a total that it also stores in
 * ExpectedTotal. CompareFileHeaders repeats the attribute checks and the two-way list matching
 * against other nodes and attributes, and has no amount check. Each method reloads both files on
 * every call and only appends, so a second call adds the same items again. Every element path and
 * attribute name comes from StringTable.StringLookup.GetString.
 */
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Dynamic;
using System.Xml;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Runs three independent checks in order: node attributes, two-way list matching, then
        /// amounts. Nothing is caught here, so a missing file, malformed XML or a missing node or
        /// attribute throws out of the method, and items already added to ListAllJcxm stay there.
        /// </summary>
        private void CompareFiles()
        {
            XmlDocument gycheck = new XmlDocument();
            // With the resolver set to null before Load, the parser does not fetch external
            // resources such as referenced DTDs or external entities. The same is done for the
            // second document.
            gycheck.XmlResolver = null;
            gycheck.Load(frmcheck.m_strZbfile);
            XmlDocument gybid = new XmlDocument();
            gybid.XmlResolver = null;
            gybid.Load(frmcheck.m_strTbfile);


            #region 工程信息部分
            // SelectSingleNode returns null when the path matches nothing. Both results are
            // dereferenced below without a check, so each file must contain this node, and each
            // compared attribute must exist, because GetNamedItem returns null for an absent name.
            XmlNode xnodeGC_Z = gycheck.SelectSingleNode(StringTable.StringLookup.GetString(63898));
            XmlNode xnodeGC_TB = gybid.SelectSingleNode(StringTable.StringLookup.GetString(63898));
            // The == comparison is ordinal and exact, so case and trailing spaces count: "Road 1"
            // and "road 1 " are reported as different. Each mismatch builds an item from the
            // second file's attributes under keys 64000 and 57376 as context, and passes the first
            // file's value and then the second file's value as the last two arguments.
            if (xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64000)).Value != xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64000)).Value)
            {
                //工程名称不一致
                ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(64716), StringTable.StringLookup.GetString(65452), xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64000)).Value, "", xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57376)).Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64000)).Value, xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64000)).Value));
            }
            // This block and the three after it follow the same pattern. Only the message key in
            // the second argument and the attribute supplying the last two values change.
            if (xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57376)).Value != xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57376)).Value)
            {
                //工程编号不一致
                ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(64732), StringTable.StringLookup.GetString(65452), xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64000)).Value, "", xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57376)).Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57376)).Value, xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57376)).Value));
            }
           
             if (xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65476)).Value != xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65476)).Value)
            {
                //建设单位名称不一致
                ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65488), StringTable.StringLookup.GetString(65452), xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64000)).Value, "", xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57376)).Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65476)).Value, xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65476)).Value));
            }
            if (xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65532)).Value != xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65532)).Value)
            {
                 //施工单位名称不一致
                ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65548), StringTable.StringLookup.GetString(65452), xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64000)).Value, "", xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57376)).Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65532)).Value, xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65532)).Value));
            }
            if (xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65568)).Value != xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65568)).Value)
            {
                //建设地点不一致
                ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(64760), StringTable.StringLookup.GetString(65452), xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64000)).Value, "", xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57376)).Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65568)).Value, xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65568)).Value));
            }
          
            #endregion 

            #region 图号/图册不一致
            // SelectNodes returns an empty list when nothing matches, so an empty side skips its
            // outer loop. The other side's loop then reports every one of its nodes as unmatched.
            XmlNodeList xlTuHao_Z = gycheck.SelectNodes(StringTable.StringLookup.GetString(65592));
            XmlNodeList xlTuHao_Tb = gybid.SelectNodes(StringTable.StringLookup.GetString(65592));
            // This variable is shared by both passes. It is reset at the start of each outer
            // iteration so that a match found for the previous node cannot carry over.
            XmlNode xnodeTuHaofind = null;
            //检查招标文件的信息是否在投标文件中
            for (int i = 0; i < xlTuHao_Z.Count; i++)
            {
                XmlNode xnodeTH_Z = xlTuHao_Z[i];
                xnodeTuHaofind = null;
                // This is a linear search. For 3 nodes in one file and 4 in the other, a full pass
                // makes up to 12 comparisons. The break keeps the first node with an equal key, so
                // later duplicates in the second list are never examined.
                for (int j = 0; j < xlTuHao_Tb.Count; j++)
                {
                    XmlNode xnodeTH_TB = xlTuHao_Tb[j];
                    // The Attributes indexer returns null for an absent attribute, and reading
                    // .Value then throws. Every node in both lists therefore needs attribute
                    // 57278.
                    if (xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(57278)].Value == xnodeTH_TB.Attributes[StringTable.StringLookup.GetString(57278)].Value)
                    {
                        xnodeTuHaofind = xnodeTH_TB;
                        break;
                    }
                }
                // No node in the second file has this key, so an item is added with empty strings
                // for both compared values. Its sixth argument is the unmatched node's attribute
                // 57262.
                if (xnodeTuHaofind == null)
                {
                    //存在添加或缺少的图号
                    ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65146), StringTable.StringLookup.GetString(65134), "", "", xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(57262)].Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,"",""));

                }
                else
                {
                    //进行检查图号对应的图名是否相同
                    if (xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(57262)].Value !=xnodeTuHaofind.Attributes[StringTable.StringLookup.GetString(57262)].Value)
                    {
                        // For a key present in both files, this item records the first file's
                        // attribute 57262 and the matched node's attribute 57262 side by side.
                        ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65612), StringTable.StringLookup.GetString(65134), "", "", xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(57262)].Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(57262)].Value,xnodeTuHaofind.Attributes[StringTable.StringLookup.GetString(57262)].Value));
                    }
                }
            }
            //检查投标文件的信息是否在招标文件中
            for (int i = 0; i < xlTuHao_Tb.Count; i++)
            {
                // The reverse pass reports only nodes whose key is absent from the first file.
                // Keys found in both files were already handled by the first pass and are not
                // reported again.
                XmlNode xnodeTH_TB = xlTuHao_Tb[i];
                xnodeTuHaofind = null;
                for (int j = 0; j < xlTuHao_Z.Count; j++)
                {
                    XmlNode xnodeTH_Z = xlTuHao_Z[j];
                    if (xnodeTH_TB.Attributes[StringTable.StringLookup.GetString(57278)].Value == xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(57278)].Value)
                    {
                        xnodeTuHaofind = xnodeTH_Z;
                        break;
                    }
                }
                if (xnodeTuHaofind == null)
                {
                    //增加
                    ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65162), StringTable.StringLookup.GetString(65134), "", "", xnodeTH_TB.Attributes[StringTable.StringLookup.GetString(57262)].Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,"",""));
                }
            }

            #endregion
            #region 检查总价
            // Both amounts start at zero. If no nodes or total attributes are found, the values
            // that are present decide the comparison below.
            decimal z_cost = 0;
            decimal tb_cost=0;
            // Both this list and the two total nodes below are read from gybid, so the amount
            // check uses only that document.
            XmlNodeList xlSGGDiaoDan_tb = gybid.SelectNodes(StringTable.StringLookup.GetString(65632));
            if (xlSGGDiaoDan_tb != null)
            {
                foreach (XmlNode nodeSG in xlSGGDiaoDan_tb)
                {
                    // Each node adds its attribute 65666 after conversion by StringToDecimal. For
                    // example, if two nodes convert to 100.5 and 20, z_cost ends at 120.5.
                    z_cost += nodeSG.Attributes[StringTable.StringLookup.GetString(65666)].Value.StringToDecimal();
                }
            }
            // This reuses the earlier variable, whose previous node is no longer needed. When the
            // node exists, its attribute 64334 becomes both tb_cost and ExpectedTotal.
            xnodeGC_Z = gybid.SelectSingleNode(StringTable.StringLookup.GetString(63898));
            if (xnodeGC_Z != null)
            {
                tb_cost = xnodeGC_Z.Attributes[StringTable.StringLookup.GetString(64334)].Value.StringToDecimal();
                ExpectedTotal=tb_cost;
            }
            // When this node also exists, its attribute 65726 overwrites tb_cost and
            // ExpectedTotal, so the later lookup wins. If neither node exists, tb_cost stays 0 and
            // ExpectedTotal keeps whatever value it had before.
            xnodeGC_TB = gybid.SelectSingleNode(StringTable.StringLookup.GetString(65674));
            if (xnodeGC_TB != null)
            {
                tb_cost = xnodeGC_TB.Attributes[StringTable.StringLookup.GetString(65726)].Value.StringToDecimal();
                ExpectedTotal=tb_cost;
            }
            // Decimal equality ignores trailing zeros, so 120.50 and 120.5 compare equal. A z_cost
            // of 120.5 against a tb_cost of 121 adds one item.
            if (z_cost != tb_cost)
            {
                // Both amounts are stored as text via ToString. This item uses keys 65280 and
                // 65292 in place of the 64258 and 64270 used by the other items in this method.
                ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65416), StringTable.StringLookup.GetString(64226), "", "", "", StringTable.StringLookup.GetString(65280), StringTable.StringLookup.GetString(65292), null,z_cost.ToString(), tb_cost.ToString()));
            }
            #endregion 

        }
        /// <summary>
        /// Reloads both files independently of CompareFiles and compares a different node found by
        /// key 63924, checking three attributes. It then matches lists by attribute 15784 in both
        /// directions. There is no amount check.
        /// </summary>
        private void CompareFileHeaders()
        {
            XmlDocument gycheck = new XmlDocument();
            gycheck.XmlResolver = null;
            gycheck.Load(frmcheck.m_strZbfile);
            XmlDocument gybid = new XmlDocument();
            gybid.XmlResolver = null;
            gybid.Load(frmcheck.m_strTbfile);

            // As in CompareFiles, both lookups are dereferenced without a null check. Either file
            // lacking this node, or any compared attribute, throws before any list matching runs.
            XmlNode xnodeGC_Z = gycheck.SelectSingleNode(StringTable.StringLookup.GetString(63924));
            XmlNode xnodeGC_TB = gybid.SelectSingleNode(StringTable.StringLookup.GetString(63924));
            // Here attribute 65740 supplies both the fourth and the sixth arguments of the item,
            // and the first file's value and then the second file's value come last.
            if (xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65740)).Value != xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65740)).Value)
            {
                //工程名称不一致
                ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(64716), StringTable.StringLookup.GetString(65752), xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65740)).Value, "", xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65740)).Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65740)).Value, xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65740)).Value));
            }
            if (xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63946)).Value != xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63946)).Value)
            {
                //工程编号不一致
                ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(64732), StringTable.StringLookup.GetString(65752), xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65740)).Value, "", xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63946)).Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63946)).Value, xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63946)).Value));
            }
            if (xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65772)).Value != xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65772)).Value)
            {
                ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65488), StringTable.StringLookup.GetString(65752), xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65740)).Value, "", xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(63946)).Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null,xnodeGC_Z.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65772)).Value, xnodeGC_TB.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65772)).Value));
            }
            // Nodes from both files are matched on attribute 15784, which is read from every node
            // in both lists and must therefore be present on each.
            XmlNodeList xlTuHao_Z = gycheck.SelectNodes(StringTable.StringLookup.GetString(65792));
            XmlNodeList xlTuHao_Tb = gybid.SelectNodes(StringTable.StringLookup.GetString(65792));
            XmlNode xnodeTuHaofind = null;
            //检查招标文件的信息是否在投标文件中
            for (int i = 0; i < xlTuHao_Z.Count; i++)
            {
                XmlNode xnodeTH_Z = xlTuHao_Z[i];
                xnodeTuHaofind = null;
                for (int j = 0; j < xlTuHao_Tb.Count; j++)
                {
                    XmlNode xnodeTH_TB = xlTuHao_Tb[j];
                    if (xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(15784)].Value == xnodeTH_TB.Attributes[StringTable.StringLookup.GetString(15784)].Value)
                    {
                        xnodeTuHaofind = xnodeTH_TB;
                        break;
                    }
                }
                // An unmatched node from the first file yields an item whose sixth argument is its
                // key and whose compared values are empty.
                if (xnodeTuHaofind == null)
                {
                    //存在添加或缺少的图号
                    ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65146), StringTable.StringLookup.GetString(65134), "", "", xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(15784)].Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null, "", ""));
                }
                else
                {
                    if (xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(15784)].Value != xnodeTuHaofind.Attributes[StringTable.StringLookup.GetString(15784)].Value)
                    {
                        ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65612), StringTable.StringLookup.GetString(65134), "", "", xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(15784)].Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null, xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(15784)].Value, xnodeTuHaofind.Attributes[StringTable.StringLookup.GetString(15784)].Value));
                    }
                }
            }
            //检查投标文件的信息是否在招标文件中
            for (int i = 0; i < xlTuHao_Tb.Count; i++)
            {
                // In the reverse pass, only nodes from the second file with no equal key in the
                // first file produce items.
                XmlNode xnodeTH_TB = xlTuHao_Tb[i];
                xnodeTuHaofind = null;
                for (int j = 0; j < xlTuHao_Z.Count; j++)
                {
                    XmlNode xnodeTH_Z = xlTuHao_Z[j];
                    if (xnodeTH_TB.Attributes[StringTable.StringLookup.GetString(15784)].Value == xnodeTH_Z.Attributes[StringTable.StringLookup.GetString(15784)].Value)
                    {
                        xnodeTuHaofind = xnodeTH_Z;
                        break;
                    }
                }
                // The added item takes its sixth argument from attribute 64134 of the unmatched
                // node, not from the match key, so that attribute must exist on such nodes.
                if (xnodeTuHaofind == null)
                {
                    //增加
                    ListAllJcxm.Add(new InspectionItem2(StringTable.StringLookup.GetString(64226), StringTable.StringLookup.GetString(65162), StringTable.StringLookup.GetString(65134), "", "", xnodeTH_TB.Attributes[StringTable.StringLookup.GetString(64134)].Value, StringTable.StringLookup.GetString(64258), StringTable.StringLookup.GetString(64270), null, "", ""));
                }
            }
        }


    }
}
