/*
 * Reads a tender XML document and fills one unit project's in-memory tables from it:
 * provisional-price materials, measure or provisional-sum items, employer-supplied materials and
 * contractor service fees. It also starts an external extractor on an archive. Each import method
 * first walks the unit-project list to find the child element whose project-number attribute
 * equals StrDWGCBH. It then selects one table under that element, clears the matching collection
 * on dwgc and appends one record per row element. The import methods turn failures into a message
 * box and a false return, so callers must check the result; after a failure the target collection
 * may be cleared or only partly filled.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Models;

using System.Runtime.CompilerServices;
using System.Security;

using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        //解析造价，组价 暂估价材料
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ImportProvisionalMaterials(XmlDocument MainXmL,string StrDWGCBH, bool bolJs, ZaoJia_Property dwgc)
        {
            #region 解析造价，组价 暂估价材料
            // The outer try covers the search. If the list node is absent, SelectSingleNode
            // returns null and the following .ChildNodes access throws. That error is shown with
            // an information icon and written to the log, not shown as an error box.
            try
            {
                XmlNode AData;
                XmlNode tmpNdList1 = null;
                XmlNode tmpNdList = null;
                XmlNode tmpNdList99 = null;
                bool bFind = false;
                // 通过单位工程编号 组价找到XmlNode数据  list
                tmpNdList = MainXmL.SelectSingleNode(ADefine.XML_LABEL_YC_DWGCLB);
                // A 1-based counter is used with Item(i - 1), so children are visited in document
                // order and the first matching unit project wins.
                for (int i = 1; i <= tmpNdList.ChildNodes.Count; i++)
                {
                    tmpNdList1 = tmpNdList.ChildNodes.Item(i - 1);
                    if (tmpNdList1.Name == ADefine.XML_LABEL_YC_DWGC)
                    {
                        // Every child of a unit-project group is tested. A child without the
                        // project-number attribute, or a non-element child whose Attributes is
                        // null, makes the .Value access throw into the outer catch instead of
                        // being skipped.
                        for (int j = 1; j <= tmpNdList1.ChildNodes.Count; j++)
                        {
                            tmpNdList99 = tmpNdList1.ChildNodes.Item(j - 1);
                            // This is an exact, case-sensitive string comparison, so a requested
                            // number "A01" does not match "a01" or " A01".
                            if (tmpNdList99.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_GCBH).Value == StrDWGCBH)
                            {
                                bFind = true;
                                break;
                            }
                        }
                    }
                    // The inner break leaves only the inner loop. This second check stops the
                    // outer loop too; without it, later iterations would overwrite tmpNdList99
                    // with nodes from other groups.
                    if (bFind)
                        break;
                }
                // When nothing matches, tmpNdList99 still holds the last child visited, or null.
                // The flag, not the node, decides whether a match was found.
                if (!bFind)
                {
                    MessageBox.Show("从招标文件中，找不到单位工程[" + StrDWGCBH + "]。解析终止！", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                AData = tmpNdList99;

                // The inner try handles errors while reading the table. They are reported in an
                // error box that names the unit project and are not logged.
                try
                {
                    XmlNode tmpNdList2 = null;
                    XmlNode tmpNdList3 = null;
                    // The path is relative to the matched unit-project node, so a table belonging
                    // to another unit project is never read.
                    tmpNdList2 = AData.SelectSingleNode(ADefine.XML_LABEL_YC_DWGC_ZGJCL);   //单位工程下-暂估价材料

                    // A missing table is an error, but an empty one is not. With zero rows the
                    // loop does not run, the collection ends empty and the method returns true.
                    if (tmpNdList2 == null)
                    {
                        MessageBox.Show("从招标文件中，读取单位工程[" + StrDWGCBH + "]的暂估价材料失败。解析终止！", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // The collection is cleared before filling so that a repeated import replaces
                    // rows instead of appending duplicates. If a later row throws, the earlier
                    // rows stay in the list.
                    dwgc.dwgc_data.gGchz.gDicZgjcl.Clear();
                    for (int i1 = 1; i1 <= tmpNdList2.ChildNodes.Count; i1++)
                    {
                        tmpNdList3 = tmpNdList2.ChildNodes.Item(i1 - 1);
                        GcZgjclRecord item = new GcZgjclRecord();
                        // Every attribute read below is required. A row missing any of them throws
                        // NullReferenceException at .Value, and the whole import fails.
                        item.Xh = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_XH).Value;
                        item.Bh = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_BH).Value;
                        item.Mc = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_MC).Value;
                        item.Gg = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_GG).Value;
                        item.Dw = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_DW).Value;
                        // Numeric attributes go through the StringToDecimal extension, while text
                        // attributes are stored exactly as written in the file.
                        item.Dj = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_DJ).Value.StringToDecimal();
                        item.Sl = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_SL).Value.StringToDecimal();
                        // Hj is taken from the file and not recomputed from Dj and Sl. A row with
                        // Dj 2.5, Sl 4 and Hj 9 keeps Hj = 9, not 10.
                        item.Hj = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_HJ).Value.StringToDecimal();
                        item.Bz = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_BZ).Value;
                        dwgc.dwgc_data.gGchz.gDicZgjcl.Add(item);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("从招标文件解析出现异常：" + ex.Message + "。解析单位工程[" + StrDWGCBH + "]的暂估价材料失败", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ep)
            {
                // This catch handles only failures during the search step. Table errors were
                // already caught by the inner handler and returned false.
                MessageBox.Show("从招标文件解析出现异常：" + ep.Message + "。解析终止", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog("从招标文件解析解析暂估价材料表-size=0" + ep.Message);
                return false;
            }
            #endregion
        }

        //解析造价，组价 措施费
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool JieShouCBRCLfromZB(XmlDocument MainXmL, string StrDWGCBH, bool bolCe, ZaoJia_Property dwgc)
        {
            #region 解析造价，组价
            // The search for the unit project is the same as in ImportProvisionalMaterials,
            // including how a missing list or a missing attribute ends in the outer catch.
            try
            {
                XmlNode AData;
                XmlNode tmpNdList1 = null;
                XmlNode tmpNdList = null;
                XmlNode tmpNdList99 = null;
                bool bFind = false;
                // 通过单位工程编号 组价找到XmlNode数据  list
                tmpNdList = MainXmL.SelectSingleNode(ADefine.XML_LABEL_YC_DWGCLB);
                for (int i = 1; i <= tmpNdList.ChildNodes.Count; i++)
                {
                    tmpNdList1 = tmpNdList.ChildNodes.Item(i - 1);
                    if (tmpNdList1.Name == ADefine.XML_LABEL_YC_DWGC)
                    {
                        for (int j = 1; j <= tmpNdList1.ChildNodes.Count; j++)
                        {
                            tmpNdList99 = tmpNdList1.ChildNodes.Item(j - 1);
                            if (tmpNdList99.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_GCBH).Value == StrDWGCBH)
                            {
                                bFind = true;
                                break;
                            }
                        }
                    }
                    if (bFind)
                        break;
                }
                if (!bFind)
                {
                    MessageBox.Show("从招标文件中，找不到单位工程[" + StrDWGCBH + "]。解析终止！", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                AData = tmpNdList99;

                try
                {
                    XmlNode tmpNdList2 = null;
                    XmlNode tmpNdList3 = null;
                    // bolCe chooses which table is imported. When it is true, the
                    // XML_LABEL_YC_DWGC_CETZBHZ table fills gCetzb. When it is false, the
                    // XML_LABEL_YC_DWGC_ZSTZB table fills gZstzb. Only one collection is touched
                    // per call.
                    if (bolCe)
                    {
                        tmpNdList2 = AData.SelectSingleNode(ADefine.XML_LABEL_YC_DWGC_CETZBHZ);  //单位工程下-措施项目计价表
                        // In this branch a missing table stops the import with an error. The other
                        // branch treats a missing table differently.
                        if (tmpNdList2 == null)
                        {
                            MessageBox.Show("从招标文件中，读取单位工程[" + StrDWGCBH + "]的措施项目信息失败。解析终止！", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        // gCetzb is cleared only after the table has been found, so a missing
                        // table leaves earlier contents in place.
                        dwgc.dwgc_data.gGchz.gCetzb.Clear();

                        for (int i1 = 1; i1 <= tmpNdList2.ChildNodes.Count; i1++)
                        {
                            tmpNdList3 = tmpNdList2.ChildNodes.Item(i1 - 1);
                            ContractorMaterialItem info = new ContractorMaterialItem();

                            info.Xh = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_XH).Value;
                            // Bh is read from the XML_LABEL_YC_FBFXXMBH attribute, not from
                            // XML_LABEL_YC_BH as in the provisional-price materials.
                            info.Bh = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_FBFXXMBH).Value;
                            info.Mc = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_MC).Value;
                            info.Gg = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_GG).Value;
                            info.Dw = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_DW).Value;
                            // Four values are converted to decimal here: JzDj, Sl, TbDj and Fxxs.
                            // None of them is derived from the others.
                            info.JzDj = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_JZDJ).Value.StringToDecimal();
                            info.Sl = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_SL).Value.StringToDecimal();
                            info.TbDj = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_TBDJ).Value.StringToDecimal();
                            info.Fxxs = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_FXXS).Value.StringToDecimal();
                            info.Bz = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_BZ).Value;
                            dwgc.dwgc_data.gGchz.gCetzb.Add(info);
                        }
                    }
                    else
                    {
                        tmpNdList2 = AData.SelectSingleNode(ADefine.XML_LABEL_YC_DWGC_ZSTZB);  //单位工程下-暂时提价表
                        if (tmpNdList2 == null)
                        {
                            // A missing table counts as success in this branch. gZstzb is not
                            // cleared, so any rows from an earlier import remain.
                            return true;
                        }

                        dwgc.dwgc_data.gGchz.gZstzb.Clear();

                        for (int i1 = 1; i1 <= tmpNdList2.ChildNodes.Count; i1++)
                        {
                            tmpNdList3 = tmpNdList2.ChildNodes.Item(i1 - 1);
                            // These records have no Xh field. Only the attributes listed below are
                            // required on each row.
                            ProvisionalSumItem info = new ProvisionalSumItem();

                            info.Bh = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_FBFXXMBH).Value;
                            info.Mc = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_MC).Value;
                            info.Gg = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_GG).Value;
                            info.Dw = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_DW).Value;
                            // Qz_B, JbJ_F0 and Xxj_Ft are each converted separately and stored as
                            // read, with no arithmetic between them.
                            info.Qz_B = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_QZ_B).Value.StringToDecimal();
                            info.JbJ_F0 = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_JBJ_F0).Value.StringToDecimal();
                            info.Xxj_Ft = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_XXJ_Ft).Value.StringToDecimal();
                            info.Bz = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_BZ).Value;
                            dwgc.dwgc_data.gGchz.gZstzb.Add(info);
                        }
                    }
                    // This success return is shared by both branches once their loops finish.
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("从招标文件解析出现异常：" + ex.Message + "。解析单位工程[" + StrDWGCBH + "]的措施项目信息失败", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ep)
            {
                MessageBox.Show("从招标文件解析出现异常：" + ep.Message + "。解析终止", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog("从招标文件解析解析措施项目信息表-size=0" + ep.Message);
                return false;
            }
            #endregion
        }

        //解析造价，组价 发包人材料
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool JieShouFBRCLfromZB(XmlDocument MainXmL, string StrDWGCBH, bool bolJs, ZaoJia_Property dwgc)
        {
            #region 解析造价，组价 发包人材料
            // The search for the unit project is the same as in ImportProvisionalMaterials.
            try
            {
                XmlNode AData;
                XmlNode tmpNdList1 = null;
                XmlNode tmpNdList = null;
                XmlNode tmpNdList99 = null;
                bool bFind = false;
                // 通过单位工程编号 组价找到XmlNode数据  list
                tmpNdList = MainXmL.SelectSingleNode(ADefine.XML_LABEL_YC_DWGCLB);
                for (int i = 1; i <= tmpNdList.ChildNodes.Count; i++)
                {
                    tmpNdList1 = tmpNdList.ChildNodes.Item(i - 1);
                    if (tmpNdList1.Name == ADefine.XML_LABEL_YC_DWGC)
                    {
                        for (int j = 1; j <= tmpNdList1.ChildNodes.Count; j++)
                        {
                            tmpNdList99 = tmpNdList1.ChildNodes.Item(j - 1);
                            if (tmpNdList99.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_GCBH).Value == StrDWGCBH)
                            {
                                bFind = true;
                                break;
                            }
                        }
                    }
                    if (bFind)
                        break;
                }
                if (!bFind)
                {
                    MessageBox.Show("从招标文件中，找不到单位工程[" + StrDWGCBH + "]。解析终止！", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                AData = tmpNdList99;

                try
                {
                    XmlNode tmpNdList2 = null;
                    XmlNode tmpNdList3 = null;
                    // The employer-supplied material table fills gDicJgcl. A missing table is an
                    // error, while an empty table yields an empty list and true.
                    tmpNdList2 = AData.SelectSingleNode(ADefine.XML_LABEL_YC_DWGC_FBRCLB);   //单位工程下-发包人材料

                    if (tmpNdList2 == null)
                    {
                        MessageBox.Show("从招标文件中，读取单位工程[" + StrDWGCBH + "]的发包方供应材料失败。解析终止！", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // The list is cleared before rows are added, so re-importing replaces the
                    // earlier rows.
                    dwgc.dwgc_data.gGchz.gDicJgcl.Clear();
                    for (int i1 = 1; i1 <= tmpNdList2.ChildNodes.Count; i1++)
                    {
                        tmpNdList3 = tmpNdList2.ChildNodes.Item(i1 - 1);
                        EmployerMaterialItem item = new EmployerMaterialItem();
                        item.Xh = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_XH).Value;
                        // As in the measure table, Bh comes from the XML_LABEL_YC_FBFXXMBH
                        // attribute.
                        item.Bh = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_FBFXXMBH).Value;
                        item.Mc = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_MC).Value;
                        item.Gg = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_GG).Value;
                        item.Dw = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_DW).Value;
                        item.Dj = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_DJ).Value.StringToDecimal();
                        item.Sl = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_SL).Value.StringToDecimal();
                        // Hj is copied from the file and not recomputed from Dj × Sl.
                        item.Hj = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_HJ).Value.StringToDecimal();
                        // DeliveryMode and DeliveryPlace are stored as raw text, and both
                        // attributes must be present on every row.
                        item.DeliveryMode = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_DELIVERYMODE).Value;
                        item.DeliveryPlace = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_DELIVERYPLACE).Value;
                        item.Bz = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_BZ).Value;
                        dwgc.dwgc_data.gGchz.gDicJgcl.Add(item);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("从招标文件解析出现异常：" + ex.Message + "。解析单位工程[" + StrDWGCBH + "]的发包方供应材料失败", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ep)
            {
                MessageBox.Show("从招标文件解析出现异常：" + ep.Message + "。解析终止", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog("从招标文件解析解析发包人采购材料表-size=0" + ep.Message);
                return false;
            }
            #endregion
        }

        //解析造价，组价 总承包服务费
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ImportServiceFees(XmlDocument MainXmL, string StrDWGCBH, bool bolJs, ZaoJia_Property dwgc)
        {
            #region 解析造价，组价 总承包服务费
            // The search for the unit project is the same as in ImportProvisionalMaterials.
            try
            {
                XmlNode AData;
                XmlNode tmpNdList1 = null;
                XmlNode tmpNdList = null;
                XmlNode tmpNdList99 = null;
                bool bFind = false;
                // 通过单位工程编号 组价找到XmlNode数据  list
                tmpNdList = MainXmL.SelectSingleNode(ADefine.XML_LABEL_YC_DWGCLB);
                for (int i = 1; i <= tmpNdList.ChildNodes.Count; i++)
                {
                    tmpNdList1 = tmpNdList.ChildNodes.Item(i - 1);
                    if (tmpNdList1.Name == ADefine.XML_LABEL_YC_DWGC)
                    {
                        for (int j = 1; j <= tmpNdList1.ChildNodes.Count; j++)
                        {
                            tmpNdList99 = tmpNdList1.ChildNodes.Item(j - 1);
                            if (tmpNdList99.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_GCBH).Value == StrDWGCBH)
                            {
                                bFind = true;
                                break;
                            }
                        }
                    }
                    if (bFind)
                        break;
                }
                if (!bFind)
                {
                    MessageBox.Show("从招标文件中，找不到单位工程[" + StrDWGCBH + "]。解析终止！", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                AData = tmpNdList99;

                try
                {
                    XmlNode tmpNdList2 = null;
                    XmlNode tmpNdList3 = null;
                    // The service-fee rows go into gQtxm.gDicZcbfwf, which sits under gQtxm rather
                    // than the gGchz group used by the other three imports.
                    tmpNdList2 = AData.SelectSingleNode(ADefine.XML_LABEL_YC_DWGC_CBFWFLB);   //单位工程下-总承包服务费

                    if (tmpNdList2 == null)
                    {
                        MessageBox.Show("从招标文件中，读取总承包服务费信息失败。解析终止！", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // The list is cleared only after the table has been found, so a missing table
                    // leaves the previous fee rows untouched.
                    dwgc.dwgc_data.gQtxm.gDicZcbfwf.Clear();
                    for (int i1 = 1; i1 <= tmpNdList2.ChildNodes.Count; i1++)
                    {
                        tmpNdList3 = tmpNdList2.ChildNodes.Item(i1 - 1);
                        ServiceFeeItem item = new ServiceFeeItem();
                        item.Xh = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_XH).Value;
                        item.Mc = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_MC).Value;
                        item.Xmjz = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_XMJZ).Value.StringToDecimal();
                        item.Fwnr = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_FWNR).Value;
                        item.Fl = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_FL).Value.StringToDecimal();
                        // Je is read as stored and is not derived from Xmjz and Fl. A row with
                        // Xmjz 100000, Fl 2 and Je 1500 keeps 1500.
                        item.Je = tmpNdList3.Attributes.GetNamedItem(ADefine.XML_LABEL_YC_JE).Value.StringToDecimal();
                        dwgc.dwgc_data.gQtxm.gDicZcbfwf.Add(item);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("从招标文件解析出现异常：" + ex.Message + "。解析单位工程[" + StrDWGCBH + "]的暂估价材料失败", ADefine.MESSAGEBOX_ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ep)
            {
                MessageBox.Show("从招标文件解析出现异常：" + ep.Message + "。解析终止", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog("从招标文件解析解析暂估价材料表-size=0" + ep.Message);
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Runs the executable at strPath to unpack rarName into unRarPath, then blocks until that
        /// process ends. The working directory is rarPath, so a relative rarName such as "a.rar"
        /// resolves inside rarPath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void unCompressRAR(string strPath, string unRarPath, string rarPath, string rarName)
        {
            try
            {
                // The target folder is created first when missing. CreateDirectory also creates
                // any missing parent folders.
                if (!System.IO.Directory.Exists(unRarPath))
                {
                    System.IO.Directory.CreateDirectory(unRarPath);
                }
                // Both names are wrapped in quotes so paths with spaces reach the process as
                // single arguments. For rarName "a.rar" and unRarPath "out", the arguments are: x
                // "a.rar" "out" -y.
                string Parameters = "x \"" + rarName + "\" \"" + unRarPath + "\" -y";
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                info.FileName = strPath;
                info.Arguments = Parameters;
                // The process window is hidden, so nothing is shown to the user while it runs.
                info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                info.WorkingDirectory = rarPath;
                System.Diagnostics.Process Proc = new System.Diagnostics.Process();
                Proc.StartInfo = info;
                Proc.Start();
                // The call waits with no timeout. It returns once the process ends, whatever its
                // exit code, and a UI caller is blocked for that whole time.
                Proc.WaitForExit();
                // Close releases the process resources held by the Process object after the
                // external program has exited.
                Proc.Close();
            }
            catch (Exception ep)
            {
                // Unlike the import methods, no message box is shown here. Failures such as a
                // missing executable at Start are passed on to the caller.
                throw ep;
            }
        }


    }
}
