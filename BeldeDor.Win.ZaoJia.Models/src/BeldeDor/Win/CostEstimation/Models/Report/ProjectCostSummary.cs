/*
 * Holds one comparison row made of up to eight project column groups, each a project name with
 * four cost figures and a rate, plus shared sum fields. The first group's properties carry no
 * numeric suffix, and groups 2 to 8 repeat the same shape with the suffix. Summary is one extra
 * text value for the whole row. Every property only reads or writes its own field, so sums are
 * stored rather than computed, and nothing checks that they match the groups. Unset decimals read
 * as 0 and unset names as null.
 */
namespace BeldeDor.Win.CostEstimation.Models.Report
{
    /// <summary>
    /// 工程建设三大费用对比表
    /// </summary>
    public class ProjectCostSummary
    {
        /// <summary>
        /// Fields for the first group, along with _zy behind Summary. _gcmc holds the first group's
        /// project name.
        /// </summary>
        private decimal _zzj;
        private decimal _ssj;
        private decimal _hzz;
        private decimal _hjz;
        private decimal _zjl;
        private string _gcmc;
        private string _zy;

        /// <summary>
        /// _zjlhj backs FeeRateTotal. The four fields ending in hj below it back TotalCostSum,
        /// ActualCostSum, PlannedCostSum and SubtotalCostSum.
        /// </summary>
        private decimal _zjlhj;
        /// <summary>
        /// Group 2's figures. Its name field, _gcmc2, is declared further down.
        /// </summary>
        private decimal _zzj2;
        private decimal _ssj2;
        private decimal _hzz2;
        private decimal _hjz2;
        private decimal _zjl2;

        /// <summary>
        /// Sums are only stored. With TotalCost = 100 and TotalCost2 = 50, TotalCostSum still reads
        /// 0 until 150 is assigned to it.
        /// </summary>
        private decimal _zzjhj;
        private decimal _ssjhj;
        private decimal _hzzhj;
        private decimal _hjzhj;

        /// <summary>
        /// Each name field is declared just above the next group's figures (_gcmc2 above _zzj3,
        /// _gcmc3 above _zzj4). Every property still reads the field with its own number, so
        /// ProjectName2 goes with TotalCost2.
        /// </summary>
        private string _gcmc2;
        private decimal _zzj3;
        private decimal _ssj3;
        private decimal _hzz3;
        private decimal _hjz3;
        private decimal _zjl3;

        private string _gcmc3;
        private decimal _zzj4;
        private decimal _ssj4;
        private decimal _hzz4;
        private decimal _hjz4;
        private decimal _zjl4;

        private string _gcmc4;
        private decimal _zzj5;
        private decimal _ssj5;
        private decimal _hzz5;
        private decimal _hjz5;
        private decimal _zjl5;

        private string _gcmc5;
        private decimal _zzj6;
        private decimal _ssj6;
        private decimal _hzz6;
        private decimal _hjz6;
        private decimal _zjl6;
        
        private string _gcmc6;
        private decimal _zzj7;
        private decimal _ssj7;
        private decimal _hzz7;
        private decimal _hjz7;
        private decimal _zjl7;
        
        private string _gcmc7;
        private decimal _zzj8;
        private decimal _ssj8;
        private decimal _hzz8;
        private decimal _hjz8;
        private decimal _zjl8;

        /// <summary>
        /// The last group's name, declared after all the figures.
        /// </summary>
        private string _gcmc8;

        /// <summary>
        /// Backed by _zy. It is one value for the whole row, not one per group.
        /// </summary>
        public string Summary
        {
            get { return _zy; }
            set { _zy = value; }
        }
        public string ProjectName
        {
            get { return _gcmc; }
            set { _gcmc = value; }
        }
        public decimal TotalCost
        {
            get { return _zzj; }
            set { _zzj = value; }
        }
        public decimal ActualCost
        {
            get { return _ssj; }
            set { _ssj = value; }
        }
        public decimal PlannedCost
        {
            get { return _hzz; }
            set { _hzz = value; }
        }
        public decimal SubtotalCost
        {
            get { return _hjz; }
            set { _hjz = value; }
        }
        /// <summary>
        /// Stored like the costs and never derived from them. With ActualCost 80 and TotalCost 100,
        /// FeeRate stays 0 unless a value is assigned.
        /// </summary>
        public decimal FeeRate
        {
            get { return _zjl; }
            set { _zjl = value; }
        }

        /// <summary>
        /// The only total kept for rates. Like the cost sums, it is assigned rather than
        /// calculated.
        /// </summary>
        public decimal FeeRateTotal
        {
            get { return _zjlhj; }
            set { _zjlhj = value; }
        }
        /// <summary>
        /// Groups 2 to 8 start here. A group left unfilled keeps a null name and zero figures;
        /// within this type, the null name is the only thing that tells it apart from a group with
        /// real zero costs.
        /// </summary>
        public string ProjectName2
        {
            get { return _gcmc2; }
            set { _gcmc2 = value; }
        }
        public decimal TotalCost2
        {
            get { return _zzj2; }
            set { _zzj2 = value; }
        }
        public decimal ActualCost2
        {
            get { return _ssj2; }
            set { _ssj2 = value; }
        }
        public decimal PlannedCost2
        {
            get { return _hzz2; }
            set { _hzz2 = value; }
        }
        public decimal SubtotalCost2
        {
            get { return _hjz2; }
            set { _hjz2 = value; }
        }
        public decimal FeeRate2
        {
            get { return _zjl2; }
            set { _zjl2 = value; }
        }

        /// <summary>
        /// Sums exist for the four cost columns only. They do not change when any group's figures
        /// change.
        /// </summary>
        public decimal TotalCostSum
        {
            get { return _zzjhj; }
            set { _zzjhj = value; }
        }
        public decimal ActualCostSum
        {
            get { return _ssjhj; }
            set { _ssjhj = value; }
        }
        public decimal PlannedCostSum
        {
            get { return _hzzhj; }
            set { _hzzhj = value; }
        }
        public decimal SubtotalCostSum
        {
            get { return _hjzhj; }
            set { _hjzhj = value; }
        }


        
        public string ProjectName3
        {
            get { return _gcmc3; }
            set { _gcmc3 = value; }
        }
        public decimal TotalCost3
        {
            get { return _zzj3; }
            set { _zzj3 = value; }
        }
        public decimal ActualCost3
        {
            get { return _ssj3; }
            set { _ssj3 = value; }
        }
        public decimal PlannedCost3
        {
            get { return _hzz3; }
            set { _hzz3 = value; }
        }
        public decimal SubtotalCost3
        {
            get { return _hjz3; }
            set { _hjz3 = value; }
        }
        public decimal FeeRate3
        {
            get { return _zjl3; }
            set { _zjl3 = value; }
        }
        
        
        
        public string ProjectName4
        {
            get { return _gcmc4; }
            set { _gcmc4 = value; }
        }
        public decimal TotalCost4
        {
            get { return _zzj4; }
            set { _zzj4 = value; }
        }
        public decimal ActualCost4
        {
            get { return _ssj4; }
            set { _ssj4 = value; }
        }
        public decimal PlannedCost4
        {
            get { return _hzz4; }
            set { _hzz4 = value; }
        }
        public decimal SubtotalCost4
        {
            get { return _hjz4; }
            set { _hjz4 = value; }
        }
        public decimal FeeRate4
        {
            get { return _zjl4; }
            set { _zjl4 = value; }
        }
        
        
        
        
        public string ProjectName5
        {
            get { return _gcmc5; }
            set { _gcmc5 = value; }
        }
        public decimal TotalCost5
        {
            get { return _zzj5; }
            set { _zzj5 = value; }
        }
        public decimal ActualCost5
        {
            get { return _ssj5; }
            set { _ssj5 = value; }
        }
        public decimal PlannedCost5
        {
            get { return _hzz5; }
            set { _hzz5 = value; }
        }
        public decimal SubtotalCost5
        {
            get { return _hjz5; }
            set { _hjz5 = value; }
        }
        public decimal FeeRate5
        {
            get { return _zjl5; }
            set { _zjl5 = value; }
        }


        public string ProjectName6
        {
            get { return _gcmc6; }
            set { _gcmc6 = value; }
        }
        public decimal TotalCost6
        {
            get { return _zzj6; }
            set { _zzj6 = value; }
        }
        public decimal ActualCost6
        {
            get { return _ssj6; }
            set { _ssj6 = value; }
        }
        public decimal PlannedCost6
        {
            get { return _hzz6; }
            set { _hzz6 = value; }
        }
        public decimal SubtotalCost6
        {
            get { return _hjz6; }
            set { _hjz6 = value; }
        }
        public decimal FeeRate6
        {
            get { return _zjl6; }
            set { _zjl6 = value; }
        }
        
        
        
        public string ProjectName7
        {
            get { return _gcmc7; }
            set { _gcmc7 = value; }
        }
        public decimal TotalCost7
        {
            get { return _zzj7; }
            set { _zzj7 = value; }
        }
        public decimal ActualCost7
        {
            get { return _ssj7; }
            set { _ssj7 = value; }
        }
        public decimal PlannedCost7
        {
            get { return _hzz7; }
            set { _hzz7 = value; }
        }
        public decimal SubtotalCost7
        {
            get { return _hjz7; }
            set { _hjz7 = value; }
        }
        public decimal FeeRate7
        {
            get { return _zjl7; }
            set { _zjl7 = value; }
        }
        
        
        
        /// <summary>
        /// Group 8 is the last. A ninth group would need a new name field, five decimal fields and
        /// matching properties, since nothing in this type loops over the groups.
        /// </summary>
        public string ProjectName8
        {
            get { return _gcmc8; }
            set { _gcmc8 = value; }
        }
        public decimal TotalCost8
        {
            get { return _zzj8; }
            set { _zzj8 = value; }
        }
        public decimal ActualCost8
        {
            get { return _ssj8; }
            set { _ssj8 = value; }
        }
        public decimal PlannedCost8
        {
            get { return _hzz8; }
            set { _hzz8 = value; }
        }
        public decimal SubtotalCost8
        {
            get { return _hjz8; }
            set { _hjz8 = value; }
        }
        public decimal FeeRate8
        {
            get { return _zjl8; }
            set { _zjl8 = value; }
        }
    }
}
