using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>The split of a composite unit price (综合单价分摊): by quantities or by resources.</summary>
    public partial class frmZhHDJFT : RibbonWindow
    {
        public bool m_bolOk;

        /// <summary>The view model sets the result under this name.</summary>
        public bool bolOk { get { return m_bolOk; } set { m_bolOk = value; } }

        public int m_intLx;

        public List<bool> m_ListSet = new List<bool>();

        private frmZhHDJFTViewModel vm;

        public frmZhHDJFT()
        {
            InitializeComponent();
            vm = new frmZhHDJFTViewModel(this);
        }
    }
}
