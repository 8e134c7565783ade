/*
 * Holds a list entry with two plain strings and a SelectStr property that notifies only when its
 * value changes; unlike the material models, its getter returns null as stored.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable()]
    public partial class ZaoJia_GC_QfflList : ModelBase
    {
        public string Mc { get; set; }

        string _SelectStr;
        public string SelectStr
        {
            get { return _SelectStr; }
            set
            {
                if (value == _SelectStr) return;
                _SelectStr = value;
                OnPropertyChanged("SelectStr");
            }
        }


        public string Fybh { get; set; }
    }
}
