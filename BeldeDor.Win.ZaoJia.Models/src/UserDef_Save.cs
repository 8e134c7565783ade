/*
 * Holds save-path, auto-save and backup settings for binding. A change to IsBackup or BackupTime
 * calls OnBackUp, which raises BackUpEve before the PropertyChanged notification, so a subscriber
 * can react to the new backup settings. The other properties store the value and notify on every
 * assignment.
 */
using System.Runtime.Serialization.Formatters.Binary;

namespace BeldeDor.Win.ZaoJia.Models
{
    public class UserDef_Save : ModelBase
    {


        string _SavePath;
        bool _IsBackup;
        int _BackupTime;
        int _BackupNum;
        bool _IsSave;
        int _SaveTime;


        public int BackupNum
        {
            get { return _BackupNum; }
            set
            {
                _BackupNum = value;
                OnPropertyChanged("BackupNum");
            }
        }
        public int BackupTime
        {
            get { return _BackupTime; }
            set
            {
                // Both an unchanged value and 0 are ignored with no event, so once the interval
                // holds a nonzero value it can never be set back to 0.
                if (_BackupTime != value)
                {
                    if (value != 0)
                    {
                        _BackupTime = value;
                        OnBackUp();
                        OnPropertyChanged("BackupTime");
                    }
                }
            }
        }

        public bool IsBackup
        {
            get { return _IsBackup; }
            set
            {
                if (_IsBackup != value)
                {
                    // The value is stored before OnBackUp runs, so a BackUpEve handler that reads
                    // IsBackup sees the new value.
                    _IsBackup = value;
                    OnBackUp();
                    OnPropertyChanged("IsBackup");
                }
            }
        }

        public bool IsSave
        {
            get { return _IsSave; }
            set
            {
                _IsSave = value;
                OnPropertyChanged("IsSave");
            }
        }
        public string SavePath
        {
            get { return _SavePath; }
            set
            {
                _SavePath = value;
                OnPropertyChanged("SavePath");
            }
        }
        
        public int SaveTime
        {
            get { return _SaveTime; }
            set
            {
                _SaveTime = value;
                OnPropertyChanged("SaveTime");
            }
        }


        public delegate void BackUpEvent();

        public event BackUpEvent BackUpEve;


        public UserDef_Save()
        {

        }
        /// <summary>
        /// This is public, so callers can also raise BackUpEve directly; with no subscribers it
        /// does nothing.
        /// </summary>
        public void OnBackUp()
        {
            if (BackUpEve != null)
            {
                BackUpEve();
            }
        }
    }
}
