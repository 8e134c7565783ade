using System;
using System.ComponentModel.DataAnnotations;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

namespace BeldeDor.WPF.ZaoJia.Models
{
  /// <summary>
  /// Column setting for a grid. Name, Key, IsSet and Visible notify bindings; Default does not.
  /// </summary>
  public partial class ColSet:ModelBase
    {
      /// <summary>
      /// 列名
      /// </summary>
      private string name = string.Empty;

      /// <summary>
      ///  判断列名字设置是否开启
      /// </summary>
      private bool _IsSet = false;

      /// <summary>
      /// 列名字设置是否开启
      /// </summary>
       public bool IsSet
       {
           get { return _IsSet; }
           // Raises PropertyChanged on every assignment, even when the value is unchanged.
           set
           {
               _IsSet = value;
               OnPropertyChanged("IsSet");
           }

       }

       private string m_StrQdgf = string.Empty;
        /// <summary>
        /// 取费标准
        /// </summary>
       public string Key
       {
           get { return m_StrQdgf; }
           set 
           {
               m_StrQdgf = value;
               OnPropertyChanged("Key");
           }
       }

       /// <summary>
       /// 列名
       /// </summary>
       public string Name
       {
           get { return name; }
           set { name = value; OnPropertyChanged("Mc"); }
       }


       /// <summary>
       /// 默认定义
       /// </summary>
       public bool Default { get; set; }

       /// <summary>The report (grid) whose columns this entry sets.</summary>
       public string ReportName { get; set; } = string.Empty;

       public event EventHandler VisibleChanged;
       private bool visible;
       /// <summary>
       /// 是否显示
       /// </summary>
       public bool Visible
       {
           get { return visible; }
           set
           {
               // The guard means an equal assignment raises neither PropertyChanged nor
               // VisibleChanged, so listeners fire only on a real toggle.
               if (visible != value)
               {
                   visible = value;
                   OnPropertyChanged("Visible");
                   // VisibleChanged is raised after PropertyChanged, so bound views have already
                   // updated when listeners run.
                   if (VisibleChanged != null)
                   {
                       VisibleChanged(this, EventArgs.Empty);
                   }
               }
           }
       }




    }
}
