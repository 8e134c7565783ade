using System;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// One entry in ZaoJia_Property.DicProperty. It is looked up by EntryCode within a group key.
    /// </summary>
    [Serializable]
    public class _Property: ModelBase
    {
        private string _Value;

        public string EntryCode { get; set; }

        public int? Category { get; set; }

        public string EntryName { get; set; }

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
            Category = 0;
        }
    }
}
