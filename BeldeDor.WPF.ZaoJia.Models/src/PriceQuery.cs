/*
 * Groups one project type's price-query settings with its detail rows and range items; it holds no
 * logic of its own.
 */
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    public class PriceQuery
    {
        public PriceQuery()
        {
            // Both lists start empty rather than null, so callers can add at once, though the
            // setters still accept null.
            DetailItems = new List<PriceQueryDetail>();
            ScopeItems = new List<ItemRange>();
        }

        #region Properties
        /// <summary>
        /// 工程类型
        /// </summary>
        public string ProjectType { get; set; }

        public List<PriceQueryDetail> DetailItems { get; set; }

        public List<ItemRange> ScopeItems { get; set; }

        /// <summary>
        /// Zero until assigned.
        /// </summary>
        public int Qfid { get; set; }

        public int SpecialtyId { get; set; }

        public string MappedTemplateId { get; set; }

        public string Scope { get; set; }

        public string PricingBasis { get; set; }

        #endregion Properties
    }
}
