/*
 * One calculation row: a cost code and name, its formula texts, a basis, a rate and ordering
 * values.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class PriceQueryDetail
    {
        #region Properties

        public string Remark { get; set; }

        public decimal Rate { get; set; }

        public string CostCode { get; set; }

        public string CostName { get; set; }

        public string CalcFormula { get; set; }

        /// <summary>
        /// An integer, unlike the text SequenceNo, so it orders numerically.
        /// </summary>
        public int CalcOrder { get; set; }

        public string CalcBasis { get; set; }

        public string ActualFormula { get; set; }

        public string SequenceNo { get; set; }

        #endregion Properties
    }
}
