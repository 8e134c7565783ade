/*
 * Lets the user review a list of resource records in a grid grouped by a merge key, and mark which
 * ones to lock. The key is the code prefix or the name, chosen by two radio buttons. The caller's
 * list is kept by reference, so every flag and label written here lands on the caller's own
 * records. Construction numbers the records, reads the saved radio choice, then builds the grouped
 * view. Closing writes the choice back to the same ini key. OK sets the window's result flag
 * before closing; Cancel does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BeldeDor.WPF.ZaoJia.Common.Converters;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid;
using Beldedor.CLPrice.Model;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmHbRcjViewModel : ModelBase
    {
        private frmHbRcj _hbrcj;
        ListCollectionView _RCJView;
        public ListCollectionView ListRcjView
        {
            get { return _RCJView; }
            set
            {
                if (_RCJView != value)
                {
                    _RCJView = value;
                    OnPropertyChanged("ListRcjView");
                }
            }
        }
        //关键
        public List<RcjRecord> ListCl;

        public frmHbRcjViewModel(frmHbRcj _hbrcj, List<RcjRecord> _ListRcj)
        {
            this._hbrcj = _hbrcj;
            // Reference assignment, not a copy: the ClID, Bz, PcSm and lock changes below all
            // alter the caller's records.
            this.ListCl = _ListRcj;

            _hbrcj.btnOk.Click += _hbrcj_btnOk_Click;
            _hbrcj.btnCancel.Click += _hbrcj_btnCancel_Click;
            _hbrcj.btn_ZdyHb.Click += btn_ZdyHb_Click;
            _hbrcj.radBm.Click += radBm_Click;
            _hbrcj.radMc.Click += radBm_Click;
            _hbrcj.btnSel.Click += btnSel_Click;
            _hbrcj.btnNoSel.Click += btnNoSel_Click;
            _hbrcj.Closed += _hbrcj_Closed;
            _hbrcj.dg_xmrcj.SetFgDefault(SelectionMode.RowRange);
            _hbrcj.dg_xmrcj.GroupHeaderConverter = new GroupHeaderConverter() { };
            GetDictHel();

            // Gives each record a sequential ClID ("0", "1", ...), which ChuliOneRcj uses to find
            // a record again. Both lock flags start cleared.
            int i = 0;
            foreach (var item in ListCl)
            {
                item.IsLock = false;
                item.IsLockHL = false;
                item.ClID = (i++).ToString();
            }

            // When no two lines share a code, the name grouping is checked here instead of the
            // code grouping.
            if (ListCl.Select(c => c.Bh).Distinct().Count() == ListCl.Count)
            { _hbrcj.radMc.IsChecked = true; }
            // This runs after GetDictHel and the uniqueness check, so the grouping reflects both.
            BindData();
        }

        void btnNoSel_Click(object sender, ExecuteRoutedEventArgs e)
        {
            LockCurColumnLock(false);
        }

        void btnSel_Click(object sender, ExecuteRoutedEventArgs e)
        {
            LockCurColumnLock(true);
        }


        void _hbrcj_Closed(object sender, EventArgs e)
        {
            // Saves the radio choice whether the window closed through OK, Cancel or otherwise.
            _HelLoad();
        }


        void radBm_Click(object sender, RoutedEventArgs e)
        {
            BindData();
        }

        //清碰材料(自定义调条件)
        void btn_ZdyHb_Click(object sender, RoutedEventArgs e)
        {
            // Every record gets the same Bz, so everything falls into one group. With 5 records
            // the label is "碰材料`5个".
            _hbrcj.grpPpYz.Visibility = Visibility.Collapsed;
            //Bz替换为碰材料符号代表 。 方便合并
            foreach (var item in ListCl)
            {
                item.Bz = "碰材料";
            }
            var listPc = ListCl.Select(c => c.Bz).Distinct();

            foreach (string str in listPc)
            {
                var listH = ListCl.Where(c => c.Bz == str).ToList();
                int j = listH.Count;
                foreach (var item in listH)
                {
                    item.PcSm = item.Bz + "`" + j + "个";
                }
            }
         
            ReLoadView();
        }
      


        void _hbrcj_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _hbrcj.Close();
        }

        void _hbrcj_btnOk_Click(object sender, RoutedEventArgs e)
        {
            _hbrcj.m_BolOk = true;
            _hbrcj.Close();
        }

        void BindData()
        {
            foreach (var item in ListCl)
            {
                if (_hbrcj.radBm.IsChecked == true)
                {
                    string[] arrs = item.Bh.Split(new char[] { '_', '`' });
                    // Keeps the text before the first '_' or '`'. For example, "A01_2" and "A01`x"
                    // both give "A01". A Bh with neither character is used whole.
                    item.Bz = arrs[0];
                }
                else
                { item.Bz = item.Mc; }
            }

            var listPc = ListCl.Select(c => c.Bz).Distinct();
            // The group label is the key plus the group size. If three records have key "A01",
            // each gets PcSm "A01`3个". PcSm is what the view groups on.
            foreach (string str in listPc)
            {
                var listH = ListCl.Where(c => c.Bz == str).ToList();
                int j = listH.Count;
                foreach (var item in listH)
                {
                    item.PcSm = item.Bz + "`" + j + "个";
                }
            }

            ReLoadView();
        }
        /// <summary>
        /// 重新刷新CollectionView
        /// </summary>
        void ReLoadView()
        {
            // A new view is built every time. The ListRcjView setter raises a change only when the
            // reference differs, so reusing the old view would not notify the grid.
            ListCollectionView collectionView = new ListCollectionView(ListCl);
            // DeferRefresh holds back the refresh until the grouping is replaced, so the view is
            // refreshed once when the block ends.
            using (collectionView.DeferRefresh())
            {
                if (collectionView.GroupDescriptions != null)
                {
                    collectionView.GroupDescriptions.Clear();
                    collectionView.GroupDescriptions.Add(new PropertyGroupDescription("PcSm"));
                }
            }
            ListRcjView = collectionView;
        }

        /// <summary>
        /// 对单条选中绑定彼此互斥的锁定标识
        /// </summary>
        /// <param name="intlx">1锁定标识 2红蓝锁定标识</param>
        /// <param name="strClID">唯一ID</param>
        public void ChuliOneRcj(int intlx, string strClID)
        {
            // Does nothing while the grid has no selected row.
            if (_hbrcj.dg_xmrcj.Selection.Row < 0)
                return;
            var rcjhz = ListCl.FirstOrDefault(c => c.ClID == strClID);
            if (rcjhz != null)
            {
                // For this record, whichever flag was just set wins and clears the other.
                if (intlx == 1)
                {
                    if (rcjhz.IsLock == true)
                        rcjhz.IsLockHL = false;
                }
                if (intlx == 2)
                {
                    if (rcjhz.IsLockHL == true)
                        rcjhz.IsLock = false;
                }
                // Only one record per Bz group may hold IsLockHL, so the others in the group lose
                // it.
                if (rcjhz.IsLockHL == true)
                {
                    ListCl.Where(h => !h.Equals(rcjhz) && h.Bz == rcjhz.Bz).ForEach(h => h.IsLockHL = false);
                }
                // A sweep over the whole list keeps the two flags exclusive on every record, not
                // only on this one.
                if (intlx == 1)
                {
                    ListCl.Where(h => h.IsLock).ForEach(h => h.IsLockHL = false);
                }
                if (intlx == 2)
                {
                    ListCl.Where(h => h.IsLockHL).ForEach(h => h.IsLock = false);
                }
            }
        }

        private void ChuliLockHl(RcjRecord rcjsel)
        {
            // Applies the same one-IsLockHL-per-group rule as ChuliOneRcj.
            if (rcjsel.IsLockHL == true)
            {
                ListCl.Where(h => !h.Equals(rcjsel) && h.Bz == rcjsel.Bz).ForEach(h => h.IsLockHL = false);
            }
        }

        /// <summary>
        /// 默认
        /// </summary>
        void GetDictHel()
        {
            string inistrz = string.Empty;
            StringBuilder temp = new StringBuilder(255);
            // Reads key IsBm, section CjglHZ, from Ini/cjgl.ini under the application directory.
            // If the key is missing, the default "" leaves the radio buttons as they are.
            DllAPIHelp.GetPrivateProfileString("CjglHZ", "IsBm", "", temp, 255, AppDomain.CurrentDomain.BaseDirectory + "/Ini/cjgl.ini");
            inistrz = temp.ToString();
            if (!string.IsNullOrEmpty(inistrz))
            {
                _hbrcj.radBm.IsChecked = MathExtension.StringToBool(inistrz); _hbrcj.radMc.IsChecked = !_hbrcj.radBm.IsChecked;
            }
            temp = null;
        }

        void _HelLoad()
        {
            // Stores radBm's state as text. Its null (unset) value writes an empty string, which
            // GetDictHel then skips.
            DllAPIHelp.WritePrivateProfileString("CjglHZ", "IsBm", _hbrcj.radBm.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "/Ini/cjgl.ini");
        }

        private void LockCurColumnLock(bool value)
        {
            foreach (RcjRecord item in _hbrcj.dg_xmrcj.SelectedItems)
            {
                item.IsLock = value;
            }

            // Locking takes precedence: any locked record loses IsLockHL.
            ListCl.Where(c => c.IsLock).ForEach(c => c.IsLockHL = false);
        }
    }
}
