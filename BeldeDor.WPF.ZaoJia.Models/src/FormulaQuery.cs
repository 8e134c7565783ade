/*
 * Carries a formula text, a decimal rate and a reflected PropertyInfo, with no logic linking them.
 */
using System.Reflection;

namespace BeldeDor.WPF.ZaoJia.Models
{
    public class FormulaQuery
    {
        public FormulaQuery()
        {
        }

        #region Properties

        public string Formula { get; set; }

        #endregion Properties
        public decimal Rate { get; set; }

        public PropertyInfo Info { get; set; }

    }
}
