namespace BeldeDor.WPF.Estimation.Models
{
    public class QtxmList
    {
        /// <summary>
        /// ColumnWidth defaults to zero and Visible to false until they are assigned.
        /// </summary>
        public int ColumnWidth { get; set; }

        public string Name { get; set; }

        public bool Visible { get; set; }
    }
}
