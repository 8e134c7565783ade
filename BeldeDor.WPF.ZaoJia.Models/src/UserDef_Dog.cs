/*
 * Holds a network address setting made of IsNet, Ip and Port. Each setter stores its value and
 * raises a change notification. Instances compare by value, so equal settings also hash alike.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{  
    public class UserDef_Dog : ModelBase
    {
        private bool _isnet;

        private string _ip;

        private int _port;

        public string Ip
        {
            get { return _ip; }

            set
            {
                _ip = value;
                OnPropertyChanged("Ip");
            }
        }

        public bool IsNet
        {
            get { return _isnet; }

            set
            {
                _isnet = value;
                OnPropertyChanged("IsNet");
            }
        }

        public int Port
        {
            get { return _port; }

            set
            {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        /// <summary>
        /// Equal only when the runtime type, IsNet, Ip and Port all match. string.Equals is
        /// ordinal here, and two null addresses count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!obj.GetType().Equals(this.GetType()))
            {
                return false;
            }
            UserDef_Dog o = (UserDef_Dog) obj;
            if (!IsNet.Equals(o.IsNet) || !string.Equals(Ip, o.Ip))
            {
                return false;
            }
            return Port.Equals(o.Port);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow rather than throw if the
            // project is compiled with overflow checking.
            unchecked
            {
                // Worked example: IsNet true gives 1, a null Ip adds 0 for 1*31 = 31, and Port 80
                // gives 31*31+80 = 1041. A null Ip maps to 0 to agree with Equals, which treats
                // two null addresses as equal.
                int hash = IsNet.GetHashCode();
                hash = hash * 31 + (Ip == null ? 0 : Ip.GetHashCode());
                hash = hash * 31 + Port.GetHashCode();
                return hash;
            }
        }
        
    }

}
