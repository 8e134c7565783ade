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

    }
}
