/*
 * Save and backup settings with change notifications through ModelBase. Changing IsBackup or
 * BackupTime also raises BackUpEve, so a subscriber can react to the new backup settings. The
 * other properties only notify. With no constructor, the flags start false, the numbers start at 0
 * and SavePath starts null.
 */
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Windows;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class UserDef_Save : ModelBase
    {
        string _SavePath;

        public string SavePath
        {
            get { return _SavePath; }
            set { _SavePath = value; OnPropertyChanged("SavePath"); }
        }

        bool _IsBackup;

        public bool IsBackup
        {
            get { return _IsBackup; }
            set 
            {
                // The same value does nothing: no BackUpEve and no notification.
                if(this._IsBackup==value)
                {
                }
                else
                {
                    _IsBackup = value;
                    // The new value is stored first, so a BackUpEve handler that reads IsBackup
                    // sees it; the handler runs before the property notification.
                    this.OnBackUp();
                    OnPropertyChanged("IsBackup"); 
                }
            }
        }

        int _BackupTime;

        public int BackupTime
        {
            get { return _BackupTime; }
            set
            {
                if (this._BackupTime == value)
                {
                }
                else
                {
                    // 0 is ignored: the previous interval stays and nothing fires. Negative values
                    // are still accepted. Because the field starts at 0 and 0 cannot be assigned,
                    // once it is set it cannot go back to 0.
                    if(value==0)
                    {
                        return;
                    }
                    _BackupTime = value;
                    this.OnBackUp();
                    OnPropertyChanged("BackupTime");
                }
            }
        }

        int _BackupNum;

        public int BackupNum
        {
            get { return _BackupNum; }
            // BackupNum, IsSave and SaveTime notify on every assignment, have no range check and
            // never raise BackUpEve.
            set { _BackupNum = value; OnPropertyChanged("BackupNum"); }
        }

        bool _IsSave;

        public bool IsSave
        {
            get { return _IsSave; }
            set { _IsSave = value; OnPropertyChanged("IsSave"); }
        }

        int _SaveTime;

        public int SaveTime
        {
            get { return _SaveTime; }
            set { _SaveTime = value; OnPropertyChanged("SaveTime"); }
        }
        
        /// <summary>
        /// Handlers take no arguments, so they must read the current values from this object
        /// themselves.
        /// </summary>
        public event BackUpEvent BackUpEve;
        public delegate void BackUpEvent();

        /// <summary>
        /// 后台自动备份
        /// </summary>
        public void OnBackUp()
        {
            // With no subscriber this call does nothing.
            if (this.BackUpEve != null)
            {
                this.BackUpEve.Invoke();
            }
        }
    }
}
