/*
 * View model for a FeeSplitView that lists other entries for the user to pick from. The
 * constructor sets up the view's ItemsGrid and subscribes to Loaded. On Loaded, it copies StrBH
 * into FeeCodeBox, fills the two combo boxes from resource strings, and fills the grid through
 * XianShiYSS. The grid is bound to SelectableItems, where each entry is wrapped in an unselected
 * DropdownItem.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ItemSelectionViewModel : ModelBase
    {
        private FeeSplitView _Azfysr;
        private ObservableCollection<DropdownItem> _zhys;

        public ItemSelectionViewModel(FeeSplitView _Azfysr)
        {
            this._Azfysr = _Azfysr;
            // Data loading waits for Loaded, when StrBH and the combo boxes are read from the
            // view.
            this._Azfysr.Loaded += _Azfysr_Loaded;
            // Created empty so that XianShiYSS can append to it; the grid is bound to this same
            // instance.
            SelectableItems = new ObservableCollection<DropdownItem>();
            _Azfysr.ItemsGrid.SetFgDefault(SelectionMode.RowRange);
            _Azfysr.ItemsGrid.CellFactory = new SptclCellFactory(Properties.Resources.STR_TREE_SELECT, 2);
            _Azfysr.ItemsGrid.AllowDragging = AllowDragging.Columns;
        }

        private void _Azfysr_Loaded(object sender, RoutedEventArgs e)
        {
            _Azfysr.FeeCodeBox.Text = _Azfysr.StrBH;
            _Azfysr.combfymc.Items.Clear();
            _Azfysr.combfymc.Items.Add(Properties.Resources.str20460);
            _Azfysr.combfymc.Items.Add(Properties.Resources.str20465);
            _Azfysr.combfymc.Items.Add(Properties.Resources.str20466);
            _Azfysr.combfymc.Items.Add(Properties.Resources.str20467);
            _Azfysr.combfymc.Items.Add(Properties.Resources.str20468);
            _Azfysr.combfymc.Items.Add(Properties.Resources.str20528);
            _Azfysr.combfymc.SelectedIndex = 0;
            _Azfysr.CombQFJS.Items.Clear();
            _Azfysr.CombQFJS.Items.Add(Properties.Resources.str20469);
            _Azfysr.CombQFJS.Items.Add(Properties.Resources.str20470);
            _Azfysr.CombQFJS.SelectedIndex = 0;
            // Text is set to the same first item as SelectedIndex 0, so both agree.
            _Azfysr.CombQFJS.Text = Properties.Resources.str20469;
            XianShiYSS();
            // Confirmed is reset only after the lists have been filled.
            _Azfysr.Confirmed = false;
        }

        public ObservableCollection<DropdownItem> SelectableItems
        {
            get { return _zhys; }
            set
            {
                // Change notification is raised only when a different collection reference is
                // assigned.
                if (_zhys != value)
                {
                    _zhys = value;
                    OnPropertyChanged("SelectableItems");
                }
            }
        }

        public void XianShiYSS()
        {
            // Bh is upper-cased before the comparison, but StrBH is not; for example, Bh "a1" is
            // skipped when StrBH is "A1".
            foreach (var item in _Azfysr.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx
                .Where(a => a.Bh.ToUpper() != _Azfysr.StrBH))
            {
                DropdownItem ZhysEdit = new DropdownItem();
                ZhysEdit.IsSelected = false;
                ZhysEdit.Data = item;
                SelectableItems.Add(ZhysEdit);
            }
            _Azfysr.ItemsGrid.ItemsSource = SelectableItems;
            // Selects column 2 of the first row, only when the grid has at least one row.
            if (_Azfysr.ItemsGrid.Rows.Count > 0)
            {
                _Azfysr.ItemsGrid.Select(0, 2);
            }
            _Azfysr.ItemsGrid.AutoSizeRows();
        }
    }
}
