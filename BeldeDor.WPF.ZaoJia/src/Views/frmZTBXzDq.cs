/*
 * Lets the user pick one entry from the filter list that GcFuctionHelper.GetZtbFilters returns.
 * Each entry's display Name is rebuilt according to the mode string Cz. The constructor loads the
 * list and fills the combo box. The first selection comes from matching the first project item's
 * "第二类费用标识" value against each Keyword. Every selection change copies the chosen Keyword into
 * strDiQu and the static m_strDiQu_remember, so that static value outlives the window. OK flags
 * the chosen filter and sets bolOk. Exit leaves bolOk false.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmZTBXzDq : RibbonWindow
    {
        public List<ZtbFilter> ListztbFilter
        {
            get
            {
                return _ztbFilter;
            }
        }
        public XmProject_Data XmProject;
        public string strDiQu = string.Empty;
        public static string m_strDiQu_remember = string.Empty;
        private List<ZtbFilter> _ztbFilter = null;
        public bool bolOk = false;

        public frmZTBXzDq(XmProject_Data _XmProject, string Cz)
        {
            InitializeComponent();
            XmProject = _XmProject;
            _ztbFilter = GcFuctionHelper.GetZtbFilters();
            fillcombo(Cz);
        }  
        private void fillcombo(string a) 
        {
            // Attached before any item is added or selected, so the initial selection set at the
            // end of this method already fills strDiQu and m_strDiQu_remember.
            combXzDq.SelectionChanged +=combXzDq_SelectionChanged;
            foreach (var ztbFilter in _ztbFilter)
            {
                if (a=="工程量清单")
                {
                    // In 工程量清单 mode, entries with no KzjFilter are left out of the combo box, so
                    // it can hold fewer items than _ztbFilter. Under any mode string other than
                    // the three checked here, Name is left as loaded.
                    if (string.IsNullOrEmpty(ztbFilter.KzjFilter))
                        continue;
                    else
                        ztbFilter.Name = ztbFilter.Keyword + "匹配【datanet】;"+ztbFilter.KzjFilter+ @"\定额.mdb ";
                }
                if (a == "招标数据包")
                {
                    ztbFilter.Name = ztbFilter.Keyword + "匹配【datanet】;" + ztbFilter.ZbFilter + @"\定额.mdb ";
                }               
                if (a == "投标报价包")
                {
                    ztbFilter.Name = ztbFilter.Keyword + "匹配【datanet】;" + ztbFilter.TbFilter + @"\定额.mdb ";
                }                
                combXzDq.Items.Add(ztbFilter);
            }
            // Reads from the first entry of gGcList, so the project must hold at least one item
            // here.
            var strTemp = XmProject.gGcList[0].GetValue("第二类费用标识", "自动匹配外部定额库");
            var matched = _ztbFilter.FirstOrDefault(h => h.Keyword == strTemp);
            if (matched != null)
            {
                // A level-3 match in 工程量清单 mode is not selected. The first combo item is chosen
                // instead, if there is one.
                if (matched.Level == 3 && a== "工程量清单")
                {
                    if (combXzDq.Items.Count>0)
                        combXzDq.SelectedIndex = 0;
                }
                else
                    combXzDq.SelectedItem = matched;
            }
            else
            {
                if (combXzDq.Items.Count > 0)
                    combXzDq.SelectedIndex = 0;
            }
        }
        private void combXzDq_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            getCombValue();
        }
        private string getCombValue() 
        {
            if (this.combXzDq != null && this.combXzDq.SelectedItem != null)
            {
                var strTemp = combXzDq.SelectedItem as ZtbFilter;
                if (strTemp != null)
                {
                    m_strDiQu_remember = strTemp.Keyword;
                    strDiQu = strTemp.Keyword;
                    return strDiQu;
                }
            }
            // With nothing selected, strDiQu and m_strDiQu_remember keep their previous values.
            return "";
        }
      
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            getCombValue();
            // Sets IsCheck true only on the selected filter and false on all the others. If
            // nothing is selected, every filter ends up false.
            _ztbFilter.ForEach(f => f.IsCheck = f == combXzDq.SelectedItem);
            bolOk = true;
            this.Close();
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            // Exit still records the current selection in strDiQu and m_strDiQu_remember, but
            // bolOk stays false so the caller can tell it was not confirmed.
            getCombValue();
            this.Close();
        }
    }
}
