/*
 * Links a labor category number and a detail code to a detail name.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class LaborCategoryDetail
    {
        public int LaborCategory { get; set; }
        public int LaborDetailCode { get; set; }
        public string LaborDetailName { get; set; }
    }
}
