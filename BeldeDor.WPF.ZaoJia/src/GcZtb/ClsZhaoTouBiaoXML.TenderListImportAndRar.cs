/*
 * Reads schedules for one unit project out of a tender XML document into the in-memory project
 * model, and also runs an external extractor on an archive. Each import method scans the
 * ProjectItem root's Projects elements for the child whose BH attribute equals the requested
 * number. It then selects one named list under that child, clears the matching collection on dwgc
 * and adds one record per child element, copying text attributes and converting numeric ones with
 * MathExtension.StringToDecimal. Problems are reported through a message box and a false return
 * rather than an exception. Each import method refills only its own collection, and unCompressRAR
 * blocks until the extractor process exits.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Text;
using System.Xml;

using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 招投标模块，投标XML处理类
    /// </summary>
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// 暂估材料表的处理
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ImportProvisionalMaterials(XmlDocument MainXmL, string StrDWGCBH, bool bolJs, ZaoJia_Property dwgc)
        {
            // Returns true after refilling gDicZgjcl from the TenderZCLList element under the
            // matching unit project. Returns false after showing a message box when the project or
            // the list is missing or a row cannot be read.
            try
            {
                XmlNode nd;
                XmlNode TZ = null; //根节点
                XmlNode D1 = null; //单位工程清单列表
                XmlNode Sn = null; //单位工程清单
                // exit is the found flag. It is set only on a BH match, and it lets the outer loop
                // stop as well, because the inner break leaves only the inner loop.
                bool exit = false;
                // SelectSingleNode returns null when the document has no ProjectItem root.
                // TZ.ChildNodes then throws a NullReferenceException, which the outer catch turns
                // into the "check the XML file" message and a log entry.
                TZ = MainXmL.SelectSingleNode("ProjectItem"); //投资清单根节点
                //循环根节点的所有子节点
                for (int i = 1; i <= TZ.ChildNodes.Count; i++)
                {
                    // The counter runs from 1, so Item(i - 1) maps it back to the zero-based
                    // index. Only children named Projects are searched, and the scan continues
                    // past other siblings, so several Projects elements are searched in document
                    // order.
                    D1 = TZ.ChildNodes.Item(i - 1);
                    //若节点名是"单位工程清单列表"
                    if (D1.Name == "Projects")
                    {
                        //循环"单位工程清单列表"的子节点
                        for (int j = 1; j <= D1.ChildNodes.Count; j++)
                        {
                            // GetNamedItem returns null when a child has no BH attribute, and
                            // Attributes is null for non-element nodes such as comments; either
                            // case throws and ends the import through the outer catch. Example:
                            // with children whose BH values are "1", "2" and "3" and StrDWGCBH
                            // "3", the third child matches and both loops stop.
                            Sn = D1.ChildNodes.Item(j - 1);
                            //子节点的BH属性值为投标工程编号，则退出循环
                            if (Sn.Attributes.GetNamedItem("BH").Value == StrDWGCBH)
                            {
                                exit = true;
                                break;
                            }
                        }
                    }
                    //如果节点的编号对应的节点找到则退出循环
                    if (exit)
                    {
                        break;
                    }
                }
                // When nothing matched, Sn still holds the last child examined, so exit, not Sn,
                // decides whether a project was found.
                if (!exit)
                {
                    System.Windows.Forms.MessageBox.Show("不能找到投标工程:" + StrDWGCBH, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                nd = Sn; //“单位工程清单”的节点

                //获取暂估材料清单列表
                try
                {
                    XmlNode SL = null; //暂估材料清单
                    // The query is relative to the matched unit project, so only a direct child
                    // named TenderZCLList is taken; SelectSingleNode returns the first one or
                    // null.
                    nd = nd.SelectSingleNode("TenderZCLList");
                    if (nd == null)
                    {
                        System.Windows.Forms.MessageBox.Show("不能找到投标工程:" + StrDWGCBH + "的“招投标暂估材料清单”", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // The collection is cleared before any row is read. If a row then throws, the
                    // inner catch returns false and the collection keeps only the rows added
                    // before the failing one.
                    dwgc.dwgc_data.gGchz.gDicZgjcl.Clear();
                    for (int i = 1; i <= nd.ChildNodes.Count; i++)
                    {
                        SL = nd.ChildNodes.Item(i - 1);
                        GcZgjclRecord SLDGC = new GcZgjclRecord();
                        // Every attribute read here must be present; a missing one makes
                        // GetNamedItem return null and .Value throw. DJ, SL and HJ are each
                        // converted on their own, so HJ is stored as read and is not derived from
                        // DJ and SL here.
                        SLDGC.Xh = SL.Attributes.GetNamedItem("XH").Value;
                        SLDGC.Bh = SL.Attributes.GetNamedItem("BH").Value;
                        SLDGC.Mc = SL.Attributes.GetNamedItem("MC").Value;
                        SLDGC.Gg = SL.Attributes.GetNamedItem("GG").Value;
                        SLDGC.Dw = SL.Attributes.GetNamedItem("DW").Value;
                        SLDGC.Dj = MathExtension.StringToDecimal(SL.Attributes.GetNamedItem("DJ").Value);
                        SLDGC.Sl = MathExtension.StringToDecimal(SL.Attributes.GetNamedItem("SL").Value);
                        SLDGC.Hj = MathExtension.StringToDecimal(SL.Attributes.GetNamedItem("HJ").Value);
                        SLDGC.Bz = SL.Attributes.GetNamedItem("BZ").Value;
                        dwgc.dwgc_data.gGchz.gDicZgjcl.Add(SLDGC);
                    }
                    
                    return true;
                }
                catch (Exception exc)
                {
                    // Covers failures after the project was found, such as a missing attribute on
                    // a row. It shows an error-icon message and writes no log entry.
                    System.Windows.Forms.MessageBox.Show("遍历XML文件出错：" + exc.Message + "\r\n找不到投标工程:" + StrDWGCBH + "的“招投标暂估材料清单”", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception exception)
            {
                // Covers failures during the project lookup. Unlike the inner handler, it uses an
                // information icon and also writes the exception message to the log.
                System.Windows.Forms.MessageBox.Show("遍历XML文件出错：" + exception.Message + "\r\n请检查是否选择了正确的招投标XML文件！", "提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog("计算投标X资金曲线时,读取投标XML数据出错" + exception.Message);
                return false;
            }
        }

        /// <summary>
        /// 次要材料清单和主要设备清单的处理
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="StrDWGCBH"></param>
        /// <param name="bolCe">True-"次要材料清单",False-"主要设备清单"</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool JieShouCBRCLfromZB(XmlDocument MainXmL, string StrDWGCBH, bool bolCe, ZaoJia_Property dwgc)
        {
            // bolCe selects the list. True reads the TenderTZHZBList whose MC is 次要材料清单 into
            // gCetzb and fails when that list is missing. False reads the one whose MC is 主要设备清单
            // into gZstzb and succeeds when it is missing.
            try
            {
                XmlNode nd;
                XmlNode TZ = null; //根节点
                XmlNode D1 = null; //单位工程清单列表
                XmlNode Sn = null; //单位工程清单
                // The lookup below is the same project search used by the other import methods: a
                // BH match under a Projects element, or false after a message box.
                bool exit = false;
                TZ = MainXmL.SelectSingleNode("ProjectItem"); //投资清单根节点
                //循环根节点的所有子节点
                for (int i = 1; i <= TZ.ChildNodes.Count; i++)
                {
                    D1 = TZ.ChildNodes.Item(i - 1);
                    //若节点名是"单位工程清单列表"
                    if (D1.Name == "Projects")
                    {
                        //循环"单位工程清单列表"的子节点
                        for (int j = 1; j <= D1.ChildNodes.Count; j++)
                        {
                            Sn = D1.ChildNodes.Item(j - 1);
                            //子节点的BH属性值为投标工程编号，则退出循环
                            if (Sn.Attributes.GetNamedItem("BH").Value == StrDWGCBH)
                            {
                                exit = true;
                                break;
                            }
                        }
                    }
                    //如果节点的编号对应的节点找到则退出循环
                    if (exit)
                    {
                        break;
                    }
                }
                if (!exit)
                {
                    System.Windows.Forms.MessageBox.Show("不能找到投标工程:" + StrDWGCBH, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                nd = Sn; //“单位工程清单”的节点

                //获取次要材料清单列表
                try
                {
                    XmlNode Sn1 = null; //次要材料清单或主要设备清单
                    if (bolCe)
                    {
                        // Several lists share the element name TenderTZHZBList and differ only by
                        // MC, so the predicate picks the first child whose MC equals the text
                        // exactly.
                        nd = nd.SelectSingleNode("TenderTZHZBList[@MC='次要材料清单']");
                        if (nd == null)
                        {
                            System.Windows.Forms.MessageBox.Show("不能找到投标工程:" + StrDWGCBH + "的“招投标次要材料清单”", "提示",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        // As in the other methods, clearing comes first, so a row that throws
                        // leaves gCetzb partly filled while the method returns false.
                        dwgc.dwgc_data.gGchz.gCetzb.Clear();
                        //循环"次要材料清单"的子节点
                        for (int i = 1; i <= nd.ChildNodes.Count; i++)
                        {
                            Sn1 = nd.ChildNodes.Item(i - 1);
                            ContractorMaterialItem bCE = new ContractorMaterialItem();
                            bCE.Xh = Sn1.Attributes.GetNamedItem("XH").Value;
                            bCE.Bh = Sn1.Attributes.GetNamedItem("BH").Value;
                            bCE.Mc = Sn1.Attributes.GetNamedItem("MC").Value;
                            bCE.Gg = Sn1.Attributes.GetNamedItem("GG").Value;
                            bCE.Dw = Sn1.Attributes.GetNamedItem("DW").Value;
                            // JZDJ goes to JzDj and SBDJ goes to TbDj. FXXS is read as a decimal
                            // like the prices; no value is computed from the others.
                            bCE.JzDj = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("JZDJ").Value);
                            bCE.Sl = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("SL").Value);
                            bCE.TbDj = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("SBDJ").Value);
                            bCE.Fxxs = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("FXXS").Value);
                            bCE.Bz = Sn1.Attributes.GetNamedItem("BZ").Value;
                            dwgc.dwgc_data.gGchz.gCetzb.Add(bCE);
                        }
                    }
                    else
                    {
                        nd = nd.SelectSingleNode("TenderTZHZBList[@MC='主要设备清单']");
                        if (nd == null)
                        {
                            // Returning before Clear means any gZstzb contents from an earlier
                            // call stay in place when the list is absent.
                            return true; //应该返回true，因为有的工程没“主要设备清单”
                        }
                        dwgc.dwgc_data.gGchz.gZstzb.Clear();
                        //循环"主要设备清单"的子节点
                        for (int i = 1; i <= nd.ChildNodes.Count; i++)
                        {
                            Sn1 = nd.ChildNodes.Item(i - 1);
                            ProvisionalSumItem bZ = new ProvisionalSumItem();
                            // This branch reads no XH attribute. Three numeric attribute names are
                            // fetched from StringTable.StringLookup by key, so they are not
                            // visible in this code.
                            bZ.Bh = Sn1.Attributes.GetNamedItem("BH").Value;
                            bZ.Mc = Sn1.Attributes.GetNamedItem("MC").Value;
                            bZ.Gg = Sn1.Attributes.GetNamedItem("GG").Value;
                            bZ.Dw = Sn1.Attributes.GetNamedItem("DW").Value;
                            bZ.Qz_B = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem(StringTable.StringLookup.GetString(163756)).Value);
                            bZ.JbJ_F0 = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem(StringTable.StringLookup.GetString(163766)).Value);
                            bZ.Xxj_Ft = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem(StringTable.StringLookup.GetString(163774)).Value);
                            bZ.Bz = Sn1.Attributes.GetNamedItem("BZ").Value;
                            dwgc.dwgc_data.gGchz.gZstzb.Add(bZ);
                        }
                    }
                    return true;
                }
                catch (Exception exc)
                {
                    // This one handler serves both branches, so a row failure in either list ends
                    // here with false.
                    System.Windows.Forms.MessageBox.Show("遍历XML文件出错：" + exc.Message + "\r\n找不到投标工程:" + StrDWGCBH + "的“招投标次要材料清单”", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("遍历XML文件出错：" + exception.Message + "\r\n请检查是否选择了正确的招投标XML文件！", "提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog("计算招投标资金曲线时,读取招投标XML数据出错" + exception.Message);
                return false;
            }
        }

        /// <summary>
        /// 发包人提供材料表的处理
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool JieShouFBRCLfromZB(XmlDocument MainXmL, string StrDWGCBH, bool bolJs, ZaoJia_Property dwgc)
        {
            // Returns true after refilling gDicJgcl from the TenderTZHZBList whose MC is 未计价材料清单
            // under the matching unit project. A missing project, a missing list or an unreadable
            // row gives false after a message box.
            try
            {
                XmlNode nd;
                XmlNode TZ = null; //根节点
                XmlNode D1 = null; //单位工程清单列表
                XmlNode Sn = null; //单位工程清单
                bool exit = false;
                TZ = MainXmL.SelectSingleNode("ProjectItem"); //投资清单根节点
                //循环根节点的所有子节点
                for (int i = 1; i <= TZ.ChildNodes.Count; i++)
                {
                    D1 = TZ.ChildNodes.Item(i - 1);
                    //若节点名是"单位工程清单列表"
                    if (D1.Name == "Projects")
                    {
                        //循环"单位工程清单列表"的子节点
                        for (int j = 1; j <= D1.ChildNodes.Count; j++)
                        {
                            Sn = D1.ChildNodes.Item(j - 1);
                            //子节点的BH属性值为投标工程编号，则退出循环
                            if (Sn.Attributes.GetNamedItem("BH").Value == StrDWGCBH)
                            {
                                exit = true;
                                break;
                            }
                        }
                    }
                    //如果节点的编号对应的节点找到则退出循环
                    if (exit)
                    {
                        break;
                    }
                }
                if (!exit)
                {
                    System.Windows.Forms.MessageBox.Show("不能找到投标工程:" + StrDWGCBH, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                nd = Sn; //“单位工程清单”的节点

                //未计价材料清单列表
                try
                {
                    XmlNode Sn1 = null; //未计价材料清单
                    // Unlike the equipment list, a missing list here is treated as a failure and
                    // shown to the user.
                    nd = nd.SelectSingleNode("TenderTZHZBList[@MC='未计价材料清单']");
                    if (nd == null)
                    {
                        System.Windows.Forms.MessageBox.Show("不能找到投标工程:" + StrDWGCBH + "的“招投标未计价材料清单”", "提示",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // The same clear-then-fill order applies, so a failing row leaves only the
                    // earlier rows in gDicJgcl.
                    dwgc.dwgc_data.gGchz.gDicJgcl.Clear();
                    //循环"未计价材料清单"的子节点
                    for (int i = 1; i <= nd.ChildNodes.Count; i++)
                    {
                        Sn1 = nd.ChildNodes.Item(i - 1);
                        EmployerMaterialItem jGC = new EmployerMaterialItem();
                        jGC.Xh = Sn1.Attributes.GetNamedItem("XH").Value;
                        jGC.Bh = Sn1.Attributes.GetNamedItem("BH").Value;
                        jGC.Mc = Sn1.Attributes.GetNamedItem("MC").Value;
                        jGC.Gg = Sn1.Attributes.GetNamedItem("GG").Value;
                        jGC.Dw = Sn1.Attributes.GetNamedItem("DW").Value;
                        jGC.Dj = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("DJ").Value);
                        jGC.Sl = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("SL").Value);
                        jGC.Hj = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("HJ").Value);
                        // FZFS and FZDD are copied as plain text into DeliveryMode and
                        // DeliveryPlace, with no conversion.
                        jGC.DeliveryMode = Sn1.Attributes.GetNamedItem("FZFS").Value;
                        jGC.DeliveryPlace = Sn1.Attributes.GetNamedItem("FZDD").Value;
                        jGC.Bz = Sn1.Attributes.GetNamedItem("BZ").Value;
                        dwgc.dwgc_data.gGchz.gDicJgcl.Add(jGC);
                    }
                    return true;
                }
                catch (Exception exc)
                {
                    System.Windows.Forms.MessageBox.Show("遍历XML文件出错：" + exc.Message + "\r\n找不到投标工程:" + StrDWGCBH + "的“招投标未计价材料清单”", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("遍历XML文件出错：" + exception.Message + "\r\n请检查是否选择了正确的招投标XML文件！", "提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog("计算招投标资金曲线时,读取招投标XML数据出错" + exception.Message);
                return false;
            }
        }

        /// <summary>
        /// 总承包服务费表的处理
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ImportContractorServiceFees(XmlDocument MainXmL, string StrDWGCBH, bool bolJs, ZaoJia_Property dwgc)
        {
            // Fills gQtxm.gDicZcbfwf, which belongs to the other-items part of the model rather
            // than gGchz. It uses the same project lookup and the same message-box-and-false
            // handling as the methods above.
            try
            {
                XmlNode nd;
                XmlNode TZ = null; //根节点
                XmlNode D1 = null; //单位工程清单列表
                XmlNode Sn = null; //单位工程清单
                bool exit = false;
                TZ = MainXmL.SelectSingleNode("ProjectItem"); //投资清单根节点
                //循环根节点的所有子节点
                for (int i = 1; i <= TZ.ChildNodes.Count; i++)
                {
                    D1 = TZ.ChildNodes.Item(i - 1);
                    //若节点名是"单位工程清单列表"
                    if (D1.Name == "Projects")
                    {
                        //循环"单位工程清单列表"的子节点
                        for (int j = 1; j <= D1.ChildNodes.Count; j++)
                        {
                            Sn = D1.ChildNodes.Item(j - 1);
                            //子节点的BH属性值为投标工程编号，则退出循环
                            if (Sn.Attributes.GetNamedItem("BH").Value == StrDWGCBH)
                            {
                                exit = true;
                                break;
                            }
                        }
                    }
                    //如果节点的编号对应的节点找到则退出循环
                    if (exit)
                    {
                        break;
                    }
                }
                if (!exit)
                {
                    System.Windows.Forms.MessageBox.Show("不能找到投标工程:" + StrDWGCBH, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                nd = Sn; //“单位工程清单”的节点

                //获取总承包服务费列表
                try
                {
                    XmlNode Sn1 = null; //总承包服务费
                    // The rows are taken from the TenderTZHZBList whose MC is 暂列金额清单. When that
                    // list is absent, the message shown does not include the project number.
                    nd = nd.SelectSingleNode("TenderTZHZBList[@MC='暂列金额清单']");
                    if (nd == null)
                    {
                        System.Windows.Forms.MessageBox.Show("不能找到“招投标暂列金额清单”！", "提示",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // Clearing happens only after the list is found, so a missing list leaves the
                    // previous entries in place.
                    dwgc.dwgc_data.gQtxm.gDicZcbfwf.Clear();
                    //循环"总承包服务费"的子节点
                    for (int i = 1; i <= nd.ChildNodes.Count; i++)
                    {
                        Sn1 = nd.ChildNodes.Item(i - 1);
                        ServiceFeeItem zbe = new ServiceFeeItem();
                        zbe.Xh = Sn1.Attributes.GetNamedItem("XH").Value;
                        zbe.Mc = Sn1.Attributes.GetNamedItem("MC").Value;
                        // XMJZ, FL and JE are each converted separately. JE is stored as read and
                        // is not recalculated from XMJZ and FL.
                        zbe.Xmjz = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("XMJZ").Value);
                        zbe.Fwnr = Sn1.Attributes.GetNamedItem("FWNR").Value;
                        zbe.Fl = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("FL").Value);
                        zbe.Je = MathExtension.StringToDecimal(Sn1.Attributes.GetNamedItem("JE").Value);
                        dwgc.dwgc_data.gQtxm.gDicZcbfwf.Add(zbe);
                    }
                    return true;
                }
                catch (Exception exc)
                {
                    System.Windows.Forms.MessageBox.Show("遍历XML文件出错：" + exc.Message + "\r\n找不到投标工程:" + StrDWGCBH + "的“招投标暂估材料清单”", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("遍历XML文件出错：" + exception.Message + "\r\n请检查是否选择了正确的招投标XML文件！", "提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog("计算投标X资金曲线时,读取投标XML数据出错" + exception.Message);
                return false;
            }
        }

        /// <summary>
        /// 调用Winrar的命令行，解压RAR，加快速度
        /// </summary>
        /// <param name="strPath">Winrar路径</param>
        /// <param name="unRarPath">解压目录</param>
        /// <param name="rarPath">rar文件所在目录</param>
        /// <param name="rarName">rar文件名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void unCompressRAR(string strPath, string unRarPath, string rarPath, string rarName)
        {
            // The caller is held until the extractor process exits. The process's exit code is not
            // read, so the method returns normally once the process has ended.
            try
            {
                // CreateDirectory also creates any missing parent folders, so unRarPath may be
                // several levels deep.
                if (!System.IO.Directory.Exists(unRarPath))
                {
                    System.IO.Directory.CreateDirectory(unRarPath);
                }
                // Double quotes are stripped from both values before each is wrapped in quotes, so
                // each stays one argument. A null rarName becomes an empty quoted argument.
                // Example: rarName a.rar and unRarPath C:\tmp\out give ` X "a.rar" "C:\tmp\out"
                // -o+ `: extract with paths into that folder, overwriting existing files.
                string arguments = @" X """ + (rarName ?? "").Replace("\"", "") + @""" """ + unRarPath.Replace("\"", "") + @""" -o+ ";//用于解压
                System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
                processStartInfo.FileName = strPath;
                processStartInfo.Arguments = arguments;
                processStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                // A bare rarName is resolved against this working directory, which is why rarPath
                // and rarName are passed separately.
                processStartInfo.WorkingDirectory = rarPath;
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo = processStartInfo;
                // Start throws when strPath cannot be launched, for example when the file does not
                // exist. That exception reaches the catch below.
                p.Start();
                p.WaitForExit();
                p.Close();
            }
            catch (Exception exception)
            {
                // Unlike the import methods, this method passes failures on to its caller instead
                // of showing a message.
                throw exception;
            }
        }

    }
}
