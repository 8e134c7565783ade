/*
 * Asks for a number, checks that it has the length required by the software type and that every
 * character is a digit, pads it, and writes it to the lock. Then it reruns the dog check and
 * closes. A failed check or a failed write shows a message and leaves the dialog open.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmDogTishi.xaml 的交互逻辑
    /// </summary>
    public partial class frmDogTishi:RibbonWindow
    {
        public frmDogTishi()
        {
            InitializeComponent();
            //0表示预算软件，1表示概算/结算，2表示招标限价
            if (GlobalZaoJia.gSet.Version.IntSoft == 2)
                this.txtDogTshi.Text = "需使用\"SXX0-03\"设置狗。";
        }
        /// <summary>
        /// 点击确定按钮都，更新狗，显示是否成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The trimmed text is written back to the box, so the check and the write both use it
            // without surrounding spaces.
            txtDogBh.Text = txtDogBh.Text.Trim();
            if (!SXX0_CheckBianhao(txtDogBh.Text))
            {
                MessageBox.Show("  无效的编号 !!!   编号必须为  5/6位 数字或 'A-Z' 或 'a-z' 组合。", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            string strLockData = txtDogBh.Text;
            // Left-padded with zeros to 10 characters; for example, 12345 becomes 0000012345.
            strLockData = strLockData.PadLeft(10, '0');

            int ret = 0;
            // Writes to the first entry of m_KeyPath; any non-zero result is shown as an error
            // code.
            ret = Beldedor.Lock.LockCheck.YWriteString(strLockData, 1801, Beldedor.Lock.LockCheck.m_KeyPath[0]);
            //成功返回 0 失败返回其他
            if (ret != 0)
            {
                MessageBox.Show("错误代码:" + ret.ToString() + "    写入失败", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            MessageBox.Show("已成功更新狗信息 !!! 您可以使用 !!!", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
            // The dog check runs again only after a successful write, before the window closes.
            App.CheckDogThread(false, false);
            this.Close();
        }
        /// <summary>
        /// 校验变成是否合理
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool SXX0_CheckBianhao(string a)
        {
            int m = 0;
            //0表示预算软件，1表示概算/结算，2表示招标限价
            if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                m = 5;
            else
                m = 6;
            // IntSoft 1 requires 5 characters and any other value requires 6, so a 6-character
            // entry fails when IntSoft is 1.
            if (a.Length != m) return false;
            //判断输入的信息是否合法 ，不能带空格
            for (int i = 0; i < a.Length; i++)
            {
                // Checks one character at a time; only 0 to 9 pass, and any other character
                // returns false immediately.
                switch (a.Mid(i,1))
                {
                    case "0":
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                        break;
                    default://判断非法情况
                        return false;
                }
            }
            // Reached only when the length matches and every character is a digit.
            return true;
        }
    }
}
