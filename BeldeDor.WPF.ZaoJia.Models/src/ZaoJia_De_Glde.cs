/*
 * Relates a rate, identified by QuotaId and QuotaKey, to another one. RelatedQuotaId is a string
 * while QuotaId is an int, so comparing them needs a conversion.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class ZaoJia_De_Glde
    {
        public int QuotaId {get;set;}
        public string QuotaKey {get;set;}
        public string QuotaName {get;set;}
        public int RelationFlag {get;set;}
        public string RelatedQuotaId {get;set;}
        public int RelationOrder {get;set;}
        public string SubstituteName {get;set;}
        public string SubstituteBasis {get;set;}
    }
}
