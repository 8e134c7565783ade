using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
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
            Assert.Equal(25m, item.Cysl);
            Assert.Equal("m3", item.Cgdw);
        }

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
        public void An_item_read_from_a_tender_in_hundred_yuan_is_bought_in_the_rest_of_its_unit()
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            var doc = new XmlDocument();
            doc.LoadXml("<dwgc><dwgcsx><dwgchzxx xh=\"1\" bh=\"一\" mc=\"分部分项\" mark=\"\" cbhj=\"0\" xmlb=\"\" memo=\"\">"
                + "<HzFxx Code=\"010101001001\" Name=\"平整场地\" Unit=\"百元t\" Qty=\"2.5\" TenderPrice=\"0\" TenderAmt=\"0\" IsJLOpenPriceItem=\"false\" IsPrimarilyDetermined=\"false\" Remarks=\"\" />"
                + "</dwgchzxx></dwgcsx></dwgc>");
            XmlNode unitNode = doc.DocumentElement;

            Assert.True(new BidXmlConverter().LoadDivisionItems(ref unitNode, 1, unit));

            var item = unit.dwgc_data.gZhys.gDicFbfx.Single(z => z.Bh == "010101001001");
            Assert.Equal(250m, item.Cysl);
            Assert.Equal("t", item.Cgdw);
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

        [Fact]
        public void The_rows_of_the_E01_measure_in_the_quantity_table_take_the_first_A_4_2_trade_code()
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            var measure = new ZaoJia_GC_Zhys { Zhmc = "脚手架", Code = "E01", Xmlb = "" };
            measure.Children.Add(new ZaoJia_GC_Zhys { Bh = "E0101", Zhmc = "综合脚手架", Dw = "m2", Yssl = 100m });
            unit.dwgc_data.gZhys.gDicFbfx.Add(measure);
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            doc.AppendChild(root);
            var args = new object[] { doc, root, unit };

            Assert.True((bool)typeof(ClsZhaoTouBiaoXML).GetMethod("WriteProperty", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new ClsZhaoTouBiaoXML(), args));

            var row = (XmlElement)root.SelectSingleNode("第六清单数量表/清单数量表/分部整棚措施表");
            Assert.Equal("A.4.2.1", row.GetAttribute("工种代码"));
        }

        [Fact]
        public void Writing_an_item_of_zero_quantity_gives_its_costs_whole_and_leaves_its_quantity_at_zero()
        {
            var item = new ZaoJia_GC_Zhys { Fbcch = 2, Bh = "010101001001", Zhmc = "平整场地", Dw = "m2", Yssl = 2m, Sjgcl = 0m, IsZd = true, Rgf = 500m };
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            doc.AppendChild(root);

            typeof(ClsZhaoTouBiaoXML).GetMethod("WriteItemTree", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new ClsZhaoTouBiaoXML(), new object[] { item, doc, root });

            Assert.Equal("500", ((XmlElement)root.FirstChild).GetAttribute("Fyrgf"));
            Assert.Equal(0m, item.Sjgcl);
        }

        [Fact]
        public void A_bill_item_written_to_the_cost_summary_keeps_both_its_description_and_its_unit()
        {
            var section = new ZaoJia_GC_Zhys { Bh = "0101", Xmlb = "B" };
            var item = new ZaoJia_GC_Zhys { Fbcch = 1000, Bh = "010101001001", Mc = "平整场地", Qdtz = "土壤类别:三类土", Dw = "m2", Parent = section };
            var doc = new XmlDocument();
            doc.LoadXml("<UnitProject><ProjectList_XZ varDefineArray=\"\" /><Summary /></UnitProject>");
            var summary = (XmlElement)doc.SelectSingleNode("/UnitProject/Summary");

            typeof(ClsBBZhaoTouBiaoXML).GetMethod("AppendItemXml", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new ClsBBZhaoTouBiaoXML(), new object[] { item, doc, summary, new List<ZaoJia_GC_Zgjclb>() });

            var node = (XmlElement)summary.SelectSingleNode("HC01_P_1");
            Assert.Equal("m2", node.GetAttribute("DW"));
            Assert.Equal("土壤类别:三类土", node.GetAttribute("QDMS"));
        }
    }
}
