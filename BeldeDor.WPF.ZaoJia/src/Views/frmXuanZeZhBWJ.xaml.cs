/*
 * A window that builds its view model from an XML file path, a temp file path and this window. The
 * unit project is stored and strDwgcbh is cleared before the view model is created.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeZhBWJ.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeZhBWJ
    {
        private frmXuanZeZhBWJViewModel vm;

        public frmXuanZeZhBWJ(string _StrXMLFile, string _strTmpFile, ZaoJia_Property _dwgc)
        {
            InitializeComponent();
            dwgc = _dwgc;
            strDwgcbh = "";
            // Created after dwgc and strDwgcbh are set, so the view model sees them through the
            // window.
            vm = new frmXuanZeZhBWJViewModel(this, _StrXMLFile, _strTmpFile);
            this.DataContext = vm;
        }

        public ZaoJia_Property dwgc;
        /// <summary>
        /// m_ZbPath and m_ZbTempPath are static, so their values are shared by every instance and
        /// stay after the window closes.
        /// </summary>
        public static string m_ZbPath = string.Empty;
        public static string m_ZbTempPath = string.Empty;
        public string strDwgcbh = string.Empty;
    }
}
