/*
 * A modal dialog that collects a coefficient, a scope choice (1, 2 or 3) and a digit count from 1
 * to 6. It returns them only through its public fields, which the caller reads after the window
 * closes. Defaults are set when the content is first rendered. OK closes the window only after the
 * digit count passes its range check. Cancel closes it and leaves the fields unchanged.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using FennoRia.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmGongChengLChXSh.xaml 的交互逻辑
    /// </summary>
    public partial class frmGongChengLChXSh : RibbonWindow
    {
        public decimal DblXiShu = 0;
        public int LngWS = 0;
        public int IntFW = 0;
        public frmGongChengLChXSh()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults are applied after rendering, so txtXS exists and can take focus.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            InitEdit();

        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitEdit()
        {
            try
            {
                // Defaults: scope 0 means no scope is chosen, the coefficient is 1 and the digit
                // count is 3. If the dialog is cancelled, these values remain.
                IntFW = 0;
                DblXiShu = 1;
                LngWS = 3;
                txtXS.Focus();
                txtXS.SelectFirstGroup();
            }
            catch (Exception ex)
            {


            }
        }

        /// <summary>
        /// string转decimal
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private decimal StrToDb(string str)
        {
            try
            {
                decimal db1 = new decimal();
                // If parsing fails, TryParse sets the out value to zero, so input such as "abc"
                // returns 0 without throwing.
                decimal.TryParse(str, out db1);
                return db1;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }


        /// <summary>
        /// string转int
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private int StrToInt(string str)
        {
            try
            {
                int db1 = 0;
                // Invalid or out-of-range text such as "x" or "99999999999" returns 0.
                int.TryParse(str, out db1);
                return db1;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DblXiShu = (decimal)txtXS.Value;

                // If no option is checked, IntFW keeps its previous value.
                if (OptQingDan.IsChecked == true)
                {
                    IntFW = 1;
                }
                else if (OptZiMu.IsChecked == true)
                {
                    IntFW = 2;
                }
                else if (OptAll.IsChecked == true)
                {
                    IntFW = 3;
                }
                // Text that will not parse becomes 0 and is rejected. For example, "7" fails the
                // check and "6" passes. When a value is rejected, the window stays open, but
                // DblXiShu and IntFW have already been overwritten.
                LngWS = StrToInt(TextWS.Text);
                if (LngWS < 1 || LngWS > 6)
                {
                    MessageBox.Show("请输入1--6之间的正整数。", "范围设置错误", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                this.Close();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Closes without reading the controls, so the fields keep the values set by InitEdit.
        /// </summary>
        private void CmdCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
