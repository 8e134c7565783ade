using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using Xunit;

namespace Models.Tests
{
    // BeldeDor.WPF.ZaoJia.Models' project entries as the WPF unit window reads them: the calculation entries under GcqdName (the group
    // TaxMethod reads), the info pane's rows by StrIsVisable, and the operation status that the status bar binds.
    public class ProjectInfoTests
    {
        [Fact]
        public void The_unit_window_reads_the_calculation_entries_in_the_group_that_holds_them()
        {
            var project = new ZaoJia_Property { Lb = 1 };
            project.DicProperty["XMGK"] = new List<_Property>
            {
                new _Property { Bm = "JSFF", Mc = "计税方法", Value = "1", IsShow = true },
                new _Property { Bm = "FBFX_JSLB", Mc = "计算类别", Value = "02" },
            };

            Assert.Equal(project.TaxMethod, project.GetValue(project.GcqdName, "JSFF"));
            Assert.Equal("02", project.GetValue(project.GcqdName, "FBFX_JSLB"));
            Assert.Equal(new[] { "JSFF" }, project.DicProperty["XMGK"].Where(p => p.StrIsVisable == "Show").Select(p => p.Bm));
        }

        [Fact]
        public void A_changed_operation_status_is_read_anew_when_it_is_told()
        {
            var project = new ZaoJia_Property { Lb = 1 };
            project.DicProperty["XMGK"] = new List<_Property> { new _Property { Bm = "CZZT", Value = "编制" } };
            string shown = null;
            project.PropertyChanged += (s, e) => { if (e.PropertyName == "OperationStatus") shown = project.OperationStatus; };

            Assert.True(project.SetValue("XMGK", "CZZT", "审核"));

            Assert.Equal("审核", shown);
        }
    }
}
