/*
 * A name and markup pair with subtotal and default-item flags, both false until set.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QtxmFlag
    {
        public string Name { get; set; }

        public string Markup { get; set; }

        public bool IsSubtotal { get; set; }

        public bool DefaultItem { get; set; }
    }
}
