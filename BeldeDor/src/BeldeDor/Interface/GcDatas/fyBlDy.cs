/*
 * Plain data holder carrying three settable string properties and no logic.
 */
namespace BeldeDor.Interface.GcDatas
{
    public class FyBlDy
    {
        public string strFyblOld { get; set; }
        public string strFyblNew { get; set; }
        public string strFyblNum { get; set; }
    }
}
