namespace BeldeDor.WPF.ZaoJia.Models
{
  /// <summary>
  /// Rate lookup row keyed by abbreviation and area; no change notification.
  /// </summary>
  public  class RegionalRateItem
    {
      /// <summary>
      /// 简称
      /// </summary>
      public string Title { get; set;}
      /// <summary>
      /// 名称
      /// </summary>
      public string Remark { get; set; }//名称
      /// <summary>
      /// 地区
      /// </summary>
      public string  Area { get; set;}
    }
}
