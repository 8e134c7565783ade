/*
 * Holds save and backup settings for binding, and lets listeners subscribe to a backup callback
 * that fires when the backup interval or the backup switch actually changes. BackupTime and
 * IsBackup skip unchanged values, store the new value, invoke the callback, and then raise the
 * property notification. So handlers see the new value before bound views are told. The callback
 * list is updated without locks through compare-and-swap.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class UserDef_Save : ModelBase
    {
        public delegate void BackUpEvent();

        private string _SavePath;

        private bool _IsBackup;

        private int _BackupTime;

        private int _BackupNum;//备份文件个数

        private bool _IsSave;

        private int _SaveTime;

        private BackUpEvent _backUpEvent;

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
                if (_BackupTime == value)
                {
                    return;
                }
                // A zero interval is ignored, so BackupTime keeps its last nonzero value, while
                // negative values still pass.
                if (value == 0)
                {
                    return;
                }
                _BackupTime = value;
                OnBackUp();
                OnPropertyChanged("BackupTime");
            }
        }

        public bool IsBackup
        {
            get { return _IsBackup; }
            set
            {
                if (_IsBackup == value)
                {
                    return;
                }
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

        public void OnBackUp()
        {
            // With no subscribers this does nothing. A handler that throws stops later handlers
            // and propagates to the calling setter, which leaves the new value stored but not
            // announced.
            if (_backUpEvent != null)
            {
                _backUpEvent();
            }
        }

        public event BackUpEvent BackUpEve
        {
            add
            {
                BackUpEvent oldHandler;
                BackUpEvent curHandler = _backUpEvent;
                // Retry loop: build a combined delegate from the snapshot and publish it only if
                // the field still holds that snapshot. If another thread changed the field
                // meanwhile, CompareExchange returns the newer value and the loop rebuilds from
                // it.
                do
                {
                    oldHandler = curHandler;
                    var newHandler = (BackUpEvent)System.Delegate.Combine(oldHandler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref _backUpEvent, newHandler, oldHandler);
                } while (curHandler != oldHandler);
            }

            remove
            {
                BackUpEvent oldHandler;
                BackUpEvent curHandler = _backUpEvent;
                // Same compare-and-swap retry as add. Removing a handler that was never added
                // leaves the list unchanged.
                do
                {
                    oldHandler = curHandler;
                    var newHandler = (BackUpEvent)System.Delegate.Remove(oldHandler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref _backUpEvent, newHandler, oldHandler);
                } while (curHandler != oldHandler);
            }
        }
    }
}
