namespace BeldeDor.Win.ZaoJiaDb.Models
{
    /// <summary>
    /// Each row maps a Debh under a DekID to a FyID, and nothing here enforces uniqueness.
    /// </summary>
    public class ZaoJia_De_AzFydy
    {
        public string Debh { get; set; }

        public string DekID { get; set; }

        public int FyID { get; set; }
    }
}
