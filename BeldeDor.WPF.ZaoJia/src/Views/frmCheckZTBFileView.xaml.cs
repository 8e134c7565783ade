using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>The check of a tender file against a bid file (招标/投标文件检查).</summary>
    public partial class frmCheckZTBFileView : RibbonWindow
    {
        public string m_strZbfile;
        public string m_strTbfile;
        private frmCheckZTBFileViewModel vm;

        /// <summary>The view model reads both file paths when it is built, so they are set first.</summary>
        public frmCheckZTBFileView(string strZbfile, string strTbfile)
        {
            InitializeComponent();
            m_strZbfile = strZbfile;
            m_strTbfile = strTbfile;
            vm = new frmCheckZTBFileViewModel(this);
            DataContext = vm;
        }
    }
}
