using System;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// 列设置
    /// </summary>
    public class ColSet : ModelBase
    {
        private string name;
        private string _Key;
        private bool _IsSet;
        private bool visible;
        private string reportName;

        /// <summary>
        /// Raised only when Visible actually flips, and only after the Visible property change has
        /// been raised.
        /// </summary>
        public event EventHandler VisibleChanged;

        public bool Default { get; set; }

        /// <summary>
        /// IsSet, Key, Name and ReportName notify on every assignment, even when the new value
        /// equals the old one.
        /// </summary>
        public bool IsSet
        {
            get { return _IsSet; }
            set
            {
                _IsSet = value;
                OnPropertyChanged("IsSet");
            }
        }

        public string Key
        {
            get { return _Key; }
            set
            {
                _Key = value;
                OnPropertyChanged("Key");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public string ReportName
        {
            get { return reportName; }
            set
            {
                reportName = value;
                OnPropertyChanged("ReportName");
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    OnPropertyChanged("Visible");
                    // Copies the delegate to a local, so a handler that unsubscribes between the
                    // null check and the call cannot cause a null reference.
                    EventHandler handler = VisibleChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public ColSet()
        {

        }
    }
}
