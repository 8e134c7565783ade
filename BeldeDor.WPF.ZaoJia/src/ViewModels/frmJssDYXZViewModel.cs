/*
 * Fills a selection grid with cost items, each followed by rows for its quantity calculation
 * formulas, and copies the rows the user marks into the window's m_listZM list. The constructor
 * wires the window's buttons and its Loaded event. Loaded runs GetListDate, which builds
 * ListXmtree. The option and select buttons set IsSel, and the OK button appends the marked item
 * rows to m_listZM and closes the window. Every row with Fbcch -1 is a formula row, and the option
 * buttons and OK skip it.
 */
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using System.Xml.XPath;
using C1.WPF.FlexGrid;
using Microsoft.Win32;
using C1.WPF.Extended;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmJssDYXZViewModel : ModelBase
    {

        #region 
        /// <summary>
        /// The window stays attached to this view model, and every handler reads its grid, its
        /// m_Dwgc data or its m_listZM list through this field.
        /// </summary>
        private ZoneSelectWindow _jsszhys;
        #endregion

        #region 属性
        private ObservableCollection<CostItem3> _ListXmtree;

        /// <summary>
        /// Item rows come first, each followed by its formula rows. The setter does nothing when
        /// given the same reference and raises a change notice otherwise.
        /// </summary>
        public ObservableCollection<CostItem3> ListXmtree
        {
            get { return _ListXmtree; }
            set
            {
                if (_ListXmtree == value) return;
                _ListXmtree = value;
                this.OnPropertyChanged(() => ListXmtree);
            }
        }

        #endregion
        public frmJssDYXZViewModel(ZoneSelectWindow _jssxz)
        {
            this._jsszhys = _jssxz;
            // The collection must exist before Loaded fires, because GetListDate only adds to it
            // and never creates it.
            this.ListXmtree = new BindableCollection<CostItem3>();
            // ListBox selection mode lets the user pick several rows in the grid, which
            // CmdSelectQY_Click then marks.
            this._jsszhys.dg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.ListBox);
            this._jsszhys.Loaded += _jsszhys_Loaded;
            this._jsszhys.CmdClearQY.Click += CmdClearQY_Click;
            this._jsszhys.CmdSelectQY.Click += CmdSelectQY_Click;
            this._jsszhys.Cmdok.Click += Cmdok_Click;
            this._jsszhys.CmdExit.Click += CmdExit_Click;
            this._jsszhys.OptAll.Click += OptAll_Click;
            this._jsszhys.OptQD.Click += OptQD_Click;
            this._jsszhys.OptZM.Click += OptZM_Click;
        }

        private void OptZM_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Formula rows are filtered out, so their IsSel keeps its value. Among item rows,
                // Fbcch 0 becomes selected and any other value, such as 5, is cleared.
                foreach (var item in ListXmtree.Where(h => h.Fbcch != -1))
                {
                    if (item.Fbcch == 0)
                    {
                        item.IsSel = true;
                    }
                    else
                    {
                        item.IsSel = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void OptQD_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as OptZM_Click, but it selects the rows whose Fbcch is 5.
                foreach (var item in ListXmtree.Where(h => h.Fbcch != -1))
                {
                    if (item.Fbcch == 5)
                    {
                        item.IsSel = true;
                    }
                    else
                    {
                        item.IsSel = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void OptAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Marks every item row and leaves the formula rows as they are.
                foreach (var item in ListXmtree.Where(h => h.Fbcch != -1))
                {
                 item.IsSel = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private void CmdExit_Click(object sender, RoutedEventArgs e)
        {
            _jsszhys.Close();
        }

        private void Cmdok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Formula rows that were marked through the grid are still left out here. Rows are
                // appended to whatever m_listZM already holds.
                foreach (var item in ListXmtree.Where(h => h.Fbcch != -1 && h.IsSel))
                {
                    this._jsszhys.m_listZM.Add(item);
                }
                this._jsszhys.Close();
            }
            catch (Exception)
            {
               
            }
        }

        private void CmdSelectQY_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only sets marks and never clears them. If a cast fails, the exception is
                // swallowed, and the rows marked before it stay marked.
                foreach (var item in this._jsszhys.dg_zhys.SelectedItems)
                {
                    ((CostItem3)item).IsSel = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private void CmdClearQY_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike the option buttons, this also clears the formula rows.
                foreach (var item in ListXmtree)
                {
                    item.IsSel = false;
                }
            }
            catch (Exception)
            {
            }

        }

        private void _jsszhys_Loaded(object sender, RoutedEventArgs e)
        {
            GetListDate();
        }

        /// <summary>
        /// 取得列表数据
        /// </summary>
        private void GetListDate()
        {
            try
            {
              // Union drops elements that compare equal under the element type's default equality,
              // so an item present in both sources appears once.
              var  zm_lab_Ys = this._jsszhys.m_Dwgc.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch != -1).Union(
               this._jsszhys.m_Dwgc.dwgc_data.gZhys.gDicDjCsxm.Where(h => h.Fbcch != -1)).ToList();

                

                foreach (var item in zm_lab_Ys)
                {
                    // A new row is built, so toggling IsSel in the grid changes this copy rather
                    // than the source item.
                    CostItem3 _oZhys = new CostItem3();

                    _oZhys.Fbcch = item.Fbcch;
                    _oZhys.IsSel = false;
                    _oZhys.Xh = item.Xh;
                    _oZhys.Zybj = item.Zybj;
                    _oZhys.Bh = item.Bh;
                    _oZhys.Zhmc = item.Zhmc;
                    _oZhys.Mc = item.Mc;
                    _oZhys.Tzbz = item.Tzbz;
                    _oZhys.Qdtz = item.Qdtz;
                    _oZhys.Zhdj = item.Zhdj;
                    _oZhys.Zhhj = item.Zhhj;
                    _oZhys.Dw = item.Dw;
                    _oZhys.Yssl = item.Yssl;
                    _oZhys.Cysl = item.Cysl;
                    _oZhys.ListGclJss = item.ListGclJss;

                    // The item is added before its formulas so that they follow it directly in the
                    // grid.
                    ListXmtree.Add(_oZhys);
                    //读取工程量计算式
                    if (item.ListGclJss.Count > 0)
                    {
                        // Entries whose Jss, Wz and Mc are all empty are skipped.
                        foreach (var vItem in item.ListGclJss.Where(h => !string.IsNullOrEmpty(h.Jss) || !string.IsNullOrEmpty(h.Wz) || !string.IsNullOrEmpty(h.Mc)))
                        {
                            CostItem3 _oZhys_jss = new CostItem3();
                            _oZhys_jss.Fbcch = -1;
                            _oZhys_jss.IsSel = false;
                            // The number is the 1-based position in the whole ListGclJss, so
                            // skipped entries still count. For example, if entry 0 is empty and
                            // entry 1 is kept, Zybj is "2".
                            _oZhys_jss.Zybj = (item.ListGclJss.IndexOf(vItem) + 1).ToString();
                            _oZhys_jss.Bh = vItem.Wz;
                            _oZhys_jss.Tzbz = vItem.Mc;
                            _oZhys_jss.Mc = vItem.Jss;
                            // The Dw column is reused to show Xtsl as text.
                            _oZhys_jss.Dw = vItem.Xtsl.ToString();
                            _oZhys_jss.Yssl = vItem.Sl;

                            ListXmtree.Add(_oZhys_jss);
                        }
                    }
                    
                }                   
                
            }
            catch (Exception)
            {

                 // Any failure stops loading. Rows added before it stay in ListXmtree.
                 MessageBox.Show("工程量计算式错误！", "导入工料简称", MessageBoxButton.OK, MessageBoxImage.Information);
            }



        }
    }
}
