/*
 * Dialog for entering a simple item's code, name, unit and labor, material and machine prices. The
 * caller fills the m_Str fields and the price fields before showing it. Window_Loaded copies them
 * into the controls, and OK writes the edited text back into the same fields and sets IsConfirmed,
 * while Cancel leaves them untouched. SimpleModeCheckBox switches between one composite price
 * shown in the material box and three separate prices, and BolJDDE holds the inverse of that check
 * box. Enter moves focus along the inputs toward OK.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using MathExtension = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmJianDanDEView.xaml 的交互逻辑
    /// </summary>
    public partial class frmJianDanDEView : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {

        #region  声明变量
        public string m_StrDEBH;
        public string m_StrDEMC;
        public string m_StrDW;
        public bool IsConfirmed;
        public bool BolJDDE;
        public decimal LaborPrice;
        public decimal MaterialPrice;
        public decimal MachinePrice;
        /// <summary>
        /// Only read by this dialog: in simple mode its value is shown in the material box and
        /// comes back through MaterialPrice.
        /// </summary>
        public decimal CompositePrice;
        #endregion

        #region 写方法

        public frmJianDanDEView()
        {
            this.InitializeComponent();

         
        }

        #region  基础算法和函数

        private void frmJianDEInit()//窗体初始化
        {

            this.IsConfirmed = false;
            // Unit choices are the Name of each entry in the global lstCydw list.
            this.UnitComboBox.ItemsSource = GlobalZaoJia.gSet.UserDef.lstCydw.Select(h => h.Name).ToList();
            // Only an empty code is replaced by the LH prefix; a null code is passed through as it
            // is.
            this.TxtBH.Text = (this.m_StrDEBH == "" ? "LH" : this.m_StrDEBH);

            this.TxtMC.Text = this.m_StrDEMC;
            this.UnitComboBox.Text = this.m_StrDW;
            this.TxtRGF.Text = this.LaborPrice.ToString();
            this.TxtCLF.Text = this.MaterialPrice.ToString();
            this.MachineTextBox.Text = this.MachinePrice.ToString();
            // BolJDDE is forced to false here, so the dialog always opens in simple mode whatever
            // the caller set. Labor and machine show 0, the material box shows CompositePrice, and
            // focus and selection go there.
            this.BolJDDE = false;

            this.SimpleModeCheckBox.IsChecked = !this.BolJDDE;
            if (this.SimpleModeCheckBox.IsChecked == true)
            {
                TxtRGF.Text = (0).ToString();
                TxtCLF.Text = this.CompositePrice.ToString();
                MachineTextBox.Text = (0).ToString();
                this.TxtCLF.Focus();
                this.TxtCLF.SelectAll();
            }
            else
            {
                this.TxtRGF.Focus();
                this.TxtRGF.SelectAll();
            }


            // Mirrors the saved global setting, which Chk_Csj_Click writes back.
            CalcPriceCheckBox.IsChecked = GlobalZaoJia.gSet.UserDef.Basic.IsCsdj;

        }

        private void frmJianDanDErziV_ContentRendered(object sender, EventArgs e)
        {
        }

        private void CmdOK_Click(object sender, RoutedEventArgs e)//确定
        {
            this.IsConfirmed = true;
            this.m_StrDEBH = this.TxtBH.Text.ToUpper();
            this.m_StrDW = this.UnitComboBox.Text;
            this.m_StrDEMC = TxtMC.Text;
            // Each box goes through the StringToDecimal and Round(2) extensions. In simple mode
            // with CompositePrice 125.5 and no edits, this yields LaborPrice 0, MaterialPrice
            // 125.5 and MachinePrice 0.
            this.LaborPrice = this.TxtRGF.Text.StringToDecimal().Round(2);
            this.MaterialPrice = this.TxtCLF.Text.StringToDecimal().Round(2);
            this.MachinePrice = this.MachineTextBox.Text.StringToDecimal().Round(2);


            // Taken from the check box at close, so it reflects the mode the user finished in.
            BolJDDE = SimpleModeCheckBox.IsChecked != true;

            this.Close();


        }

        #endregion
        #endregion

        private void CmdCancel_Click(object sender, RoutedEventArgs e)//取消
        {
            this.IsConfirmed = false;
            this.Close();
        }

        private void TxtBH_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                UnitComboBox.Focus();
            }
        }

        /// <summary>
        /// Enter skips the labor box in simple mode, where BolJDDE is false.
        /// </summary>
        private void TxtMC_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                if (this.BolJDDE == true)
                {

                    this.TxtRGF.Focus();
                }
                else
                {
                    this.TxtCLF.Focus();
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            frmJianDEInit();
        }

        private void TxtRGF_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                this.TxtCLF.Focus();
            }


        }



        /// <summary>
        /// In detailed mode Enter goes on to the machine box; in simple mode it goes straight to
        /// OK.
        /// </summary>
        private void TxtCLF_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                this.CmdOK.Focus();
                if (this.BolJDDE == true)
                {
                    this.MachineTextBox.Focus();
                }
                else
                {
                    this.CmdOK.Focus();
                }
            }
        }

        private void TxtJXF_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                this.CmdOK.Focus();

            }
        }

        private void cmdDW_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                TxtMC.Focus();
            }
        }


        /// <summary>
        /// Switching to simple mode zeroes and disables labor and machine, puts CompositePrice in
        /// the material box and enables CalcPriceCheckBox. Switching back restores the three prices
        /// the caller passed in, not values typed earlier, and disables CalcPriceCheckBox.
        /// </summary>
        private void ChkDLF_Click(object sender, RoutedEventArgs e)
        {
            if (this.SimpleModeCheckBox.IsChecked == true)
            {
                this.TxtRGF.IsEnabled = false;
                this.MachineTextBox.IsEnabled = false;
                TxtRGF.Text = (0).ToString();
                TxtCLF.Text = this.CompositePrice.ToString();
                MachineTextBox.Text = (0).ToString();

                this.BolJDDE = false;
                CalcPriceCheckBox.IsEnabled = true;
            }
            else
            {
                this.TxtRGF.IsEnabled = true;
                this.MachineTextBox.IsEnabled = true;
                TxtRGF.Text = this.LaborPrice.ToString();
                TxtCLF.Text = this.MaterialPrice.ToString();
                MachineTextBox.Text = this.MachinePrice.ToString();
                this.BolJDDE = true;
                CalcPriceCheckBox.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same body as ChkDLF_Click, so running both for one click leaves the same result.
        /// </summary>
        private void ChkDLF_Checked(object sender, RoutedEventArgs e)
        {
            if (this.SimpleModeCheckBox.IsChecked == true)
            {
                this.TxtRGF.IsEnabled = false;
                this.MachineTextBox.IsEnabled = false;
                TxtRGF.Text = (0).ToString();
                TxtCLF.Text = this.CompositePrice.ToString();
                MachineTextBox.Text = (0).ToString();

                this.BolJDDE = false;
                CalcPriceCheckBox.IsEnabled = true;
            }
            else
            {
                this.TxtRGF.IsEnabled = true;
                this.MachineTextBox.IsEnabled = true;
                TxtRGF.Text = this.LaborPrice.ToString();
                TxtCLF.Text = this.MaterialPrice.ToString();
                MachineTextBox.Text = this.MachinePrice.ToString();
                this.BolJDDE = true;
                CalcPriceCheckBox.IsEnabled = false;
            }
        }

        /// <summary>
        /// Saves the setting to the global user definitions at once, so it persists even if the
        /// dialog is then cancelled.
        /// </summary>
        private void Chk_Csj_Click(object sender, RoutedEventArgs e)
        {
            var a = sender as CheckBox;

            GlobalZaoJia.gSet.UserDef.Basic.IsCsdj = a.IsChecked.Value;

            Settings.getInstance().SaveConfigUserDef();
        }
    }
}
