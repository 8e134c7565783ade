namespace BeldeDor.WPF.Estimation.Models
{
   /// <summary>
   /// Plain property bag with no change notification, so bound views do not refresh on edits.
   /// </summary>
   public class Chechuanshui
    {
       public string DisplayName { get; set; }
       public string Markup { get; set; }
    }
}
