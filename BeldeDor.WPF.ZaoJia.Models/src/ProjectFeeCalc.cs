/*
 * A serializable bag of coefficients, a rate and integer ids. DeductionFormula is stored as plain
 * text, and nothing here parses it or checks any range.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class ProjectFeeCalc
    {
        public decimal MaterialCoefficient { get; set; }
        public decimal FeeRate { get; set; }
        public decimal MachineCoefficient { get; set; }
        public int Category { get; set; }
        public string DeductionFormula { get; set; }
        public string DeductionDescription { get; set; }
        public decimal LaborCoefficient { get; set; }
        public int ItemId { get; set; }
    }
}
