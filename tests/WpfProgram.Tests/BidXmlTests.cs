using System.Linq;
using System.Xml;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using Xunit;

namespace WpfProgram.Tests
{
    public class BidXmlTests
    {
        [Fact]
        public void A_tender_file_carries_the_unit_and_its_fee_categories()
        {
            // Lb = 3 and an empty Dwgc_Data make the unit project; the assertions read only the
            // fee categories and the unit's code and name.
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            // Three categories with Qfid 1, 2 and 9 go in, but only Qfid 1 and 9 reach the file,
            // so the material-fee row is the one left out.
            unit.dwgc_data.gJjcx.gJjcx.Add(new ZaoJia_GC_Jjcx { Qfid = 1, FyBh = "RGF", FyMc = "人工费", Fl = 3.5m });
            unit.dwgc_data.gJjcx.gJjcx.Add(new ZaoJia_GC_Jjcx { Qfid = 2, FyBh = "CLF", FyMc = "材料费", Fl = 1m });
            unit.dwgc_data.gJjcx.gJjcx.Add(new ZaoJia_GC_Jjcx { Qfid = 9, FyBh = "JXF", FyMc = "机械费", Fl = 12m });
            unit.dwgc_data.gZhys.gDicFbfx.Add(new ZaoJia_GC_Zhys { Fbcch = 0, Bh = "1", Mc = "分部分项", Code = "", Jsgs = "", Xmlb = "" });
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            doc.AppendChild(root);
            var writer = new BidXmlConverter { UnitProjectCode = "01", UnitProjectName = "土建" };

            Assert.True(writer.CreateZB(ref doc, ref root, unit));

            XmlElement dwgc = (XmlElement)doc.SelectSingleNode("/root/dwgc");
            Assert.Equal("01", dwgc.GetAttribute("bh"));
            Assert.Equal("土建", dwgc.GetAttribute("mc"));
            var fees = dwgc.SelectNodes("dwgccommon/qflbs/qflb").Cast<XmlElement>()
                .Select(e => e.GetAttribute("fybh") + "|" + e.GetAttribute("fymc") + "|" + e.GetAttribute("fl") + "|" + e.GetAttribute("type"));
            // Rates are written with two decimals (3.5 becomes "3.50", 12 becomes "12.00"); Qfid 1
            // is written as type A and Qfid 9 as type H.
            Assert.Equal(new[] { "RGF|人工费|3.50|A", "JXF|机械费|12.00|H" }, fees);
        }

        [Fact]
        public void A_bill_item_read_from_a_tender_in_ten_cubic_metres_is_bought_in_cubic_metres()
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            var doc = new XmlDocument();
            doc.LoadXml("<Dwgc><BeldeDor.Solution><ProjectZhys MBBH=\"010101002001\" MC=\"挖一般土方\" DW=\"10m3\" SL=\"2.5\" DJ=\"0\" HJ=\"0\" BZ=\"\" MODENAME=\"组合分项\" /></BeldeDor.Solution></Dwgc>");
            XmlNode unitNode = doc.DocumentElement;

            Assert.True(new ClsCZZhaoTouBiaoXML().ImportUnitProjectItems(ref unitNode, null, 2, unit));

            var item = unit.dwgc_data.gZhys.gDicFbfx.Single();
            // The quantity is converted out of the 10m3 unit: 2.5 × 10 = 25 in m3, and the
            // purchase unit loses its factor.
            Assert.Equal(25m, item.Cysl);
            Assert.Equal("m3", item.Cgdw);
        }
    }
}
