/*
 * Code-behind for a ribbon window that takes a unit-project view, a selected CostItem3 and an
 * undo/redo record, keeps them in public fields, and binds to a frmZcInputViewModel built around
 * the window itself.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Windows;
using ComboBox = System.Windows.Controls.ComboBox;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// jdzc_fw.xaml 的交互逻辑
    /// </summary>
    public partial class frmZcInput : RibbonWindow
    {
        public ucGongChengView gongchengview;
        
        public CostItem3 SelZhys = null;
        public bool m_bolOk;
        
        public frmZcInputViewModel vm;
        
        public frmZcInput(ucGongChengView _gongchengview, CostItem3 _SelZhys, UndoRedoData _cmd)
        {
            InitializeComponent();

            gongchengview = _gongchengview;
            SelZhys = _SelZhys;
            cmd = _cmd;
            // Created only after gongchengview, SelZhys and cmd are assigned, since the view model
            // receives this window and may read them.
            vm = new frmZcInputViewModel(this);

            this.DataContext = vm;
            m_bolOk = false;
        }
        public UndoRedoData cmd;
    }
}
