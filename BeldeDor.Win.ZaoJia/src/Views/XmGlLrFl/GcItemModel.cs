/*
 * Holds one selectable row: a ZaoJia_GC_JjcxList entry, two decimal levels, a selection flag and a
 * Qfid, all as plain get/set properties. The constructor creates the list entry up front, so
 * GcList starts non-null. Values default to 0 and false until a caller assigns them.
 */
using System.Diagnostics;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.Views.XmGlLrFl
{
    public class GcItemModel
    {
        #region Set/Get

        private ZaoJiaDb.Models.ZaoJia_GC_JjcxList gclx;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ZaoJiaDb.Models.ZaoJia_GC_JjcxList GcList
        {
            get { return gclx; }
            set { gclx = value; }
        }

        decimal glfl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public decimal GroupLevel
        {
            get { return glfl; }
            set { glfl = value; }
        }

        decimal lrfl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public decimal RankLevel
        {
            get { return lrfl; }
            set { lrfl = value; }
        }

        /// <summary>
        /// Defaults to false, so a new item starts unselected.
        /// </summary>
        bool isSel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsSelected
        {
            get { return isSel; }
            set { isSel = value; }
        }

        int qfid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Qfid
        {
            get { return qfid; }
            set { qfid = value; }
        }
        #endregion

        public GcItemModel()
        {
            #region
            // A fresh instance here means members of GcList can be read right after construction;
            // the setter still accepts null later.
            GcList = new ZaoJia_GC_JjcxList();
            #endregion
        }


    }
}
