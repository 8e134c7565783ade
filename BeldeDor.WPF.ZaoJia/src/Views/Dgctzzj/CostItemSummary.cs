/*
 * Bindable record of a name with a coefficient, a reference price and an adjusted price; the three
 * decimal setters notify through ModelBase even when the value is unchanged.
 */
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Dgctzzj
{
    public class CostItemSummary : ModelBase
    {
        private decimal xs;
        public decimal Coefficient
        {
            get { return xs; }
            set { xs = value; OnPropertyChanged("Coefficient"); }
        }

        private decimal ybj;
        public decimal ReferencePrice
        {
            get { return ybj; }
            set { ybj = value; OnPropertyChanged("ReferencePrice"); }
        }

        private decimal xbj;
        public decimal AdjustedPrice
        {
            get { return xbj; }
            set { xbj = value; OnPropertyChanged("AdjustedPrice"); }
        }

        private string mc;
        public string Name
        {
            get { return mc; }
            // Name raises no change notification, so bindings see a new value only when they
            // reread it.
            set { mc = value; }
        }
    }
}
