/*
 * Holds one name in the list of common units and raises PropertyChanged on every assignment, even
 * when the value is unchanged.
 */
namespace BeldeDor.Win.ZaoJiaDb.Models
{
    /// <summary>
    /// 常用单位
    /// </summary>
    public class UserDef_CyDwList : ModelBase
    {
        private string _Name;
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
