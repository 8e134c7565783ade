/*
 * Ribbon dialog that copies option flags and three decimal values from its controls into public
 * fields when OK is pressed. BolOK marks a confirmed result: it is reset when the content renders,
 * set true only at the end of a completed OK, and set false on Cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmRenCaiJHLXF.xaml 的交互逻辑
    /// </summary>
    public partial class frmRenCaiJHLXF : RibbonWindow
    {
        public bool BolOK, BoLAll, BolZhuCai, BolDuLiFei, BolTeShuCL, BolZanGuJia, BolYuanLaiSP;
        public decimal DblRG, DblCL, DblJX;
        public frmRenCaiJHLXF()
        {
            InitializeComponent();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Cleared here so an earlier OK does not carry over, and focus goes to TxtRG.
            BolOK = false;
            this.TxtRG.Focus();
            this.TxtRG.SelectFirstGroup();
        }

        private void CmdOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // OptXZ checked means BoLAll false, and any other state, including null, means
                // true.
                if (OptXZ.IsChecked == true)
                {
                    BoLAll = false;
                }
                else
                {
                    BoLAll = true;
                }

                if (ChkZhuCai.IsChecked == true)
                {
                    BolZhuCai = true;
                }
                else
                {
                    BolZhuCai = false;
                }

                if (ChkDuLiFei.IsChecked == true)
                {
                    BolDuLiFei = true;
                }
                else
                {
                    BolDuLiFei = false;
                }
                if (ChkTeShuDW.IsChecked == true)
                {
                    BolTeShuCL = true;
                }
                else
                {
                    BolTeShuCL = false;
                }

                if (ChkZGJ.IsChecked == true)
                {
                    BolZanGuJia = true;
                    // BolZanGuJia is already true when this prompt shows, and choosing No returns
                    // with the window open and BolOK still false.
                    System.Windows.MessageBoxResult r1 = System.Windows.MessageBox.Show("使用暂估价计算取费，会导致相同记录计算结果不相同！建议不要使用暂估价计算，确实需要请点确认！", "提示", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);
                    if (r1 == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                }
                else
                {
                    BolZanGuJia = false;
                }
                if (OptYuanLaiSP.IsChecked == true)
                {
                    BolYuanLaiSP = true;
                }
                else
                {
                    BolYuanLaiSP = false;
                }

                DblRG =(decimal)TxtRG.Value;
                DblCL = (decimal)TxtCL.Value;
                DblJX =(decimal)TxtJX.Value;

                // Prompts when any one of the three is zero, not only when all are: for example
                // TxtRG 100, TxtCL 0, TxtJX 50 asks for confirmation.
                if ((DblRG == 0 || DblCL == 0) || DblJX == 0)
                {
                    System.Windows.MessageBoxResult r1 = System.Windows.MessageBox.Show("人工、材料、机械费不全为零，确定继续操作？", "提示", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);
                    if (r1 == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                }

                // Reached only after each prompt is accepted or skipped. An exception before this
                // point is swallowed, leaving the window open with BolOK false.
                BolOK = true;
                Close();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns 0 for text TryParse rejects, parsed with the current culture: for example "abc"
        /// gives 0 and "12.5" gives 12.5.
        /// </summary>
        private decimal StrToSng(string strText)
        {
            try
            {
                decimal strData = 0;
                decimal.TryParse(strText,out strData);
                return strData;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private void CmdCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cancel leaves BolOK false, so the other fields are not confirmed.
            BolOK = false;
            Close();
        }


    }
}
