/*
 * Maps a numeric RcjLbMx to its RcjLbMxMc text and back through the global RcjMxList, considering
 * only entries whose RcjLb is 2.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Models;

namespace BeldeDor.Win.ZaoJia.Views.Rcjhz
{
    public class RcjLbMxConvert
    {
        public RcjLbMxConvert()
        {

        }

        public object Convert(object value)
        {
            // int.Parse on the text form throws for non-numeric input: "5" becomes 5, "abc" fails.
            int num = int.Parse(value.ToString());
            string retStr = ZaoJiaDb.Models.GlobalZaoJia.gSet.DeData.RcjMxList.Where(h => h.RcjLbMx == num && h.RcjLb == 2).Select(dicRcjLbMx => dicRcjLbMx.RcjLbMxMc).FirstOrDefault();
            if (string.IsNullOrEmpty(retStr))
            {
                return "";
            }
            else
                return retStr;
        }
        public object ConvertBack(object value)
        {
            string num = value.ToString();
            // FirstOrDefault over ints yields 0 when no entry matches, so unknown text converts to
            // 0.
            int retNum = ZaoJiaDb.Models.GlobalZaoJia.gSet.DeData.RcjMxList.Where(h => h.RcjLbMxMc == num && h.RcjLb == 2).Select(dicRcjLbMx => dicRcjLbMx.RcjLbMx).FirstOrDefault();
            return retNum;
        }

    }
}
