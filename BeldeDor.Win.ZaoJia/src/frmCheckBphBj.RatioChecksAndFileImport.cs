/*
 * Loads a bidder's priced bill items from a bid file and checks each against its control-price
 * counterpart. ProcessSelectedFile converts the chosen file to XML where needed and validates it.
 * LoadItemsFromXml then fills Items through ParseSectionItems and sets ProjectScale.
 * RecalculateBaseRate divides amounts from the first project entry by ProjectScale to set
 * BaseUnitPrice, so it must run after ProjectScale is set. The ratio helpers compare a bidder
 * CostRecord with its control record against BaseUnitPrice or fixed ±5%, ±10%, ±15% and ±20%
 * bands; BuildWarningText, HasThresholdViolation and IsPriceOutlier turn those ratios into warning
 * text or flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia.Common;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 报价策略验算表
    /// </summary>
    public partial class frmCheckBphBj : C1.Win.C1Ribbon.C1RibbonForm
    {
        #region 新编计算相关  
 
        /// <summary>
        /// 检查投标人的项目报价明细文件
        /// </summary>
        /// <param name="operZhys">投标人综合单价</param>
        /// <param name="operQdsl">招标控制价综合单价</param>
        private String BuildWarningText(CostRecord operZhys, CostRecord operQdsl)
        {
            // allMoney is the bidder-to-control value ratio; MultiModeRadio.Checked picks the full
            // Zhdj (true) or Zhdj without its per-unit Zghj share (false). A zero quantity on
            // either side makes it 0, which falls below any positive BaseUnitPrice and is reported
            // as 数据异常.
            decimal allMoney = ComputeValueRatio(operZhys, operQdsl, MultiModeRadio.Checked);
            decimal bidValue = operQdsl.Zhdj;
            decimal zhValue = operZhys.Zhdj;

            string content = "";

            // Warnings are appended, each ending in a semicolon, so several can combine; an empty
            // string means no warning was raised.
            if (zhValue >= bidValue || allMoney < BaseUnitPrice)
            {
                content += "数据异常;";
            }

            // Strictly greater only: a ratio exactly equal to BaseUnitPrice adds neither this
            // warning nor the below-base one.
            if (allMoney > BaseUnitPrice)
            {
                content += "预加K值过大;";
            }

            // Quantities are compared directly: with a control Yssl of 100, a bidder Yssl of 115
            // or more is too high and 85 or less too low; both tests are inclusive.
            if (operZhys.Yssl >= operQdsl.Yssl * 1.15M)
            {
                content += "单价或工程量过高;";
            }

            if (operZhys.Yssl <= operQdsl.Yssl * 0.85M)
            {
                content += "单价或工程量过低;";
            }

            return content;
        }

        /// <summary>
        /// Returns true when the rule of any ticked checkbox, checked through IsOutOfTolerance,
        /// rejects the relative deviation chosen by checkType. The ±5–10% type measures the
        /// deviation of Zhdj, and the ±15% type measures that of Yssl. Any other checkType, or no
        /// ticked box, gives false. A zero control value leaves the deviation at 0 instead of
        /// dividing.
        /// </summary>
        private bool HasThresholdViolation(CostRecord operZhys, CostRecord operQdsl, string checkType)
        {
            decimal bidValue = operQdsl.Zhdj;
            decimal zhValue = operZhys.Zhdj;
            decimal tempValue = 0;


            List<bool> res = new List<bool>();
            if (checkType == "综合单价高于±5＜X≤±10%")
            {
                if (bidValue != 0)
                {
                    // Example: a control rate of 100 and a bidder rate of 108 give (108-100)/100 =
                    // 0.08.
                    tempValue = (zhValue - bidValue) / bidValue;
                }

                // Only checkboxes whose state is true are tested; each result is collected, and
                // the method returns true if at least one is true.
                foreach (KeyValuePair<string, bool> item in GetAllCheckBoxStates().Where(x => x.Value))
                {
                    res.Add(this.IsOutOfTolerance(item.Key, tempValue));
                }
            }
            if (checkType == "工程量偏差±15%以上")
            {
                if (operQdsl.Yssl != 0)
                {
                    tempValue = (operZhys.Yssl - operQdsl.Yssl) / operQdsl.Yssl;
                }

                foreach (KeyValuePair<string, bool> item in GetAllCheckBoxStates().Where(x => x.Value))
                {
                    res.Add(this.IsOutOfTolerance(item.Key, tempValue));
                }
            }

            return res.Exists(x => x);

        }

        /// <summary>
        /// Flags an item whose ratio, with Zghj excluded, lies more than 0.05 from BaseUnitPrice on
        /// either side. The five bands together cover everything outside [BaseUnitPrice-0.05,
        /// BaseUnitPrice+0.05]. Example: with BaseUnitPrice 0.9, a ratio of 0.97 falls in the first
        /// band and returns true, while 0.93 returns false. An item with a zero quantity on either
        /// side is never flagged.
        /// </summary>
        private bool IsPriceOutlier(CostRecord operZhys, CostRecord operQdsl)
        {
            if (operZhys.Yssl == 0 || operQdsl.Yssl == 0)
            {
                return false;
            }

            // A zero control denominator also yields 0 here, which is flagged whenever
            // BaseUnitPrice exceeds 0.05.
            decimal res = ComputeUnitRateRatio(operZhys, operQdsl);

            if (BaseUnitPrice + 0.05M < res && res <= BaseUnitPrice + 0.1M)
            {
                return true;
            }

            if (BaseUnitPrice - 0.05M > res && res >= BaseUnitPrice - 0.1M)
            {
                return true;
            }

            if (BaseUnitPrice + 0.1M < res && res <= BaseUnitPrice + 0.2M)
            {
                return true;
            }

            if (BaseUnitPrice - 0.1M > res && res >= BaseUnitPrice - 0.2M)
            {
                return true;
            }

            if (res > BaseUnitPrice + 0.2M || res < BaseUnitPrice - 0.2M)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the unit-rate ratio to a score using the same band layout as IsPriceOutlier, with
        /// the band edges, outer limits and score held in the locals below. The checks do not
        /// return early, so a later matching band overwrites an earlier one. A ratio matching no
        /// band keeps the starting 0, and a zero quantity returns 0 at once.
        /// </summary>
        private decimal CheckByCalculationResultDetail(CostRecord operZhys, CostRecord operQdsl)
        {
            if (operZhys.Yssl == 0 || operQdsl.Yssl == 0)
            {
                return 0;
            }

            decimal res = 0;

            decimal res1 = ComputeUnitRateRatio(operZhys, operQdsl);
            decimal h1 = 0.0M;
            decimal l1 = 0.0M;
            decimal p1 = 0.0M;
            decimal n1 = 0.0M;
            decimal h2 = 0.0M;
            decimal l2 = 0.0M;
            decimal p2 = 0.0M;
            decimal n2 = 0.0M;
            decimal up = 0.0M;
            decimal low = 0.0M;
            decimal m = 0.0M;
            // The first pair of bands assigns the score m; the second pair and the outer limits
            // reset it to 0.
            if (BaseUnitPrice + l1 < res1 && res1 <= BaseUnitPrice + h1)
            {
                res = m;
            }

            if (BaseUnitPrice - p1 > res1 && res1 >= BaseUnitPrice - n1)
            {
                res = m;
            }

            if (BaseUnitPrice + l2 < res1 && res1 <= BaseUnitPrice + h2)
            {
                res = 0;
            }

            if (BaseUnitPrice - p2 > res1 && res1 >= BaseUnitPrice - n2)
            {
                res = 0;
            }

            if (res1 > BaseUnitPrice + up || res1 < BaseUnitPrice - low)
            {
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// Divides the bidder's unit rate, with its per-unit Zghj share removed, by the same figure
        /// for the control record. Example: control Zhdj 120, Zghj 200 and Yssl 10 give 120-20 =
        /// 100; a bidder Zhdj of 115 with the same Zghj and Yssl gives 95, so the ratio is 0.95.
        /// Returns 0 when either quantity or the control denominator is zero.
        /// </summary>
        private decimal ComputeUnitRateRatio(CostRecord operZhys, CostRecord operQdsl)
        {
            if (operZhys.Yssl == 0)
            {
                return 0;
            }
            if (operQdsl.Yssl == 0)
            {
                return 0;
            }
            // Division binds first, so Zghj/Yssl is subtracted from Zhdj rather than dividing the
            // difference.
            decimal temp = operQdsl.Zhdj - operQdsl.Zghj / operQdsl.Yssl;
            if (temp == 0)
            {
                return 0;
            }

            return (operZhys.Zhdj - operZhys.Zghj / operZhys.Yssl) / temp;
        }

        /// <summary>
        /// Divides the bidder's GetItemValue by the control's; hDan is passed to both calls, so
        /// both sides use the same definition. A control value of 0, including one from a zero
        /// control quantity, returns 0 instead of dividing.
        /// </summary>
        private decimal ComputeValueRatio(CostRecord operZhys, CostRecord operQdsl, bool hDan)
        {
            if (GetItemValue(operQdsl, hDan) == 0)
            {
                return 0;
            }

            return GetItemValue(operZhys, hDan) / GetItemValue(operQdsl, hDan);
        }

        /// <summary>
        /// 得到定额每单位综合单价
        /// </summary>
        private decimal GetItemValue(CostRecord operZhys, bool hDan)
        {
            // A zero quantity returns 0 before the false branch can divide by Yssl.
            if (operZhys.Yssl == 0)
            {
                return 0;
            }
            // true returns the full Zhdj; false spreads Zghj over Yssl and subtracts it, e.g. Zhdj
            // 50, Zghj 40 and Yssl 8 give 45.
            if (hDan == true)
            {
                return operZhys.Zhdj;
            }
            else
            {
                //不含暂估价
                return operZhys.Zhdj - operZhys.Zghj / operZhys.Yssl;
            }
        }
        #endregion

        #region 打开检查文件
        /// <summary>
        /// Lets the user pick one bid file, records its path in LastSelectionKey and hands it to
        /// HandleDroppedFile. Any exception from that call is shown as a warning, and the wait
        /// cursor is restored in finally.
        /// </summary>
        private void ImportProjectFile()
        {
            // Cleared first, so a cancelled dialog leaves no earlier path behind.
            LastSelectionKey = "";
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "";
            dlg.Filter = "报价文件(*.TBW; *.SZEGTBS; *.ZJT; *.TBS; *.XML)|*.TBW;*.SZEGTBS;*.ZJT;*.TBS;*.XML";
            dlg.FilterIndex = 1;
            dlg.Multiselect = false;
            dlg.RestoreDirectory = true;
            dlg.ShowDialog();
            // Cancelling leaves FileName empty, so nothing is processed.
            if (dlg.FileName == "") return;
            string s = dlg.FileName;
            LastSelectionKey = dlg.FileName;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                HandleDroppedFile(LastSelectionKey);
                dlg.Dispose();
                dlg = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("报价文件有错误。" + ex.Message, vbox.iappName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Turns the selected file into a validated XML bid file before loading it. Listed
        /// extensions are converted first; the file must then pass the 2014 bid-file test and have
        /// an XSD. Schema errors let the user choose whether to go on. Each failed step shows a
        /// message and returns without touching Items.
        /// </summary>
        private void ProcessSelectedFile(string filePath)
        {
            string attachFile = string.Empty;
            string xsdfilepath = string.Empty;
            string xmlfile = string.Empty;
            xmlfile = filePath;
            string fexp = Path.GetExtension(filePath);
            if (fexp != null)
            {
                // The extension test is case-insensitive through ToLower; .tbs and .xml files skip
                // conversion and are used as given.
                if (fexp.ToLower() == ".tbw" || fexp.ToLower() == ".szegtbs" || fexp.ToLower() == ".zjt")
                {
                    xmlfile = filePath;
                    xmlfile = ClsZhaoTouBiaoXML.GetNewKZJFile2014(xmlfile);
                    // An empty path from the converter stops the import.
                    if (xmlfile == "") return;
                }
            }
            // When the file passes CheckHasXMInfo, the path is replaced by the one
            // GetZBFromXML2014 returns, and all later steps use that path.
            if (ClsZhaoTouBiaoXML.CheckHasXMInfo(xmlfile))
            {
                xmlfile = ClsZhaoTouBiaoXML.GetZBFromXML2014(xmlfile, false);
            }
            if (!ClsZhaoTouBiaoXML.IsJJBFile2014(xmlfile))
            {
                // The message text depends on IntSoft; both branches stop the import.
                if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                {
                    MessageBox.Show("不是丽华格式的经济标！", vbox.leftName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("您的经济标文件不是本广联达软件制作的！请用制作经济标的软件来导出标准格式的经济标文件!", vbox.leftName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }
            xsdfilepath = ClsZhaoTouBiaoXML.GetXsdFilePath(filePath, xmlfile);
            if (xsdfilepath == "")
            {
                MessageBox.Show("没有找到XML标准格式的文件xsd文件:" + filePath + "！请确认是否符合《广联达公布的评标XML标准格式》。要求与国家建设部规定的新的工程量清单规范的电子文档保持一致。要符合《建设工程工程量清单计价规范》GB50500。", vbox.xuanName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            //进行XML格式文件与 XSD文件进行格式检测
            string errorInfo = string.Empty;
            // JiaoYanXML fills errorInfo on failure; answering Yes continues with the file that
            // did not pass validation.
            if (!ClsQiTa.JiaoYanXML(xmlfile, xsdfilepath, ref errorInfo))
            {
                if (MessageBox.Show(errorInfo + "\n 是否继续使用该报价文件?", vbox.xuanName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == DialogResult.No)
                {
                    return;
                }
            }

            try
            {
                // Items is emptied before the existence check, so a missing file or a load error
                // leaves an empty list.
                Items.Clear();
                if (File.Exists(xmlfile))
                    LoadItemsFromXml(xmlfile);
                else
                    MessageBox.Show("导入文件不存在!", vbox.iappName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, vbox.xuanName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Parses every 单位工程 entry of CurrentProject.gGcList by its Id into a temporary list. That
        /// list is added to Items only after all entries parse, then ProjectScale is set from the
        /// document through CalculateBalance. XmlException passes up as it is; other failures are
        /// rethrown with an 打开文件失败 prefix and only the inner message.
        /// </summary>
        private void LoadItemsFromXml(string filePath)
        {
            try
            {
                List<CostRecord> tempList = new List<CostRecord>();
                XmlDocument myxml = new XmlDocument(); //实例化xml处理器 
                myxml.Load(filePath); //加载数据源
                Items.Clear();

                foreach (ZaoJia_Property sings in CurrentProject.gGcList.Where(x => x.Mxlb == "单位工程").ToList())
                {
                    ParseSectionItems(tempList, myxml, sings.GetValue("Id", ""));
                }
                Items.AddRange(tempList);
                // RecalculateBaseRate reads ProjectScale, so it yields a meaningful BaseUnitPrice
                // only after this assignment.
                ProjectScale = CalculateBalance(myxml);
            }
            catch (XmlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("打开文件失败:{0}", ex.Message));
            }
        }

        /// <summary>
        /// BaseUnitPrice = (Zzj - Zlje - Zgj of the first gGcList entry) / ProjectScale; e.g.
        /// 1,000,000 - 50,000 - 50,000 over 1,000,000 gives 0.9. It stays 0 when ProjectScale is 0,
        /// and gGcList needs at least one entry.
        /// </summary>
        private void RecalculateBaseRate()
        {
            BaseUnitPrice = 0;
            if (ProjectScale != 0)
            {
                BaseUnitPrice = (CurrentProject.gGcList[0].Zzj - CurrentProject.gGcList[0].Zlje - CurrentProject.gGcList[0].Zgj) / ProjectScale;
            }
        }

        private void UpdateSummaryLabel()
        {
            // The first assignment replaces any earlier text, and the next two append to it.
            ProjectLabel.Text = "投标人共:" + ProjectSumA + "家;";
            ProjectLabel.Text += "有效家数:" + DeductionAmount + "家;";
            ProjectLabel.Text += "无效家数:" + ChildAmountSum;
        }

        /// <summary>
        /// Appends to tempList the records of the unit project whose 编号 equals dwId, from three
        /// sections: 子目 items (Qdlb 0, Fbcch 5), 措施项目 measures (Qdlb 2, Fbcch 6 or 7) and 其他项目
        /// items (Qdlb 1, Fbcch 5). A missing section shows a message, and parsing goes on with the
        /// next section.
        /// </summary>
        private void ParseSectionItems(List<CostRecord> tempList, XmlDocument myxml, string dwId)
        {

            //单位工程中的单位工程子目

            XmlNode dwgc_xm = myxml.DocumentElement.SelectSingleNode("/招标文件/子项[@编号='" + dwId + "']/子目");

            if (dwgc_xm != null)
            {
                XmlNode node = dwgc_xm;

                CostRecord z = null;

                for (int i = 1; i <= node.ChildNodes.Count; i++)
                {
                    // Children named 组 are groups whose own children are items; any other child is
                    // an item itself. Both shapes produce the same kind of record.
                    if (node.ChildNodes.Item(i - 1).Name == "组")
                    {
                        XmlNode node1 = node.ChildNodes.Item(i - 1);
                        for (int j = 1; j <= node1.ChildNodes.Count; j++)
                        {
                            XmlNode cnode = node1.ChildNodes.Item(j - 1);
                            z = new CostRecord();
                            //文件标号
                            z.Bzbh = dwId;
                            // The attribute indexer returns null for an absent attribute, so a
                            // missing attribute throws at .Value and the exception reaches
                            // LoadItemsFromXml.
                            z.Bh = cnode.Attributes["编号"].Value; //编号
                            z.Mc = cnode.Attributes["名称"].Value; //名称
                            z.Qdtz = cnode.Attributes["清单特征"].Value; //清单特征
                            z.Dw = cnode.Attributes["单位"].Value; //单位
                            z.Yssl = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["评标预算量"].Value); //工程量
                            z.Zhdj = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["综合单价"].Value); //综合单价
                            z.Zghj = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["暂估价"].Value);
                            z.Fbcch = 5; //明细层次
                            z.Qdlb = 0;
                            tempList.Add(z);
                        }
                    }
                    else
                    {
                        XmlNode cnode = node.ChildNodes.Item(i - 1);
                        z = new CostRecord();
                        //文件标号
                        z.Bzbh = dwId;
                        z.Bh = cnode.Attributes["编号"].Value; //编号
                        z.Mc = cnode.Attributes["名称"].Value; //名称
                        z.Qdtz = cnode.Attributes["清单特征"].Value; //清单特征
                        z.Dw = cnode.Attributes["单位"].Value; //单位
                        z.Yssl = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["评标预算量"].Value); //工程量
                        z.Zhdj = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["综合单价"].Value); //综合单价
                        z.Zghj = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["暂估价"].Value);
                        z.Fbcch = 5; //明细层次
                        z.Qdlb = 0;
                        tempList.Add(z);
                    }

                }
            }
            else
            {
                MessageBox.Show("该标段-" + dwId + "无单位工程清单数据!", vbox.xuanName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            //措施项目
            dwgc_xm = myxml.DocumentElement.SelectSingleNode("/招标文件/子项[@编号='" + dwId + "']/措施项目");
            if (dwgc_xm != null)
            {
                XmlNode node = dwgc_xm;
                CostRecord z = null;

                for (int i = 1; i <= node.ChildNodes.Count; i++)
                {
                    XmlNode cnode = node.ChildNodes.Item(i - 1);
                    z = new CostRecord();
                    //文件标号
                    z.Bzbh = dwId;
                    z.Bh = cnode.Attributes["编号"].Value;
                    z.Mc = cnode.Attributes["名称"].Value;
                    // Measures keep their amount in Zhhj and their code in Zmlb; no quantity or
                    // unit rate is read for them.
                    z.Zhhj = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["金额"].Value);
                    z.Zmlb = cnode.Attributes["代码"].Value;
                    z.Fbcch = 6;
                    // Three codes mark the record as level 7; every other code keeps level 6.
                    if (cnode.Attributes.GetNamedItem("代码").Value == "通用项目" ||
                        cnode.Attributes.GetNamedItem("代码").Value == "安全文明施工" ||
                        cnode.Attributes.GetNamedItem("代码").Value == "分部分项工程")
                    {
                        z.Fbcch = 7;
                    }
                    else
                    {
                        z.Fbcch = 6;
                    }
                    z.Qdlb = 2;
                    tempList.Add(z);
                }
            }
            else
            {
                MessageBox.Show("该标段-" + dwId + "无单位工程清单数据!", vbox.xuanName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            //其他项目
            dwgc_xm = myxml.DocumentElement.SelectSingleNode("/招标文件/子项[@编号='" + dwId + "']/其他项目");
            if (dwgc_xm != null)
            {
                XmlNode node = dwgc_xm;

                CostRecord z = null;

                for (int i = 1; i <= node.ChildNodes.Count; i++)
                {
                    XmlNode cnode = node.ChildNodes.Item(i - 1);
                    z = new CostRecord();
                    //文件标号
                    z.Bzbh = dwId;
                    z.Bh = cnode.Attributes["编号"].Value;
                    z.Mc = cnode.Attributes["名称"].Value;
                    z.Qdtz = cnode.Attributes["清单特征"].Value;
                    z.Dw = cnode.Attributes["单位"].Value;
                    z.Yssl = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["评标预算量"].Value);
                    z.Zhdj = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["综合单价"].Value);
                    z.Zghj = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(cnode.Attributes["暂估价"].Value);
                    z.Fbcch = 5;
                    // Qdlb 1 separates these records from 子目 items, which share Fbcch 5.
                    z.Qdlb = 1;
                    tempList.Add(z);
                }
            }
            else
            {
                MessageBox.Show("该标段-" + dwId + "无单位工程清单数据!", vbox.xuanName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion
    }
}
