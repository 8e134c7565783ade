namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// Plain lookup row with no change notification and no Serializable mark.
    /// </summary>
    public class ZyList
    {
        public string StandardCode2008 { get; set; }

        public string StandardCode2013 { get; set; }

        public string Markup { get; set; }

        public string Name { get; set; }
    }
}
