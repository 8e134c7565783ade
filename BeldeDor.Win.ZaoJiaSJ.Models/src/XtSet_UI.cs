/*
 * Groups the Qtxm_UI and RcjHz_UI settings, creating both in the constructor so neither starts
 * null.
 */
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class XtSet_UI
    {
        public Qtxm_UI QtxmUI;

        public RcjHz_UI RcjHzUI;

        public XtSet_UI()
        {
            QtxmUI = new Qtxm_UI();
            RcjHzUI = new RcjHz_UI();
        }
    }
}
