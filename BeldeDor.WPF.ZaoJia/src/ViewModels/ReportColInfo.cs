/*
 * Holds a single report column as a name and a value. The value raises a change notification for
 * bound views; the name does not.
 */
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ReportColInfo : ModelBase
    {
        public ReportColInfo()
        {
            ColName = "";
            ColInfo = "";
           
        }
        public string ColName { set; get; }

        private object _ColInfo;
        public object ColInfo 
        {
            get { return _ColInfo; }
            set
            {
                // Uses object reference comparison, so assigning a new boxed value equal to the
                // old one, such as another boxed 5, still raises the notification.
                if (_ColInfo != value)
                {
                    _ColInfo = value;
                    OnPropertyChanged("ColInfo");
                }
            }
        }
    }   
}
