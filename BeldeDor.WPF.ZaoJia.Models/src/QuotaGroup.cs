/*
 * Pairs a QuotaKey and a GroupId with its GroupText, with no logic.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaGroup
    {
        public string QuotaKey {get;set;}
        public int GroupId {get;set;}
        public string GroupText {get;set;}
    }
}
