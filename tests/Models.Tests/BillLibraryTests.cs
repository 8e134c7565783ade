using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using Xunit;

namespace Models.Tests
{
    // The bill library as the WPF unit window's AddOneQd reads it (assembly BeldeDor.WPF.ZaoJia.Models).
    public class BillLibraryTests
    {
        [Fact]
        public void A_bill_picked_from_the_library_tree_brings_its_features_and_work_content()
        {
            var db = DbEntrance.getInstance();
            var bill = db.GetQdTree<ZaoJia_Qd_Qdxm>("13", 0).Single(q => q.Qdbh == "010101002");
            var features = db.GetQdXmtz<ZaoJia_GC_Qdtz>(bill.QdGf, bill.Qdbh, 0, false);

            // Features and work content come back in library order.
            Assert.Equal(new[] { "土壤类别", "挖土深度" }, features.Select(t => t.Xmtz));
            // Every feature of a picked bill arrives with IsShow and IsHuan set.
            Assert.True(features.All(t => t.IsShow && t.IsHuan));
            Assert.Equal(new[] { "排地表水", "土方开挖", "运输" }, db.GetQdGznr<ZaoJia_GC_QdGznr>(bill.QdGf, bill.Qdbh, 0, false).Select(g => g.Gznr));
        }
    }
}
