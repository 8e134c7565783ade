#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.Report
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.Report
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
#else
namespace BeldeDor.WPF.ZaoJia.Models.Report
#endif
{
    /// <summary>
    /// One report row laid out as up to eight side-by-side column groups. Group 1 uses unsuffixed
    /// names (Gcmc, Zzj, Ssj, Hzz, Hjz, Zjl). Groups 2 to 8 repeat the same set with the suffix 2
    /// to 8. Adding a group means adding all six members with the next suffix, and updating every
    /// place that fills or binds them by name. Unused groups keep null names and 0 amounts, so a
    /// report cannot tell an empty group from one whose amounts are really zero.
    /// </summary>
    public class ProjectCalcDetail
    {
        /// <summary>
        /// Group 1 amounts. Nothing here sums them into the *hj properties.
        /// </summary>
        private decimal _zzj;
        public decimal Zzj
        {
            get { return _zzj; }
            set { _zzj = value; }
        }
        private decimal _ssj;
        public decimal Ssj
        {
            get { return _ssj; }
            set { _ssj = value; }
        }
        private decimal _hzz;
        public decimal Hzz
        {
            get { return _hzz; }
            set { _hzz = value; }
        }
        private decimal _hjz;
        public decimal Hjz
        {
            get { return _hjz; }
            set { _hjz = value; }
        }
        private decimal _zjl;
        public decimal Zjl
        {
            get { return _zjl; }
            set { _zjl = value; }
        }
        
        private string _gcmc;
        public string Gcmc
        {
            get { return _gcmc; }
            set { _gcmc = value; }
        }
        /// <summary>
        /// Zy exists only for group 1; groups 2 to 8 have no matching member.
        /// </summary>
        private string _zy;
        public string Zy
        {
            get { return _zy; }
            set { _zy = value; }
        }
        /// <summary>
        /// Zjlhj, Zzjhj, Ssjhj, Hzzhj and Hjzhj are plain stored values, not computed from the
        /// eight groups. Whoever fills this row must set them, or they stay 0. They are declared
        /// between groups 2 and 3, but they are not tied to group 2.
        /// </summary>
        private decimal _zjlhj;
        public decimal Zjlhj
        {
            get { return _zjlhj; }
            set { _zjlhj = value; }
        }
        /// <summary>
        /// Group 2 starts here. Each group keeps the same order of members: name, then Zzj, Ssj,
        /// Hzz, Hjz, Zjl.
        /// </summary>
        private string _gcmc2;
        public string Gcmc2
        {
            get { return _gcmc2; }
            set { _gcmc2 = value; }
        }
        private decimal _zzj2;
        public decimal Zzj2
        {
            get { return _zzj2; }
            set { _zzj2 = value; }
        }
        private decimal _ssj2;
        public decimal Ssj2
        {
            get { return _ssj2; }
            set { _ssj2 = value; }
        }
        private decimal _hzz2;
        public decimal Hzz2
        {
            get { return _hzz2; }
            set { _hzz2 = value; }
        }
        private decimal _hjz2;
        public decimal Hjz2
        {
            get { return _hjz2; }
            set { _hjz2 = value; }
        }
        private decimal _zjl2;
        public decimal Zjl2
        {
            get { return _zjl2; }
            set { _zjl2 = value; }
        }
        /// <summary>
        /// Stored total with no link to the per-group Zzj values. Changing a group amount does not
        /// update it.
        /// </summary>
        private decimal _zzjhj;
        public decimal Zzjhj
        {
            get { return _zzjhj; }
            set { _zzjhj = value; }
        }
        private decimal _ssjhj;
        public decimal Ssjhj
        {
            get { return _ssjhj; }
            set { _ssjhj = value; }
        }
        private decimal _hzzhj;
        public decimal Hzzhj
        {
            get { return _hzzhj; }
            set { _hzzhj = value; }
        }
        private decimal _hjzhj;
        public decimal Hjzhj
        {
            get { return _hjzhj; }
            set { _hjzhj = value; }
        }
        /// <summary>
        /// Group 3 follows the same six-member pattern as group 2.
        /// </summary>
        private string _gcmc3;
        public string Gcmc3
        {
            get { return _gcmc3; }
            set { _gcmc3 = value; }
        }
        private decimal _zzj3;
        public decimal Zzj3
        {
            get { return _zzj3; }
            set { _zzj3 = value; }
        }
        private decimal _ssj3;
        public decimal Ssj3
        {
            get { return _ssj3; }
            set { _ssj3 = value; }
        }
        private decimal _hzz3;
        public decimal Hzz3
        {
            get { return _hzz3; }
            set { _hzz3 = value; }
        }
        private decimal _hjz3;
        public decimal Hjz3
        {
            get { return _hjz3; }
            set { _hjz3 = value; }
        }
        private decimal _zjl3;
        public decimal Zjl3
        {
            get { return _zjl3; }
            set { _zjl3 = value; }
        }
        private string _gcmc4;
        public string Gcmc4
        {
            get { return _gcmc4; }
            set { _gcmc4 = value; }
        }
        private decimal _zzj4;
        public decimal Zzj4
        {
            get { return _zzj4; }
            set { _zzj4 = value; }
        }
        private decimal _ssj4;
        public decimal Ssj4
        {
            get { return _ssj4; }
            set { _ssj4 = value; }
        }
        private decimal _hzz4;
        public decimal Hzz4
        {
            get { return _hzz4; }
            set { _hzz4 = value; }
        }
        private decimal _hjz4;
        public decimal Hjz4
        {
            get { return _hjz4; }
            set { _hjz4 = value; }
        }
        private decimal _zjl4;
        public decimal Zjl4
        {
            get { return _zjl4; }
            set { _zjl4 = value; }
        }
        private string _gcmc5;
        public string Gcmc5
        {
            get { return _gcmc5; }
            set { _gcmc5 = value; }
        }
        private decimal _zzj5;
        public decimal Zzj5
        {
            get { return _zzj5; }
            set { _zzj5 = value; }
        }
        private decimal _ssj5;
        public decimal Ssj5
        {
            get { return _ssj5; }
            set { _ssj5 = value; }
        }
        private decimal _hzz5;
        public decimal Hzz5
        {
            get { return _hzz5; }
            set { _hzz5 = value; }
        }
        private decimal _hjz5;
        public decimal Hjz5
        {
            get { return _hjz5; }
            set { _hjz5 = value; }
        }
        private decimal _zjl5;
        public decimal Zjl5
        {
            get { return _zjl5; }
            set { _zjl5 = value; }
        }
        private string _gcmc6;
        public string Gcmc6
        {
            get { return _gcmc6; }
            set { _gcmc6 = value; }
        }
        private decimal _zzj6;
        public decimal Zzj6
        {
            get { return _zzj6; }
            set { _zzj6 = value; }
        }
        private decimal _ssj6;
        public decimal Ssj6
        {
            get { return _ssj6; }
            set { _ssj6 = value; }
        }
        private decimal _hzz6;
        public decimal Hzz6
        {
            get { return _hzz6; }
            set { _hzz6 = value; }
        }
        private decimal _hjz6;
        public decimal Hjz6
        {
            get { return _hjz6; }
            set { _hjz6 = value; }
        }
        private decimal _zjl6;
        public decimal Zjl6
        {
            get { return _zjl6; }
            set { _zjl6 = value; }
        }
        private string _gcmc7;
        public string Gcmc7
        {
            get { return _gcmc7; }
            set { _gcmc7 = value; }
        }
        private decimal _zzj7;
        public decimal Zzj7
        {
            get { return _zzj7; }
            set { _zzj7 = value; }
        }
        private decimal _ssj7;
        public decimal Ssj7
        {
            get { return _ssj7; }
            set { _ssj7 = value; }
        }
        private decimal _hzz7;
        public decimal Hzz7
        {
            get { return _hzz7; }
            set { _hzz7 = value; }
        }
        private decimal _hjz7;
        public decimal Hjz7
        {
            get { return _hjz7; }
            set { _hjz7 = value; }
        }
        private decimal _zjl7;
        public decimal Zjl7
        {
            get { return _zjl7; }
            set { _zjl7 = value; }
        }
        /// <summary>
        /// Group 8 is the last group; there is no member with suffix 9.
        /// </summary>
        private string _gcmc8;
        public string Gcmc8
        {
            get { return _gcmc8; }
            set { _gcmc8 = value; }
        }
        private decimal _zzj8;
        public decimal Zzj8
        {
            get { return _zzj8; }
            set { _zzj8 = value; }
        }
        private decimal _ssj8;
        public decimal Ssj8
        {
            get { return _ssj8; }
            set { _ssj8 = value; }
        }
        private decimal _hzz8;
        public decimal Hzz8
        {
            get { return _hzz8; }
            set { _hzz8 = value; }
        }
        private decimal _hjz8;
        public decimal Hjz8
        {
            get { return _hjz8; }
            set { _hjz8 = value; }
        }
        private decimal _zjl8;
        public decimal Zjl8
        {
            get { return _zjl8; }
            set { _zjl8 = value; }
        }
    }
}
