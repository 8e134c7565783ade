/*
 * Code-behind for a feedback window that sends a user's suggestion and contact number. On OK it
 * asks for confirmation and checks the number against the first pattern in
 * App._matchExpressionList. It then runs PeUpdate.exe from the root directory with version, key,
 * phone and encoded text as arguments. It waits for that process to exit before thanking the user.
 */
using System;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows;
using System.Diagnostics;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmUserSuggestion : RibbonWindow
    {
        public frmUserSuggestion()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // An empty suggestion returns with no message and no confirmation prompt.
            if (string.IsNullOrEmpty(usersuggestion.Text))
                return;
            MessageBoxResult messageBoxResult = MessageBox.Show("是否提交反馈意见？", "信息提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (messageBoxResult == MessageBoxResult.No)
            {
                return;
            }

            Regex regex = new Regex(App._matchExpressionList[0]);
            string c = this.phone.Text;
            // Spaces are removed before matching, so "12 34" is checked as "1234".
            c = c.Replace(" ", "");
            if (!regex.IsMatch(c))
            {
                MessageBox.Show("请填写正确的联系方式", "信息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            var procfiles = @"PeUpdate.exe";
            // The arguments are the version title, then the key, version and phone joined by
            // colons, then the suggestion after Base64.EncodeBase64 with "ye".
            string args = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.Version.Title + " " + App._keyNumList[0]
                + ":" + BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.Version.Version + ":" + c + " " + BeldeDor.WPF.ZaoJia.Common.Encrypt.Base64.EncodeBase64("ye", this.usersuggestion.Text);

            var path = string.Format(@"{0}\{1}", Common.Helpers.DirHelper.RootDir, procfiles);
            StartProcess(path, args);

            MessageBox.Show("建议已提交，感谢您的支持！", "信息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// The click handler blocks until the launched process exits, so the thank-you message only
        /// appears afterwards.
        /// </summary>
        void StartProcess(string app, string args)
        {
            var process = Process.Start(app, args);
            if (!process.HasExited)
                process.WaitForExit();
        }
    }

}
