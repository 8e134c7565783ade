namespace BeldeDor.Win.ZaoJiaDb.Models
{
    /// <summary>
    /// 自定义界面
    /// </summary>
    public class XtSet_UI  
    {
        public Qtxm_UI QtxmUI;
        public RcjHz_UI RcjHzUI;
        /// <summary>
        /// Creates both parts, so a new instance has no null member.
        /// </summary>
        public XtSet_UI()
        {
            QtxmUI = new Qtxm_UI();
            RcjHzUI = new RcjHz_UI();
        }
    }
}
