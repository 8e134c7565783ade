/*
 * Defines QuotaCategory. SortNo and Level are stored exactly as given, with no ordering or range
 * checks.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaCategory
    {
        public string QuotaKey {get;set;}
        public string Category {get;set;}
        public string Name {get;set;}
        public double SortNo {get;set;}
        public int Level { get; set; }
    }
}
