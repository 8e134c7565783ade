namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// A category node of the resource tree (FlBh, Mc, Fbcch are the columns its queries select). Fbcch and SortNo place it, and IsMix marks mix
    /// categories.
    /// </summary>
    public class ZaoJia_De_RcjTree
    {
        public int ProcessId { get; set; }
        public int Fbcch { get; set; }
        public string FlBh { get; set; }
        public bool IsMix { get; set; }
        public string Mc { get; set; }
        public int ResourceCategory { get; set; }
        public double SortNo { get; set; }
    }
}
