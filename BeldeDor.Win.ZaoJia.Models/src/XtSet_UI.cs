/*
 * Groups two UI setting objects, Qtxm_UI and RcjHz_UI, and creates both in the constructor so
 * neither starts null.
 */
namespace BeldeDor.Win.ZaoJia.Models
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
