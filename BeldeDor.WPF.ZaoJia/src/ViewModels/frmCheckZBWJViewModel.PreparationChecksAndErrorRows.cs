/*
 * Checks the XMXJZBWJ section under a cost-file node and reports each problem it finds as a row in
 * the error grid, instead of stopping at the first one. ValidateNodeStructure treats the section's
 * children as groups, each tagged with an LB code and holding item elements, and requires each of
 * four LB codes exactly once. ValidateItemList treats the section's direct children as a flat list
 * of items. Both methods take the GC_GUID and GC_BH attributes of the passed node for every error
 * row, send them to AddErrorRow, and return false once any check fails.
 */
using System;
using System.Collections;
using System.Xml;

using C1.WPF.FlexGrid;

using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZBWJViewModel : ModelBase
    {
        /// <summary>
        /// 检查准备文件数据，检查通过返回true，反之返回false
        /// </summary>
        /// <param name="xn"></param>
        /// <returns></returns>
        bool ValidateNodeStructure(ref XmlNode xn)
        {
            // The node passed by ref is only read here and never reassigned. Every error row names
            // it through its GC_GUID and GC_BH attributes.
            XmlNode xnRoot = null;
            XmlNode xnp = null;
            XmlNode xnc = null;
            Boolean bReturn = true;

            // Without the section no other check can run, so this is the only early return; every
            // later failure is recorded and checking goes on.
            xnRoot = xn.SelectSingleNode("XMXJZBWJ");
            if (xnRoot == null)
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "请检查造价AGF文件", "", "");
                return bReturn;
            }

            // awz holds the BH values of the current group's items for the duplicate scan, and
            // each of the four counters tallies how many groups carry one of the accepted LB
            // codes.
            ArrayList awz = new ArrayList();
            Int32 ads = 0;
            Int32 xlj = 0;
            Int32 jh = 0;
            Int32 tqf = 0;

            // Every child of the section must carry LB and PID attributes, and every grandchild
            // BH, PID, MC and DW; a missing attribute is read as empty and adds an error row,
            // and non-element children are skipped.
            for (int u = 0; u < xnRoot.ChildNodes.Count; u++)
            {
                xnp = xnRoot.ChildNodes[u];
                if (xnp.NodeType != XmlNodeType.Element) continue;

                // A missing LB gives null here. A switch on null matches no case, so it falls to
                // default, and concatenating null into the message leaves the id blank.
                string lb = xnp.Attributes.GetNamedItem("LB")?.Value;

                switch (lb)
                {
                    case "0800"://ads
                        ads = ads + 1;
                        break;
                    case "0801"://xlj
                        xlj = xlj + 1;
                        break;
                    case "0802"://jh
                        jh = jh + 1;
                        break;
                    case "0803"://tqf
                        tqf = tqf + 1;
                        break;
                    // Any LB outside the four codes adds an error row but is not counted. The
                    // group's PID and items are still checked below.
                    default:
                        bReturn = false;
                        //错误显示到界面
                        AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                            xn.Attributes.GetNamedItem("GC_BH").Value,
                            "XMXJZBWJ节点不存在",
                            "ZBWJ节点下的id=" + lb + "是非法标识",
                            "", "");
                        break;
                }

                //ZBWJ节点的PID必填
                if ((xnp.Attributes.GetNamedItem("PID")?.Value ?? "") == "")
                {
                    bReturn = false;
                    //错误显示到界面
                    AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                        xn.Attributes.GetNamedItem("GC_BH").Value,
                        "XMXJZBWJ节点不存在",
                        "XMXJZBWJ节点下的ZBWJ节点id的PID属性必填",
                        "", "");
                }

                // Clearing the list for each group limits the duplicate check to items within one
                // group. The same BH in two different groups is allowed.
                awz.Clear();
                for (int u2 = 0; u2 < xnp.ChildNodes.Count; u2++)
                {
                    xnc = xnp.ChildNodes[u2];
                    if (xnc.NodeType != XmlNodeType.Element) continue;
                    // A missing BH is stored as an empty string, so two items without BH also
                    // count as duplicates of each other. Each then gets both an empty-BH row and a
                    // duplicate row.
                    awz.Add(xnc.Attributes.GetNamedItem("BH")?.Value ?? "");
                    if ((xnc.Attributes.GetNamedItem("BH")?.Value ?? "") == "")
                    {
                        bReturn = false;
                        //错误显示到界面
                        AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                            xn.Attributes.GetNamedItem("GC_BH").Value,
                            "XMXJZBWJ节点不存在",
                            "XMXJZBWJ节点下的ZBWJ节点的ZB节点编号BH属性不能为空",
                            "", "");
                    }
                    if ((xnc.Attributes.GetNamedItem("PID")?.Value ?? "") == "")
                    {
                        bReturn = false;
                        //错误显示到界面
                        AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                            xn.Attributes.GetNamedItem("GC_BH").Value,
                            "XMXJZBWJ节点不存在",
                            "XMXJZBWJ节点下的ZBWJ节点的ZB节点PID属性不能为空",
                            "", "");
                    }
                    if ((xnc.Attributes.GetNamedItem("MC")?.Value ?? "") == "")
                    {
                        bReturn = false;
                        //错误显示到界面
                        AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                            xn.Attributes.GetNamedItem("GC_BH").Value,
                            "XMXJZBWJ节点不存在",
                            "XMXJZBWJ节点下的ZBWJ节点的ZB节点MC属性不能为空",
                            "", "");
                    }
                    if ((xnc.Attributes.GetNamedItem("DW")?.Value ?? "") == "")
                    {
                        bReturn = false;
                        //错误显示到界面
                        AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                            xn.Attributes.GetNamedItem("GC_BH").Value,
                            "XMXJZBWJ节点不存在",
                            "XMXJZBWJ节点下的ZBWJ节点的ZB节点DW属性不能为空",
                            "", "");
                    }
                }

                //循环判断是否有相同id
                for (int zbf2 = 0; zbf2 < awz.Count; zbf2++)
                {
                    // The scan compares each pair only once (j > i), so it reports every matching
                    // pair. Three items with BH "A" at positions 0, 1 and 2 give three rows, for
                    // the pairs 0-1, 0-2 and 1-2.
                    for (int zbf3 = zbf2 + 1; zbf3 < awz.Count; zbf3++)
                    {
                        if (awz[zbf2].ToString() == awz[zbf3].ToString())
                        {
                            bReturn = false;
                            //错误显示到界面
                            AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                                xn.Attributes.GetNamedItem("GC_BH").Value,
                                "XMXJZBWJ节点不存在",
                                "ZBWJ节点ZB节点重复，BH=" + awz[zbf2].ToString() + "的ZB重复了", "", "");
                        }
                    }
                }

            }

            // Each LB code must occur exactly once. The empty branch accepts a count of 1, a count
            // of 0 reports the file as missing that preparation file, and 2 or more reports that
            // only one is allowed.
            if (ads == 1)
            {
            }
            else if (ads == 0)
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "xml文件不规范，缺少必须的附属工程准备文件", "", "");
            }
            else
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "造价文件只能包含一个附属工程准备文件", "", "");
            }

            // Same exactly-once rule as above, applied to the second LB code.
            if (xlj == 1)
            {
            }
            else if (xlj == 0)
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "xml文件不规范，缺少必须的现浇梁<混凝土材料>准备文件", "", "");
            }
            else
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "造价文件只能包含一个现浇梁<混凝土材料>准备文件", "", "");
            }
            // Same exactly-once rule, applied to the third LB code.
            if (jh == 1)
            {
            }
            else if (jh == 0)
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "xml文件不规范，缺少必须的加劲<劲性骨架>准备文件", "", "");
            }
            else
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "造价文件只能包含一个加劲<劲性骨架>准备文件", "", "");
            }
            // Same exactly-once rule, applied to the fourth LB code.
            if (tqf == 1)
            {
            }
            else if (tqf == 0)
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "xml文件不规范，缺少必须的挑臂<分布钢筋>准备文件", "", "");
            }
            else
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "造价文件只能包含一个挑臂<分布钢筋>准备文件", "", "");
            }

            // True only if no error row was added during this call.
            return bReturn;
        }

        /// <summary>
        /// Checks the direct children of XMXJZBWJ as ZB items: each must have a non-empty BH and
        /// PID, and BH values must be unique across the whole section. It returns false if any
        /// check fails, and every failure gets its own error row.
        /// </summary>
        bool ValidateItemList(ref XmlNode xn)
        {

            XmlNode xnRoot = null;
            XmlNode xnc = null;
            Boolean bReturn = true;

            // As in ValidateNodeStructure, a missing section gives one error row and ends the
            // check at once.
            xnRoot = xn.SelectSingleNode("XMXJZBWJ");
            if (xnRoot == null)
            {
                bReturn = false;
                //错误显示到界面
                AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                    xn.Attributes.GetNamedItem("GC_BH").Value,
                    "XMXJZBWJ节点不存在",
                    "请检查造价AGF文件", "", "");
                return bReturn;
            }

            ArrayList awz = new ArrayList();
            // zbs counts only element children, so the position in each message is 1-based among
            // elements. With a comment node followed by two elements, the second element is
            // reported as number 2.
            Int32 zbs = 0;
            for (int u2 = 0; u2 < xnRoot.ChildNodes.Count; u2++)
            {
                xnc = xnRoot.ChildNodes[u2];
                if (xnc.NodeType != XmlNodeType.Element) continue;
                zbs = zbs + 1;
                // A missing BH goes into the list as an empty string, which takes part in the
                // duplicate scan below like any other value.
                awz.Add(xnc.Attributes.GetNamedItem("BH")?.Value ?? "");
                if ((xnc.Attributes.GetNamedItem("BH")?.Value ?? "") == "")
                {
                    bReturn = false;
                    //错误显示到界面
                    AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                        xn.Attributes.GetNamedItem("GC_BH").Value,
                        "XMXJZBWJ节点下ZB节点重复",
                        "XMXJZBWJ节点下第" + zbs.ToString() + "个ZB节点编号BH属性不能为空",
                        "", "");
                }
                if ((xnc.Attributes.GetNamedItem("PID")?.Value ?? "") == "")
                {
                    bReturn = false;
                    //错误显示到界面
                    AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                        xn.Attributes.GetNamedItem("GC_BH").Value,
                        "XMXJZBWJ节点下ZB节点重复",
                        "XMXJZBWJ节点下第" + zbs.ToString() + "个ZB节点PID属性不能为空",
                        "", "");
                }
            }

            //循环判断是否有相同id
            for (int zbf2 = 0; zbf2 < awz.Count; zbf2++)
            {
                // This scan covers the whole section, not one group. A value appearing n times
                // gives n(n-1)/2 duplicate rows.
                for (int zbf3 = zbf2 + 1; zbf3 < awz.Count; zbf3++)
                {
                    if (awz[zbf2].ToString() == awz[zbf3].ToString())
                    {
                        bReturn = false;
                        //错误显示到界面
                        AddErrorRow(xn.Attributes.GetNamedItem("GC_GUID").Value,
                            xn.Attributes.GetNamedItem("GC_BH").Value,
                            "XMXJZBWJ节点下ZB节点重复",
                            "ZBWJ节点ZB节点重复，BH=" + awz[zbf2].ToString() + "的ZB重复了", "", "");
                    }
                }
            }
            // True only if no error row was added during this call.
            return bReturn;
        }

        #region 错误添加到界面方法

        /// <summary>
        /// Appends one row to the dg_cwts grid of CheckView and fills its six named cells. Every
        /// call in this file passes empty values for sheet and cal_name.
        /// </summary>
        private void AddErrorRow(string gcGuid, string gcbh, string error, string details, string sheet, string cal_name)
        {
            Row row = new Row();
            // The row is attached to the grid first. The keys used below name the grid's columns
            // and must match them exactly, including "ERRROR" as written.
            CheckView.dg_cwts.Rows.Add(row);

            row["GC_GUID"] = gcGuid;
            row["GC_BH"] = gcbh;
            row["ERRROR"] = error;
            row["DETAILS"] = details;
            row["SHEET"] = sheet;
            row["CAL_NAME"] = cal_name;

            // Resizes the row after the text is set, so long detail messages stay fully visible.
            CheckView.dg_cwts.AutoSizeRow(row);
        }
        #endregion
    }
}
