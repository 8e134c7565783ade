/*
 * Pairs a code with its display name; both stay null until set.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class PriceQueryCostCode
    {
        public string Code { get; set; }

        public string DisplayName { get; set; }
    }
}
