using System.Collections.ObjectModel;
using BeldeDor.Win.ZaoJia.Models;
using BeldeDor.Win.ZaoJia.Models.GcDatas;
using Xunit;

namespace Models.Tests
{
    public class CalculationTests
    {
        /// <summary>
        /// Only Lb drives the arrangement: 1 is the project, 2 a single project, 3 a unit.
        /// </summary>
        private static ZaoJia_Property Node(int lb)
        {
            return new ZaoJia_Property { Lb = lb };
        }

        [Fact]
        public void A_project_list_becomes_a_tree_whose_totals_add_up()
        {
            var xm = new XmProject_Data(true);
            var project = Node(1);
            var single = Node(2);
            var unitA = Node(3);
            var unitB = Node(3);
            xm.gGcList = new ObservableCollection<ZaoJia_Property> { project, single, unitA, unitB };

            // Parents are linked before any total is set, so each Zzj change reaches the single
            // project and the project.
            GcDataArrange.ResetChildAndParent(xm.gGcList);
            unitA.Zzj = 100m;
            unitB.Zzj = 50m;
            // The second assignment replaces 50 rather than adding to it: 100 + 80 = 180 at both
            // levels.
            unitB.Zzj = 80m;

            Assert.Same(single, unitA.Parent);
            Assert.Equal(new[] { unitA, unitB }, single.Items);
            Assert.Same(project, single.Parent);
            Assert.Equal(180m, single.Zzj);
            Assert.Equal(180m, project.Zzj);
        }

        [Fact]
        public void A_unit_before_any_single_project_hangs_from_the_project()
        {
            var project = Node(1);
            var unit = Node(3);
            var list = new ObservableCollection<ZaoJia_Property> { Node(3), project, unit };

            GcDataArrange.ResetChildAndParent(list);

            // A unit ahead of the project has nothing to hang from, so it keeps no parent.
            Assert.Null(list[0].Parent);
            Assert.Same(project, unit.Parent);
        }

        [Fact]
        public void A_tax_rate_change_takes_the_tax_out_of_a_price_with_tax()
        {
            // Sjfl is a percentage: 113 / 1.13 = 100.
            var dezc = new ZaoJia_GC_Dezc { RcjLb = 3, RcjLbMx = 0, Dej = 113m, Sjfl = 13m };

            GcDataArrange.UpdateDezcYgzDej("1", "", dezc, 1);

            Assert.Equal(100m, dezc.Dej);
        }

        [Fact]
        public void A_zero_tax_rate_leaves_the_price_as_it_is()
        {
            // With a rate of 0 the division is by 1, so 113 stays.
            var dezc = new ZaoJia_GC_Dezc { RcjLb = 3, RcjLbMx = 0, Dej = 113m, Sjfl = 0m };

            GcDataArrange.UpdateDezcYgzDej("1", "", dezc, 1);

            Assert.Equal(113m, dezc.Dej);
        }
    }
}
