/*
 * Imports a tender list from an XML exchange document into the in-memory cost data of one unit
 * project (ZaoJia_Property), and offers static helpers for loading such files. RecZB drives the
 * import in a fixed order. It reads project attributes from the root T node, then, under its
 * WorkInfo1 child, the unit fee summary, sub-item list, total-price measures, unit-price measures
 * and other items, and for nType 1 the labour, material and machine summaries. Each step empties
 * or filters its target list, takes row IDs from the shared counter dwgc.dwgc_data.Ysid, and on
 * error shows a message box and returns false, which ends RecZB. The static helpers unpack
 * .slzb/.sltb archives, load XML nodes, refresh list descriptions and supplier materials on an
 * already imported unit, run an external extractor and pick the schema path.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using BeldeDor.Win.ZaoJia.Common.Extensions;

using BeldeDor.Win.ZaoJiaDb.Models.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// Import settings live in public fields that callers set before calling RecZB; StrZY and
    /// m_StrDWGCXH are the ones the import steps read.
    /// </summary>
    public class ClsZhaoTouBiaoSLXML
    {
        #region 字段

        public string StrDWGCBH = string.Empty;//单位工程编号
        public string StrDWGCMC = string.Empty;//单位工程名称
        public string strProjectName = string.Empty;//工程名称
        /// <summary>
        /// RecZB's list readers map this through GcDataArrange.GetDekIDbyZy to the quota-book ID.
        /// That ID is written to every quota row (Fbcch 0) they create.
        /// </summary>
        public string StrZY = string.Empty;//专业
        public string StrXMBH = string.Empty;//项目编号
        public string StrXMMC = string.Empty;//项目名称
        public string StrXXMMC = string.Empty;//小项目名称
        /// <summary>
        /// Appended to the error message of each instance import step, so the user can tell which
        /// unit project failed.
        /// </summary>
        public string m_StrDWGCXH = string.Empty;//单位工程序号
        public string m_StrMacAddress = string.Empty;//MAC地址
        public string m_StrDogNum = string.Empty;//系统锁序号
        public string StrSoftName = string.Empty;//软件名称
        public int m_InttbBzJk = 1;
        /// <summary>
        /// GetAllZbXxInfo passes the negation of this flag to SetFL_FromQfid; GetAllFbfxInfo always
        /// passes true instead.
        /// </summary>
        public bool m_BolBzde = false;  // 是否标准定额
        public bool m_BolImportJXZC = true;
        public bool m_BolSbSjfl = true;
        public bool m_BolChuliSpeCL = false;
        public bool m_BolNoCsfl = true;

        public bool m_BolOnlyQtxmBz = true;
        /// <summary>
        /// Handed unchanged to SetFL_FromQfid for every quota row the readers create.
        /// </summary>
        public XmProject_Data XmProjectData = null;
        /// <summary>
        /// Chooses the attribute that supplies a quota row's per-unit quantity in AddDjCsxmItem:
        /// true uses the string-table attribute name, false uses YSSL.
        /// </summary>
        private bool m_BolJsGs = true;
        private bool m_BolKzj = false;
        private bool m_BolCreatDezc = true;
        private List<ZaoJia_GC_RcjHz> m_ListRcjHz = new List<ZaoJia_GC_RcjHz>();
        /// <summary>
        /// Filled by RecZB from string-table entry 1398 before Rec_ZbInfo runs. Rec_ZbInfo writes
        /// it into XmMain.Xmmc.
        /// </summary>
        private string m_StrZb_Dwgcmc = string.Empty;
        public bool m_IsCheckFhx = false;
        #endregion
        #region 方法
        //构造函数

        public ClsZhaoTouBiaoSLXML(bool _bolJsGs = true, bool _bolKzj = false, bool _bolCreatDezc = true)
        {
            // The defaults match the optional parameters. A plain `new ClsZhaoTouBiaoSLXML()`
            // therefore reads quota quantities from the string-table attribute.
            m_BolJsGs = _bolJsGs;
            m_BolKzj = _bolKzj;
            m_BolCreatDezc = _bolCreatDezc;
        }
        /// <summary>
        /// 导入中标清单的总方法
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="nType">1表示招投标，2表示审核</param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        public bool RecZB(XmlNode MainXmL, int nType, ZaoJia_Property dwgc)
        {
            // Any exception that a step does not catch itself lands here, such as a missing T node
            // or a missing UID/XMMC attribute. It becomes one error box and a false result.
            try
            {

                XmlNode WorkNode = null;
                long lSjxh_Zhys;
                long lSjxh_Sbjl;
                XmlNode tmpNode1 = null;
                XmlNode tmpNode2 = null;

                //取得项目信息
                tmpNode1 = MainXmL.SelectSingleNode("//T");
                // This must be set before Rec_ZbInfo is called, because that step copies it into
                // the project name.
                m_StrZb_Dwgcmc = StringTable.StringLookup.GetString(1398);
                // Scans every child of T with no break, so if several children are named WorkInfo1
                // the last one wins. If none exists, WorkNode stays null. Rec_ZbInfo then just
                // returns true, and Rec_ZbJtgc throws inside its own try, reports the error and
                // returns false.
                for (int i = 1; i <= tmpNode1.ChildNodes.Count; i++)
                {
                    tmpNode2 = tmpNode1.ChildNodes.Item(i - 1);
                    if (tmpNode2.Name == "WorkInfo1")
                    {
                        WorkNode = tmpNode2;
                    }
                }
                // GetNamedItem returns null for a missing attribute, so .Value throws here. UID
                // becomes the project UID.
                dwgc.SetValue(EmZaoJiaTableNames.XmMain.ToString(), "XmUID", tmpNode1.Attributes.GetNamedItem("UID").Value);
                // XMMC is written to both Xmmc and DesMc_Xm. Rec_ZbInfo later replaces Xmmc with
                // m_StrZb_Dwgcmc, so only DesMc_Xm keeps the XML name.
                dwgc.SetValue(EmZaoJiaTableNames.XmMain.ToString(), "Xmmc", tmpNode1.Attributes.GetNamedItem("XMMC").Value);
                dwgc.SetValue(EmZaoJiaTableNames.XmMain.ToString(), "DesMc_Xm", tmpNode1.Attributes.GetNamedItem("XMMC").Value);

                // Every step receives the WorkInfo1 node and looks up its own child path from
                // there. A false result stops the import, and lists filled by earlier steps stay
                // as they are.
                if (!Rec_ZbInfo(ref WorkNode, dwgc)) return false; //接受标准信息，单位工程信息

                if (!Rec_ZbJtgc(ref WorkNode, dwgc)) return false;//单位工程费用

                //-------首先决定展开层次的问题------
                lSjxh_Zhys = 100;
                // Both counters start at 100 and are passed by reference to the three list
                // readers. Of the three, only GetAllFbfxInfo changes one, adding 1 to lSjxh_Sbjl
                // per child of its node.
                lSjxh_Sbjl = 100;

                // These three readers share dwgc.dwgc_data.Ysid, so new row IDs keep rising across
                // them in call order. Example: with Ysid at 0 and three sub-item rows read here,
                // the first total-price measure row gets Ysid 4.
                if (!GetAllZbXxInfo(ref lSjxh_Zhys, ref lSjxh_Sbjl, ref WorkNode, nType, dwgc)) return false;//分部分项

                if (!GetZbQdWithCalc(ref lSjxh_Zhys, ref lSjxh_Sbjl, ref WorkNode, dwgc)) return false;//总价措施项目

                if (!GetAllFbfxInfo(ref lSjxh_Zhys, ref lSjxh_Sbjl, ref WorkNode, nType, dwgc)) return false;//单价措施项目

                // Other items are read for both nType values, unlike the summaries below.
                if (!GetAllQtxmInfo(ref WorkNode, nType, dwgc)) return false;


                // The labour, material and machine summary lists are rebuilt only for a tender
                // import (nType 1). An audit import (nType 2) leaves them as they were.
                if (nType == 1)
                {
                    if (!GetAllRcjHzInfo(ref WorkNode, dwgc)) return false;

                    if (!GetAllClHzInfo(ref WorkNode, dwgc)) return false;

                    if (!GetAllJxHzInfo(ref WorkNode, dwgc)) return false;
                }

                if (nType == 1)
                {
                    // Reached only after every step returned true, and only for nType 1.
                    dwgc.dwgc_data.gDicIsCal = true;
                }
                return true;
            }
            catch (Exception ee)
            {
                // The text asks the user to repeat the import, because lists already replaced by
                // earlier steps are not restored.
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + "\n\r请重新进行导入。", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// 读取招标信息，项目单位工程名称和属性
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="dwgc">当前单位工程</param>
        /// <returns></returns>
        private bool Rec_ZbInfo(ref XmlNode MainXmL, ZaoJia_Property dwgc = null)
        {
            // Only the presence of the WorkInfo1 node is checked; its content is not read. With a
            // node present, the project name is set from m_StrZb_Dwgcmc. A null dwgc then throws,
            // and the catch reports it.
            try
            {
                XmlNode tmpNode = null;
                tmpNode = MainXmL;

                if (tmpNode != null)
                {
                    // Replaces the XMMC value RecZB stored in Xmmc a few lines earlier.
                    dwgc.SetValue(EmZaoJiaTableNames.XmMain.ToString(), "Xmmc", m_StrZb_Dwgcmc);
                }

                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + "\n\r提取造价费用错误！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// 接受单位费用内容
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool Rec_ZbJtgc(ref XmlNode MainXmL, ZaoJia_Property dwgc = null)
        {
            XmlNode tmpNode = null;

            try
            {
                // Path relative to the WorkInfo1 node; an absent Jtgcs element is treated as an
                // error.
                tmpNode = MainXmL.SelectSingleNode("WorkInfo/Jtgcs");
                if (tmpNode == null)
                {
                    MessageBox.Show("程序出错：" + m_StrDWGCXH + "\n\r标准中没有提取Jt/Jtgcs信息！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // An empty Jtgcs returns before the Clear below, so the existing fee summary stays
                // untouched.
                if (tmpNode.ChildNodes.Count == 0) return true;
                // Keeps the old rows so that their calculation basis (Jsyj) and formula (Jsgs) can
                // be carried over to the new rows with the same Xmlb.
                List<ZaoJia_GC_Dwhz> defzList = new List<ZaoJia_GC_Dwhz>();  // 原来的数据要保存，如计算依据

                defzList.AddRange(dwgc.dwgc_data.gGchz.gDicDwhz);
                dwgc.dwgc_data.gGchz.gDicDwhz.Clear();
                // Counts only the rows that pass the code filter. Skipped nodes leave no gaps: if
                // the 2nd and 5th nodes are the only matches, they get 1 and 2.
                int intSjxh = 0;
                string strFybh = "";

                foreach (XmlNode qls in tmpNode.ChildNodes)
                {
                    // Every child must carry FYBH. A child without it throws, and the catch ends
                    // the whole step.
                    strFybh = qls.Attributes.GetNamedItem("FYBH").Value;
                    // A node is kept only when its FYBH equals one of six codes from the string
                    // table. All other fee codes are dropped from the summary.
                    if (strFybh == StringTable.StringLookup.GetString(1398)
                        || strFybh == StringTable.StringLookup.GetString(1404)
                        || strFybh == StringTable.StringLookup.GetString(1410)
                        || strFybh == StringTable.StringLookup.GetString(1416)
                        || strFybh == StringTable.StringLookup.GetString(1422)
                        || strFybh == StringTable.StringLookup.GetString(1428))
                    {
                        ZaoJia_GC_Dwhz dwhz_dj = new ZaoJia_GC_Dwhz();
                        intSjxh++;
                        // Sjxh gets the number as text and Jsxh as an integer, so row 3 stores "3"
                        // and 3.
                        dwhz_dj.Sjxh = intSjxh.ToString();
                        dwhz_dj.Jsxh = intSjxh;
                        dwhz_dj.FyBh = qls.Attributes.GetNamedItem("FYBH").Value;//费用编号
                        dwhz_dj.FyMc = qls.Attributes.GetNamedItem("MC").Value;//费用名称
                        dwhz_dj.Jsyj = "";//计算依据
                        // Rate is fixed at 100 and the amount comes straight from BZF. The basis
                        // and formula start empty unless an old row supplies them.
                        dwhz_dj.Fl = 100;//费率
                        dwhz_dj.Jsgs = "";//计算公式
                        dwhz_dj.Je = qls.Attributes.GetNamedItem("BZF").Value.StringToDecimal();//金额
                        // Xmlb duplicates FYBH and serves as the key for matching old rows below.
                        dwhz_dj.Xmlb = qls.Attributes.GetNamedItem("FYBH").Value;//项目类别

                        // Takes the first old row with the same code. If the XML repeats a code,
                        // each repeat gets that same old row's basis and formula.
                        ZaoJia_GC_Dwhz dwhzwj = defzList.FirstOrDefault(h => (h.Xmlb == dwhz_dj.Xmlb));
                        if (dwhzwj != null)
                        {
                            dwhz_dj.Jsyj = dwhzwj.Jsyj;
                            dwhz_dj.Jsgs = dwhzwj.Jsgs;
                        }
                        // Rows are appended in document order, so gDicDwhz follows the order of
                        // Jtgcs.
                        dwgc.dwgc_data.gGchz.gDicDwhz.Add(dwhz_dj);
                    }
                }
                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + "\n\r提取单位工程费用内容错误！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 获取分部分项清单信息
        /// </summary>
        /// <param name="lSjxh_Zhys">工序的顺序号</param>
        /// <param name="lSjxh_Sbjl"></param>
        /// <param name="MainXmL"></param>
        /// <param name="nType">标识为1时，表示招投标 ，标识为2表示审核</param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool GetAllZbXxInfo(ref long lSjxh_Zhys, ref long lSjxh_Sbjl, ref XmlNode MainXmL, int nType, ZaoJia_Property dwgc = null)
        {
            try
            {

                XmlNode WorkInfo = null;
                // WorkInfo is a child of the WorkInfo1 node; when it is missing, the step reports
                // and returns false.
                WorkInfo = MainXmL.SelectSingleNode("WorkInfo");
                if (WorkInfo == null)
                {
                    MessageBox.Show("程序出错：" + m_StrDWGCXH + "\n\r标准中没有WorkInfo信息！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // Both values are computed once and used only for Fbcch 0 rows in the post-pass
                // below.
                string strzy = BeldeDor.Win.ZaoJiaDb.Models.GcDatas.GcDataArrange.GetDekIDbyZy(StrZY);//根据专业获取用哪个手册
                string strZyBj = BeldeDor.Win.ZaoJiaDb.Models.GcDatas.GcDataArrange.GetZyBjByDekID(strzy);
                // Keeps only rows whose Fbcch is -1; every other sub-item row is removed. New rows
                // are appended after the kept ones.
                ActiproSoftware.Windows.Extensions.ListExtensions.RemoveAll<ZaoJia_GC_Zhys>(dwgc.dwgc_data.gZhys.gDicFbfx, o => o.Fbcch != -1);
                // Only direct children named Item or JsWork produce rows; nested items are handled
                // by the recursion in AddWorkXmlInfoToData.
                foreach (XmlNode qls in WorkInfo.ChildNodes)
                {
                    AddWorkXmlInfoToData(qls, dwgc, strzy);
                }
                // The post-pass runs over the whole list, including kept -1 rows, and recomputes
                // their conversion factor and purchase quantity too.
                foreach (ZaoJia_GC_Zhys zhys in dwgc.dwgc_data.gZhys.gDicFbfx)
                {
                    // Repeats the logic of SetCgdwByDw inline. The prefix tests are not exclusive,
                    // so a later, longer match overrides an earlier one. Example: Dw "100m3" with
                    // Yssl 2.5 first matches "10" (factor 10), then "100" (factor 100, Cgdw "m3"),
                    // and fails "1000". It ends with Zhxs 100 and Cysl 250.
                    zhys.Zhxs = 1;
                    zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                    zhys.Cgdw = zhys.Dw;
                    if ((zhys.Dw.Left(2)) == "10")
                    {
                        zhys.Zhxs = 10;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;

                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 2);
                    }
                    if ((zhys.Dw.Left(3)) == "10t")
                    {
                        zhys.Zhxs = 10;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;

                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
                    }
                    if ((zhys.Dw.Left(3)) == "100")
                    {
                        zhys.Zhxs = 100;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;

                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
                    }
                    if ((zhys.Dw.Left(4)) == "1000")
                    {
                        zhys.Zhxs = 1000;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;

                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 4);
                    }
                    if ((zhys.Dw.Left(5)) == "10000")
                    {
                        zhys.Zhxs = 10000;
                        zhys.Cysl = zhys.Yssl * zhys.Zhxs;

                        zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 5);
                    }
                    // Here Fbcch 0 can only come from a JsWork node whose FbCch attribute converts
                    // to 0, because Item rows get 5.
                    if (zhys.Fbcch == 0)
                    {
                        zhys.DekID = strzy;
                        zhys.Zybj = strZyBj;
                        // Codes starting with 滩涂 are classed as 土石方, and their profession marker
                        // is cleared. All other quota rows are classed as 其它.
                        if (zhys.Bh.Left(2) == "滩涂")
                        {
                            zhys.Zmlb = "土石方"; zhys.Zybj = "";
                        }
                        else
                        {
                            zhys.Zmlb = "其它";
                        }
                        // The flag passed is the negation of m_BolBzde.
                        SetFL_FromQfid(XmProjectData, dwgc, zhys, !m_BolBzde);
                    }
                }
                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + "\n\r获取所有招标信息错误！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 把分部分项工程信息添加到当前数据库来
        /// </summary>
        /// <param name="datanode"></param>
        /// <param name="dwgc"></param>
        /// <param name="strzy"></param>
        private void AddWorkXmlInfoToData(XmlNode datanode, ZaoJia_Property dwgc, string strzy)
        {
            // Item nodes become list rows (Fbcch 5) carrying quantities and prices. JsWork nodes
            // become group rows and are then descended into, so a group row always precedes its
            // contents in gDicFbfx. Nodes with any other name, including text or comment nodes,
            // add nothing.
            if (datanode.Name == "Item")
            {
                XmlNode pCurr = null;

                pCurr = datanode;
                ZaoJia_GC_Zhys zhys = new ZaoJia_GC_Zhys();
                // The counter is raised before it is read. A row therefore gets the previous Ysid
                // plus one, and the counter ends equal to the last ID issued.
                dwgc.dwgc_data.Ysid++;
                zhys.Ysid = dwgc.dwgc_data.Ysid;
                zhys.Fbcch = 5;
                zhys.Xh = pCurr.Attributes.GetNamedItem("XH").Value;
                zhys.Bh = pCurr.Attributes.GetNamedItem("BH").Value;
                zhys.Mc = pCurr.Attributes.GetNamedItem("MC").Value;
                zhys.Qdtz = pCurr.Attributes.GetNamedItem("Qdtz").Value;
                zhys.QdGznr = pCurr.Attributes.GetNamedItem("QdGznr").Value;
                zhys.QdJsgz = pCurr.Attributes.GetNamedItem("QdJsgz").Value;
                zhys.Dw = pCurr.Attributes.GetNamedItem("DW").Value;
                zhys.Yssl = pCurr.Attributes.GetNamedItem("YSSL").Value.StringToDecimal();
                zhys.Zhdj = pCurr.Attributes.GetNamedItem("ZHDJ").Value.StringToDecimal();
                zhys.Zhhj = pCurr.Attributes.GetNamedItem("ZHHJ").Value.StringToDecimal();
                // Zhxs is reset later by the unit conversion in GetAllZbXxInfo, so the 1 set here
                // is provisional.
                zhys.Zhxs = 1;
                zhys.Qdlb = 0;
                // BZ and BZBH are read without a null check, so an Item lacking either attribute
                // throws. The exception propagates to GetAllZbXxInfo's catch.
                zhys.Bz = datanode.Attributes.GetNamedItem("BZ").Value;
                zhys.Bzbh = datanode.Attributes.GetNamedItem("BZBH").Value;
                dwgc.dwgc_data.gZhys.gDicFbfx.Add(zhys);
            }
            else if (datanode.Name == "JsWork")
            {
                ZaoJia_GC_Zhys csxm = new ZaoJia_GC_Zhys();
                dwgc.dwgc_data.Ysid++;
                csxm.Ysid = dwgc.dwgc_data.Ysid;
                csxm.Xh = datanode.Attributes.GetNamedItem("XH").Value;
                csxm.Bh = datanode.Attributes.GetNamedItem("BH").Value;
                csxm.Mc = datanode.Attributes.GetNamedItem("MC").Value;
                csxm.Zhmc = csxm.Mc;
                // A group row counts as one unit; its total comes from ZHHJ and its level from the
                // FbCch attribute.
                csxm.Yssl = 1;
                csxm.Cysl = 1;
                csxm.Zhxs = 1;
                csxm.Qdlb = 0;
                csxm.Bz = "";
                csxm.Zhhj = datanode.Attributes.GetNamedItem("ZHHJ").Value.StringToDecimal();
                // The level comes from the XML, unlike Item rows, whose level is fixed at 5.
                // Post-pass checks on Fbcch 0 depend on this value.
                csxm.Fbcch = datanode.Attributes.GetNamedItem("FbCch").Value.StringToInt();
                dwgc.dwgc_data.gZhys.gDicFbfx.Add(csxm);//不区分清单和定额。

                // Children are processed in document order at any nesting depth; strzy is passed
                // down unchanged.
                for (int i = 1; i <= datanode.ChildNodes.Count; i++)
                {
                    AddWorkXmlInfoToData(datanode.ChildNodes.Item(i - 1), dwgc, strzy);
                }
            }
        }

        /// <summary>
        /// 读取总价措施项目
        /// </summary>
        /// <param name="lSjxh_Zhys"></param>
        /// <param name="lSjxh_Sbjl"></param>
        /// <param name="MainXmL"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool GetZbQdWithCalc(ref long lSjxh_Zhys, ref long lSjxh_Sbjl, ref XmlNode MainXmL, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode CsxmNode = null;
                XmlNode xmNode = null;
                XmlNode subNode = null;
                // Both the node path and the header-node name come from the string table; a
                // missing node is reported and the step returns false.
                CsxmNode = MainXmL.SelectSingleNode(StringTable.StringLookup.GetString(172446));
                if (CsxmNode == null)
                {
                    MessageBox.Show(StringTable.StringLookup.GetString(2386) + m_StrDWGCXH + StringTable.StringLookup.GetString(1698), "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // As with sub-items, only rows with Fbcch -1 survive the reload.
                ActiproSoftware.Windows.Extensions.ListExtensions.RemoveAll<ZaoJia_GC_Zhys>(dwgc.dwgc_data.gZhys.gDicZjCsxm, o => o.Fbcch != -1);
                // A child whose name matches string-table entry 172470 becomes a header row (Fbcch
                // 2, total 0), followed by one leaf per grandchild. Every other child is added
                // directly as a leaf.
                for (int i = 1; i <= CsxmNode.ChildNodes.Count; i++)
                {
                    xmNode = CsxmNode.ChildNodes.Item(i - 1);
                    if (xmNode.Name == StringTable.StringLookup.GetString(172470))
                    {
                        ZaoJia_GC_Zhys csxm = new ZaoJia_GC_Zhys();
                        dwgc.dwgc_data.Ysid++;
                        csxm.Ysid = dwgc.dwgc_data.Ysid;
                        csxm.Xh = xmNode.Attributes.GetNamedItem("XH").Value;
                        csxm.Bh = "";
                        csxm.Mc = xmNode.Attributes.GetNamedItem("MC").Value;
                        csxm.Zhmc = csxm.Mc;
                        csxm.Yssl = 1;
                        csxm.Cysl = 1;
                        csxm.Zhxs = 1;
                        csxm.Qdlb = 2;
                        csxm.Bz = "";
                        csxm.Zhhj = 0;
                        csxm.Fbcch = 2;
                        dwgc.dwgc_data.gZhys.gDicZjCsxm.Add(csxm);
                        for (int k = 1; k <= xmNode.ChildNodes.Count; k++)
                        {
                            subNode = xmNode.ChildNodes.Item(k - 1);
                            AddZjCsxmItem(dwgc, subNode);
                        }
                    }
                    else
                    {
                        AddZjCsxmItem(dwgc, xmNode);
                    }
                }
                // Basis entries with Jjff "2" from the global quota settings. The first one is the
                // fallback calculation basis below.
                List<CsJsjc> jsjcList = GlobalZaoJia.gSet.DeData.listCsJsjc.Where(a => a.Jjff == "2").ToList();
                // Runs over every row in the list, including header rows and kept -1 rows; only
                // the unit conversion at the end applies to all of them.
                foreach (ZaoJia_GC_Zhys zhys in dwgc.dwgc_data.gZhys.gDicZjCsxm)
                {
                    // Leaf rows from AddZjCsxmItem carry 6. They get the profession marker from
                    // the string table and a locked feature field.
                    if (zhys.Fbcch == 6 || zhys.Fbcch == 7)
                    {
                        zhys.Zybj = StringTable.StringLookup.GetString(2160);
                        zhys.QdtzEnable = false;
                        // This branch applies only when the name contains both looked-up strings
                        // and the basis contains neither of the other two. In every other case the
                        // basis is replaced by the first Jjff "2" entry, if any exists, and
                        // otherwise keeps the XML value.
                        if (zhys.Zhmc.Contains(StringTable.StringLookup.GetString(172488))
                            && zhys.Zhmc.Contains(StringTable.StringLookup.GetString(172496))
                            && !zhys.Jsjc.Contains(StringTable.StringLookup.GetString(172504))
                            && !zhys.Jsjc.Contains(StringTable.StringLookup.GetString(36776)))
                        {
                            // Example: basis "1200" and rate 100 give the formatted text built
                            // from Zhhj. Basis "1200" and rate 3.5, or a non-numeric basis, give
                            // the fixed string instead.
                            if (zhys.Jsjc.StringToDecimal() > 0 && zhys.Fl == 100)
                            {
                                zhys.Jsjc = string.Format(StringTable.StringLookup.GetString(16850), zhys.Zhhj);
                            }
                            else
                            {
                                zhys.Jsjc = StringTable.StringLookup.GetString(172522);
                            }
                        }
                        else if (jsjcList.Any())
                        {
                            zhys.Jsjc = jsjcList[0].Mc;
                        }
                    }
                    // Cysl is not set in AddZjCsxmItem, so this call is what fills it: Yssl 1
                    // times the unit factor.
                    SetCgdwByDw(zhys);
                }
                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + StringTable.StringLookup.GetString(2604), "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 添加一条总价措施项目
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="datanode"></param>
        private void AddZjCsxmItem(ZaoJia_Property dwgc, XmlNode datanode)
        {
            // Builds one leaf of the total-price measures with Fbcch 6, Qdlb 2 and quantity 1. The
            // unit comes from the string table.
            ZaoJia_GC_Zhys csxm = new ZaoJia_GC_Zhys();
            dwgc.dwgc_data.Ysid++;
            csxm.Ysid = dwgc.dwgc_data.Ysid;
            csxm.Xh = datanode.Attributes.GetNamedItem("XH").Value;
            csxm.Bh = "";
            csxm.Mc = datanode.Attributes.GetNamedItem("MC").Value;
            csxm.Zhmc = csxm.Mc;
            csxm.Qdtz = "";
            csxm.QdGznr = "";
            csxm.QdJsgz = "";
            csxm.Dw = StringTable.StringLookup.GetString(2432);
            csxm.Yssl = 1;
            csxm.Zhxs = 1;
            csxm.Qdlb = 2;
            csxm.Bz = datanode.Attributes.GetNamedItem("BZ").Value;
            // The rate and the basis below are read from attributes whose names come from the
            // string table. Every listed attribute is required; a missing one throws into
            // GetZbQdWithCalc's catch.
            csxm.Fl = datanode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(1762)).Value.StringToDecimal();
            // BZF supplies both the unit price and the total, since the quantity is 1.
            csxm.Zhdj = datanode.Attributes.GetNamedItem("BZF").Value.StringToDecimal();
            csxm.Zhhj = datanode.Attributes.GetNamedItem("BZF").Value.StringToDecimal();
            csxm.Jsjc = datanode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(2446)).Value;
            // The PCdx attribute is stored in Zmlb for these rows.
            csxm.Zmlb = datanode.Attributes.GetNamedItem("PCdx").Value;
            csxm.Fbcch = 6;
            dwgc.dwgc_data.gZhys.gDicZjCsxm.Add(csxm);
        }

        /// <summary>
        /// 读取单价措施项目
        /// </summary>
        /// <param name="lSjxh_Zhys"></param>
        /// <param name="lSjxh_Sbjl"></param>
        /// <param name="MainXmL"></param>
        /// <param name="nType">1表示招投标，2表示审核</param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool GetAllFbfxInfo(ref long lSjxh_Zhys, ref long lSjxh_Sbjl, ref XmlNode MainXmL, int nType, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode CsxmNode = null;
                XmlNode xmNode = null;
                XmlNode subNode = null;
                // The WorkInfo1 node is looked up again inside the WorkInfo1 node passed in, so
                // the XML nests two elements of that name.
                CsxmNode = MainXmL.SelectSingleNode("WorkInfo1");
                if (CsxmNode == null)
                {
                    MessageBox.Show(StringTable.StringLookup.GetString(2680) + m_StrDWGCXH + StringTable.StringLookup.GetString(1698), "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                string strzy = BeldeDor.Win.ZaoJiaDb.Models.GcDatas.GcDataArrange.GetDekIDbyZy(StrZY);
                string strZyBj = BeldeDor.Win.ZaoJiaDb.Models.GcDatas.GcDataArrange.GetZyBjByDekID(strzy);
                // Rows with Fbcch -1 are kept and all others removed before reloading, as for the
                // other two lists.
                ActiproSoftware.Windows.Extensions.ListExtensions.RemoveAll<ZaoJia_GC_Zhys>(dwgc.dwgc_data.gZhys.gDicDjCsxm, o => o.Fbcch != -1);
                for (int i = 1; i <= CsxmNode.ChildNodes.Count; i++)
                {
                    // Raised once per direct child, header or not, and visible to RecZB through
                    // ref.
                    lSjxh_Sbjl = lSjxh_Sbjl + 1;
                    xmNode = CsxmNode.ChildNodes.Item(i - 1);
                    // Header nodes match string-table entry 172564. A header row gets Qdlb 1 and
                    // total 0, and its children go through AddDjCsxmItem. Any other child is
                    // itself passed to AddDjCsxmItem.
                    if (xmNode.Name == StringTable.StringLookup.GetString(172564))
                    {
                        ZaoJia_GC_Zhys csxm = new ZaoJia_GC_Zhys();
                        dwgc.dwgc_data.Ysid++;
                        csxm.Ysid = dwgc.dwgc_data.Ysid;
                        csxm.Xh = xmNode.Attributes.GetNamedItem("XH").Value;
                        csxm.Bh = "";
                        csxm.Mc = xmNode.Attributes.GetNamedItem("MC").Value;
                        csxm.Zhmc = csxm.Mc;
                        csxm.Yssl = 1;
                        csxm.Cysl = 1;
                        csxm.Zhxs = 1;
                        csxm.Qdlb = 1;
                        csxm.Bz = "";
                        csxm.Zhhj = 0;
                        csxm.Fbcch = 2;
                        dwgc.dwgc_data.gZhys.gDicDjCsxm.Add(csxm);
                        for (int k = 1; k <= xmNode.ChildNodes.Count; k++)
                        {
                            subNode = xmNode.ChildNodes.Item(k - 1);
                            AddDjCsxmItem(dwgc, subNode, strzy, nType);
                        }
                    }
                    else
                    {
                        AddDjCsxmItem(dwgc, xmNode, strzy, nType);
                    }
                }
                // The post-pass covers list rows, quota rows, header rows and kept -1 rows alike.
                foreach (ZaoJia_GC_Zhys zhys in dwgc.dwgc_data.gZhys.gDicDjCsxm)
                {
                    // List rows get the profession marker and a locked feature field. They also
                    // take Qfid from the first fee-table entry whose name contains the looked-up
                    // string, and keep their old Qfid when there is none.
                    if (zhys.Fbcch == 5)
                    {
                        zhys.Zybj = StringTable.StringLookup.GetString(2160);
                        zhys.QdtzEnable = false;
                        ZaoJia_GC_JjcxList jjcx = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(a => a.Mc.Contains(StringTable.StringLookup.GetString(174148)));
                        if (jjcx != null)
                        {
                            zhys.Qfid = jjcx.Qfid;
                        }
                    }
                    // The conversion runs for every row before the quota-specific handling below.
                    SetCgdwByDw(zhys);
                    // Quota rows (Fbcch 0) exist only when AddDjCsxmItem ran with nType 1.
                    if (zhys.Fbcch == 0)
                    {
                        zhys.DekID = strzy;
                        zhys.Zybj = strZyBj;
                        if (zhys.Bh.Left(2) == "滩涂")
                        {
                            zhys.Zmlb = "土石方"; zhys.Zybj = "";
                        }
                        else
                        {
                            zhys.Zmlb = "其它";
                        }
                        // Unlike GetAllZbXxInfo, the flag here is always true, whatever m_BolBzde
                        // holds.
                        SetFL_FromQfid(XmProjectData, dwgc, zhys, true);
                    }
                }
                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + StringTable.StringLookup.GetString(2736), "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 添加一条单价措施清单及其定额
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="datanode"></param>
        /// <param name="strzy"></param>
        /// <param name="nType">1表示招投标，2表示审核</param>
        private void AddDjCsxmItem(ZaoJia_Property dwgc, XmlNode datanode, string strzy, int nType)
        {
            // Appends one list row (Fbcch 5, Qdlb 1). For nType 1 it then appends each child of
            // the quota node as a quota row (Fbcch 0) directly after it, so the list reads list
            // row, its quotas, next list row.
            XmlNode DeNode = null;
            XmlNode deItem = null;
            ZaoJia_GC_Zhys qd = new ZaoJia_GC_Zhys();
            dwgc.dwgc_data.Ysid++;
            qd.Fbcch = 5;
            qd.Ysid = dwgc.dwgc_data.Ysid;
            qd.Xh = datanode.Attributes.GetNamedItem("XH").Value;
            qd.Bh = datanode.Attributes.GetNamedItem("BH").Value;
            qd.Mc = datanode.Attributes.GetNamedItem("MC").Value;
            qd.Qdtz = datanode.Attributes.GetNamedItem("Qdtz").Value;
            qd.QdGznr = datanode.Attributes.GetNamedItem("QdGznr").Value;
            qd.QdJsgz = datanode.Attributes.GetNamedItem("QdJsgz").Value;
            qd.Dw = datanode.Attributes.GetNamedItem("DW").Value;
            qd.Yssl = datanode.Attributes.GetNamedItem("YSSL").Value.StringToDecimal();
            qd.Zhdj = datanode.Attributes.GetNamedItem("ZHDJ").Value.StringToDecimal();
            // The total is read from an attribute named by the string table, while the unit price
            // comes from ZHDJ.
            qd.Zhhj = datanode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(2038)).Value.StringToDecimal();
            qd.Bz = datanode.Attributes.GetNamedItem("BZ").Value;
            qd.Zhxs = 1;
            qd.Qdlb = 1;
            dwgc.dwgc_data.gZhys.gDicDjCsxm.Add(qd);
            // Audit imports (nType 2) take only the list row and skip its quotas.
            if (nType == 1)
            {
                // The child element holding quotas is named by the string table; without it the
                // list row has no quotas.
                DeNode = datanode.SelectSingleNode(StringTable.StringLookup.GetString(2718));
                if (DeNode != null)
                {
                    for (int i = 1; i <= DeNode.ChildNodes.Count; i++)
                    {
                        deItem = DeNode.ChildNodes.Item(i - 1);
                        ZaoJia_GC_Zhys de = new ZaoJia_GC_Zhys();
                        dwgc.dwgc_data.Ysid++;
                        de.Ysid = dwgc.dwgc_data.Ysid;
                        de.Bh = deItem.Attributes.GetNamedItem(StringTable.StringLookup.GetString(2078)).Value;
                        de.Mc = deItem.Attributes.GetNamedItem("MC").Value;
                        de.Zhmc = de.Mc;
                        de.Dw = deItem.Attributes.GetNamedItem("DW").Value;
                        // Labour, machine, management and profit amounts each come from attributes
                        // named by the string table.
                        de.Rgf = deItem.Attributes.GetNamedItem(StringTable.StringLookup.GetString(2090)).Value.StringToDecimal();
                        de.Jxf = deItem.Attributes.GetNamedItem(StringTable.StringLookup.GetString(2100)).Value.StringToDecimal();
                        de.Glf = deItem.Attributes.GetNamedItem(StringTable.StringLookup.GetString(2110)).Value.StringToDecimal();
                        de.Lr = deItem.Attributes.GetNamedItem(StringTable.StringLookup.GetString(2120)).Value.StringToDecimal();
                        // The quota quantity is the per-unit content times the list quantity.
                        // Example: content 0.5 with qd.Yssl 20 gives 10. The flag decides whether
                        // the content comes from the string-table attribute or from YSSL.
                        if (m_BolJsGs)
                        {
                            de.Yssl = deItem.Attributes.GetNamedItem(StringTable.StringLookup.GetString(2128)).Value.StringToDecimal() * qd.Yssl;
                        }
                        else
                        {
                            de.Yssl = deItem.Attributes.GetNamedItem("YSSL").Value.StringToDecimal() * qd.Yssl;
                        }
                        de.Zhxs = 1;
                        de.Qdlb = 1;
                        // Level 0 marks quota rows, which GetAllFbfxInfo's post-pass gives the
                        // quota-book ID and category.
                        de.Fbcch = 0;
                        dwgc.dwgc_data.gZhys.gDicDjCsxm.Add(de);
                    }
                }
            }
        }

        /// <summary>
        /// 按单位换算系数和采购单位
        /// </summary>
        /// <param name="zhys"></param>
        private static void SetCgdwByDw(ZaoJia_GC_Zhys zhys)
        {
            // Derives the conversion factor and purchase unit from a leading number in Dw, then
            // sets Cysl = Yssl × factor. The tests run in sequence and a later match overrides an
            // earlier one. Example: "1000kg" passes "10", then "100", then "1000", ending with
            // factor 1000 and Cgdw "kg"; with Yssl 3, Cysl is 3000. A unit without such a prefix
            // keeps factor 1 and Cgdw equal to Dw.
            zhys.Zhxs = 1;
            zhys.Cysl = zhys.Yssl * zhys.Zhxs;
            zhys.Cgdw = zhys.Dw;
            if ((zhys.Dw.Left(2)) == "10")
            {
                zhys.Zhxs = 10;
                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 2);
            }
            // "10t" gives the same factor as "10" but strips three characters, so the purchase
            // unit loses the t as well.
            if ((zhys.Dw.Left(3)) == "10t")
            {
                zhys.Zhxs = 10;
                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
            }
            if ((zhys.Dw.Left(3)) == "100")
            {
                zhys.Zhxs = 100;
                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 3);
            }
            if ((zhys.Dw.Left(4)) == "1000")
            {
                zhys.Zhxs = 1000;
                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 4);
            }
            if ((zhys.Dw.Left(5)) == "10000")
            {
                zhys.Zhxs = 10000;
                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
                zhys.Cgdw = zhys.Dw.Right(zhys.Dw.Length - 5);
            }
        }

        public static void SetFL_FromQfid(XmProject_Data XmProjectData, ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, bool bolFsFl = false)
        {
        }
        /// <summary>
        /// 其他项目划总
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="nType"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool GetAllQtxmInfo(ref XmlNode MainXmL, int nType, ZaoJia_Property dwgc = null)
        {
            // Replaces the Cch 2 rows of the other-items list with the children of Qtxm, rebuilds
            // the tree links, then renumbers the Cch 2 rows.
            try
            {
                XmlNode XmXhNode = null;
                XmlNode xmNode = null;
                string StrXh = string.Empty;
                System.Collections.ArrayList subarray = new System.Collections.ArrayList();


                // Path relative to the WorkInfo1 node; a missing node is reported and the step
                // returns false.
                XmXhNode = MainXmL.SelectSingleNode("WorkInfo/Qtxms/Qtxm");
                if (XmXhNode == null)
                {
                    MessageBox.Show("程序出错：" + m_StrDWGCXH + "\n\r标准中没有提取WorkInfo/Gljxhz信息！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Only Cch 2 rows are removed, so Cch 1 categories and Cch 3 detail rows stay in
                // the list.
                ActiproSoftware.Windows.Extensions.ListExtensions.RemoveAll<ZaoJia_GC_Qtxm>(dwgc.dwgc_data.gQtxm.gDicQtxm, o => o.Cch == 2);
                int Index = 0;
                string strXmlb = "";
                decimal deJsffz = 0;
                // Every child becomes a Cch 2 row, in document order and without any filtering by
                // name.
                for (int i = 1; i <= XmXhNode.ChildNodes.Count; i++)
                {
                    xmNode = XmXhNode.ChildNodes.Item(i - 1);
                    strXmlb = xmNode.Attributes.GetNamedItem("PCdx").Value;
                    ZaoJia_GC_Qtxm Item = new ZaoJia_GC_Qtxm();
                    Item.Xh = xmNode.Attributes.GetNamedItem("XH").Value;
                    Item.Mc = xmNode.Attributes.GetNamedItem("MC").Value;
                    Item.Dw = xmNode.Attributes.GetNamedItem("DW").Value;
                    // BZF is stored twice: as a decimal amount in Je and as raw text in Jsjc.
                    Item.Je = xmNode.Attributes.GetNamedItem("BZF").Value.StringToDecimal();
                    Item.Xmlb = strXmlb;
                    Item.Bz = xmNode.Attributes.GetNamedItem("BZ").Value;
                    // Jsxh is the 1-based position among Qtxm's children.
                    Item.Jsxh = i;
                    string qsdxid/*计算基础*/ = strXmlb;
                    Item.Jsjc = xmNode.Attributes.GetNamedItem("BZF").Value;
                    Item.Cch = 2; 
                    dwgc.dwgc_data.gQtxm.gDicQtxm.Add(Item);
                }

                // The new rows sit at the end of the list, so the rebuild hangs them under the
                // last Cch 1 row in the list, if there is one.
                SetQtxmRelationship(dwgc);

                // Sjxh counts Cch 2 rows across the whole list in list order from 1, giving the
                // same numbering on every reload.
                int newSjxh = 1;
                foreach (ZaoJia_GC_Qtxm w in dwgc.dwgc_data.gQtxm.gDicQtxm.Where(s => s.Cch == 2))
                {
                    w.Sjxh = newSjxh; newSjxh = newSjxh + 1;
                }
                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + "\n\r获取所有招标信息错误！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds Parent/Items from list order alone, with Cch 1 as category, Cch 2 as item and
        /// Cch 3 as detail. Example: [1A, 2B, 3C, 1D, 3E] puts B under A, C under B and E under D.
        /// A Cch 3 row with no earlier item or category stays without a parent.
        /// </summary>
        private void SetQtxmRelationship(ZaoJia_Property dwgc)
        {
            ZaoJia_GC_Qtxm parItem = null; //parItem是分类的item
            ZaoJia_GC_Qtxm fItem = null;
            ZaoJia_GC_Qtxm cItem = null;

            // Clearing every link first keeps repeated calls from adding children twice.
            foreach (var item in dwgc.dwgc_data.gQtxm.gDicQtxm)
            {
                item.Parent = null;
                item.Items.Clear();
            }
            foreach (var item in dwgc.dwgc_data.gQtxm.gDicQtxm)
            {
                if (item.Cch == 1)
                {
                    parItem = item;
                    // A new category forgets the previous item, so a following Cch 3 row attaches
                    // to the category and not to an item of the previous one.
                    fItem = null;
                    cItem = null;
                }
                if (item.Cch == 2)
                {
                    fItem = item;
                    cItem = null;
                    if (parItem != null)
                    {
                        item.Parent = parItem;
                        parItem.Items.Add(item);
                    }
                }
                if (item.Cch == 3)
                {
                    cItem = item;
                    // A detail row prefers the latest item after the current category, then falls
                    // back to the category itself.
                    if (fItem != null)
                    {
                        item.Parent = fItem;
                        fItem.Items.Add(item);
                    }
                    else if (parItem != null)
                    {
                        item.Parent = parItem;
                        parItem.Items.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// 接受人材机汇总的
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool GetAllRcjHzInfo(ref XmlNode MainXmL, ZaoJia_Property dwgc = null)
        {
            // Rebuilds the labour summary list from the Zgrgbs children under Rcj, one row per
            // child. Every attribute read below is required.
            try
            {
                XmlNode XmXhNode = null;
                XmlNode xmNode = null;
                string StrXh = string.Empty;
                System.Collections.ArrayList subarray = new System.Collections.ArrayList();
                //人材价汇总表
                XmXhNode = MainXmL.SelectSingleNode("WorkInfo/Rcj/Zgrgbs");
                if (XmXhNode == null)
                {
                    MessageBox.Show("程序出错：" + m_StrDWGCXH + "\n\r标准中没有提取WorkInfo/Rcj信息！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // The list is emptied only after the node is found, so a missing node leaves the
                // old summary in place.
                dwgc.dwgc_data.gGchz.gDicRcjHz.Clear();
                for (int i = 1; i <= XmXhNode.ChildNodes.Count; i++)
                {

                    xmNode = XmXhNode.ChildNodes.Item(i - 1);

                    ZaoJia_GC_RcjHz rcj_zgrg = new ZaoJia_GC_RcjHz();

                    rcj_zgrg.ClID = xmNode.Attributes.GetNamedItem("XH").Value;
                    rcj_zgrg.Bh = xmNode.Attributes.GetNamedItem("BH").Value;
                    rcj_zgrg.Mc = xmNode.Attributes.GetNamedItem("MC").Value;
                    rcj_zgrg.Gg = xmNode.Attributes.GetNamedItem("GG").Value;
                    rcj_zgrg.Dw = xmNode.Attributes.GetNamedItem("DW").Value;
                    rcj_zgrg.Dej = xmNode.Attributes.GetNamedItem("DEJS").Value.StringToDecimal();
                    rcj_zgrg.Xxj = xmNode.Attributes.GetNamedItem("XXJS").Value.StringToDecimal();
                    rcj_zgrg.Sl = xmNode.Attributes.GetNamedItem("YSSL").Value.StringToDecimal();
                    rcj_zgrg.XHj = xmNode.Attributes.GetNamedItem("ZHHJ").Value.StringToDecimal();
                    // LBDX is converted to an integer category that decides the detail category
                    // below.
                    rcj_zgrg.RcjLb = xmNode.Attributes.GetNamedItem("LBDX").Value.StringToInt();//预算人材机计算方案类别。是否暂估，是否采购价等
                    // Both units with a 10 prefix are normalised to 工日, and both prices are forced
                    // to 1. The quantity and total from the XML are left as read.
                    if (rcj_zgrg.Dw == "10工日" || rcj_zgrg.Dw == "10工时")
                    {
                        rcj_zgrg.Dw = "工日";
                        rcj_zgrg.Dej = 1;
                        rcj_zgrg.Xxj = 1;
                    }

                    // Only category 3 rows with units other than 个 and 项 get a detail category: 12
                    // for 工日, 11 otherwise. Because of the normalisation above, "10工时" ends as 工日
                    // and gets 12. Other rows keep RcjLbMx's default.
                    if (rcj_zgrg.RcjLb == 3)
                    {
                        if (rcj_zgrg.Dw != "个" && rcj_zgrg.Dw != "项")
                        {
                            if (rcj_zgrg.Dw == "工日")
                            {
                                rcj_zgrg.RcjLbMx = 12;
                            } else {
                                rcj_zgrg.RcjLbMx = 11;
                            }
                        }
                    }
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(rcj_zgrg);
                }
                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + "\n\r提取人材机汇总错误！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// 读取机械汇总信息
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private bool GetAllJxHzInfo(ref XmlNode MainXmL, ZaoJia_Property dwgc = null)
        {
            // Rebuilds the machine summary from the Jxbs children under Rcj. Only sequence, name,
            // specification and remark are read; RecZB calls it after the material summary.
            try
            {
                XmlNode XmXhNode = null;
                XmlNode xmNode = null;
                string StrXh = string.Empty;
                System.Collections.ArrayList subarray = new System.Collections.ArrayList();
                XmXhNode = MainXmL.SelectSingleNode("WorkInfo/Rcj/Jxbs");
                if (XmXhNode == null)
                {
                    MessageBox.Show("程序出错：" + m_StrDWGCXH + "\n\r标准中没有提取WorkInfo/Jxhz信息！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // Cleared only after the node is found, as in the other summary readers.
                dwgc.dwgc_data.gGchz.gDicJxHz.Clear();
                for (int i = 1; i <= XmXhNode.ChildNodes.Count; i++)
                {
                    xmNode = XmXhNode.ChildNodes.Item(i - 1);
                    ZaoJia_GC_RcjHz jx_machin = new ZaoJia_GC_RcjHz();
                    jx_machin.ClID = xmNode.Attributes.GetNamedItem("XH").Value;
                    jx_machin.Mc = xmNode.Attributes.GetNamedItem("MC").Value;
                    jx_machin.Gg = xmNode.Attributes.GetNamedItem("GG").Value;
                    jx_machin.Bz = xmNode.Attributes.GetNamedItem("BZ").Value;
                    dwgc.dwgc_data.gGchz.gDicJxHz.Add(jx_machin);
                }
                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + "\n\r提取机械材料汇总错误！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        /// <summary>
        /// Rebuilds the material summary from the Clbs children under Rcj, reading sequence, name,
        /// specification and unit only.
        /// </summary>
        private bool GetAllClHzInfo(ref XmlNode MainXmL, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode XmXhNode = null;
                XmlNode xmNode = null;
                string StrXh = string.Empty;
                System.Collections.ArrayList subarray = new System.Collections.ArrayList();
                XmXhNode = MainXmL.SelectSingleNode("WorkInfo/Rcj/Clbs");
                if (XmXhNode == null)
                {
                    MessageBox.Show("程序出错：" + m_StrDWGCXH + "\n\r标准中没有提取WorkInfo/Clhz信息！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // The old material rows are discarded even when Clbs has no children.
                dwgc.dwgc_data.gGchz.gDicClHz.Clear();
                for (int i = 1; i <= XmXhNode.ChildNodes.Count; i++)
                {

                    xmNode = XmXhNode.ChildNodes.Item(i - 1);

                    ZaoJia_GC_RcjHz cl_materia = new ZaoJia_GC_RcjHz();

                    cl_materia.ClID = xmNode.Attributes.GetNamedItem("XH").Value;
                    cl_materia.Mc = xmNode.Attributes.GetNamedItem("MC").Value;
                    cl_materia.Gg = xmNode.Attributes.GetNamedItem("GG").Value;
                    cl_materia.Dw = xmNode.Attributes.GetNamedItem("DW").Value;
                    dwgc.dwgc_data.gGchz.gDicClHz.Add(cl_materia);
                }
                return true;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + m_StrDWGCXH + "\n\r提取材料汇总错误！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        /// <summary>
        /// 从XML文件中取出指定节点，生成新的文档
        /// </summary>
        /// <param name="StrXMLFile"></param>
        /// <param name="StrNodeName"></param>
        /// <returns></returns>
        public static XmlDocument GetXMLDocumentFromXML(string StrXMLFile, string StrNodeName)
        {

            // Loads the whole file, then returns a new document whose root is a deep copy of the
            // first node matching the XPath StrNodeName, or null when nothing matches.
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            xmlDoc.XmlResolver = null;
            XmlDocument xmlDocOut = new XmlDocument();
            XmlNode xmlNode = null;

            // Load errors, such as a missing file or malformed XML, are not caught and reach the
            // caller.
            xmlDoc.Load(StrXMLFile);

            xmlNode = xmlDoc.SelectSingleNode(StrNodeName);
            if (xmlNode == null)
            {
                return null;
            }
            XmlDeclaration xmldecl;
            // Only declares gb2312 in the output; the encoding used when saving depends on how the
            // caller writes the document.
            xmldecl = xmlDocOut.CreateXmlDeclaration("1.0", "gb2312", null);
            xmlDocOut.AppendChild(xmldecl);
            
            // node1 is never appended. It serves only to reach its owner document, xmlDocOut, so
            // the imported node becomes the root.
            XmlElement node1 = xmlDocOut.CreateElement("Dotproject");
            
            // ImportNode with deep true copies the node and its whole subtree into xmlDocOut. The
            // source document is left unchanged.
            XmlNode newNode=node1.OwnerDocument.ImportNode(xmlNode, true);

            xmlDocOut.AppendChild(newNode);
            return xmlDocOut;

        }
        /// <summary>
        /// Unlike GetXMLDocumentFromXML, returns the matched node itself, still attached to the
        /// fully loaded source document.
        /// </summary>
        public static XmlNode GetXMLNodeFromXML(string StrXMLFile, string StrNodeName)
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            XmlDocument xmlDocOut = new XmlDocument();
            XmlNode xmlNode = null;

            xmlDoc.Load(StrXMLFile);

            xmlNode = xmlDoc.SelectSingleNode(StrNodeName);
            if (xmlNode == null)
            {
                return null;
            }
            return xmlNode;
        }
        /// <summary>
        /// 取得解压后的slzb文件路径
        /// </summary>
        /// <param name="StrWSZTBFile"></param>
        /// <returns></returns>
        public static string GetNewSLZBFile2019(string StrWSZTBFile)
        {
            try
            {
                // A new GUID folder under TmpFile in the application directory keeps separate
                // extractions apart.
                string StrMlFile = AppDomain.CurrentDomain.BaseDirectory + "\\TmpFile\\" + Guid.NewGuid().ToString() ;
                Helper32 hp = new Helper32();
                // Helper32 extracts the archive into that folder.
                hp.UnZipFile(StrWSZTBFile, "", "", StrMlFile, false);
                // Only a zbqd.slzb at the top of the extracted folder counts. Otherwise, as after
                // an exception, the original path is returned and callers read the file as plain
                // XML.
                if (File.Exists(StrMlFile + "\\zbqd.slzb"))
                {return StrMlFile + "\\zbqd.slzb";}

                return StrWSZTBFile;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n解压（Errors！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return StrWSZTBFile;
            }
        }

        /// <summary>
        /// Same flow as GetNewSLZBFile2019, looking for zbqd.sltb in the extracted folder.
        /// </summary>
        public static string GetNewSLTBFile2019(string StrWSZTBFile)
        {
            try
            {
                string StrMlFile = AppDomain.CurrentDomain.BaseDirectory + "\\TmpFile\\" + Guid.NewGuid().ToString();
                Helper32 hp = new Helper32();
                hp.UnZipFile(StrWSZTBFile, "", "", StrMlFile, false);
                if (File.Exists(StrMlFile + "\\zbqd.sltb"))
                { return StrMlFile + "\\zbqd.sltb"; }

                return StrWSZTBFile;
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\r\n解压（Errors！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return StrWSZTBFile;
            }
        }
        /// <summary>
        /// Example: "a.SLZB" goes through GetNewSLZBFile2019 because the check is case-insensitive.
        /// "a.xml", or a path with no extension, comes back unchanged.
        /// </summary>
        public static string ChuLiZtbXmlFilePath(string strfilePath, int intLx = 1)
        {
            string strFile = "";
            strFile = strfilePath;
            //如果是压缩的文件，则解压到临时文件中
            string okExtension = Path.GetExtension(strfilePath);
            if (okExtension != null && okExtension.ToLower() == ".slzb")
            {
                strFile = GetNewSLZBFile2019(strfilePath);
                return strFile;
            }
            else if (okExtension != null && okExtension.ToLower() == ".sltb")
            {
                strFile = GetNewSLTBFile2019(strfilePath);
                return strFile;
            }
            return strFile;
        }

        #endregion

        #region 读取方法

        public static bool JieShouQdtzMcFromZb(XmlDocument MainXmL, string StrDWGCBH, ZaoJia_Property dwgc)
        {
            // Refreshes feature, work content, rule and name on rows already in the sub-item and
            // unit-price measure lists by matching codes with the XML. It never adds or removes
            // rows.
            try
            {
                //找到对应的工程信息
                XmlNode tmpNode;
                XmlNode tmpNode1 = null;
                XmlNode tmpNode2 = null;
                Boolean bolHavedwgc = false;
                tmpNode1 = MainXmL.SelectSingleNode("//T");


                // Unlike RecZB, this loop breaks at the first WorkInfo1 child. A missing one
                // returns false without a message.
                for (int i = 1; i <= tmpNode1.ChildNodes.Count; i++)
                {
                    tmpNode2 = tmpNode1.ChildNodes.Item(i - 1);
                    if (tmpNode2.Name == "WorkInfo1")
                    {
                        tmpNode = tmpNode2;
                        bolHavedwgc = true;
                        break;
                    }
                }
                if (bolHavedwgc == false)
                {
                    return false;
                }
                tmpNode = tmpNode2;
                XmlNode tmpNode3 = null;
                // 分部分项
                tmpNode3 = null;
                tmpNode3 = tmpNode.SelectSingleNode("WorkInfo");
                if (tmpNode3 == null)
                {
                    return false;
                }
                XmlNodeList tmplist;
                // SelectNodes("Item") takes only direct children, so items nested inside JsWork
                // groups are not refreshed.
                tmplist = tmpNode3.SelectNodes("Item");
                if (tmplist != null)
                {
                    foreach (XmlNode fbnode in tmplist)
                    {
                        // Matches on code (Bh), and only the first list row with that code is
                        // updated. If the XML repeats a code, the last node wins.
                        ZaoJia_GC_Zhys fbzy = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(s => s.Bh == fbnode.Attributes.GetNamedItem("BH").Value);
                        if (fbzy != null)
                        {
                            fbzy.Qdtz = fbnode.Attributes.GetNamedItem("Qdtz").Value;
                            // QdGznr is optional and becomes empty when absent. Qdtz, QdJsgz and
                            // MC are required, and a missing one throws into the catch.
                            fbzy.QdGznr = fbnode.Attributes.GetNamedItem("QdGznr") == null ? "" : fbnode.Attributes.GetNamedItem("QdGznr").Value;
                            fbzy.QdJsgz = fbnode.Attributes.GetNamedItem("QdJsgz").Value;
                            fbzy.Mc = fbnode.Attributes.GetNamedItem("MC").Value;
                        }
                    }
                }
                // 措施项目
                tmpNode3 = null;
                tmpNode3 = tmpNode.SelectSingleNode("WorkInfo1");
                if (tmpNode3 == null)
                {
                    return false;
                }
                // Direct JsWork children are matched against the unit-price measure list; Item
                // nodes at this level are not read.
                tmplist = tmpNode3.SelectNodes("JsWork");
                if (tmplist != null)
                {
                    foreach (XmlNode fbnode in tmplist)
                    {
                        ZaoJia_GC_Zhys csxm = dwgc.dwgc_data.gZhys.gDicDjCsxm.FirstOrDefault(s => s.Bh == fbnode.Attributes.GetNamedItem("BH").Value);
                        if (csxm != null)
                        {
                            csxm.Qdtz = fbnode.Attributes.GetNamedItem("Qdtz").Value;
                            csxm.QdGznr = fbnode.Attributes.GetNamedItem("QdGznr") == null ? "" : fbnode.Attributes.GetNamedItem("QdGznr").Value;
                            csxm.QdJsgz = fbnode.Attributes.GetNamedItem("QdJsgz").Value;
                            csxm.Mc = fbnode.Attributes.GetNamedItem("MC").Value;
                        }
                    }
                }
                return true;
            }
            catch (Exception ee)
            {
                // Unlike the instance steps, this failure is shown with an information icon and
                // also written to the log.
                MessageBox.Show("程序出错：" + ee.Message + "\n\r请检查标准中工程清单信息", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog("导入准备清量基本信息失败：" + ee.Message);
                return false;
            }
        }

        /// <summary>
        /// Finds the unit-project node whose ID attribute equals StrDWGCBH, then rebuilds the
        /// supplier-material list from its child element. Both element names come from the string
        /// table.
        /// </summary>
        public static bool JieShouFBRCLfromZB(XmlDocument MainXmL, string StrDWGCBH, bool bolJs, ZaoJia_Property dwgc)
        {
            try
            {
                //找到对应的工程信息
                XmlNode tmpNode;
                XmlNode tmpNode1 = null;
                XmlNode tmpNode2 = null;
                XmlNode tmpNode3 = null;
                Boolean bolHavedwgc = false;
                tmpNode1 = MainXmL.SelectSingleNode("//T");
                for (int i = 1; i <= tmpNode1.ChildNodes.Count; i++)
                {
                    tmpNode2 = tmpNode1.ChildNodes.Item(i - 1);
                    // Only children of T with the looked-up name are searched, and inside them
                    // every child must carry the ID attribute until a match is found.
                    if (tmpNode2.Name == StringTable.StringLookup.GetString(8786))
                    {
                        for (int j = 1; j <= tmpNode2.ChildNodes.Count; j++)
                        {
                            tmpNode3 = tmpNode2.ChildNodes.Item(j - 1);
                            if (tmpNode3.Attributes.GetNamedItem(StringTable.StringLookup.GetString(1326)).Value == StrDWGCBH)
                            {
                                bolHavedwgc = true;
                                break;
                            }
                        }
                    }
                    // The inner break leaves only its own loop, so this check stops the outer loop
                    // too and keeps tmpNode3 on the matched node.
                    if (bolHavedwgc)
                    {
                        break;
                    }
                }
                if (!bolHavedwgc)
                {
                    MessageBox.Show("找不到单位工程编号：" + StrDWGCBH, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                tmpNode = tmpNode3;
                try
                {
                    XmlNode JgclNode = null;
                    XmlNode xmNode = null;
                    string StrXh = string.Empty;
                    System.Collections.ArrayList subarray = new System.Collections.ArrayList();
                    // A missing material element is reported with the unit number and returns
                    // false before the old list is cleared.
                    JgclNode = tmpNode.SelectSingleNode(StringTable.StringLookup.GetString(3374));
                    if (JgclNode == null)
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(3392) + StrDWGCBH + StringTable.StringLookup.GetString(1698), "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    dwgc.dwgc_data.gGchz.gDicJgcl.Clear();
                    for (int i = 1; i <= JgclNode.ChildNodes.Count; i++)
                    {
                        xmNode = JgclNode.ChildNodes.Item(i - 1);
                        ZaoJia_GC_Jgclb jgcl = new ZaoJia_GC_Jgclb();
                        jgcl.Xh = xmNode.Attributes.GetNamedItem("XH").Value;
                        jgcl.Bh = xmNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(3294)).Value;
                        jgcl.Mc = xmNode.Attributes.GetNamedItem("MC").Value;
                        jgcl.Gg = xmNode.Attributes.GetNamedItem("GG").Value;
                        jgcl.Dw = xmNode.Attributes.GetNamedItem("DW").Value;
                        // DEJS supplies the unit price and YSSL the quantity; the delivery mode
                        // and place use attribute names from the string table.
                        jgcl.Dj = xmNode.Attributes.GetNamedItem("DEJS").Value.StringToDecimal();
                        jgcl.Sl = xmNode.Attributes.GetNamedItem("YSSL").Value.StringToDecimal();
                        jgcl.DeliveryMode = xmNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(3424)).Value;
                        jgcl.DeliveryPlace = xmNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(3436)).Value;
                        jgcl.Bz = xmNode.Attributes.GetNamedItem("BZ").Value;
                        dwgc.dwgc_data.gGchz.gDicJgcl.Add(jgcl);
                    }
                    return true;
                }
                catch (Exception ee)
                {
                    MessageBox.Show("程序出错：" + ee.Message + "\r\n出错单位工程编号：" + StrDWGCBH + StringTable.StringLookup.GetString(3448), "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show("程序出错：" + ee.Message + "\n\r请检查标准中工程清单信息", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                GlobalZaoJia.WriteLog("预分包工料机失败" + ee.Message);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 调用解压程序解压文件
        /// </summary>
        /// <param name="strPath">解压程序</param>
        /// <param name="unRarPath">解压目录</param>
        /// <param name="rarPath">工作目录</param>
        /// <param name="rarName">压缩文件名</param>
        public static void unCompressRAR(string strPath, string unRarPath, string rarPath, string rarName)
        {
            // Runs the program at strPath hidden, in working directory rarPath, and blocks until
            // it exits. The output folder is created first if missing.
            try
            {
                if (!Directory.Exists(unRarPath))
                {
                    Directory.CreateDirectory(unRarPath);
                }
                // Double quotes are stripped from the archive name and target folder before they
                // are placed between three fixed pieces from the string table.
                string strArgs = StringTable.StringLookup.GetString(173492) + RemoveQuotes(rarName) + StringTable.StringLookup.GetString(4958) + RemoveQuotes(unRarPath) + StringTable.StringLookup.GetString(173500);
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = strPath;
                startInfo.Arguments = strArgs;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.WorkingDirectory = rarPath;
                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                process.WaitForExit();
                process.Close();
            }
            catch (Exception ee)
            {
                // Any failure to start or wait for the process is passed on to the caller.
                throw ee;
            }
        }

        private static string RemoveQuotes(string value)
        {
            // A null value stays null; otherwise every double quote is removed.
            return value == null ? null : value.Replace("\"", "");
        }

        /// <summary>
        /// 取得招投标文件对应的xsd文件路径
        /// </summary>
        /// <param name="StrXMLFile">招投标文件</param>
        /// <param name="strDesFile"></param>
        public static string GetXsdFilePath(string StrXMLFile, string strDesFile)
        {
            // Returns an empty string for any other or missing extension.
            string sss = string.Empty;
            string okExtension = Path.GetExtension(StrXMLFile);
            if (okExtension != null)
            {
                string okExtensionL = okExtension.ToLower();
                // Example: "bid.SLTB" lowers to ".sltb", so all three extensions map to the same
                // slzb2019.xsd under DataDir\ZB\2019.
                if (okExtensionL == ".slgb" || okExtensionL == ".slzb" || okExtensionL == ".sltb")
                {
                    sss = DirHelper.DataDir + "\\ZB\\2019\\slzb2019.xsd";
                }
            }
            return sss;
        }

        public static void UpdateFlAboutYgzFl_ZTB(ZaoJia_Property dwgc, bool clearJjcx = true)
        {
        }
    }
}
