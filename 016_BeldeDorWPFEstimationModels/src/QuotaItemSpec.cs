namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// A specification entry for a rate, identified by QuotaId and QuotaKey, with its bid unit
    /// price.
    /// </summary>
    public class ZaoJia_De_Dxjx
    {
        public int QuotaId {get;set;}
        public string QuotaKey {get;set;}
        public string DynamicSpec {get;set;}
        public string SpecCode {get;set;}
        public string SpecName {get;set;}
        public string Unit {get;set;}
        public decimal BidUnitPrice {get;set;}
    }
}
