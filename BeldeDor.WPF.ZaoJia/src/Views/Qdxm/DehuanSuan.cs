/*
 * A bindable record with Code, Coefficient, Result, Name and a dropdown-open flag. Each of these
 * five setters raises ModelBase.OnPropertyChanged only when the value really changes, so bound
 * views refresh without redundant notifications. OldHs, Label, TypeName and ParentTypeName are
 * plain fields behind properties. They raise no notification, so a bound control will not update
 * when one of them is set. Their backing fields are hidden from debugger variable windows.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System.Diagnostics;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class DeHuanSuan : ModelBase
    {
        private string m_Bh = null;
        public string Code
        {
            get
            {
                return m_Bh;
            }
            set
            {
                // Skipping equal values prevents repeated change events when two-way bindings
                // write the same value back.
                if (m_Bh != value)
                {
                    m_Bh = value;
                    this.OnPropertyChanged("Code");
                }
            }
        }

        private decimal? m_Bzxs = null;
        public decimal? Coefficient
        {
            get
            {
                return m_Bzxs;
            }
            set
            {
                // The comparison is a lifted decimal comparison: null equals null, and 1.0m equals
                // 1.00m, so setting 1.00m over 1.0m raises no notification.
                if (m_Bzxs != value)
                {
                    m_Bzxs = value;
                    this.OnPropertyChanged("Coefficient");
                }
            }
        }

        private object m_Hs;
        public object Result
        {
            get
            {
                return m_Hs;
            }
            set
            {
                // Result is typed object, so != compares references. A newly boxed value equal in
                // content, such as a fresh boxed 5 replacing another boxed 5, still raises the
                // notification.
                if (m_Hs != value)
                {
                    m_Hs = value;
                    this.OnPropertyChanged("Result");
                }
            }
        }

        private string m_Mc;
        public string Name
        {
            get
            {
                return m_Mc;
            }
            set
            {
                if (m_Mc != value)
                {
                    m_Mc = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        private bool m_isdropdownopen;
        public bool isdropdownopen
        {
            get
            {
                return m_isdropdownopen;
            }
            set
            {
                if (m_isdropdownopen != value)
                {
                    m_isdropdownopen = value;
                    // The raised name must match the property name exactly, including its lower
                    // case, or bindings to it will not refresh.
                    this.OnPropertyChanged("isdropdownopen");
                }
            }
        }

        /// <summary>
        /// DebuggerBrowsable(Never) hides only the field in debugger views; the OldHs property is
        /// still shown.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object oldHs;
        public object OldHs
        {
            get
            {
                return oldHs;
            }
            // No change notification is raised here, unlike the five properties above.
            set
            {
                oldHs = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string lb;
        public string Label
        {
            get
            {
                return lb;
            }
            set
            {
                lb = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string thmc;
        public string TypeName
        {
            get
            {
                return thmc;
            }
            set
            {
                thmc = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string zthmc;
        public string ParentTypeName
        {
            get
            {
                return zthmc;
            }
            set
            {
                zthmc = value;
            }
        }
    }
}
