/*
 * Serializable fee line holding a base amount, a rate and a fee amount, with no calculation
 * between them.
 */
using System;
namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public partial class ProjectFeeLine
    {
        public decimal BaseAmount { get; set; }
        public decimal FeeRate { get; set; }
        public decimal FeeAmount { get; set; }
    }
}
