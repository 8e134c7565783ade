/*
 * Holds a connection setting made of a network flag, an address and a port, and raises a change
 * notice whenever any of them is set. Equals and GetHashCode both use all three values, so two
 * instances with the same values compare equal and share a hash.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace BeldeDor.Win.ZaoJiaSJ.Models {
    public class UserDef_Dog : ModelBase {
        private bool _isnet;
        private string _ip;
        private int _port;
        public string Ip {
            get { return _ip; }
            set {
                _ip = value;
                // Raised on every assignment, even an unchanged value.
                OnPropertyChanged("Ip");
            }
        }

        public bool IsNet {
            get { return _isnet; }
            set {
                _isnet = value;
                OnPropertyChanged("IsNet");
            }
        }

        public int Port {
            get { return _port; }
            set {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        public UserDef_Dog() { }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            else if (!obj.GetType().Equals(GetType())) {
                return false;
            }
            else {
                UserDef_Dog ins = (UserDef_Dog)obj;
                // Static string.Equals tolerates a null Ip; two null addresses count as equal.
                if (!IsNet.Equals(ins.IsNet) || !string.Equals(Ip, ins.Ip)) {
                    return false;
                }
                return Port.Equals(ins.Port);
            }
        }

        public override int GetHashCode() {
            // Overflow wraps instead of throwing. Example: IsNet true hashes to 1, a null Ip adds
            // 0, and Port 80 gives (1*31+0)*31+80 = 1041.
            unchecked {
                int hash = IsNet.GetHashCode();
                hash = hash * 31 + (Ip == null ? 0 : Ip.GetHashCode());
                hash = hash * 31 + Port.GetHashCode();
                return hash;
            }
        }
    }
}
