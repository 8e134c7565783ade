using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using Xunit;

namespace Models.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ReadAllSettings_reads_the_shipped_settings_and_finds_the_rate_book()
        {
            // The values asserted below are those of the shipped config files under DataDir.
            Settings.getInstance().ReadAllSettings();
            var set = GlobalZaoJia.gSet;

            Assert.Equal(966, set.Version.SysUpdateVersion);
            Assert.Equal(1, set.Version.IntSoft);
            var book = Assert.Single(set.DeData.DeList);
            Assert.Equal("01", book.DekId);
            Assert.True(book.Isxz);
            Assert.Equal("SJE", set.SoftInfo.BasicInfo.GcFileExt);
            Assert.Equal(3, set.UserDef.lstDwWs.First(d => d.Name == "m3").ws);
            Assert.Equal(4, set.UI.QtxmUI.QtxmList.Count);
        }

        [Fact]
        public void Fee_programs_are_read_per_pricing_method_with_their_chapter_ranges()
        {
            Settings.getInstance().ReadAllSettings();
            // GetJjff takes the pricing method's number as a string.
            var bill = GlobalZaoJia.gSet.DeData.GetJjff(((int)EnumJJFF.清单计价法).ToString());

            var program = Assert.Single(bill.JjcxList);
            Assert.Equal(4, program.LstJjcxMx.Count);
            // "01-1~3,04": a range gives its two ends, an entry without a chapter part adds nothing.
            var range = Assert.Single(program.LstJjcxZmfw);
            Assert.Equal("01", range.Zjbh);
            Assert.Equal(1, range.Fw1);
            Assert.Equal(3, range.Fw2);
            // 26 is the rate of the first fee line under the general VAT method.
            Assert.Equal(26m, bill.JsffList.First(j => j.eJsff == EnumJSFF.增值税一般计税).JjcxFlList.First().Fl);
        }

        [Fact]
        public void A_rate_book_change_is_saved_when_the_list_holds_a_comment()
        {
            string path = Path.Combine(DirHelper.DataDir, "Config", "DeData.xml");
            // The shipped bytes are kept so the finally block can restore the file exactly. It
            // then reads it again, so later tests see the shipped settings.
            byte[] shipped = File.ReadAllBytes(path);
            try
            {
                // This puts a comment node as the first child of DeList; the save must not fail on
                // it.
                File.WriteAllText(path, File.ReadAllText(path).Replace("<DeList>", "<DeList>\n    <!-- 定额库 -->"));
                Settings.getInstance().ReadAllSettings();
                GlobalZaoJia.gSet.DeData.DeList[0].Alias = "土建";

                Assert.True(Settings.getInstance().SaveConfigDeData());
                Settings.getInstance().ReadAllSettings();
                // Single checks that the comment did not come back as a second rate book.
                Assert.Equal("土建", GlobalZaoJia.gSet.DeData.DeList.Single().Alias);
            }
            finally
            {
                File.WriteAllBytes(path, shipped);
                Settings.getInstance().ReadAllSettings();
            }
        }
    }
}
