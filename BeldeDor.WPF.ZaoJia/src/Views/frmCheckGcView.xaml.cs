/*
 * Builds the calculation-file check window for a project and then hands itself to its view model.
 * The constructor takes the project's active cost file, stores the check mode and extends the
 * window title to match that mode. It then shows the given status text. The view model is created
 * last, after the fields and the text box are set, so everything it receives through this
 * reference is already filled in.
 */
using BeldeDor.WPF.ZaoJia.Models;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.Cells;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Caliburn.Micro;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// View interaction logic for the frmCheckGcView class.
    /// </summary>
    public partial class frmCheckGcView : RibbonWindow
    {
     private   BeldeDor.WPF.ZaoJia.ViewModels.frmCheckGcViewModel VM =   null;
     public XmProject_Data m_xmpro=null;        //项目
        public ZaoJia_Property m_dwgc = null;       //造价文件
        public int intLx = 2;//1.单位工程计算文件检查  2.计算审查  3.批量计算。默认2
        public bool m_bolAllOk = true;
        /// <summary>
        /// 参数设置
        /// </summary>
     public   frmCheckGcView(BeldeDor.WPF.ZaoJia.Models.XmProject_Data xmpro, int _intlx, bool bolztb =true, string strczzt = "投标")
        {
            // These defaults are overwritten below from the arguments.
            intLx = 2;
            m_bolAllOk = true;
            InitializeComponent();

            this.m_xmpro = xmpro;
            // The project must not be null, since its active cost file is read here.
            this.m_dwgc = xmpro.gActiveDwgc;
            this.intLx = _intlx;
            this.m_bolAllOk = true;
            // Only mode 1 shows the cost file name after "[" in the title; every other mode gets
            // the fixed review suffix.
            if (intLx == 1)
            {
                this.ApplicationName = ApplicationName + "-"+this.m_xmpro.m_name + @"[" + this.m_dwgc.Mc;
            }
            else
            {

                this.ApplicationName = ApplicationName + "-" + this.m_xmpro.m_name + @"@工程计算文件清单审核-";
                  
            }
            this.txtczzt.Text = strczzt;
            this.VM = new BeldeDor.WPF.ZaoJia.ViewModels.frmCheckGcViewModel(this, bolztb,strczzt);
            this.DataContext = this.VM;
        }
    }
}
