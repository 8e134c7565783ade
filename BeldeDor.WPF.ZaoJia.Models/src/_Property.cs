using System;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// One entry in ZaoJia_Property.DicProperty. It is looked up by EntryCode within a group key.
    /// </summary>
    [Serializable]
    public partial class _Property: ModelBase
    {
        private string _Value;

        public string Bm { get; set; }

        public int? Lb { get; set; }

        public string Mc { get; set; }

        public string Value
        {
            get { return _Value; }
            set
            {
                // Raises Value only on a real change. Re-writing the same text is silent.
                if (_Value != value)
                {
                    _Value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public bool IsShow { get; set; }

        public _Property()
        {
            // Category starts at 0 rather than null.
            Lb = 0;
        }
    }
}
