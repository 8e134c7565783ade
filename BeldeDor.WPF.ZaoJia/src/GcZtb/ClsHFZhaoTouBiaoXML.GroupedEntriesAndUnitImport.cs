/*
 * Writes a unit project's cost entries into an XML list, and reads a unit project's XML node back
 * into a project property object. WriteGroupedCostEntries makes five passes over zhys.ListRcj.
 * Top-level items are those with no PbParent, or whose parent's PbZt is 1; they are grouped, and
 * their Rgfy+Clfy+Jxfy is summed. Split children are written one by one, with an amount from
 * CalculateProportionalAmount, which multiplies down the PbParent chain. RecZB finds the unit node
 * whose id attribute equals StrDWGCBH, then runs the loaders in a fixed order and stops at the
 * first one that returns false. Failures are shown in a message box and reported by returning
 * false.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 2015招投标XML管理
    /// </summary>
    public partial class ClsHFZhaoTouBiaoXML
    {
        #region 生成工料机
        /// <summary>
        /// 生成工料机
        /// </summary>
        private void WriteGroupedCostEntries(XmlDocument doc, XmlElement parent, CostItem3 zhys){
    XmlElement itemElement=null;
    XmlElement listElement=null;
    // Every entry from the five passes below goes under this one list element, in pass order, each
    // with an id attribute and a formatted amount attribute.
    listElement=doc.CreateElement(StringTable.StringLookup.GetString(162682));
    parent.AppendChild(listElement);
    // IsDczc is already required to be true, so the inner test reduces to Ml not being 3 or
    // ZcXzwlxFlag being empty. Items sharing ClID, Jdj and SjElfge become one entry whose amount
    // is the group's summed Rgfy+Clfy+Jxfy.
    var rootGroups = from item in zhys.ListRcj
            where (item.PbParent is null || item.PbParent.PbZt == 1) && item.IsDczc==true && ( !item.IsDczc || item.Ml!=3||string.IsNullOrEmpty(item.ZcXzwlxFlag))
            group item by new{item.ClID,item.Jdj,item.SjElfge} into g select  new{ Key=g.Key, sl=g.Sum(q=>q.Rgfy+q.Clfy+q.Jxfy)};
    foreach(var entry in rootGroups){
        // Groups whose id is empty or equals the looked-up id, or whose summed amount is zero,
        // produce no element.
        if ((entry.Key.ClID== StringTable.StringLookup.GetString(15304) || entry.Key.ClID== "") || entry.sl==0 ){ continue;};
        itemElement=doc.CreateElement(StringTable.StringLookup.GetString(162772));
        listElement.AppendChild(itemElement);
        itemElement.SetAttribute(StringTable.StringLookup.GetString(161944),entry.Key.ClID);
        itemElement.SetAttribute(StringTable.StringLookup.GetString(52372),string.Format(StringTable.StringLookup.GetString(79286),entry.sl));
    }
    // This is the complement of the top-level filter: items whose parent exists and has a PbZt
    // other than 1. They are not grouped, so each writes its own entry.
    var splitItems=from item in zhys.ListRcj
    where !(item.PbParent is null || item.PbParent.PbZt==1) && item.IsDczc==true 
    select item;
    foreach(var item in splitItems){
        if (item.ClID== StringTable.StringLookup.GetString(15304) || item.ClID== "" ){ continue;};
        // Mode 2 leaves out the DeParent quantity at the top of the chain, so the amount is the
        // product of Sjsl values up the parent chain.
        decimal amount=CalculateProportionalAmount(item,2);
        if (amount==0){continue;};
        itemElement=doc.CreateElement(StringTable.StringLookup.GetString(162772));
        listElement.AppendChild(itemElement);
        itemElement.SetAttribute(StringTable.StringLookup.GetString(161944),item.ClID);
        itemElement.SetAttribute(StringTable.StringLookup.GetString(52372),string.Format(StringTable.StringLookup.GetString(79286),amount));
    }
    // PbLb values 1 and 2 select the second pair of passes. Unlike the first pass, IsDczc is part
    // of the grouping key here.
    var strs= new[]{1,2};
    var flagGroups=   from item in zhys.ListRcj
                where (item.PbParent is null || item.PbParent.PbZt==1) && strs.Contains(item.PbLb) 
                group item by new{item.ClID, item.Jdj,item.SjElfge,item.IsDczc} into g select  new{ Key=g.Key, sl=g.Sum(q=>q.Rgfy+q.Clfy+q.Jxfy)};
    foreach(var entry in flagGroups){
        if ((entry.Key.ClID== StringTable.StringLookup.GetString(15304) || entry.Key.ClID== "" )|| entry.sl==0){continue;};
        itemElement=doc.CreateElement(StringTable.StringLookup.GetString(162772));
        listElement.AppendChild(itemElement);
        itemElement.SetAttribute(StringTable.StringLookup.GetString(161944),entry.Key.ClID);
        itemElement.SetAttribute(StringTable.StringLookup.GetString(52372),string.Format(StringTable.StringLookup.GetString(79286),entry.sl));
    }
    // These are split children with PbLb 1 or 2, handled like the second pass with a per-item
    // proportional amount.
    var splitChildren=from item in zhys.ListRcj
    where !(item.PbParent is null || item.PbParent.PbZt==1) && strs.Contains(item.PbLb) 
    select item;
    foreach(var item in splitChildren){
        if (item.ClID== StringTable.StringLookup.GetString(15304) || item.ClID== "" ){ continue;};
        decimal amount=CalculateProportionalAmount(item,2);
        if (amount==0){continue;};
        itemElement=doc.CreateElement(StringTable.StringLookup.GetString(162772));
        listElement.AppendChild(itemElement);
        itemElement.SetAttribute(StringTable.StringLookup.GetString(161944),item.ClID);
        itemElement.SetAttribute(StringTable.StringLookup.GetString(52372),string.Format(StringTable.StringLookup.GetString(79286),amount));
    }
    // Items with a non-blank ZcXzwlxFlag are written one by one, using XHj as the amount rather
    // than a summed or proportional figure.
    var flaggedItems=from item in zhys.ListRcj
        where (item.IsDczc==true ) && (!string.IsNullOrWhiteSpace(item.ZcXzwlxFlag))
        select item;
        foreach(var item in flaggedItems){
            // The zero check uses Sjsl, while the value written is XHj.
            if ((item.ClID== StringTable.StringLookup.GetString(15304) || item.ClID== "") || item.Sjsl==0){continue;}; 
            itemElement=doc.CreateElement(StringTable.StringLookup.GetString(162772));
            listElement.AppendChild(itemElement);
            itemElement.SetAttribute(StringTable.StringLookup.GetString(161944),item.ClID);
            itemElement.SetAttribute(StringTable.StringLookup.GetString(52372),string.Format(StringTable.StringLookup.GetString(79286),item.XHj));
        } 
}
#endregion

#region 取工程量
/// <summary>
/// Walks up the PbParent chain, multiplying Sjsl at each level and rounding each product to
/// PreZCSl. For example, an item with Sjsl 2 whose split parent has Sjsl 3 and no parent gives 6 in
/// mode 2. In mode 1, if that parent's DeParent.Sjgcl is 10, it gives 3*10=30, then 2*30=60. Any
/// parent in the chain that is not IsChaiFen makes the whole result 0.
/// </summary>
private decimal CalculateProportionalAmount(CostItem item ,int mode =1){
    decimal result=0;
    if ( item.PbParent is null) {
         // This is the top of the chain. Mode 1 scales by the owning DeParent's Sjgcl, and any
         // other mode uses Sjsl alone.
         return mode==1 ? (item.Sjsl*item.DeParent.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl) : item.Sjsl.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
    }
    else if (!(item.PbParent is null)) { if (!item.PbParent.IsChaiFen) return 0; return (item.Sjsl * CalculateProportionalAmount(item.PbParent, mode)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);}
    else return result;
}
#endregion

        /// <summary>
        /// Returns true only when the unit node is found and every loader succeeds. Any exception
        /// is caught, shown with UnitProjectSerial, and turned into false.
        /// </summary>
        public bool RecZB(XmlDocument MainXmL, string StrDWGCBH, int nType, ZaoJia_Property dwgc, string Dq)
        {
            try
            {
                XmlNode unitXmlNode;
                XmlNode rootNode = null;
                XmlNode projectNode = null;
                XmlNode unitNode = null;
                bool found = false;
                //----1 ---- 更新单位工程信息
                rootNode = MainXmL.SelectSingleNode(StringTable.StringLookup.GetString(63898));
                // Only children of the root whose name matches the looked-up project element name
                // are searched. Their children are compared by id attribute.
                for (int i = 1; i <= rootNode.ChildNodes.Count; i++)
                {
                    projectNode = rootNode.ChildNodes.Item(i - 1); //每一个项目的单位工程
                    if (projectNode.Name == StringTable.StringLookup.GetString(64012))
                    {
                        for(int k=1;k<= projectNode.ChildNodes.Count;k++)
                        {
                            //寻找同序号的单位工程
                            unitNode = projectNode.ChildNodes.Item(k - 1);
                            // A child without this attribute makes GetNamedItem return null, and
                            // reading Value then throws into the catch below.
                            if (unitNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57278)).Value == StrDWGCBH)
                            {
                                found = true;
                                break;
                            }

                        }
                    }
                    // Leaves the outer loop as soon as the inner loop has matched, so the first
                    // match in document order wins.
                    if(found)
                    {
                        break;
                    }
                    
                }
                // The message text differs by nType: 2 gets one wording, and any other value gets
                // the other.
                if (!found)
                {
                    //失败，弹出信息
                    if (nType == 2)
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(161312) + UnitProjectSerial + StringTable.StringLookup.GetString(161330), StringTable.StringLookup.GetString(13110), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(161312) + UnitProjectSerial + StringTable.StringLookup.GetString(161392), StringTable.StringLookup.GetString(13110), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                    return false;
                }
                // Loaders receive a copy of the reference, so reassigning unitXmlNode through ref
                // does not change unitNode.
                unitXmlNode = unitNode;
                ExportLevel = 1;


                // The order is attributes, FBFX quantities, Zgjcl, Jpcl, then for nType 1 the Rcj
                // summary. A false from any of these returns immediately, so later steps and the
                // recalculation never run.
                if (!ApplyNodeAttributes(ref unitXmlNode, dwgc))
                {
                    return false;
                }
                if (!GetFBFXGCL(ref unitXmlNode, nType, dwgc))
                {
                    return false;
                }
                if (!LoadZgjcl(ref unitXmlNode, dwgc))
                {
                    return false;
                }
                if (!LoadJpcl(ref unitXmlNode, dwgc))
                {
                    return false;
                }
                if (nType == 1)
                {
                    if (!GetGcRcjHz(ref unitXmlNode, dwgc)) return false;
                } //生成预算
                // The data lists are rebuilt unless SkipRecalculation is set. The gDicIsCal flag
                // is set in both cases.
                if (!SkipRecalculation) RebuildGcDataLists(dwgc);
                dwgc.dwgc_data.gDicIsCal = true; //是否计算标识

                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(61144) + ex.Message + StringTable.StringLookup.GetString(158812) + UnitProjectSerial + StringTable.StringLookup.GetString(158828), StringTable.StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }
/// <summary>
/// A null node returns true without setting anything. A null property, or a missing attribute on a
/// non-null node, throws into the catch and returns false.
/// </summary>
private bool ApplyNodeAttributes(ref XmlNode node,ZaoJia_Property property=null)
{
    try{  XmlNode current=null;
        current=node;
        if (!(current is null)){
            property.SetValue(StringTable.StringLookup.GetString(23758),StringTable.StringLookup.GetString(69886),current.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57278)).Value);//item.Att单位工程ID
            // This call and the next read the same attribute, so both properties receive the same
            // name value.
            property.SetValue(StringTable.StringLookup.GetString(23758),StringTable.StringLookup.GetString(96920),current.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57262)).Value);//item.Att单位工程名称
            property.SetValue(StringTable.StringLookup.GetString(23758),StringTable.StringLookup.GetString(23770),current.Attributes.GetNamedItem(StringTable.StringLookup.GetString(57262)).Value);//item.Att单项工程名称
        }
        return true;
    }
    catch(Exception ex){
        // Uses the same message layout as RecZB's catch but a different trailing text, so a
        // failure here shows its own message before RecZB returns false.
        MessageBox.Show(StringTable.StringLookup.GetString(61144) + ex.Message + StringTable.StringLookup.GetString(158812) + UnitProjectSerial + StringTable.StringLookup.GetString(158952), StringTable.StringLookup.GetString(25926), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
    }

}

    }
}
