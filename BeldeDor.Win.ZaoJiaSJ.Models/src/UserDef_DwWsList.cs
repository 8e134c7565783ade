/*
 * A named entry with an integer ws held between 0 and 8; both properties raise change
 * notifications through ModelBase.
 */
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Windows;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class UserDef_DwWsList : ModelBase
    {
        private string _Name;
        private int _ws;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name");}
        }

        public int ws
        {
            get { return _ws; }
            set
            {
                // Out-of-range values are dropped silently: setting 9 or -1 keeps the old value
                // and raises no notification.
                if(value >= 0 && value <= 8)
                {
                    _ws = value;
                    OnPropertyChanged("ws");
                }
            }
        }
    }
}
