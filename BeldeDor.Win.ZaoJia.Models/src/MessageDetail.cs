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
    /// Plain holder with no checks: strings stay null, and ZhiJing, both thicknesses and Quantity
    /// stay 0 until assigned.
    /// </summary>
    public class MessageDetail
    {
        private string _dekID;
        private int _zhiJing;
        private string _baoWenLx;
        private string _debh;
        private string _demc;
        private string _dw;
        private int _houDu1;
        private int _houDu2;
        private decimal _sl;

        public MessageDetail()
        {
        }
        public string EntryId
        {
            set { _dekID = value; }
            get { return _dekID; }
        }
        public int ZhiJing
        {
            set { _zhiJing = value; }
            get { return _zhiJing; }
        }
        public string PacketType
        {
            set { _baoWenLx = value; }
            get { return _baoWenLx; }
        }
        public string Debh
        {
            set { _debh = value; }
            get { return _debh; }
        }
        public string Demc
        {
            set { _demc = value; }
            get { return _demc; }
        }
        public string Unit
        {
            set { _dw = value; }
            get { return _dw; }
        }
        /// <summary>
        /// Thicknesses are whole numbers, so a fractional thickness cannot be stored, while
        /// Quantity is decimal and keeps values such as 12.5.
        /// </summary>
        public int Thickness1
        {
            set { _houDu1 = value; }
            get { return _houDu1; }
        }
        public int Thickness2
        {
            set { _houDu2 = value; }
            get { return _houDu2; }
        }
        public decimal Quantity
        {
            set { _sl = value; }
            get { return _sl; }
        }
    }
}
