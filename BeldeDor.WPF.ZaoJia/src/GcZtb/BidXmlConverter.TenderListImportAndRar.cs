/*
 * Four import methods copy tables from a bid XML document into the unit-project model held by
 * dwgc. Each one scans the root element for the child entry whose match attribute equals
 * StrDWGCBH, reads one section beneath that entry, clears one list on dwgc.dwgc_data and refills
 * it with one record per child element. Each reports failure with a message box and a false
 * return, and only the outer catch also writes a log line. unCompressRAR runs an external
 * extractor with a command line built from quoted paths and blocks until it exits, and
 * QuoteRarArgument builds those quoted paths.
 */
using System;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Common.Extensions;


namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {
        /// <summary>
        /// 从招投标系统获取
        /// </summary>
        /// <param name="StrDWGCBH">单位工程顺序号</param>
        /// <param name="bolJs">true: 结算,false 预算</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Boolean ImportMaterialList(XmlDocument MainXmL, String StrDWGCBH, Boolean bolJs, ZaoJia_Property dwgc)
        {
            // The outer catch covers the entry search. A missing root element, or a scanned entry
            // without the match attribute, throws here; it is shown with an information icon and
            // logged. Errors while reading the section go to the inner catch, which only shows a
            // message.
            try
            {
                XmlNode singleNodeRate;
                XmlNode flNode = null;
                XmlNode singleNode = null;
                XmlNode dsNode = null;
                Boolean b = false;
                // SelectSingleNode with a bare name returns the first child element of that name
                // directly under the document. If there is none, flNode is null and the ChildNodes
                // access below throws into the outer catch.
                flNode = MainXmL.SelectSingleNode("Trans528855345");
                // The 1-based counter with Item(i - 1) visits indexes 0 to Count - 1. Only
                // children whose element name equals the group name are scanned; other children
                // are passed over.
                for (int i = 1; i <= flNode.ChildNodes.Count; i++)
                {
                    singleNode = flNode.ChildNodes.Item(i - 1);
                    if (singleNode.Name == "Trans604202264")
                    {
                        for (int ii = 1; ii <= singleNode.ChildNodes.Count; ii++)
                        {
                            dsNode = singleNode.ChildNodes.Item(ii - 1);
                            // GetNamedItem returns null for an absent attribute, so a child of a
                            // matching group that lacks it throws instead of being skipped. This
                            // includes non-element nodes such as comments, whose Attributes is
                            // null. The string comparison is ordinal and case-sensitive.
                            if (dsNode.Attributes.GetNamedItem("Trans118693505").Value == StrDWGCBH)
                            {
                                // The first match wins, and a later entry carrying the same number
                                // is never examined.
                                b = true;
                                break;
                            }
                        }
                    }
                    // The break above leaves only the inner loop, so this flag stops the outer
                    // loop as well. Without it a following group would overwrite dsNode, and the
                    // last child scanned would be used.
                    if (b)
                    {
                        break;
                    }
                }
                // Reached when the root has no children, no child with the group name, or no entry
                // with the number; dsNode may then still be null.
                if (!b)
                {
                    MessageBox.Show("单位工程序号" + StrDWGCBH + "数据格式错误,未能获取主材表。", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                // dsNode still refers to the matching entry, because both loops exit right after
                // it is assigned.
                singleNodeRate = dsNode;

                try
                {
                    XmlNode sectionNode = null;
                    XmlNode singleNodesection = null;
                    // Only the first section element directly under the matched entry is read;
                    // further sections of the same name are ignored.
                    sectionNode = singleNodeRate.SelectSingleNode("Trans687267069");
                    if (sectionNode == null)
                    {
                        MessageBox.Show("单位工程序号" + StrDWGCBH + "数据格式错误,未能获取主材表。", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                    // The list is emptied before any record is parsed. If, for example, the third
                    // record lacks an attribute, the list keeps just the first two records while
                    // the method returns false.
                    dwgc.dwgc_data.gGchz.gDicZgjcl.Clear();
                    for (int i = 1; i <= sectionNode.ChildNodes.Count; i++)
                    {
                        singleNodesection = sectionNode.ChildNodes.Item(i - 1);
                        GcZgjclRecord zjcl = new GcZgjclRecord();
                        // Every attribute read for a record must be present. Text fields are
                        // stored as raw strings, and the numeric ones pass through the
                        // StringToDecimal extension.
                        zjcl.Xh = singleNodesection.Attributes.GetNamedItem("Trans398035197").Value;
                        zjcl.Bh = singleNodesection.Attributes.GetNamedItem("Trans687284055").Value;
                        zjcl.Mc = singleNodesection.Attributes.GetNamedItem("Trans648788385").Value;
                        zjcl.Gg = singleNodesection.Attributes.GetNamedItem("Trans151538817").Value;
                        zjcl.Dw = singleNodesection.Attributes.GetNamedItem("Trans804438579").Value;
                        zjcl.Dj = singleNodesection.Attributes.GetNamedItem("Trans566660028").Value.StringToDecimal();
                        zjcl.Sl = singleNodesection.Attributes.GetNamedItem("Trans154919975").Value.StringToDecimal();
                        zjcl.Hj = singleNodesection.Attributes.GetNamedItem("Trans964705334").Value.StringToDecimal();
                        zjcl.Bz = singleNodesection.Attributes.GetNamedItem("Trans380874935").Value;

                        dwgc.dwgc_data.gGchz.gDicZgjcl.Add(zjcl);
                    }
                    // Returns true even when the section has no children, leaving gDicZgjcl empty.
                    return true;
                }
                catch (Exception ex)
                {
                    // Shows the exception text together with StrDWGCBH, so the user can tell which
                    // unit project failed.
                    MessageBox.Show("尝试获取主材表数据时出错，错误：" + ex.Message + ";发送错误单位工程为：" + StrDWGCBH + "", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("尝试获取主材表数据时出错，错误：" + e.Message + "！", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Only this outer path writes to the log, so parse failures inside the section are
                // shown but not logged.
                GlobalZaoJia.WriteLog("尝试获取预算单格式错误:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// 从招投标系统获取 测算  暂估价
        /// </summary>
        /// <param name="StrDWGCBH">单位工程顺序号</param>
        /// <param name="bolCe">true: 测算暂估表,false 暂估证价格表</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Boolean JieShouCBRCLfromZB(XmlDocument MainXmL, String StrDWGCBH, bool bolCe, ZaoJia_Property dwgc)
        {
            // The entry search is the same as in ImportMaterialList. Afterwards bolCe selects
            // which section is read and which gGchz list is rebuilt, with a different record type
            // for each.
            try
            {
                XmlNode singleNodeRate;
                XmlNode flNode = null;
                XmlNode singleNode = null;
                XmlNode dsNode = null;
                Boolean b = false;
                flNode = MainXmL.SelectSingleNode("Trans528855345");
                for (int i = 1; i <= flNode.ChildNodes.Count; i++)
                {
                    singleNode = flNode.ChildNodes.Item(i - 1);
                    if (singleNode.Name == "Trans604202264")
                    {
                        for (int ii = 1; ii <= singleNode.ChildNodes.Count; ii++)
                        {
                            dsNode = singleNode.ChildNodes.Item(ii - 1);
                            if (dsNode.Attributes.GetNamedItem("Trans118693505").Value == StrDWGCBH)
                            {
                                b = true;
                                break;
                            }
                        }
                    }
                    if (b)
                    {
                        break;
                    }
                }
                if (!b)
                {
                    MessageBox.Show("单位工程序号" + StrDWGCBH + "数据格式错误,未能获取暂估价格表。", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                singleNodeRate = dsNode;

                try
                {
                    XmlNode sectionNode = null;
                    XmlNode singleNodesection = null;
                    // When true, the section is read into gCetzb as ContractorMaterialItem
                    // records. When false, a different section is read into gZstzb as
                    // ProvisionalSumItem records.
                    if (bolCe)
                    {
                        // A missing section in this branch is an error, reported and returned as
                        // false.
                        sectionNode = singleNodeRate.SelectSingleNode("Trans727635576");
                        if (sectionNode == null)
                        {
                            MessageBox.Show("单位工程序号" + StrDWGCBH + "数据格式错误,未能获取测算暂估表。", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                        // Cleared before parsing, so a failing record leaves gCetzb partly filled.
                        dwgc.dwgc_data.gGchz.gCetzb.Clear();
                        for (int i = 1; i <= sectionNode.ChildNodes.Count; i++)
                        {
                            singleNodesection = sectionNode.ChildNodes.Item(i - 1);
                            ContractorMaterialItem ce = new ContractorMaterialItem();
                            ce.Xh = singleNodesection.Attributes.GetNamedItem("Trans398035197").Value;
                            // Bh is read from a different attribute name than the one
                            // ImportMaterialList uses for Bh. Xh, Mc, Gg, Dw, Sl and Bz use the
                            // same attribute names as there.
                            ce.Bh = singleNodesection.Attributes.GetNamedItem("Trans142675375").Value;
                            ce.Mc = singleNodesection.Attributes.GetNamedItem("Trans648788385").Value;
                            ce.Gg = singleNodesection.Attributes.GetNamedItem("Trans151538817").Value;
                            ce.Dw = singleNodesection.Attributes.GetNamedItem("Trans804438579").Value;
                            // Four numeric fields are read here, including two unit prices and a
                            // coefficient, each converted with StringToDecimal.
                            ce.JzDj = singleNodesection.Attributes.GetNamedItem("Trans604303545").Value.StringToDecimal();
                            ce.Sl = singleNodesection.Attributes.GetNamedItem("Trans154919975").Value.StringToDecimal();
                            ce.TbDj = singleNodesection.Attributes.GetNamedItem("Trans138012617").Value.StringToDecimal();
                            ce.Fxxs = singleNodesection.Attributes.GetNamedItem("Trans558401590").Value.StringToDecimal();
                            ce.Bz = singleNodesection.Attributes.GetNamedItem("Trans380874935").Value;

                            dwgc.dwgc_data.gGchz.gCetzb.Add(ce);
                        }
                    }
                    else
                    {
                        // Unlike every other section lookup in these importers, a missing section
                        // here is not treated as an error.
                        sectionNode = singleNodeRate.SelectSingleNode("Trans696919875");
                        if (sectionNode == null)
                        {
                            // Returns true without clearing gZstzb, so whatever that list held
                            // before the call is kept unchanged.
                            return true;
                        }
                        // The list is cleared only once the section is known to exist.
                        dwgc.dwgc_data.gGchz.gZstzb.Clear();
                        for (int i = 1; i <= sectionNode.ChildNodes.Count; i++)
                        {
                            singleNodesection = sectionNode.ChildNodes.Item(i - 1);
                            // These records have no Xh field; only code, name, specification,
                            // unit, three numeric values and Bz are filled.
                            ProvisionalSumItem ce = new ProvisionalSumItem();
                            ce.Bh = singleNodesection.Attributes.GetNamedItem("Trans142675375").Value;
                            ce.Mc = singleNodesection.Attributes.GetNamedItem("Trans648788385").Value;
                            ce.Gg = singleNodesection.Attributes.GetNamedItem("Trans151538817").Value;
                            ce.Dw = singleNodesection.Attributes.GetNamedItem("Trans804438579").Value;
                            ce.Qz_B = singleNodesection.Attributes.GetNamedItem("Trans536728669").Value.StringToDecimal();
                            ce.JbJ_F0 = singleNodesection.Attributes.GetNamedItem("Trans875502181").Value.StringToDecimal();
                            ce.Xxj_Ft = singleNodesection.Attributes.GetNamedItem("Trans209147746").Value.StringToDecimal();
                            ce.Bz = singleNodesection.Attributes.GetNamedItem("Trans380874935").Value;
                            dwgc.dwgc_data.gGchz.gZstzb.Add(ce);
                        }
                    }
                    // Shared success exit for both branches once their loops complete.
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("尝试获取暂估价格表数据时出错，错误：" + ex.Message + ";发送错误单位工程为：" + StrDWGCBH + ".", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("尝试获取暂估价格表数据时出错，错误：" + e.Message + "！", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                GlobalZaoJia.WriteLog("尝试获取预算单格式错误:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// 从招投标系统获取 发包人供材表
        /// </summary>
        /// <param name="StrDWGCBH">单位工程顺序号</param>
        /// <param name="bolJs">true: 结算,false 预算</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Boolean JieShouFBRCLfromZB(XmlDocument MainXmL, String StrDWGCBH, Boolean bolJs, ZaoJia_Property dwgc)
        {
            // The entry search is the same as in the other importers. The section is read into
            // gDicJgcl as EmployerMaterialItem records.
            try
            {
                XmlNode singleNodeRate;
                XmlNode flNode = null;
                XmlNode singleNode = null;
                XmlNode dsNode = null;
                Boolean b = false;
                flNode = MainXmL.SelectSingleNode("Trans528855345");
                for (int i = 1; i <= flNode.ChildNodes.Count; i++)
                {
                    singleNode = flNode.ChildNodes.Item(i - 1);
                    if (singleNode.Name == "Trans604202264")
                    {
                        for (int ii = 1; ii <= singleNode.ChildNodes.Count; ii++)
                        {
                            dsNode = singleNode.ChildNodes.Item(ii - 1);
                            if (dsNode.Attributes.GetNamedItem("Trans118693505").Value == StrDWGCBH)
                            {
                                b = true;
                                break;
                            }
                        }
                    }
                    if (b)
                    {
                        break;
                    }
                }
                if (!b)
                {
                    MessageBox.Show("单位工程序号" + StrDWGCBH + "数据格式错误,未能获取发包供材表。", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                singleNodeRate = dsNode;

                try
                {
                    XmlNode sectionNode = null;
                    XmlNode singleNodesection = null;
                    // As in ImportMaterialList, a missing section is reported and returns false,
                    // before the list is touched.
                    sectionNode = singleNodeRate.SelectSingleNode("Trans629419558");
                    if (sectionNode == null)
                    {
                        MessageBox.Show("单位工程序号" + StrDWGCBH + "数据格式错误,未能获取发包供材表。", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                    // Cleared before parsing, so an exception partway through leaves gDicJgcl
                    // holding only the records read so far.
                    dwgc.dwgc_data.gGchz.gDicJgcl.Clear();
                    for (int i = 1; i <= sectionNode.ChildNodes.Count; i++)
                    {
                        singleNodesection = sectionNode.ChildNodes.Item(i - 1);
                        EmployerMaterialItem zjcl = new EmployerMaterialItem();
                        zjcl.Xh = singleNodesection.Attributes.GetNamedItem("Trans398035197").Value;
                        zjcl.Bh = singleNodesection.Attributes.GetNamedItem("Trans142675375").Value;
                        zjcl.Mc = singleNodesection.Attributes.GetNamedItem("Trans648788385").Value;
                        zjcl.Gg = singleNodesection.Attributes.GetNamedItem("Trans151538817").Value;
                        zjcl.Dw = singleNodesection.Attributes.GetNamedItem("Trans804438579").Value;
                        zjcl.Dj = singleNodesection.Attributes.GetNamedItem("Trans566660028").Value.StringToDecimal();
                        zjcl.Sl = singleNodesection.Attributes.GetNamedItem("Trans154919975").Value.StringToDecimal();
                        zjcl.Hj = singleNodesection.Attributes.GetNamedItem("Trans964705334").Value.StringToDecimal();
                        // DeliveryMode and DeliveryPlace are read only by this importer. They are
                        // stored as plain strings without conversion.
                        zjcl.DeliveryMode = singleNodesection.Attributes.GetNamedItem("Trans382724665").Value;
                        zjcl.DeliveryPlace = singleNodesection.Attributes.GetNamedItem("Trans417530597").Value;
                        zjcl.Bz = singleNodesection.Attributes.GetNamedItem("Trans380874935").Value;

                        dwgc.dwgc_data.gGchz.gDicJgcl.Add(zjcl);
                    }
                    // Returns true even for a section with no children, leaving gDicJgcl empty.
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("尝试获取主材表数据时出错，错误：" + ex.Message + ";发送错误单位工程为：" + StrDWGCBH + ".", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("尝试获取佣金比例数据时出错，错误：" + e.Message + "！", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                GlobalZaoJia.WriteLog("尝试获取佣金比例格式错误:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// 从招投标系统获取 暂列网费
        /// </summary>
        /// <param name="StrDWGCBH">单位工程顺序号</param>
        /// <param name="bolJs">true: 结算,false 预算</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Boolean ImportGeneralServiceFees(XmlDocument MainXmL, String StrDWGCBH, Boolean bolJs, ZaoJia_Property dwgc)
        {
            // The entry search is the same again. The section found is read into ServiceFeeItem
            // records, six attributes each.
            try
            {
                XmlNode singleNodeRate;
                XmlNode flNode = null;
                XmlNode singleNode = null;
                XmlNode dsNode = null;
                Boolean b = false;
                flNode = MainXmL.SelectSingleNode("Trans528855345");
                for (int i = 1; i <= flNode.ChildNodes.Count; i++)
                {
                    singleNode = flNode.ChildNodes.Item(i - 1);
                    if (singleNode.Name == "Trans604202264")
                    {
                        for (int ii = 1; ii <= singleNode.ChildNodes.Count; ii++)
                        {
                            dsNode = singleNode.ChildNodes.Item(ii - 1);
                            if (dsNode.Attributes.GetNamedItem("Trans118693505").Value == StrDWGCBH)
                            {
                                b = true;
                                break;
                            }
                        }
                    }
                    if (b)
                    {
                        break;
                    }
                }
                if (!b)
                {
                    MessageBox.Show("单位工程序号" + StrDWGCBH + "数据格式错误,未能获取暂列网费表。", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                singleNodeRate = dsNode;

                try
                {
                    XmlNode sectionNode = null;
                    XmlNode singleNodesection = null;
                    // The section is looked up by its own element name directly under the matched
                    // entry; only the first such element is read.
                    sectionNode = singleNodeRate.SelectSingleNode("Trans503340229");
                    if (sectionNode == null)
                    {
                        MessageBox.Show("单位工程数据格式错误,未能获取暂列网费表。", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                    // Unlike the other three importers, this list lives under gQtxm rather than
                    // gGchz.
                    dwgc.dwgc_data.gQtxm.gDicZcbfwf.Clear();
                    for (int i = 1; i <= sectionNode.ChildNodes.Count; i++)
                    {
                        singleNodesection = sectionNode.ChildNodes.Item(i - 1);
                        ServiceFeeItem zjcl = new ServiceFeeItem();
                        zjcl.Xh = singleNodesection.Attributes.GetNamedItem("Trans398035197").Value;
                        zjcl.Mc = singleNodesection.Attributes.GetNamedItem("Trans648788385").Value;
                        // Xmjz, Fl and Je are decimals converted with StringToDecimal; Xh, Mc and
                        // Fwnr stay as strings.
                        zjcl.Xmjz = singleNodesection.Attributes.GetNamedItem("Trans163710433").Value.StringToDecimal();
                        zjcl.Fwnr = singleNodesection.Attributes.GetNamedItem("Trans681093719").Value;
                        zjcl.Fl = singleNodesection.Attributes.GetNamedItem("Trans275926131").Value.StringToDecimal();
                        zjcl.Je = singleNodesection.Attributes.GetNamedItem("Trans925038674").Value.StringToDecimal();
                        dwgc.dwgc_data.gQtxm.gDicZcbfwf.Add(zjcl);
                    }
                    // Returns true once every child of the section has been added, including when
                    // there are none.
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("尝试获取暂列网费表数据时出错，错误：" + ex.Message + ";发送错误单位工程为：" + StrDWGCBH + "", "数据错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("尝试获取主材表数据时出错，错误：" + e.Message + "！", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                GlobalZaoJia.WriteLog("尝试获取预算单格式错误:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs the executable at strPath to extract archive rarName into unRarPath, starting the
        /// process in rarPath. The calling thread is held until extraction ends.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void unCompressRAR(string strPath, string unRarPath, string rarPath, string rarName)
        {
            try
            {
                // The target directory is created first, along with any missing parent
                // directories.
                if (!Directory.Exists(unRarPath))                                          //如果不存在创建
                {
                    Directory.CreateDirectory(unRarPath);                                      //创建目录
                }

                // For example, rarName "a.rar" and unRarPath "D:\out\" give: x "a.rar" "D:\out\\"
                // -y. The -y switch answers yes to every prompt, which matters because the window
                // is hidden and no one could respond.
                String cmdLine = "x" + " " + QuoteRarArgument(rarName) + " " + QuoteRarArgument(unRarPath) + @" -y";    //拼凑解压命令行
                //"x " 是解压到完整目录，带路径
                ProcessStartInfo startinfo = new ProcessStartInfo();              //设置启动动作
                // strPath must name the extractor executable itself; the archive and the target
                // travel only in Arguments.
                startinfo.FileName = strPath;                                   //设置启动动作的文件名
                startinfo.Arguments = cmdLine;                                  //设置启动参数
                startinfo.WindowStyle = ProcessWindowStyle.Hidden;
                // A relative rarName is resolved by the child process against this directory, not
                // the caller's current directory.
                startinfo.WorkingDirectory = rarPath;
                Process ps = new Process();                                     //定义进程
                ps.StartInfo = startinfo;
                ps.Start();
                // WaitForExit has no timeout here, so a process that never ends keeps this method
                // from returning.
                ps.WaitForExit();                                               //等待解压完成
                // Close releases the Process object's resources once the child has ended.
                ps.Close();
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Wraps a value in double quotes so that paths containing spaces reach the extractor as a
        /// single argument.
        /// </summary>
        private static string QuoteRarArgument(string value)
        {
            // A null value becomes an empty string, giving an argument of two quotes. Embedded
            // double quotes are removed so they cannot end the quoted argument early.
            string text = (value ?? string.Empty).Replace("\"", string.Empty);
            // Under the usual Windows argument-parsing rules, a backslash just before a closing
            // quote escapes that quote. Doubling the trailing backslash turns "C:\out\" into
            // "C:\out\\", which is read back as C:\out\.
            if (text.EndsWith("\\"))
            {
                text += "\\";
            }
            // The result always starts and ends with a double quote, including when the input was
            // empty.
            return "\"" + text + "\"";
        }

    }
}
