/*
 * Imports a unit project's fee summary from a bid XML node into the summary row list held by the
 * ZaoJia_Property argument. ImportUnitWorks drops every row not tagged 土建专业. It then calls
 * AddUnitWorkItem for a ZnhzyList child, for the XmList children not marked qt, aqwmsg or zc, and
 * for one more looked-up child, and appends a fixed 暂估价材料费 row. A second pass renumbers all rows
 * by list position and rewrites their formulas from their category, so the order in which rows
 * were added decides the D references. Finally, amounts under fybg_data are copied onto named rows
 * and the fee total, and failures are shown in a message box and reported as false.
 */
using ActiproSoftware.Windows.Extensions;
using BeldeDor.Win.ZaoJiaDb;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
namespace BeldeDor.Win.ZaoJia
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// Returns false without touching the list when XmList is absent; otherwise rebuilds the
        /// rows in place, and on any exception shows the error and returns false, possibly after
        /// part of the list has already been rewritten.
        /// </summary>
        private bool ImportUnitWorks(ref XmlNode xmldoc, ZaoJia_Property zjProperty = null)
        {
            try
            {
                XmlNode oneXmg = null;
                XmlNode oneXm = null;

                string strFyMc = string.Empty;

                oneXmg = xmldoc.SelectSingleNode("XmList");
                if (oneXmg == null)
                {
                    MessageBox.Show("单位工程,无子节点;编号:" + UnitProjectSerial + StringTable.StringLookup.GetString(1698), "提交", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                //先删除所有
                zjProperty.dwgc_data.gGchz.gDicDwhz.RemoveAll(c => c.Xmlb != "土建专业");
                // Running index passed to AddUnitWorkItem; it starts at 1 and grows by one per
                // call, so the first added row gets Sjxh "5" and Jsxh 4 before renumbering
                // replaces its Sjxh.
                int intXH = 1;

                //处理 J智能化专业
                oneXm = oneXmg.SelectSingleNode("ZnhzyList");
                if (oneXm != null)
                {
                    AddUnitWorkItem(zjProperty, oneXm, intXH++);
                }

                //处理其他专业
                foreach (XmlNode oneNode in oneXmg.ChildNodes)
                {
                    // These three ids are skipped here; AddUnitWorkItem handles qt and aqwmsg only
                    // when they arrive through the ZnhzyList node or the looked-up node.
                    if (oneNode.Attributes.GetNamedItem("id").Value == "qt" || oneNode.Attributes.GetNamedItem("id").Value == "aqwmsg" || oneNode.Attributes.GetNamedItem("id").Value == "zc")
                        continue;
                    AddUnitWorkItem(zjProperty, oneNode, intXH++);
                }

                oneXm = oneXmg.SelectSingleNode(StringTable.StringLookup.GetString(4312));
                if (oneXm != null)
                    AddUnitWorkItem(zjProperty, oneXm, intXH++);

                #region 处理 预留费用。措施费等：

                // Appended last, so after renumbering its Sjxh equals the row count, and its 土建专业
                // tag makes the loop give it a formula that references the latest machinery row.
                ZaoJia_GC_Dwhz oneDwhz_yf = new ZaoJia_GC_Dwhz();
                oneDwhz_yf.Sjxh = "1";
                oneDwhz_yf.Jsxh = 10;
                oneDwhz_yf.FyMc = "暂估价材料费";
                oneDwhz_yf.Fl = 100;
                oneDwhz_yf.Xmlb = "土建专业";
                zjProperty.dwgc_data.gGchz.gDicDwhz.Add(oneDwhz_yf);

                // strJsxh collects references to the professional rows; intZgjCount holds the
                // position of the latest machinery row and stays 0 until one is met.
                string strJsxh = string.Empty;
                int intZgjCount = 0;

                // Positions are 1-based. Sjxh is rewritten for every row, while Jsxh and Jsgs
                // change only for the categories in the switch, so rows with other Xmlb values
                // keep what AddUnitWorkItem set.
                for (int icount = 1; icount <= zjProperty.dwgc_data.gGchz.gDicDwhz.Count; icount++)
                {
                    ZaoJia_GC_Dwhz iteration = zjProperty.dwgc_data.gGchz.gDicDwhz[icount - 1];
                    //序号

                    iteration.Sjxh = icount.ToString();
                    switch (iteration.Xmlb)
                    {
                        case "qt":
                        case "aqwmsg":
                        case "zc":
                            iteration.Jsxh = icount;
                            break;
                        case "安装专业":
                        case "医疗专业":
                        case "弱电专业":
                        case "市政专业":
                            // Example: professional rows at positions 2 and 5 get Jsxh 1 and 4,
                            // and strJsxh grows from "(D2" to "(D2…+D5…", with the lookup text
                            // after each reference.
                            iteration.Jsgs = "(D36+D37+D38+D39+D52)*D53";
                            iteration.Jsxh = icount - 1;
                            if (strJsxh == "")
                                strJsxh = "(D" + icount + StringTable.StringLookup.GetString(2924);
                            else
                            {
                                strJsxh = strJsxh + "+D" + icount + StringTable.StringLookup.GetString(2924);
                            }
                            break;
                        case "大型机械进出场及安拆费":
                            iteration.Jsxh = icount;
                            iteration.Jsgs = "D39*0.035";
                            // Remembered so later 土建专业 rows and the 规费 row can reference this
                            // position.
                            intZgjCount = icount;
                            break;
                        case "土建专业":
                            // Uses intZgjCount as seen so far in list order: with a machinery row
                            // at position 3, a 土建专业 row at 4 gets "D3" plus the lookup text, while
                            // a retained 土建专业 row at position 1 gets "D0".
                            iteration.Jsxh = icount;
                            iteration.Jsgs = "D" + intZgjCount + StringTable.StringLookup.GetString(2924);
                            break;
                    }
                }

                // The 规费 row points at the machinery position minus one and takes the collected
                // professional references as its formula; this step is skipped if no row has that
                // name.
                ZaoJia_GC_Dwhz oneFyXmMc = zjProperty.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(c => c.FyMc == "规费");
                if (oneFyXmMc != null)
                {
                    oneFyXmMc.Jsxh = intZgjCount - 1;
                    oneFyXmMc.Jsgs = strJsxh;
                }

                // Each amount below is the je attribute of a fixed child of fybg_data. It is
                // converted with StringToDecimal and written to the first row carrying the
                // matching FyMc.
                oneXm = xmldoc.SelectSingleNode("fybg_data");

                zjProperty.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(c => c.FyMc == "安全文明施工费").Je = (BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(oneXm.SelectSingleNode("aqwm_fy").Attributes.GetNamedItem("je").Value));
                zjProperty.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(c => c.FyMc == "建设工程质量检测费").Je = (BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(oneXm.SelectSingleNode("sgry_fy").Attributes.GetNamedItem("je").Value));
                zjProperty.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(c => c.FyMc == "安全培训费").Je = (BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(oneXm.SelectSingleNode("aqpx_fy").Attributes.GetNamedItem("je").Value));
                zjProperty.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(c => c.FyMc == "工程定位复测费").Je = (BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(oneXm.SelectSingleNode("gcdw_fy").Attributes.GetNamedItem("je").Value));
                zjProperty.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(c => c.FyMc == "残（垃圾）土外运费").Je = (BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(oneXm.SelectSingleNode("ltwy_fy").Attributes.GetNamedItem("je").Value));
                zjProperty.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(c => c.FyMc == "规费").Je = (BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(oneXm.SelectSingleNode("gf_fy").Attributes.GetNamedItem("je").Value));
                // gf_fy feeds both the 规费 row and the property's GfHj total.
                zjProperty.GfHj = (BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(oneXm.SelectSingleNode("gf_fy").Attributes.GetNamedItem("je").Value));

                #endregion

                return true;
            }
            catch (Exception ex)
            {
                // The message carries the unit serial so the failing unit can be identified.
                MessageBox.Show("处理招标项目XML出错:" + ex.Message + "\n\n;编号:" + UnitProjectSerial + "，导入单位信息出错", "提交", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 处理工程单位的费用单个费用组成       
        /// </summary>
        private void AddUnitWorkItem(ZaoJia_Property zjProperty, XmlNode oneNode, int iCount)
        {
            // zc nodes add nothing.
            if (oneNode.Attributes.GetNamedItem("id").Value == "zc")
                return;
            if (oneNode.Attributes.GetNamedItem("id").Value == "qt")
            {
                // qt does not add a row: it renames the row whose Sjxh is "1" and replaces its
                // basis text, and it leaves the list unchanged if no such row exists.
                ZaoJia_GC_Dwhz oneDwhz = zjProperty.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(c => c.Sjxh == "1");
                if (oneDwhz != null)
                {
                    oneDwhz.FyMc = oneNode.Attributes.GetNamedItem("fy_mc").Value;
                    oneDwhz.Jsyj = oneNode.Attributes.GetNamedItem("jsyj").Value;
                }
            }
            else if (oneNode.Attributes.GetNamedItem("id").Value == "aqwmsg")
            {
                ZaoJia_GC_Dwhz oneDwhz = new ZaoJia_GC_Dwhz();
                {
                    // Sjxh and Jsxh are offset from iCount, so iCount 2 gives Sjxh "6" and Jsxh 5;
                    // the renumbering pass in ImportUnitWorks later replaces both.
                    oneDwhz.Sjxh = (4 + iCount).ToString();
                    oneDwhz.Jsxh = 4 + iCount - 1;
                    oneDwhz.FyMc = oneNode.Attributes.GetNamedItem("fy_mc").Value;
                    oneDwhz.Jsyj = oneNode.Attributes.GetNamedItem("jsyj").Value;
                    oneDwhz.Fl = MathExtension.StringToDecimal(oneNode.Attributes.GetNamedItem("fl").Value);
                    oneDwhz.Je = MathExtension.StringToDecimal(oneNode.Attributes.GetNamedItem("je").Value);
                    oneDwhz.Jsgs = "D39*0.035";
                    // This category makes the renumbering pass record the row's position for the
                    // 土建专业 and 规费 formulas.
                    oneDwhz.Xmlb = "大型机械进出场及安拆费";
                    zjProperty.dwgc_data.gGchz.gDicDwhz.Add(oneDwhz);
                }
            }
            else
            {
                #region 其他费用

                ZaoJia_GC_Dwhz oneDwhz = new ZaoJia_GC_Dwhz();
                {
                    oneDwhz.Sjxh = (4 + iCount).ToString();
                    oneDwhz.Jsxh = 4 + iCount - 1;
                    oneDwhz.FyMc = oneNode.Attributes.GetNamedItem("fy_mc").Value;
                    oneDwhz.Jsyj = oneNode.Attributes.GetNamedItem("jsyj").Value;
                    oneDwhz.Fl = MathExtension.StringToDecimal(oneNode.Attributes.GetNamedItem("fl").Value);
                    oneDwhz.Je = MathExtension.StringToDecimal(oneNode.Attributes.GetNamedItem("je").Value);


                    // Only these four ids get a formula and a category. Any other id leaves Jsgs
                    // and Xmlb as ZaoJia_GC_Dwhz initializes them, so renumbering rewrites only
                    // its Sjxh.
                    switch (oneNode.Attributes.GetNamedItem("id").Value)
                    {
                        case "J20B":
                            oneDwhz.Jsgs = "(D36+D37+D38+D39+D52)*D53";
                            oneDwhz.Xmlb = "安装专业";
                            break;
                        case "J19B":
                            oneDwhz.Jsgs = "(D36+D37+D38+D39+D52)*D53";
                            oneDwhz.Xmlb = "医疗专业";
                            break;
                        case "J21B":
                            oneDwhz.Jsgs = "(D36+D37+D38+D39+D52)*D53";
                            oneDwhz.Xmlb = "弱电专业";
                            break;
                        case "J29B":
                            oneDwhz.Jsgs = "(D36+D37+D38+D39+D52)*D53";
                            oneDwhz.Xmlb = "市政专业";
                            break;
                    }

                    zjProperty.dwgc_data.gGchz.gDicDwhz.Add(oneDwhz);

                }
                #endregion
            }
        }
    }
}
