/*
 * Pairs two freely settable strings, Mc and Markup, without logic.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
   public partial class Chechuanshui
    {
       public string Mc { get; set; }
       public string Markup { get; set; }
    }
}
