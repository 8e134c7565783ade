/*
 * View model for a fee-rate dialog that works directly on the controls of its frmFeiLvTZh view.
 * The constructor attaches handlers to the view, fills the work-type and project-type lists for
 * the project's calculation method, and preselects a work type from the view's selected cost item.
 * Picking a work type refills the category list and the rate rows. Picking a category ensures a
 * work type is selected. BtnOk_Click checks both selections, finds the matching filter entry,
 * writes five strings into the view's listReturn and closes the view. bolXianshi separates setup
 * before the view has loaded from later user changes.
 */
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Models;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Collections.Generic;
using C1.WPF.FlexGrid;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmFeiLvTZhViewModel : ModelBase
    {
        /// <summary>
        /// The view this model reads from and writes to. Every lookup below goes through its
        /// combos, text boxes and gongChengView.
        /// </summary>
        private BeldeDor.WPF.ZaoJia.Views.frmFeiLvTZh _GUI;
        private ObservableCollection<JjcxMx> _jjcxItems;
        /// <summary>
        /// Stays false until the view raises Loaded. While false, a work-type change restores the
        /// category saved for the unit project; once true, it selects the first category instead.
        /// </summary>
        public bool bolXianshi;
        public frmFeiLvTZhViewModel(BeldeDor.WPF.ZaoJia.Views.frmFeiLvTZh _frmfltz)
        {
            bolXianshi = false;
            _GUI = _frmfltz;
            // Work-type and category handlers are attached here, before any list is filled, so
            // selection changes made during setup are handled too.
            _GUI.Loaded += _GUI_Loaded;
            _GUI.CombGzlx.SelectionChanged+=CombGzlx_SelectionChanged;
            _GUI.CombGclb.SelectionChanged+=CombGclb_SelectionChanged;
            JjcxItems = new ObservableCollection<JjcxMx>();
            ListGclb = new ObservableCollection<string>();
            ListXmlx = new ObservableCollection<string>();
           
            // These defaults are returned unchanged by BtnOk_Click if the user does not edit them.
            _GUI.txtGlf.Text = "0%";
            _GUI.txtLr.Text = "0%";
            // Gets the method data for the unit project's ViewIndex and picks the JsffList entry
            // whose eJsff, as an int, equals the parsed Jsff of the first project in gGcList. That
            // entry's filter rows give the distinct Gclx values. First throws if no entry matches,
            // and int.Parse throws on a non-numeric Jsff.
            ListGzlx = GlobalZaoJia.gSet.DeData.GetJjff(_GUI.gongChengView.vm.Dwgc_property.GetValue("Dwgc", "ViewIndex")).JsffList.First(c => (int)c.eJsff == 
                int.Parse(_GUI.gongChengView.vm.xmProject_Data.gGcList[0].GetValue("Gcgk", "Jsff"))).JjcxFlList.Select(h => h.Gclx).Distinct().ToObservableCollection();
            FeiLvSel();

            BeldeDor.WPF.ZaoJia.Common.Extensions.FlexGridExtension.SetFgDefaultShowNum(_GUI.dgfl, C1.WPF.FlexGrid.SelectionMode.CellRange);
            // Replaces the grid's cell factory after the default number display has been set on
            // dgfl.
            _GUI.dgfl.CellFactory = new BeldeDor.WPF.ZaoJia.Views.Fzxs.ShowNumCellFactory();
            //工作类别 
            ListXmlx = GlobalZaoJia.gSet.DeData.LstGzlx.Where(a=>a.Jjff== _GUI.gongChengView.vm.Dwgc_property.GetValue("Dwgc", "ViewIndex")).Select(c => c.Mc).ToObservableCollection();
        }
        private void _GUI_Loaded(object a, RoutedEventArgs b)
        {
            bolXianshi = true;
        }
        #region 计算依据单位工作量表操作
        /// <summary>
        /// 费率选中值改变
        /// </summary>
        private void FeiLvSel()
        {
            // Finds the cost item to use and copies the Gclx of the Jjcx with the same Qfid into
            // SelGzlx. A Qfid of 0, or no matching Jjcx, leaves SelGzlx unchanged.
            Jjcx jjcxlist = null;
            CostItem3 zhystemp = null;
            if(_GUI.SelZhys.Fbcch==0)
            {
                zhystemp = _GUI.SelZhys;

            }
            else
            {
                // A selected item with a non-zero Fbcch is replaced by the first item with Fbcch 0
                // found beneath it. If none exists, the method returns here.
                zhystemp = SelpYcx(_GUI.SelZhys);

            }

            if (zhystemp == null)
                return;
            if (zhystemp.Qfid != 0)
            {
                jjcxlist = GlobalZaoJia.gSet.DeData.GetJjff(_GUI.gongChengView.vm.Dwgc_property.GetValue("Dwgc", "ViewIndex")).JjcxList.FirstOrDefault(h => h.Qfid == zhystemp.Qfid);
              if(jjcxlist!=null)
                    SelGzlx = jjcxlist.Gclx;
            }
        }
        /// <summary>
        /// Depth-first search in child order that returns the first item with Fbcch 0, or null.
        /// Example: a root with Fbcch 1 and children A (Fbcch 2, no children) and B (Fbcch 0): A
        /// yields null, so B is returned.
        /// </summary>
        private CostItem3 SelpYcx(CostItem3 Pycx)
        {
            if (Pycx.Fbcch == 0)
            {
                return Pycx;
            }
            else
            {
                CostItem3 zhystemp = null;
                foreach (CostItem3 s in Pycx.Children)
                {
                    zhystemp = SelpYcx(s);
                    if (zhystemp != null)
                        return zhystemp;
                }
                return zhystemp;
            }
        }
        /// <summary>
        /// 工程类别选中值改变
        /// </summary>
        private void CombGclb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When a category is chosen with no work type selected, the first work type is
            // selected. That raises CombGzlx_SelectionChanged before settlementUnit runs.
            if(_GUI.CombGzlx.SelectedItem==null)
            {
                _GUI.CombGzlx.SelectedIndex = 0;
            }
            settlementUnit();
        }

        /// <summary>
        /// 工作类型选中值改变
        /// </summary>
        private void CombGzlx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(_GUI.CombGzlx.SelectedItem!=null)
            {
                string strgzlx = _GUI.CombGzlx.SelectedItem.ToString();
                List<ItemFilterEntry> jjcxfllist = GlobalZaoJia.gSet.DeData.GetJjff(_GUI.gongChengView.vm.Dwgc_property.GetValue("Dwgc", "ViewIndex")).JsffList.First(c => (int)c.eJsff ==
                    int.Parse(_GUI.gongChengView.vm.xmProject_Data.gGcList[0].GetValue("Gcgk", "Jsff"))).JjcxFlList;
                // The categories are the Lb values of filter rows whose Gclx equals the chosen
                // work type. If there are none, ListGclb keeps its previous contents.
                List<string> gclblist = jjcxfllist.Where(h => h.Gclx == strgzlx).Select(h => h.Lb).ToList();
                if(gclblist.Any())
                {
                    ListGclb = gclblist.Distinct().ToObservableCollection();
                }
                // Only the first row for the chosen work type is used. Its Qfid selects the Jjcx
                // whose LstJjcxMx becomes the rate rows.
                ItemFilterEntry qfid = GlobalZaoJia.gSet.DeData.GetJjff(_GUI.gongChengView.vm.Dwgc_property.GetValue("Dwgc", "ViewIndex")).JsffList.First(c => (int)c.eJsff ==
                    int.Parse(_GUI.gongChengView.vm.xmProject_Data.gGcList[0].GetValue("Gcgk", "Jsff"))).JjcxFlList.FirstOrDefault(h => h.Gclx == strgzlx);
                //设置工程类别
                if (qfid != null)                
                {
                    Jjcx jujcx = GlobalZaoJia.gSet.DeData.GetJjff(_GUI.gongChengView.vm.Dwgc_property.GetValue("Dwgc", "ViewIndex")).JjcxList.FirstOrDefault(h => h.Qfid == qfid.Qfid);
                    if (jujcx != null)
                    {
                        //费率
                        JjcxItems = jujcx.LstJjcxMx.ToObservableCollection();

                    }
                }
                if(_GUI.CombGclb.SelectedItem==null)
                {
                    if (!bolXianshi)
                    {
                        // During setup, the category saved in the unit project's gJjcxList under
                        // the same Qfid is reselected.
                        var setLb = _GUI.gongChengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Qfid==qfid.Qfid);
                        if (setLb != null)
                        {
                            _GUI.CombGclb.SelectedItem = setLb.Gclb;
                        } 
                    }
                    else
                    {
                        _GUI.CombGclb.SelectedIndex = 0;
                    }
                }
                settlementUnit();
            }
        }
        #endregion


        public ObservableCollection<JjcxMx> JjcxItems
        {
            get
            {
                return _jjcxItems;
            }
            set
            {
                // The comparison is by reference, so only assigning a different collection raises
                // a notification. Adding or removing rows is reported by the ObservableCollection
                // itself.
                if (_jjcxItems != value)
                {
                    _jjcxItems = value;
                    OnPropertyChanged("JjcxItems");
                }
            }
        }
        private string selGzlx;
        /// <summary>
        /// 工作类型
        /// </summary>
        public string SelGzlx
        {
            get
            {
                return selGzlx;
            }
            set
            {
                if (selGzlx != value)
                {
                    selGzlx = value;
                    OnPropertyChanged("SelGzlx");
                }
            }
        }
        private ObservableCollection<string> listGclb;
        /// <summary>
        /// 工程类别
        /// </summary>
        public ObservableCollection<string> ListGclb
        {
            get
            {
                return listGclb;
            }
            set
            {
                if (listGclb != value)
                {
                    listGclb = value;
                    OnPropertyChanged("ListGclb");
                }
            }
        }
        private ObservableCollection<string> listGzlx;
        /// <summary>
        /// 工作类型
        /// </summary>
        public ObservableCollection<string> ListGzlx
        {
            get
            {
                return listGzlx;
            }
            set
            {
                if (listGzlx != value)
                {
                    listGzlx = value;
                    OnPropertyChanged("ListGzlx");
                }
            }
        }
        private ObservableCollection<string> listXmlx;
        /// <summary>
        /// 项目类型
        /// </summary>
        public ObservableCollection<string> ListXmlx
        {
            get
            {
                return listXmlx;
            }
            set
            {
                if (listXmlx != value)
                {
                    listXmlx = value;
                    OnPropertyChanged("ListXmlx");
                }
            }
        }
        /// <summary>
        /// 计算单位数据
        /// </summary>
        private void settlementUnit()
        {
            string strgclb=string.Empty;
            string strgzlx=string.Empty;
            // Both combos need a selection; otherwise nothing is read.
            if (_GUI.CombGclb.SelectedItem == null)
                return;
            if (_GUI.CombGzlx.SelectedItem == null)
                return;
            strgclb = _GUI.CombGclb.SelectedItem.ToString();
            strgzlx = _GUI.CombGzlx.SelectedItem.ToString();
        }
       
        /// <summary>
        /// 确定按钮 
        /// </summary>
        public void BtnOk_Click()
        {
            // The list is cleared first, so it is empty if either validation below ends the method
            // early.
            _GUI.listReturn.Clear();
            string strgclb=string.Empty;
            string strgzlx=string.Empty;
            // A combo with no selection shows the selection warning.
            if (_GUI.CombGclb.SelectedItem == null || _GUI.CombGzlx.SelectedItem == null)
            {
                MessageBox.Show("请选择工作类别及工程类别", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            strgclb = _GUI.CombGclb.SelectedItem.ToString();
            strgzlx = _GUI.CombGzlx.SelectedItem.ToString();
            // The entry must match the selected work type and have an Mc equal to the text of
            // string-table entry 162308. The selected category text is not part of this match.
            ItemFilterEntry qfid = GlobalZaoJia.gSet.DeData.GetJjff(_GUI.gongChengView.vm.Dwgc_property.GetValue("Dwgc", "ViewIndex")).JsffList.First(c => (int)c.eJsff ==
                                                                                                 int.Parse(_GUI.gongChengView.vm.xmProject_Data.gGcList[0].GetValue("Gcgk", "Jsff"))).
                                                                                                 JjcxFlList.FirstOrDefault(h => h.Gclx == strgzlx && h.Mc == StringTable.StringLookup.GetString(162308));
            // No matching entry shows the same warning as an empty selection and keeps the dialog
            // open.
            if (qfid == null)
            {
                MessageBox.Show("请选择工作类别及工程类别", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // Values are added in a fixed order: Qfid, category text, project-type text, the Glf
            // text and the Lr text.
            _GUI.listReturn.Add(qfid.Qfid.ToString());
            _GUI.listReturn.Add(_GUI.CombGclb.Text);
            _GUI.listReturn.Add(_GUI.CombXmlx.Text);
            _GUI.listReturn.Add(_GUI.txtGlf.Text);
            _GUI.listReturn.Add(_GUI.txtLr.Text);
            _GUI.Close();
        }
    }
}
