using System;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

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
    /// Each notifying setter returns early on an equal value, so only real changes raise
    /// PropertyChanged. ClLx is a plain property and never notifies. String fields start as null,
    /// so assigning "" to one of them still counts as a change.
    /// </summary>
    [Serializable]
    public class ZaoJia_GC_Jkygcl : ModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        private int _xh;
        public int Xh
        {
            get { return _xh; }
            set
            {
                if (_xh == value)
                    return;
                _xh = value;
                OnPropertyChanged("Xh");
            }
        }

        /// <summary>
        /// 材料类型
        /// </summary>
        public System.Int32 ClLx { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        private string _bh;
        public string Bh
        {
            get { return _bh; }
            set
            {
                if (_bh == value)
                    return;
                _bh = value;
                OnPropertyChanged("Bh");
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _mc;
        public string Mc
        {
            get { return _mc; }
            set
            {
                if (_mc == value)
                    return;
                _mc = value;
                OnPropertyChanged("Mc");
            }
        }

        /// <summary>
        /// 规格型号
        /// </summary>
        private string _ggxh;
        public string Ggxh
        {
            get { return _ggxh; }
            set
            {
                if (_ggxh == value)
                    return;
                _ggxh = value;
                OnPropertyChanged("Ggxh");
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        private string _dw;
        public string Dw
        {
            get { return _dw; }
            set
            {
                if (_dw == value)
                    return;
                _dw = value;
                OnPropertyChanged("Dw");
            }
        }

        /// <summary>
        /// 单价
        /// </summary>
        private decimal _dj;
        /// <summary>
        /// Decimal equality ignores scale. Setting 1.00 over a stored 1.0 is treated as no change,
        /// so no event fires and the stored scale stays 1.0.
        /// </summary>
        public decimal Dj
        {
            get { return _dj; }
            set
            {
                if (_dj == value)
                    return;
                _dj = value;
                OnPropertyChanged("Dj");
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        private decimal _sl;
        public decimal Sl
        {
            get { return _sl; }
            set
            {
                if (_sl == value)
                    return;
                _sl = value;
                OnPropertyChanged("Sl");
            }
        }

        /// <summary>
        /// 合计
        /// </summary>
        private decimal _hj;
        /// <summary>
        /// Hj is stored, not derived. Setting Dj = 12.5 and Sl = 4 leaves Hj at its old value until
        /// it is assigned, for example 50.
        /// </summary>
        public decimal Hj
        {
            get { return _hj; }
            set
            {
                if (_hj == value)
                    return;
                _hj = value;
                OnPropertyChanged("Hj");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _bz;
        public string Bz
        {
            get { return _bz; }
            set
            {
                if (_bz == value)
                    return;
                _bz = value;
                OnPropertyChanged("Bz");
            }
        }
    }
}
