/*
 * Turns the item nodes of a bid XML document into cost rows in a project data object.
 * ImportItemNodes walks the item tree recursively and appends CostItem3 rows to gDicFbfx. Each row
 * takes its id from the shared counter dwgc_data.Ysid and its nesting depth in Fbcch. For
 * supplementary items it calls ImportComponentNodes, which adds CostItem resource rows to gDicDezc
 * tied to the item by that same Ysid. ImportSplitComponents then searches the document behind
 * nodeRight for a sub-resource breakdown and links those rows through the ExportLevel counter,
 * while AddMatchingRcj attaches one resource found by name or code in the summary list.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {
        /// <summary>
        /// 循环
        /// </summary>
        private void ImportItemNodes(XmlNode nodeLeft, XmlNode nodeRight, ZaoJia_Property v_DwGc_Data = null, Int32 v_Index = 2)
        {
            XmlNode xn_子 = null;
            XmlNode xn_子子 = null;
            XmlNode xn_子子子 = null;
            XmlNode xn_人材机 = null;
            XmlNode xn_人材机child = null;

            // A node with no children ends the recursion. Otherwise v_DwGc_Data is dereferenced as
            // soon as a matching child is found, so it must not be null then.
            if (nodeLeft.ChildNodes.Count < 1)
                return;
            // Depth given to rows one level down. With the default v_Index of 2, top-level rows
            // get Fbcch 2 and the rows under them get 3.
            int IntIndex = v_Index + 1;

            // The loop counts from 1, so every access goes through Item(i - 1).
            for (int i = 1; i <= nodeLeft.ChildNodes.Count; i++)
            {
                #region 厚副项
                // Each child is checked against both element names in turn. Children with any
                // other name are ignored.
                if (nodeLeft.ChildNodes.Item(i - 1).Name == "HzFxx")
                {
                    xn_子 = nodeLeft.ChildNodes.Item(i - 1);

                    CostItem3 myzhys = new CostItem3();
                    // The counter is raised before it is read, so ids run on without gaps across
                    // all rows and all recursion levels. For example, a counter at 10 gives this
                    // row 11 and the next row 12.
                    v_DwGc_Data.dwgc_data.Ysid += 1;
                    myzhys.Ysid = v_DwGc_Data.dwgc_data.Ysid;
                    // Every attribute except Exp is read without a presence check, so an HzFxx
                    // element lacking Code, Name, Unit, Qty, TenderPrice, TenderAmt,
                    // IsJLOpenPriceItem, IsPrimarilyDetermined or Remarks throws here.
                    myzhys.Bh = xn_子.Attributes.GetNamedItem("Code").Value;
                    myzhys.Mc = xn_子.Attributes.GetNamedItem("Name").Value;
                    myzhys.Zhmc = myzhys.Mc;
                    if (xn_子.Attributes.GetNamedItem("Exp") != null)
                        myzhys.Qdtz = xn_子.Attributes.GetNamedItem("Exp").Value;

                    myzhys.Dw = xn_子.Attributes.GetNamedItem("Unit").Value;
                    myzhys.Yssl = xn_子.Attributes.GetNamedItem("Qty").Value.StringToDecimal();
                    myzhys.Zhdj = xn_子.Attributes.GetNamedItem("TenderPrice").Value.StringToDecimal();
                    myzhys.Zhhj = xn_子.Attributes.GetNamedItem("TenderAmt").Value.StringToDecimal();
                    myzhys.IsZd = xn_子.Attributes.GetNamedItem("IsJLOpenPriceItem").Value.StringToBool();
                    myzhys.IsDj = xn_子.Attributes.GetNamedItem("IsPrimarilyDetermined").Value.StringToBool();
                    myzhys.Qdlb = 0;
                    myzhys.Bz = xn_子.Attributes.GetNamedItem("Remarks").Value;
                    myzhys.Fbcch = v_Index;

                    // Only a flagged row with a non-zero tender price gets its price stored as the
                    // text in Jsgs. For example, a Zhdj of 12.50 becomes "12.50".
                    if (myzhys.IsZd && myzhys.Zhdj != 0)
                    {
                        myzhys.Jsgs = myzhys.Zhdj.ToString();
                    }

                    // Only the codes 一 to 七 get a letter, A to G. Any other Bh leaves Code unset.
                    switch (myzhys.Bh)
                    {
                        case "一":
                            myzhys.Code = "A";
                            break;
                        case "二":
                            myzhys.Code = "B";
                            break;
                        case "三":
                            myzhys.Code = "C";
                            break;
                        case "四":
                            myzhys.Code = "D";
                            break;
                        case "五":
                            myzhys.Code = "E";
                            break;
                        case "六":
                            myzhys.Code = "F";
                            break;
                        case "七":
                            myzhys.Code = "G";
                            break;
                    }


                    // The parent is added before the recursive call, so gDicFbfx ends up in
                    // depth-first order with every item ahead of its sub-items.
                    v_DwGc_Data.dwgc_data.gZhys.gDicFbfx.Add(myzhys);
                    ImportItemNodes(xn_子, nodeRight, v_DwGc_Data, IntIndex);


                    //暂定价包含子目、补装子目
                    if (m_BolJieShouDezc)
                    {
                        //补装子目
                        xn_人材机 = xn_子.SelectSingleNode("JLSourcePricePriceItems");
                        // Supplementary items are added only after the whole subtree below this
                        // item has been imported.
                        if (xn_人材机 != null)
                        {
                            for (int j = 1; j <= xn_人材机.ChildNodes.Count; j++)
                            {
                                xn_人材机child = xn_人材机.ChildNodes.Item(j - 1);
                                CostItem3 myzhys1 = new CostItem3();
                                v_DwGc_Data.dwgc_data.Ysid += 1;
                                myzhys1.Ysid = v_DwGc_Data.dwgc_data.Ysid;
                                myzhys1.Bh = xn_人材机child.Attributes.GetNamedItem("RefJobCode").Value;
                                myzhys1.Mc = xn_人材机child.Attributes.GetNamedItem("PriceItemName").Value;
                                myzhys1.Zhmc = myzhys1.Mc;
                                myzhys1.Dw = xn_人材机child.Attributes.GetNamedItem("Unit").Value;
                                myzhys1.Yssl = xn_人材机child.Attributes.GetNamedItem("Qty").Value.StringToDecimal();
                                myzhys1.Qdlb = 0;
                                // These rows get level 0 rather than the current depth.
                                myzhys1.Fbcch = 0;
                                v_DwGc_Data.dwgc_data.gZhys.gDicFbfx.Add(myzhys1);


                                // Resource rows for this supplementary item are keyed to the Ysid
                                // it has just been given.
                                ImportComponentNodes(v_DwGc_Data, xn_人材机child, nodeRight, myzhys1);
                            }
                        }
                    }
                }
                #endregion
                #region 分部分项
                // Sections are read exactly two levels deep, as section rows followed by their job
                // rows, with no further recursion.
                if (nodeLeft.ChildNodes.Item(i - 1).Name == "ZJGCJs")
                {
                    xn_子 = nodeLeft.ChildNodes.Item(i - 1);
                    String Fbfx = String.Empty;
                    for (int j = 1; j <= xn_子.ChildNodes.Count; j++)
                    {
                        xn_子子 = xn_子.ChildNodes.Item(j - 1);

                        CostItem3 myzhys = new CostItem3();
                        v_DwGc_Data.dwgc_data.Ysid += 1;
                        myzhys.Ysid = v_DwGc_Data.dwgc_data.Ysid;
                        myzhys.Mc = xn_子子.Attributes.GetNamedItem("Name").Value;
                        myzhys.Zhmc = myzhys.Mc;
                        // Both the unit price and the total come from TotalBasePrice, so a section
                        // row has equal Zhdj and Zhhj.
                        myzhys.Zhdj = xn_子子.Attributes.GetNamedItem("TotalBasePrice").Value.StringToDecimal();
                        myzhys.Zhhj = xn_子子.Attributes.GetNamedItem("TotalBasePrice").Value.StringToDecimal();
                        myzhys.Bz = xn_子子.Attributes.GetNamedItem("Remarks").Value;
                        myzhys.Fbcch = v_Index;

                        // ClassCode values 1, 2 and 3 map to A, B and C. Any other value leaves
                        // Code unset.
                        Fbfx = xn_子子.Attributes.GetNamedItem("ClassCode").Value;

                        switch (Fbfx)
                        {
                            case "1":
                                myzhys.Code = "A";
                                break;
                            case "2":
                                myzhys.Code = "B";
                                break;
                            case "3":
                                myzhys.Code = "C";
                                break;
                        }                       

                        v_DwGc_Data.dwgc_data.gZhys.gDicFbfx.Add(myzhys);
                        // Job rows are placed one level below their section, at IntIndex.
                        for (int k = 1; k <= xn_子子.ChildNodes.Count; k++)
                        {
                            xn_子子子 = xn_子子.ChildNodes.Item(k - 1);
                            myzhys = new CostItem3();
                            v_DwGc_Data.dwgc_data.Ysid += 1;
                            myzhys.Ysid = v_DwGc_Data.dwgc_data.Ysid;
                            myzhys.Bh = xn_子子子.Attributes.GetNamedItem("JobCode").Value;
                            myzhys.Mc = xn_子子子.Attributes.GetNamedItem("Name").Value;
                            myzhys.Zhmc = myzhys.Mc;
                            myzhys.Dw = xn_子子子.Attributes.GetNamedItem("Unit").Value;
                            myzhys.Yssl = xn_子子子.Attributes.GetNamedItem("Qty").Value.StringToDecimal();
                            // The quantity is also copied into Cysl.
                            myzhys.Cysl = myzhys.Yssl;
                            myzhys.Zhdj = xn_子子子.Attributes.GetNamedItem("BasePrice").Value.StringToDecimal();
                            myzhys.Zhhj = xn_子子子.Attributes.GetNamedItem("TotalBasePrice").Value.StringToDecimal();
                            myzhys.Fbcch = IntIndex;
                            v_DwGc_Data.dwgc_data.gZhys.gDicFbfx.Add(myzhys);

                        }

                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// 子目与定额对应的情况下直接添加定额
        /// </summary>
        private void ImportComponentNodes(ZaoJia_Property v_Data, XmlNode xn_子子子, XmlNode nodeRight, CostItem3 v_Zhys)
        {
            XmlNode zhxn_Right_Rcj_child = null;
            XmlNode zhxn_Right_de = null;
            GcDataOperate TZqsPEa = new GcDataOperate();

            // When both conditions hold, resources are taken from the catalog in the database by
            // the processed item code, and the file's JLResourceItems are not read.
            if (SkipRebuild && !String.IsNullOrEmpty(DefaultCatalogCode))
            {
                TZqsPEa.AddGjItemsFromDb(XmProjectData, v_Data, DefaultCatalogCode, HardwareInfo.MingChengChuLi(v_Zhys.Bh), v_Zhys, 1, null);
            }
            else
            {
                //人材机
                zhxn_Right_Rcj_child = xn_子子子.SelectSingleNode("JLResourceItems");
                // An item without a JLResourceItems element gets no resource rows.
                if (zhxn_Right_Rcj_child != null)
                {
                    for (int j = 1; j <= zhxn_Right_Rcj_child.ChildNodes.Count; j++)
                    {
                        zhxn_Right_de = zhxn_Right_Rcj_child.ChildNodes.Item(j - 1);
                        if (zhxn_Right_de != null)
                        {
                            CostItem myRcj = new CostItem();
                            // The resource row carries the item's Ysid, which is what ties it to
                            // its parent row.
                            myRcj.Ysid = v_Zhys.Ysid;
                            myRcj.ClID = zhxn_Right_de.Attributes.GetNamedItem("ResourceDetailCode").Value;
                            // With the flag at 1, or an item quantity of zero, the file quantity
                            // is taken as it stands; otherwise it is treated as a total and
                            // divided by the item quantity.
                            if (m_InttbBzJk == 1 || v_Zhys.Yssl == 0)
                                myRcj.Sl = zhxn_Right_de.Attributes.GetNamedItem("Qty").Value.StringToDecimal();
                            else
                                myRcj.Sl = decimal.Round(zhxn_Right_de.Attributes.GetNamedItem("Qty").Value.StringToDecimal() / v_Zhys.Yssl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);

                            // Desl starts out equal to the computed quantity.
                            myRcj.Desl = myRcj.Sl;

                            v_Data.dwgc_data.gZhys.gDicDezc.Add(myRcj);

                            // Each resource is checked for a split breakdown straight after it is
                            // added, so its sub-rows follow it in gDicDezc.
                            ImportSplitComponents(v_Data, myRcj, nodeRight, myRcj.ClID);
                        }
                    }
                }
            }
        }

     
        /// <summary>
        /// Looks up the breakdown of the resource whose Code equals v_StrId and adds its
        /// sub-resources as child rows.
        /// </summary>
        private void ImportSplitComponents(ZaoJia_Property v_Data, CostItem v_myde, XmlNode nodeRight, String v_StrId)
        {
            // The expression starts with //, so it searches the whole document that owns
            // nodeRight, not only the part below nodeRight.
            XmlNode xn_de = nodeRight.SelectSingleNode("//Resource[@Code='" + v_StrId + "']/RedecRateSubResourceDic");
            if (xn_de != null && xn_de.ChildNodes.Count > 0)
            {
                // ExportLevel is a counter shared across calls, so each split resource gets a new
                // number. For example, if it stands at 4, the parent gets RcjID 5 and its sub-rows
                // get RcjID_pb 5.
                ExportLevel += 1;
                v_myde.IsChaiFen = true;
                v_myde.PbLb = 1;
                v_myde.RcjID = ExportLevel;

                // Sub-resources sit two levels below the breakdown element, and each grandchild
                // becomes one row.
                foreach (XmlNode xnde in xn_de.ChildNodes)
                {
                    foreach (XmlNode child_xnde in xnde.ChildNodes)
                    {
                        CostItem myRcj = new CostItem();
                        myRcj.Ysid = v_myde.Ysid;
                        myRcj.IsFu = true;
                        myRcj.RcjID_pb = ExportLevel;
                        myRcj.ClID = child_xnde.Attributes.GetNamedItem("ResourceDetailCode").Value;
                        // Unlike the parent's quantity, the sub-resource quantity is stored as
                        // read and is never divided by the item quantity.
                        myRcj.Sl = child_xnde.Attributes.GetNamedItem("Qty").Value.StringToDecimal();
                        myRcj.Desl = myRcj.Sl;

                        v_Data.dwgc_data.gZhys.gDicDezc.Add(myRcj);
                    }
                }
            }
        }

        /// <summary>
        /// 检查是否存在名称或编号一致的人材机
        /// 存在将工料机存入分部分项中
        /// </summary>
        private void AddMatchingRcj(ZaoJia_Property v_Data, CostItem3 ZhysTarget)
        {
            // A name match wins. The code is tried only when no record has a ClName equal to Zhmc,
            // and in each case the first match in list order is used.
            RcjRecord myRcj = v_Data.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(mc => mc.ClName == ZhysTarget.Zhmc);

            if (myRcj == null)
            {
                myRcj = v_Data.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(md => md.ClDM == ZhysTarget.Bh);
            }

            // If neither name nor code matches, nothing is added.
            if (myRcj != null)
            {
                CostItem myde = new CostItem();
                myde.Ysid = ZhysTarget.Ysid;
                myde.ClID = myRcj.ClID;
                // A matched resource is attached with a fixed quantity of 1.
                myde.Sl = 1;
                myde.Desl = myde.Sl;
                v_Data.dwgc_data.gZhys.gDicDezc.Add(myde);
            }
        }

      
    }
}
