namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// A large-machine entry of a rate (the columns FindDxjx selects), with its bid unit
    /// price.
    /// </summary>
    public class ZaoJia_De_Dxjx
    {
        public int QuotaId {get;set;}
        public string QuotaKey {get;set;}
        public string DyJx {get;set;}
        public string Jxbh {get;set;}
        public string Jxmc {get;set;}
        public string Dw {get;set;}
        public decimal Tbdj {get;set;}
    }
}
