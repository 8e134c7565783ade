/*
 * Holds one Name value for binding; setting it stores the value and raises a change notification
 * named "Mc".
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public partial class UserDef_CyDwList : ModelBase
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Mc");
            }
        }
    }
}
