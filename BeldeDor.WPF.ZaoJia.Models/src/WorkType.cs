/*
 * Pairs a pricing-method text with a display name, with no logic.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class WorkType
    {
        #region Properties

        public string PricingMethod { get; set; }

        public string DisplayName { get; set; }

        #endregion Properties
    }
}
