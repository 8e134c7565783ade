/*
 * Loads the tender-table list from an XML file in the data directory and works out per-group sums
 * of rounded cost-item amounts. GetZtblist fills ZtbList only when it is null or empty, so later
 * calls reuse the first load. GroupTotal pairs each group key with the sum of RoundedAmount over
 * that group's items.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// 获取招投标曾用表格的列表集合
        /// </summary>
        public void GetZtblist()
        {
            try
            {
                // An already populated list is kept as is, so the file is read at most once while
                // ZtbList holds entries.
                if (ZtbList == null || ZtbList.Count == 0)
                {
                    string sCZZtbXml = Path.Combine(DirHelper.DataDir, "GcZtb_XML.xml");

                    XmlHelper xml = new XmlHelper(sCZZtbXml, false);
                    //定义
                    IEnumerable<XElement> preHouse = new XmlHelper(sCZZtbXml, false).xDocRoot.Elements();


                    foreach (XElement subPet in preHouse)
                    {
                        string listmarkup = subPet.Attribute("MarkupOrListRpt").Value;
                        // Only a child marked "列表" supplies the list; if several match, each
                        // assignment replaces ZtbList, so the last one wins.
                        if (listmarkup == "列表")
                        {
                            // The string casts give null for a missing attribute instead of
                            // throwing.
                            ZtbList = subPet.Elements()
                                .Select(h => new ZtbList()
                                {
                                    ID = (string)h.Attribute("ID"),
                                    File = (string)h.Attribute("File"),
                                    Title = (string)h.Attribute("Title"),
                                    FeeList = (string)h.Attribute("FeeList")
                                }).ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or a missing MarkupOrListRpt attribute, is
                // logged and shown, then the process ends.
                Models.GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.Forms.MessageBox.Show(CheckLicenseFixed.DZTiShiStr4_GCFee, CheckLicenseFixed.DZTiShiStrC_ErrMessage, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                Environment.Exit(0); // end this program
            }
        }

        private GroupSum2<DetailGroupKey<string, string, string, decimal, decimal, int>, decimal> GroupTotal(IGrouping<DetailGroupKey<string, string, string, decimal, decimal, int>, CostItem> g)
        {
            // Each item is rounded before summing, so the group total can differ from rounding the
            // summed quantities once.
            return new GroupSum2<DetailGroupKey<string, string, string, decimal, decimal, int>, decimal>(g.Key, g.Sum(h => RoundedAmount(h)));
        }

        private decimal RoundedAmount(CostItem a)
        {
            // The quantity comes from CalcFilteredQuantity with 1 as its second argument and is
            // rounded to the PreZCSl precision setting.
            return MathExtension.Round(CalcFilteredQuantity(a, 1), GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
        }
    }
}
