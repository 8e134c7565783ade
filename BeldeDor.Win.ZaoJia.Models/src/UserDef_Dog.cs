/*
 * Holds the hardware-key connection choice (local or network key, plus IP and port) and notifies
 * bindings on every assignment; equality compares all three settings, and the hash code combines
 * the same three, so equal instances hash alike.
 */
using System;

namespace BeldeDor.Win.ZaoJia.Models
{
    /// <summary>
    /// 加密狗相关类
    /// </summary>
    public class UserDef_Dog : ModelBase
    {
        bool _isnet;
        string _ip;
        int _port;

        /// <summary>
        /// IP
        /// </summary>
        public String Ip
        {
            get { return _ip; }
            set
            {
                // There is no old-versus-new check, so assigning the same address still raises
                // PropertyChanged; IsNet and Port behave the same way.
                _ip = value;
                OnPropertyChanged("Ip");
            }
        }
        /// <summary>
        /// 是否选择网络狗
        /// </summary>
        public bool IsNet
        {
            get { return _isnet; }
            set
            {
                _isnet = value;
                OnPropertyChanged("IsNet");
            }
        }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port
        {
            get { return _port; }
            set
            {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        public UserDef_Dog() { }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Requires the exact same runtime type, so a derived instance never equals a base one
            // even when its fields match.
            if (!obj.GetType().Equals(this.GetType()))
            {
                return false;
            }
            UserDef_Dog source = (UserDef_Dog)obj;
            // string.Equals treats two null addresses as equal and compares case-sensitively.
            if (!IsNet.Equals(source.IsNet) || !string.Equals(Ip, source.Ip))
            {
                return false;
            }
            return Port.Equals(source.Port);
        }

        public override int GetHashCode()
        {
            // Overflow from the multiply-by-31 steps wraps instead of throwing, and a null Ip adds
            // 0.
            unchecked
            {
                int hash = IsNet.GetHashCode();
                hash = hash * 31 + (Ip == null ? 0 : Ip.GetHashCode());
                hash = hash * 31 + Port.GetHashCode();
                return hash;
            }
        }
    }
}
