/*
 * Holds two ZaoJia_GC_Jjcx references, a category string and a Qfid number as plain properties,
 * with no logic beyond storing and returning values.
 */
using System.Diagnostics;
using BeldeDor.Win.ZaoJiaDb.Models;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJia.Views.JJCX
{
    public class MyJjcxAllFl
    {
        ZaoJia_GC_Jjcx jjcxGlf;
        #region JjCxGlf
        public ZaoJia_GC_Jjcx JjcxGlf
        {
            get { return jjcxGlf; }
            set
            {
                // The inequality check only skips an assignment of the same value; no event or
                // other side effect follows either way.
                if (jjcxGlf != value)
                {
                    jjcxGlf = value;
                }
            }
        }
        #endregion


        ZaoJia_GC_Jjcx jjcxLr;
        #region JjCxLr
        public ZaoJia_GC_Jjcx JjcxLr
        {
            get { return jjcxLr; }
            set
            {
                if (jjcxLr != value)
                {
                    jjcxLr = value;
                }
            }
        }
        #endregion


        string lb;
        /// <summary>
        /// DebuggerBrowsable Never hides this property from the debugger's variable windows, while
        /// code can still read it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Category
        {
            get { return lb; }
            set { lb = value; }
        }

        int qfid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Qfid
        {
            get { return qfid; }
            set { qfid = value; }
        }
    }
}
