/*
 * A window that puts an original resource record beside a chosen replacement material and hosts
 * SelectionViewModel2. Three constructors, one for each material kind, fill the same text boxes:
 * the original's number, name, unit and price, then the replacement's number, unit, price and a
 * name that includes the spec. Each then sets up MaterialTable, stores the record in m_rcj and
 * builds the view model with this window. On load, every grid row is auto-sized once.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeZGJHSFW.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeZGJHSFW
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public frmXuanZeZGJHSFW()
        {
            // InitializeComponent is not called here, so the named controls, vm and m_rcj all stay
            // unset.
            m_bolOk = false;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rcj">人材机明细</param>
        /// <param name="zgjcl">主要人材机材料</param>
        public frmXuanZeZGJHSFW(RcjRecord rcj, GcZgjclRecord zgjcl)
        {
            m_bolOk = false;
            InitializeComponent();
            txbYCLBH.Text = rcj.Bh;
            txbYCLMC.Text = rcj.Mc;
            txbYCLDW.Text = rcj.Dw;
            txbYCLDJ.Text = rcj.Dej.ToString();

            txbXCLBH.Text = zgjcl.Bh;
            txbXCLDW.Text = zgjcl.Dw;
            txbXCLDJ.Text = zgjcl.Dj.ToString();
            // The spec is appended after a hyphen. For example, Mc "Pipe" with Gg "DN50" gives
            // "Pipe-DN50"; a null or empty Gg gives just "Pipe".
            if (string.IsNullOrEmpty(zgjcl.Gg))
                txbXCLMC.Text = zgjcl.Mc;
            else
                txbXCLMC.Text = zgjcl.Mc + "-" + zgjcl.Gg;
            MaterialTable.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);

            // Stored before the view model is created, so m_rcj is already set when the window is
            // passed to it.
            m_rcj = rcj;
            vm = new SelectionViewModel2(this);
            // Set last, so bindings see the fully built view model.
            this.DataContext = vm;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rcj">人材机明细</param>
        /// <param name="zgjcl">次要材料</param>
        public frmXuanZeZGJHSFW(RcjRecord rcj, CostJpclbItem zgjcl)
        {
            // Same steps as the constructor above, but the replacement is a CostJpclbItem.
            m_bolOk = false;
            InitializeComponent();
            txbYCLBH.Text = rcj.Bh;
            txbYCLMC.Text = rcj.Mc;
            txbYCLDW.Text = rcj.Dw;
            txbYCLDJ.Text = rcj.Dej.ToString();

            txbXCLBH.Text = zgjcl.Bh;
            txbXCLDW.Text = zgjcl.Dw;
            txbXCLDJ.Text = zgjcl.Dj.ToString();
            if (string.IsNullOrEmpty(zgjcl.Gg))
                txbXCLMC.Text = zgjcl.Mc;
            else
                txbXCLMC.Text = zgjcl.Mc + "-" + zgjcl.Gg;
            MaterialTable.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);

            m_rcj = rcj;
            vm = new SelectionViewModel2(this);
            this.DataContext = vm;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rcj"></param>
        /// <param name="jgcl">甲供材料</param>
        public frmXuanZeZGJHSFW(RcjRecord rcj, EmployerMaterialItem jgcl)
        {
            // Same steps again, for an employer-supplied material item.
            m_bolOk = false;
            InitializeComponent();
            txbYCLBH.Text = rcj.Bh;
            txbYCLMC.Text = rcj.Mc;
            txbYCLDW.Text = rcj.Dw;
            txbYCLDJ.Text = rcj.Dej.ToString();

            txbXCLBH.Text = jgcl.Bh;
            txbXCLDW.Text = jgcl.Dw;
            txbXCLDJ.Text = jgcl.Dj.ToString();
            if (string.IsNullOrEmpty(jgcl.Gg))
                txbXCLMC.Text = jgcl.Mc;
            else
                txbXCLMC.Text = jgcl.Mc + "-" + jgcl.Gg;
            MaterialTable.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            m_rcj = rcj;
            vm = new SelectionViewModel2(this);
            this.DataContext = vm;
        }

        /// <summary>
        /// The original resource record. Each constructor that takes arguments sets it just before
        /// creating vm.
        /// </summary>
        public RcjRecord m_rcj;
        public SelectionViewModel2 vm;

        /// <summary>
        /// Starts false in every constructor, and nothing in this file sets it to true.
        /// </summary>
        public bool m_bolOk = false;

        /// <summary>
        /// Rows added after loading are not auto-sized here; this pass runs only once.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (var item in MaterialTable.Rows)
            {
                MaterialTable.AutoSizeRow(item); //窗体加载完成自动调整一次行高
            }
        }
    }
}
