/*
 * Holds a DeBzRecord with an amount and a selection flag; its setters raise no notification.
 */
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Fzxs
{
    public class DeBzItem : ModelBase
    {
        public decimal Amount { get; set; }
        public bool IsSel { get; set; }
        public DeBzRecord DeBz { get; set; }
    }
}
