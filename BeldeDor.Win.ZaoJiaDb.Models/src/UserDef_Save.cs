/*
 * Holds the save and backup settings and raises PropertyChanged when they are set. Changing
 * IsBackup or BackupTime also raises BackUpEve just before that notification, so a subscriber can
 * react to the backup schedule. The other properties only notify, and they do so even for an
 * unchanged value.
 */
namespace BeldeDor.Win.ZaoJiaDb.Models
{
    /// <summary>
    /// 文件保存路径
    /// </summary>
    public class UserDef_Save : ModelBase
    {
        public delegate void BackUpEvent();
        public event BackUpEvent BackUpEve;
        private string _SavePath;
        private bool _IsBackup;
        private int _BackupTime;
        private int _BackupNum;
        private bool _IsSave;
        private int _SaveTime;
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
                // An unchanged interval returns early, so neither BackUpEve nor PropertyChanged
                // fires.
                if (_BackupTime == value)
                    return;
                // Zero is refused silently and the old interval stays, so setting 0 after 5 leaves
                // 5. Negative values still pass.
                if (value == 0)
                    return;
                _BackupTime = value;
                // The field is already updated here, so a BackUpEve handler that reads BackupTime
                // sees the new interval.
                OnBackUp();
                OnPropertyChanged("BackupTime");
            }
        }

        public bool IsBackup
        {
            get { return _IsBackup; }
            set
            {
                // As with BackupTime, an unchanged value raises nothing. Unlike BackupTime, both
                // true and false are accepted.
                if (_IsBackup == value)
                    return;
                _IsBackup = value;
                OnBackUp();
                OnPropertyChanged("IsBackup");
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
        /// <summary>
        /// Public, so a caller can raise BackUpEve without changing a setting. It does nothing when
        /// no handler is attached.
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
