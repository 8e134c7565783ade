/*
 * A single named entry for a bindable list; setting Name raises a Name notification through
 * ModelBase every time, even when the value is unchanged.
 */
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class UserDef_CyDwList : ModelBase
    {
        string _Name;

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
    }
}
