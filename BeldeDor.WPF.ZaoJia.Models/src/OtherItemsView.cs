/*
 * Holds a list of QtxmList rows, created empty so it can be filled at once.
 */
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    public class OtherItemsView
    {
        public List<QtxmList> QtxmList;
        public OtherItemsView()
        {
            this.QtxmList = new List<QtxmList>();
        }
    }
}
