/*
 * Carries one list of ZaoJia_De_RcjMx entries, which the constructor starts empty rather than
 * null.
 */
using System.Collections.Generic;


namespace BeldeDor.WPF.ZaoJia.Models
{
    public class XtSet_DeData_Qt
    {
        public List<ZaoJia_De_RcjMx> TjClList;

        public XtSet_DeData_Qt()
        {
            this.TjClList = new List<ZaoJia_De_RcjMx>();
        }
    }
}
