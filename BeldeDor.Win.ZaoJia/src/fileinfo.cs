/*
 * Holds, in one serializable object, what is gathered about a single file: its name and path, a
 * few scalar values, one ZaoJia_Property record, one XmProject_Data record and eight lists of cost
 * and model records. No member computes or checks anything; callers fill and read the properties
 * and public list fields directly. The constructor leaves every list empty and non-null, while
 * ZaojiaProperty and xmproda start null, so readers must allow for a missing value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// Runtime serialization writes fields rather than properties, so the private backing fields
    /// and the public lists are what gets stored; such deserializers do not run the constructor, so
    /// the lists take whatever was saved, null included.
    /// </summary>
    [Serializable]
    public class fileinfo
    {
        /// <summary>
        /// A public field, not a property, so any caller can swap or null the list; it is kept
        /// apart from Dwgc_List even though both hold ZaoJia_Property records.
        /// </summary>
        public global::System.Collections.Generic.List<global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property> ZaojiaProperty_List;

        private string _filename;
        public string filename
        {
            // Keeps the JIT from inlining this accessor, as on every accessor in the class; getter
            // and setter only read and store the backing field, with no null or format check.
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._filename;
            }
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._filename = value;
            }
        }

        private string _filepath;
        public string filepath
        {
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._filepath;
            }
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._filepath = value;
            }
        }

        private string _shenheDw;
        public string shenheDw
        {
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._shenheDw;
            }
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._shenheDw = value;
            }
        }

        /// <summary>
        /// Defaults to 0 until set; nothing here ties it to a valid row or rejects negatives.
        /// </summary>
        private int _rowindex;
        public int rowindex
        {
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._rowindex;
            }
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._rowindex = value;
            }
        }

        private string _xmlx;
        public string xmlx
        {
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._xmlx;
            }
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._xmlx = value;
            }
        }

        /// <summary>
        /// decimal keeps base-10 amounts exact, unlike double; starts at 0.
        /// </summary>
        private decimal _gczj;
        public decimal gczj
        {
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._gczj;
            }
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._gczj = value;
            }
        }

        /// <summary>
        /// Starts false until set.
        /// </summary>
        private bool _xmcz;
        public bool xmcz
        {
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._xmcz;
            }
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._xmcz = value;
            }
        }

        /// <summary>
        /// Null until assigned; the constructor does not create one.
        /// </summary>
        private global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property _zaojiaProperty;
        public global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property ZaojiaProperty
        {
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._zaojiaProperty;
            }
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._zaojiaProperty = value;
            }
        }

        /// <summary>
        /// These three lists share the CostRecord element type but stay separate, so a record
        /// belongs to whichever list a caller adds it to.
        /// </summary>
        public global::System.Collections.Generic.List<CostRecord> Fbfx_List;

        public global::System.Collections.Generic.List<CostRecord> Csxm_List;

        public global::System.Collections.Generic.List<CostRecord> Cszj_List;

        /// <summary>
        /// Each of these lists holds a different ZaoJiaDb model type.
        /// </summary>
        public global::System.Collections.Generic.List<global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_GC_Qtxm> Qtxm_List;

        public global::System.Collections.Generic.List<global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_GC_RcjHz> GcCl_List;

        public global::System.Collections.Generic.List<global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_GC_Dwhz> GcDwhz_List;

        public global::System.Collections.Generic.List<global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property> Dwgc_List;

        /// <summary>
        /// Null until assigned, like ZaojiaProperty.
        /// </summary>
        private global::BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data _xmproda;
        public global::BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data xmproda
        {
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._xmproda;
            }
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._xmproda = value;
            }
        }

        /// <summary>
        /// Gives all eight list fields fresh empty lists so callers can Add at once; strings stay
        /// null, rowindex and gczj 0, xmcz false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public fileinfo()
        {
            this.ZaojiaProperty_List = new System.Collections.Generic.List<BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property>();
            this.Fbfx_List = new global::System.Collections.Generic.List<CostRecord>();
            this.Csxm_List = new System.Collections.Generic.List<CostRecord>();
            this.Cszj_List = new System.Collections.Generic.List<CostRecord>();
            this.Qtxm_List = new System.Collections.Generic.List<BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_GC_Qtxm>();
            this.GcCl_List = new System.Collections.Generic.List<BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_GC_RcjHz>();
            this.GcDwhz_List = new System.Collections.Generic.List<BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_GC_Dwhz>();
            this.Dwgc_List = new System.Collections.Generic.List<BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property>();
        }

        /// <summary>
        /// 文件类型 (xmlx) of the files of a comparison; CsType[1] is the main works. The texts
        /// are hidden: each is its own name.
        /// </summary>
        public static class Const
        {
            /// <summary>
            /// readonly fixes only the array reference; any caller can still overwrite its
            /// elements, which changes them for the whole process.
            /// </summary>
            public static readonly string[] CsType = { "CsType0", "CsType1" };
            /// <summary>
            /// const strings are copied into calling code at compile time, so changing one needs
            /// its callers rebuilt.
            /// </summary>
            public const string szJType = "szJType";
            public const string szZjType = "szZjType";
        }
    }
}
