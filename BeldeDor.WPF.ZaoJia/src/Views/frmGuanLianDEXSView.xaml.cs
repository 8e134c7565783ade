/*
 * Dialog that turns two user-entered values into a ratio. On ContentRendered it shows DblOldBL as
 * the old value, fills the second input with it and selects that text. OK stores TxtXinBL2 divided
 * by TxtXinBL1 in NewRatio. IsConfirmed tells the caller whether OK, or Cancel and Escape, closed
 * the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmGuanLianDEXSView.xaml 的交互逻辑
    /// </summary>
    public partial class frmGuanLianDEXSView : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        #region  声明变量

        public decimal DblOldBL; //原始比例(系数)
        public decimal NewRatio; //现在比例(为倍)
        public bool IsConfirmed;

        #endregion





        #region  写方法

        public frmGuanLianDEXSView()
        {
            this.InitializeComponent();
        }


        private void InitForm()//窗体初始化
        {
            this.IsConfirmed = false;
            this.LblOldBL.Text = this.DblOldBL.ToString();
            this.TxtXinBL2.Text = this.DblOldBL.ToString();
            this.TxtXinBL2.Select(0, this.TxtXinBL2.Text.Length);
        }
        private void frmGuanLianDErKSView_ContentRendered(object sender, EventArgs e)
        {
            this.InitForm();
        }

        private void CmdOK_Click(object sender, RoutedEventArgs e)
        {
            // Text that fails to parse also counts as zero, so the divisor below is never zero.
            // Example: TxtXinBL2 1.5 and TxtXinBL1 3 give NewRatio 0.5, and an unparseable
            // TxtXinBL2 gives 0.
            if (this.StrToDecimal(this.TxtXinBL1.Text) == 0)
            {
                MessageBox.Show("请输入非0系数", "鲁班工料机呼呢公路版", MessageBoxButton.OK);
                this.TxtXinBL1.Focus();
                return;
            }
            this.IsConfirmed = true;
            this.NewRatio = this.StrToDecimal(this.TxtXinBL2.Text) / this.StrToDecimal(this.TxtXinBL1.Text);
            this.Close();
        }

        /// <summary>
        /// Parses with the current culture and returns 0 for any text decimal.TryParse rejects,
        /// including empty text.
        /// </summary>
        private decimal StrToDecimal(string text)
        {
            decimal value;
            if (!decimal.TryParse(text, out value))
                value = 0;
            return value;
        }

        private void CmdCancel_Click(object sender, RoutedEventArgs e)
        {
            this.IsConfirmed = false;
            this.Close();
        }

        private void frmGuanLianDErKSView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.CmdCancel_Click(null, null);
            }
        }
        #endregion
    }
}
