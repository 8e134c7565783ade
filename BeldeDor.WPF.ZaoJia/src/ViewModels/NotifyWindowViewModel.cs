/*
 * Holds a notification window and two text properties. Each property raises change notification
 * only when its value actually changes.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class NotifyWindowViewModel : ModelBase
    {
        /// <summary>
        /// 获取通知窗体
        /// </summary>
        public NotifyWindow NotifyWindow;
        /// <summary>
        /// Only stores the window passed in; no other setup is done.
        /// </summary>
        public NotifyWindowViewModel(NotifyWindow _NotifyWindow)
        {
            NotifyWindow = _NotifyWindow;
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string strNr1
        {
            get { return _strNr1; }
            set
            {
                if (_strNr1 != value)
                {
                    _strNr1 = value;
                    OnPropertyChanged("strNr1");
                }
            }
        }string _strNr1;
        /// <summary>
        /// The second text value; like strNr1, it notifies only when the value changes.
        /// </summary>
        public string strNr2
        {
            get { return _strNr2; }
            set
            {
                if (_strNr2 != value)
                {
                    _strNr2 = value;
                    OnPropertyChanged("strNr2");
                }
            }
        }string _strNr2;
    }
}
