using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using Xunit;

namespace WpfProgram.Tests
{
    public class TenderExportTests
    {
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
