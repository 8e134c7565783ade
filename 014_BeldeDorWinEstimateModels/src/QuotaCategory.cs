using System;
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.Estimate.Models
{
    /// <summary>
    /// Quota category node; Level and SequenceNo give its depth and sort order in the category
    /// tree.
    /// </summary>
    public class QuotaCategory
    {
        public string CategoryCode { get; set; }

        public string Category { get; set; }

        public string Name { get; set; }

        public System.Double SequenceNo { get; set; }

        public System.Int32 Level { get; set; }
    }
}
