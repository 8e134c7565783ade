/*
 * Modal prompt for a quantity with two entry modes. StrDw, StrGCL and InitialQuantity are read
 * once the window is shown. Afterwards ChoiceKind holds 1 or 2 from the radio buttons, or 3 when
 * the window was abandoned, and StrGCL holds the typed text. Switching radio buttons swaps the
 * text box between StrGCL and InitialQuantity.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmGongChengLSRView.xaml 的交互逻辑
    /// </summary>
    public partial class frmGongChengLSRView : RibbonWindow
    {

        /// <summary>
        /// 1 - 范式输入工程量， 2- 按清单图数输入- 3 -放弃退出
        /// </summary>
        public int ChoiceKind;
        /// <summary>
        /// 单位代号
        /// </summary>
        public string StrDw;

        private void initPara()
        {
            this.Label1.Text = "请输入" + StrDw + "的工程量";
            this.QuantityBox.Text = StrGCL;
            this.QuantityBox.Focus();
            this.QuantityBox.Select(0, this.QuantityBox.Text.Length);
        }


        /// <summary>
        /// 用户输入的工程量，用户输入过程中可以对该数据赋值
        /// </summary>
        public string StrGCL;
        /// <summary>
        /// 定额含量
        /// </summary>
        public decimal InitialQuantity;

        /// <summary>
        /// The incoming kind only picks the starting radio button: 1 checks OptFS, any other value
        /// checks OptTH.
        /// </summary>
        public frmGongChengLSRView(int _intlx)
        {
            InitializeComponent();
            ChoiceKind = _intlx;
            if (ChoiceKind == 1)
            {//发式模式下打开
                this.OptFS.IsChecked = true;
            }
            else
            {
                this.OptTH.IsChecked = true;
            }
        }
        /// <summary>
        /// Overwrites the 3 set on rendering with the radio choice and copies the typed text back
        /// into StrGCL.
        /// </summary>
        private void CmdOK_Click(object sender, RoutedEventArgs e)
        {
            if (OptFS.IsChecked == true)
            {
                ChoiceKind = 1;

            }
            else
            {
                ChoiceKind = 2;

            }
            this.StrGCL = this.QuantityBox.Text;
            this.Close();

        }

        private void CmdCancel_Click(object sender, RoutedEventArgs e)
        {
            ChoiceKind = 3;
            this.Close();

        }

        private void OptFS_Click(object sender, RoutedEventArgs e)
        {
            // StrGCL still holds the value it had at rendering, because only CmdOK_Click writes
            // the edited text back.
            QuantityBox.Text = StrGCL.ToString() + "";
        }

        private void OptTH_Click(object sender, RoutedEventArgs e)
        {
            QuantityBox.Text = InitialQuantity.ToString() + "";
        }


        private void RibbonWindow_ContentRendered(object sender, System.EventArgs e)
        {
            // 窗口显示后未按确定关闭时视为放弃退出；不显示窗口时保留传入的模式
            ChoiceKind = 3;
            // The label and text box are filled here rather than in the constructor, because StrDw
            // and StrGCL are not constructor arguments; the text is selected so typing replaces
            // it.
            initPara();
        }

    }
}
