/*
 * Backs a dialog that lists labour-rate groups and lets the user pick one. The constructor sets
 * the window's grid to whole-row selection, hooks the OK button and fills RgjjKzItems with the
 * global groups whose Mc equals jjyj. OK copies the selected row's item into SelectedItem and
 * closes the window, so callers read SelectedItem or mRgf afterwards. Both stay null if nothing
 * was chosen.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanzeRgjjViewModel : ModelBase
    {
        private DailyLaborWindow _xzpbview;
        private ObservableCollection<KzGroupInfo> _rgjjkz;
        private KzGroupInfo _rgf;
        public ObservableCollection<KzGroupInfo> RgjjKzItems
        {
            get { return _rgjjkz; }
            set
            {
                if (_rgjjkz != value)
                {
                    _rgjjkz = value;
                    OnPropertyChanged("RgjjKzItems");
                }
            }
        }
        // The chosen labour rate, as the summary views read it.
        public KzGroupInfo mRgf => SelectedItem;
        public KzGroupInfo SelectedItem
        {
            get { return _rgf; }
            set
            {
                if (_rgf != value)
                {
                    _rgf = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }
        public frmXuanzeRgjjViewModel(DailyLaborWindow _xzpbview, string jjyj)
        {
            this._xzpbview = _xzpbview;
            this._xzpbview.DetailGrid.SetFgDefault(SelectionMode.Row);
            this._xzpbview.DetailGrid.CellFactory = new ShowNumCellFactory();
            this._xzpbview.OkButton.Click += (s, e) => btnOk_Click();
            this.RgjjKzItems = new ObservableCollection<KzGroupInfo>();
            // The match on Mc is exact, so an unmatched jjyj leaves no rows to pick.
            this.RgjjKzItems = GlobalZaoJia.gSet.DeData.RgjjKzList.Where(h => h.Mc == jjyj).ToObservableCollection();

        }
        public void LoadForm()
        {
        }
       
        public void btnOk_Click()
        {
            // Row is negative when nothing is selected, so OK then does nothing and the window
            // stays open.
            if (_xzpbview.DetailGrid.Selection.Row < 0)
                return;
            // The as-cast gives null for a row not bound to a KzGroupInfo, which leaves
            // SelectedItem unchanged although the window still closes.
            var item = ((C1.WPF.FlexGrid.RowCollection)(_xzpbview.DetailGrid.Rows))[_xzpbview.DetailGrid.Selection.Row].DataItem as KzGroupInfo;
            if (item != null)
            SelectedItem = item;
            _xzpbview.Close();
           
        }
        public void btnClose_Click()
        {
            _xzpbview.Close();
        }
    }
}
