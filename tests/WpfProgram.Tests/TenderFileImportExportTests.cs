using System.Linq;
using System.Xml;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using Xunit;

namespace WpfProgram.Tests
{
    public class TenderFileImportExportTests
    {
        [Fact]
        public void A_bill_item_in_hundred_cubic_metres_read_from_a_tender_is_bought_in_cubic_metres()
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            unit.dwgc_data.gZhys.gDicFbfx.Add(new ZaoJia_GC_Zhys { Bh = "010101002001", Yssl = 2.5m });
            var doc = new XmlDocument();
            doc.LoadXml("<gengcxmdata><dwgcs><dwgc><dw bh=\"01\"><wlqd><qd bh=\"010101002001\" mc=\"挖土\" gznr=\"按体积\" bch=\"挖一般土方\" dw=\"100m3\" /></wlqd></dw></dwgc></dwgcs></gengcxmdata>");

            Assert.True(ClsHFZhaoTouBiaoXML.JieShouQdtzMcFromZb(doc, "01", unit));

            var item = unit.dwgc_data.gZhys.gDicFbfx.Single();
            Assert.Equal(250m, item.Cysl);
            Assert.Equal("m3", item.Cgdw);
        }

        [Fact]
        public void Split_materials_of_one_code_at_two_prices_are_linked_to_their_own_summary_rows()
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            string split = StringTable.StringLookup.GetString(34599);
            var cheap = new ZaoJia_GC_Dezc { Bh = "C001", Mc = "砂", Dw = "t", Dej = 50m, Xxj = 60m, RcjLb = 2, Df = split, Gczl = 1m };
            var dear = new ZaoJia_GC_Dezc { Bh = "C001", Mc = "砂", Dw = "t", Dej = 50m, Xxj = 70m, RcjLb = 2, Df = split, Gczl = 1m };
            unit.dwgc_data.gZhys.gDicDezc.Add(cheap);
            unit.dwgc_data.gZhys.gDicDezc.Add(dear);
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            doc.AppendChild(root);

            new ClsHFZhaoTouBiaoXML().CreateTB(ref doc, ref root, unit);

            Assert.NotEqual(cheap.ClID, dear.ClID);
        }
    }
}
