/*
 * Holds one column's settings (key, name, visibility and two flags) and reports changes through
 * the base class's OnPropertyChanged, while Visible also raises its own VisibleChanged event.
 */
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
using System;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJia.Models
{
    public class  ColSet : ModelBase
    {
        private string m_StrQdgf;
        private bool dg;
        /// <summary>
        /// Unlike the other properties, Default raises no change notification when assigned.
        /// </summary>
        public bool Default
        {
            get { return this.dg; }
            set { this.dg = value; }
        }
        private bool _IsSet;
        private  EventHandler _VisibleChanged;
        private string name;
        private bool visible;

        public bool IsSet
        {
            get { return _IsSet; }
            set
            {
                _IsSet = value;
                OnPropertyChanged("IsSet");
            }
        }

        public string Key
        {
            get { return m_StrQdgf; }
            set
            {
                m_StrQdgf = value;
                OnPropertyChanged("Key");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
             
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>The report (grid) whose columns this entry sets; read from the settings like the others.</summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Handlers are kept in a private delegate field so the Visible setter can invoke them
        /// directly.
        /// </summary>
        public event EventHandler VisibleChanged{add { _VisibleChanged += value; } remove { _VisibleChanged -= value; }}
        

        public bool Visible
        {
            get { return visible; }
            set
            {
                // Assigning the current value does nothing; setting true twice raises
                // VisibleChanged once.
                if (visible != value)
                {
                    visible = value;
                    OnPropertyChanged("Visible");
                    // VisibleChanged fires after the property-change notification and is skipped
                    // when no handler is attached.
                    if (_VisibleChanged != null)
                        _VisibleChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
