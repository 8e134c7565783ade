using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using Xunit;

namespace Models.Tests
{
    // The models of the WPF program as the WinForms side builds them (016, assembly BeldeDor.WPF.ZaoJia.Models).
    public class RateBookTests
    {
        public RateBookTests()
        {
            GlobalZaoJia.gSet.DeData.DeList = new List<DeList> { new DeList { DekId = "01", DeFilePath = "01.db", Isxz = true } };
        }

        [Fact]
        public void A_quota_is_found_by_its_code_in_the_shipped_rate_book()
        {
            var quota = Assert.Single(DbEntrance.getInstance().DwgjFromDebh("01", "1-1"));

            Assert.Equal("人工挖一般土方 一类土", quota.Demc);
            Assert.Equal(3.45m, quota.DeDj);
            Assert.Equal("m3", quota.Dw);
            Assert.Equal("01", quota.Zjh);
        }

        [Fact]
        public void A_bill_item_is_found_in_the_list_library()
        {
            var item = Assert.Single(DbEntrance.getInstance().GetQdArea("13", 0, "010101002"));

            Assert.Equal("挖一般土方", item.Xmmc);
            Assert.Equal(5, item.Fbcch);
            Assert.Equal("13", item.QdGf);
        }

        [Fact]
        public void An_unknown_quota_code_gives_an_empty_list()
        {
            Assert.Empty(DbEntrance.getInstance().DwgjFromDebh("01", "99-99"));
        }
    }
}
