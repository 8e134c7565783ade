/*
 * Runs a dialog that lists the project's rate entries whose BlLb is 2 and lets the user build a
 * calculation formula for the cost item selected in the parent grid. The constructor records that
 * item once. Double-clicking a rate row either copies its coefficient to the clipboard, replaces
 * the formula text with it, or appends it after "×", depending on which option is checked.
 * Confirming writes the trimmed text back to the item, calls CalAll for the current GcGuid and
 * closes the dialog.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using C1.WPF.FlexGrid;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
	public class frmQfblbViewModel : ModelBase, IDisposable
	{
		public frmQfblb SelectQflbb;
		private ucFenBuFxView _fenbuView;
		private CostItem3 _curZhys;
		private ObservableCollection<ZaoJia_GC_Qfblb> _QfblAllItems; 

		public ObservableCollection<ZaoJia_GC_Qfblb> QfblAllItems
		{
			get
			{
				return _QfblAllItems;
			}
			set
			{
				if (_QfblAllItems != value)
				{
					_QfblAllItems = value;
					OnPropertyChanged("QfblAllItems");
				}
			}
		}

		public frmQfblbViewModel(frmQfblb _changeJjcx)
		{
			SelectQflbb = _changeJjcx;
			SelectQflbb.dg_fybl.SetFgDefaultShowNum(SelectionMode.CellRange);
			SelectQflbb.dg_fybl.CellFactory = new ShowNumCellFactory();
            QfblAllItems = new ObservableCollection<ZaoJia_GC_Qfblb>();
            // Replaces the empty collection from the previous line with the entries from gDicQfbl
            // whose BlLb is 2, so change notification fires twice.
            QfblAllItems = new ObservableCollection<ZaoJia_GC_Qfblb>(from r in SelectQflbb.gongChengView.fbfx.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicQfbl.Values where r.BlLb == 2 select r);
            _fenbuView = SelectQflbb.gongChengView.fbfx;
            // A row index below zero means nothing is selected. The item is captured only here, so
            // later selection changes in the parent grid do not change which item is edited.
            _curZhys = _fenbuView.dg_zhys.Selection.Row < 0 ? null : _fenbuView.dg_zhys.Rows[_fenbuView.dg_zhys.Selection.Row].DataItem as CostItem3;
            if (_curZhys!=null) SelectQflbb.bbfbox.Text = _curZhys.Jsgs;
            initEvents();
		}

		private void initEvents()
		{
			SelectQflbb.dg_fybl.MouseDoubleClick += (s, e) => BLBDouble_Click();
		}

	    public void BLBDouble_Click()
	    {
            ucFenBuFxView fbfx = SelectQflbb.gongChengView.fbfx;
            // Both grids need a selected row, otherwise the double-click does nothing.
            if (fbfx.dg_zhys.Selection.Row < 0) return;
	        if (SelectQflbb.dg_fybl.Selection.Row < 0) return;
	        if (SelectQflbb.OptCopyHzb.IsChecked == true)
	        {
	            Clipboard.Clear();
                Clipboard.SetDataObject(SelectQflbb.dg_fybl[SelectQflbb.dg_fybl.Selection.Row, "系数"].ToString());
                MessageBox.Show("复制值为：" + SelectQflbb.dg_fybl[SelectQflbb.dg_fybl.Selection.Row, "系数"] + "！", "提示",
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
	        }
            else if (SelectQflbb.OptThHzb.IsChecked == true)
	        {
                if (_curZhys != null) SelectQflbb.bbfbox.Text = SelectQflbb.dg_fybl[SelectQflbb.dg_fybl.Selection.Row, "系数"].ToString();
	        }
	        else
	        {
                // For example, text "1.2" and coefficient 0.8 become "1.2×0.8".
                if (_curZhys != null) SelectQflbb.bbfbox.Text = SelectQflbb.bbfbox.Text + "×" + SelectQflbb.dg_fybl[SelectQflbb.dg_fybl.Selection.Row, "系数"];		        
	        }
	        
	    }

		public void click_OK()
		{
		    // If no item was selected when the dialog opened, nothing is written, but the
		    // recalculation still runs.
		    if (_curZhys != null) _curZhys.Jsgs = SelectQflbb.bbfbox.Text.Trim();
		    _fenbuView.gongchengView.vm.xmProject_Data.cal.CalAll(_fenbuView.gongchengView.vm.Dwgc_property.GcGuid, false, true);
            
		    SelectQflbb.Close();
		}

		public void Dispose()
		{
		}
	}
}
