using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using Xunit;

namespace Models.Tests
{
    // The WPF project tree: its level buttons set each entry's IsExpand as ucXMGLViewModel.ExpandCLick does, and
    // each grid row follows its entry's RowFlag (XmTreeFlexGrid).
    public class ProjectTreeTests
    {
        [Fact]
        public void The_level_buttons_fold_the_tree_and_tell_the_rows_below_the_level()
        {
            // This is the shipped template in the source tree, four folders up from the test
            // output.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "BeldeDor.WPF.ZaoJia", "Data", "01.xml");
            var tree = ((ZaoJia_File)SaveOpenManager.LoadObjZipNoEncrypt(file)).Xmproject.gGcList;
            var told = new List<int>();
            foreach (var gc in tree)
                gc.PropertyChanged += (s, e) => { if (e.PropertyName == "RowFlag") told.Add(((ZaoJia_Property)s).Lb); };

            foreach (int level in new[] { 2, 1, 3 })
            {
                foreach (var item in tree)
                {
                    // Level n expands the entries above level n. RowFlag is then true for entries
                    // at or above that level.
                    item.IsExpand = item.Lb < level;
                    // Level 3 also makes every entry visible.
                    if (level == 3) { item.IsVisible = true; }
                }
                Assert.Equal(tree.Select(g => g.Lb <= level), tree.Select(g => g.RowFlag));
            }
            // An entry reports only when its flag flips. Level 2 hides the unit row, level 1 the
            // single-project row, and level 3 shows both again.
            Assert.Equal(new[] { 3, 2, 2, 3 }, told);
        }
    }
}
