/*
 * Groups a DwgjRecord with content and branch-name text; the constructor creates an empty
 * DwgjRecord so that DwgjItem starts non-null.
 */
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Fzxs
{
    public class DwgjQdzy
    {
        #region 属性
        public DwgjRecord DwgjItem { get; set; }
        public string Content { get; set; }
        public string BranchName { get; set; }
        #endregion

        #region 方法

        public DwgjQdzy()
        {
            DwgjItem = new DwgjRecord();
        }
        #endregion
    }


}
