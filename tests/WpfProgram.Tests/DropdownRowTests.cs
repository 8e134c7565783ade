using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using Xunit;

namespace WpfProgram.Tests
{
    /// <summary>
    /// The rows of the selection grids, which the dialogs fill and change from code while the grid shows them.
    /// </summary>
    public class DropdownRowTests
    {
        [Fact]
        public void A_row_given_its_measure_list_position_tells_its_grid_under_the_bound_names()
        {
            var row = new DropdownItem();
            var told = new List<string>();
            row.PropertyChanged += (s, e) => told.Add(e.PropertyName);

            row.Label = "1 011701001001 综合脚手架";
            row.Index = 12;

            Assert.Equal(new[] { "Label", "Index" }, told);
        }
    }
}
