using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using Xunit;

namespace WpfProgram.Tests
{
    /// <summary>
    /// The shipped data of the custom-report save (ReportViewModel.SaveZdyFile), read through its XPaths: the report
    /// window itself needs WPF.
    /// </summary>
    public class CustomReportTests
    {
        [Fact]
        public void The_custom_report_list_holds_the_save_groups_and_the_reports_entry_and_template()
        {
            var xml = new XmlHelper(Path.Combine(DirHelper.DataDir, @"工程信息.xml"), false);
            foreach (string strLx1 in new[] { "模板", "过程", "修订" })
                Assert.NotNull(xml.GetNode(@"/root/templates/" + strLx1));
            Assert.NotNull(xml.GetNode(@"/root/templates/" + "单位工程报表" + @"/child[@_id='" + "材料暂估表" + @"']"));
            Assert.True(File.Exists(Path.Combine(DirHelper.DataDir, "wjkp", "LHReport", "材料暂估价汇总表.mrt")));
        }
    }
}
