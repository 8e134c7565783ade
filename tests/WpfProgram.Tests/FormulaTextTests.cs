using BeldeDor.WPF.ZaoJia.GcDatas;
using Xunit;

namespace WpfProgram.Tests
{
    /// <summary>
    /// The text helpers the item and quantity editors run on what the user typed.
    /// </summary>
    public class FormulaTextTests
    {
        [Fact]
        public void Inserting_a_row_renumbers_the_bracketed_row_tags_after_it()
        {
            // A row inserted as row 2 moves the tags of rows 2 and on down by one; row 1's tag stays.
            Assert.Equal("[1]+[3]*[13]", GcFuctionHelper.RegReplaceJSS("[1]+[2]*[12]", 2, true));
            Assert.Equal("[1]+[1]*[11]", GcFuctionHelper.RegReplaceJSS("[1]+[2]*[12]", 2, false));
        }

        [Fact]
        public void Cleaning_a_name_drops_tab_and_return_and_keeps_its_digits()
        {
            Assert.Equal("C30混凝土10", GcFuctionHelper.ReplaceLowOrderASCIICharacters("C30混凝土\t1\r0"));
        }
    }
}
