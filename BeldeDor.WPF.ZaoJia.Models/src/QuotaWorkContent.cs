/*
 * Maps a WorkContentId under a QuotaKey to its WorkContentText.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaWorkContent
    {
        public string QuotaKey {get;set;}
        public int WorkContentId {get;set;}
        public string WorkContentText {get;set;}
    }
}
