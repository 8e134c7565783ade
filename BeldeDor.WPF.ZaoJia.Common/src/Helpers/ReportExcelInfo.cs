using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
   /// <summary>
   /// Holds one report's Excel settings; the constructor starts an empty sheet-name list, so
   /// callers can add names without a null check.
   /// </summary>
   public class ReportExcelInfo
    {
        //报表Guid
        public string ReportGuid { get; set; }
        //标题行数
       public int HeadNum { get; set; }
        //是否直接采集
       public bool IsByxj { get; set; }
        //含有报表sheet
       public List<string> ListSheetName { get; set; }
       public ReportExcelInfo()
       {
           ListSheetName=new List<string>();
       }
    }
}
