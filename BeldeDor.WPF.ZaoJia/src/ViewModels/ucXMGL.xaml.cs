/*
 * Small predicate classes nested in the view model each keep the values to compare in public
 * fields and expose bool methods that test one record against them. Those fields must be assigned
 * before a method is called, or the comparison reads null. The rest of the file holds plain
 * models: a waiting-dialog view model whose message, progress and indeterminate flag raise change
 * notifications, a file entry whose only notifying property is Index, and a folder entry record.
 */
using C1.WPF.Excel;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

using BeldeDor.WPF.ZaoJia.Views.ProjectViews;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Matches a record as a loose duplicate of item: it must be in category 3 and share Mc and
        /// Dw with item.RcjHz, while Bh and Dej are ignored.
        /// </summary>
        private sealed class RcjHzMatchContext
        {
            public StrcutRcjHz item;

            internal bool MatchesRcj(RcjRecord h)
            {
                return h.RcjLb == 3 && h.Mc == item.RcjHz.Mc && h.Dw == item.RcjHz.Dw;
            }
        }

        private sealed class RcjFullMatchContext
        {
            public StrcutRcjHz item;

            /// <summary>
            /// Stricter than MatchesRcj. The record must also have a non-zero RcjLbMx, and its Bh
            /// and Dej must equal those of item.RcjHz.
            /// </summary>
            internal bool MatchesRcjFull(RcjRecord h)
            {
                return h.RcjLb == 3 && h.RcjLbMx != 0 && h.Bh == item.RcjHz.Bh && h.Mc == item.RcjHz.Mc && h.Dw == item.RcjHz.Dw && h.Dej == item.RcjHz.Dej;
            }
        }

        private sealed class DezcMatchContext
        {
            public StrcutRcjHz currentCl;

            /// <summary>
            /// Requires all nine fields to agree. Xxj is compared with currentCl.ClXxj, while the
            /// other eight fields come from currentCl.RcjHz.
            /// </summary>
            internal bool MatchesDezc(GcItem h)
            {
                return h.DetailInfo.Bh == currentCl.RcjHz.Bh && h.DetailInfo.Mc == currentCl.RcjHz.Mc && h.DetailInfo.Dw == currentCl.RcjHz.Dw && h.DetailInfo.Dej == currentCl.RcjHz.Dej && h.DetailInfo.Xxj == currentCl.ClXxj && h.DetailInfo.RcjLb == currentCl.RcjHz.RcjLb && h.DetailInfo.RcjLbMx == currentCl.RcjHz.RcjLbMx && h.DetailInfo.IsJg == currentCl.RcjHz.IsJg && h.DetailInfo.IsZg == currentCl.RcjHz.IsZg;
            }
        }

        private sealed class SummaryMatcher
        {
            public GroupSum2<DezcGroupKey2<CostItem, string, string, int, string, int>, decimal> item;

            internal bool MatchesYsid(CostItem3 h)
            {
                // The Ysid to look for sits in the grouping key's first component (Key.c), not on
                // the summed value.
                return h.Ysid == item.Key.c.Ysid;
            }
        }

        private sealed class DezcListContext
        {
            public List<CostItem> ListDezctemp;
            public CostItem3 zhystemp;

            internal bool ContainsDezc(CostItem h)
            {
                // Equality is whatever CostItem's Equals provides, and each call scans
                // ListDezctemp linearly, so filtering n items against m entries costs n times m
                // comparisons.
                return ListDezctemp.Contains(h);
            }

            internal bool MatchesZhysDezc(CostItem h)
            {
                // Picks cost items that belong to zhystemp's Ysid and have RcjLb 2; zhystemp must
                // be set first.
                return h.Ysid == zhystemp.Ysid && h.RcjLb == 2;
            }
        }

        private sealed class McFilterContext
        {
            public string mcValue;
            public ucXMGLViewModel owner;

            internal bool MatchesMc(KzGroupInfo h)
            {
                return h.Mc == mcValue;
            }

            internal bool MatchesSelectedMc(GroupInfo h)
            {
                // Reads the combo box's current selection on every call, through owner. If owner
                // is unset or SelectedValue is null, ToString throws a NullReferenceException.
                return h.Mc == owner.projectView.ComboRgzdj.SelectedValue.ToString();
            }
        }

        private sealed class RcjMatchContext
        {
            public RcjRecord item;

            internal bool MatchesChange(StrcutRcjHz h)
            {
                // Compares the New* values recorded on h against item's current values. Only the
                // category comes from h.RcjHz rather than from a New* field.
                return h.NewBh == item.Bh && h.NewMc == item.Mc && h.NewDw == item.Dw && h.NewDej == item.Dej && h.RcjHz.RcjLb == item.RcjLb && h.NewRcjLbMx == item.RcjLbMx;
            }

            internal bool MatchesLockedBz(RcjRecord h)
            {
                // Both conditions must hold: an equal Bz alone does not match unless h is also
                // locked (IsLockHL).
                return h.Bz == item.Bz && h.IsLockHL;
            }
        }
    }


    /// <summary>
    /// Backs the waiting dialog's bindings; the dialog instance passed to the constructor is kept
    /// in waitingTemp.
    /// </summary>
    public class WaitingDlgViewModel : ModelBase, IDisposable
    {
        WaitingDlg waitingTemp;
        public bool BolXianShi = false;

        private string strmsgTemp;

        public string strMsg
        {
            get { return strmsgTemp; }
            set
            {
                // Returning on an equal value keeps bindings from being notified when nothing
                // changed.
                if (strmsgTemp == value)
                {
                    return;
                }
                strmsgTemp = value;
                base.OnPropertyChanged("strMsg");
            }
        }
        private double douProgressTemp;
        public double Progress
        {
            get { return douProgressTemp; }
            set
            {
                if (douProgressTemp == value)
                {
                    return;
                }
                douProgressTemp = value;
                base.OnPropertyChanged("Progress");
                // strProgress is computed from Progress, so both names are raised for its text to
                // refresh.
                base.OnPropertyChanged("strProgress");

            }
        }

        public string strProgress
        {
            get
            {
                // In indeterminate mode no percentage is shown; otherwise, for example, Progress
                // 5.0 gives "5% ".
                if (IsIndeter)
                {
                    return "";
                }
                else
                    return Progress.ToString() + "% ";
            }
            // The assigned value is discarded; setting this property only raises the notification
            // so bindings reread the computed text.
            set
            {
                base.OnPropertyChanged("strProgress");
            }
        }

        private bool isIndeter;
        public bool IsIndeter
        {

            get { return isIndeter; }
            set
            {
                if (isIndeter == value)
                {
                    return;
                }
                isIndeter = value;
                base.OnPropertyChanged("IsIndeter");
            }
        }
        public WaitingDlgViewModel(WaitingDlg _waitingDlg)
        {
            BolXianShi = false;
            waitingTemp = _waitingDlg;
            strMsg = "请稍后...";
            // Assigned through the setter, so Progress and strProgress notifications fire and the
            // text reads "5% ".
            Progress = 5.0;
        }

        public void Dispose()
        {

        }
    }

    /// <summary>
    /// One entry in a file list. Only Index raises a change notification, so later edits to the
    /// name, full name or size are not pushed to bindings.
    /// </summary>
    public class FilesInfo : ModelBase
    {
        private int intXhTemp;
        public int Index
        {
            get { return intXhTemp; }
            set
            {
                if (intXhTemp != value)
                {
                    intXhTemp = value;
                    // The event name matches the property name Index, so bindings to Index
                    // are notified by it.
                    base.OnPropertyChanged("Index");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string strFileNameTemp;
        public string StrFileName { get => strFileNameTemp; set => strFileNameTemp = value; }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string strFileFullNameTemp;
        public string StrFileFullName { get => strFileFullNameTemp; set => strFileFullNameTemp = value; }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double dblSizeTemp;
        public double DblSize { get => dblSizeTemp; set => dblSizeTemp = value; }
    }

    public class FolderItem
    {
        public string filename;
        public string filetype;
        public decimal size;
        public int number;
        /// <summary>
        /// The int size is widened to the decimal field; number is stored as given.
        /// </summary>
        public FolderItem(string filename, string filetype, int size, int number)
        {
            this.filename = filename;
            this.filetype = filetype;
            this.size = size;
            this.number = number;
        }
    }
}
