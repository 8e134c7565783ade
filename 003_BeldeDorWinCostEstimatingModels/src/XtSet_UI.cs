using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.ControlCommon;
using BeldeDor.Win.ZaoJia.Common.BeldeDorEvent;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor_Win_ZaoJia;

namespace BeldeDor.Win.CostEstimating.Models
{
    public class XtSet_UI
    {
        public QtxmPanel QtxmUI;

        public RcjHzPanel RcjHzUI;

        /// <summary>
        /// Both panel settings are created here, so a new instance never has a null panel.
        /// </summary>
        public XtSet_UI()
        {
            QtxmUI = new QtxmPanel();
            RcjHzUI = new RcjHzPanel();
        }
    }
}
