namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// A category node of the resource tree. ParentLevel and SortNo place it, and IsMix marks mix
    /// categories.
    /// </summary>
    public class ZaoJia_De_RcjTree
    {
        public int ProcessId { get; set; }
        public int ParentLevel { get; set; }
        public string CategoryCode { get; set; }
        public bool IsMix { get; set; }
        public string Name { get; set; }
        public int ResourceCategory { get; set; }
        public double SortNo { get; set; }
    }
}
