using System;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// One room measurement row. Every property except RowGuid notifies under its own name, and
    /// only when the value actually changes.
    /// </summary>
    [Serializable]
    public class ZaoJia_GC_McTable : ModelBase
    {
        private string _Xh;
        /// <summary>
        /// 序号
        /// </summary>
        public string Xh
        {
            get { return this._Xh; }
            set
            {
                // The == test is an ordinal string match, so a case-only change still counts as a
                // change and notifies.
                if (this._Xh != value)
                {
                    this._Xh = value;
                    this.OnPropertyChanged("Xh");
                }
            }
        }
        private string _Lch;
        /// <summary>
        /// 楼层号
        /// </summary>
        public string Lch
        {
            get { return this._Lch; }
            set
            {
                if (this._Lch != value)
                {
                    this._Lch = value;
                    this.OnPropertyChanged("Lch");
                }
            }
        }
        private string _Sjbh;
        /// <summary>
        /// 室间编号
        /// </summary>
        public string Sjbh
        {
            get { return this._Sjbh; }
            set
            {
                if (this._Sjbh != value)
                {
                    this._Sjbh = value;

                    this.OnPropertyChanged("Sjbh");
                }
            }
        }
        private string _Gg;
        /// <summary>
        /// 规格
        /// </summary>
        public string Gg
        {
            get { return this._Gg; }
            set
            {
                if (this._Gg != value)
                {
                    this._Gg = value;
                    this.OnPropertyChanged("Gg");
                }
            }
        }
        private string _Jsgs;
        /// <summary>
        /// 计算公式
        /// </summary>
        public string Jsgs
        {
            get { return this._Jsgs; }
            set
            {
                if (this._Jsgs != value)
                {
                    this._Jsgs = value;
                    this.OnPropertyChanged("Jsgs");
                }
            }
        }
        private decimal _Mj;
        /// <summary>
        /// 面积
        /// </summary>
        public decimal Mj
        {
            // Mj is stored as given. Nothing here evaluates Jsgs, so the two agree only
            // if other code sets both.
            get { return this._Mj; }
            set
            {
                if (this._Mj != value)
                {
                    this._Mj = value;
                    this.OnPropertyChanged("Mj");
                }
            }
        }
        private string _Qh;
        /// <summary>
        /// 墙厚
        /// </summary>
        public string Section
        {
            // Section is kept as text, so no numeric check applies.
            get { return this._Qh; }
            set
            {
                if (this._Qh != value)
                {
                    this._Qh = value;
                    this.OnPropertyChanged("Section");
                }
            }
        }
        private string _Bz;
        /// <summary>
        /// 备注
        /// </summary>
        public string Bz
        {
            get { return this._Bz; }
            set
            {
                if (this._Bz != value)
                {
                    this._Bz = value;
                    this.OnPropertyChanged("Bz");
                }
            }
        }
        private bool _Iswq;
        public bool IsComplete
        {
            get { return this._Iswq; }
            set
            {
                if (this._Iswq != value)
                {
                    this._Iswq = value;
                    this.OnPropertyChanged("IsComplete");
                }
            }
        }
        /// <summary>
        /// RowGuid raises no change notification, unlike the other properties.
        /// </summary>
        public string RowGuid { get; set; }

    }
}
