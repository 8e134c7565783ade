/*
 * Holds the 加密锁 settings: whether it is networked, its IP and its port. Each assignment raises
 * PropertyChanged, even for an equal value. Equals and GetHashCode both work from these three
 * values, so two instances with the same settings compare equal and hash alike.
 */
using System;

namespace BeldeDor.Win.ZaoJiaDb.Models
{
    public class UserDef_Dog : ModelBase
    {
        private bool _isnet;
        /// <summary>
        /// 加密锁地址
        /// </summary>
        private string _ip;
        private int _port;
        /// <summary>
        /// 加密锁IP
        /// </summary>
        public string Ip
        {
            get { return _ip; }
            set
            {
                _ip = value;
                OnPropertyChanged("Ip");
            }
        }
        /// <summary>
        /// 是否为网络加密锁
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
        /// 加密锁端口号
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

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Requires exactly the same runtime type, so a subclass instance never equals a base
            // instance even when all three values match.
            if (!obj.GetType().Equals(GetType()))
                return false;

            UserDef_Dog value = (UserDef_Dog)obj;
            if (!IsNet.Equals(value.IsNet))
                return false;

            // The static string.Equals compares ordinally and treats two null IPs as equal.
            if (!string.Equals(Ip, value.Ip))
                return false;

            if (!Port.Equals(value.Port))
                return false;

            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the values in the same order Equals checks them, multiplying by 31 at each
                // step, and unchecked lets the product wrap instead of throwing. All three values
                // can be changed, so changing one after the object is stored as a dictionary key
                // or hash-set item leaves it under the old hash.
                int hash = IsNet.GetHashCode();
                hash = hash * 31 + (Ip == null ? 0 : Ip.GetHashCode());
                hash = hash * 31 + Port.GetHashCode();
                return hash;
            }
        }
    }
}
