/*
 * Shows a list of help entries in a ribbon window. The constructor wires the two buttons, reads a
 * site base path from an INI file next to the executable, then calls GetAndCreateAutoHelpEntry.
 * That method downloads a fresh list file when remote data is available and otherwise falls back
 * to an existing local copy. It then passes the file through Read into lstHelpFiles, and
 * WriteHelpEntry turns each line into one ucFileView in FileStack. strNetSitePath is shared state:
 * it must hold its final value before GetAndCreateAutoHelpEntry runs, since the download URL and
 * every entry's URL are built from it.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmSeeWebHelp.xaml 的交互逻辑
    /// </summary>
    public partial class frmSeeWebHelp : RibbonWindow
    {
        /// <summary>
        /// Filled by Read with one trimmed, non-blank line of the list file per entry; each entry
        /// becomes one control in WriteHelpEntry.
        /// </summary>
        private List<string> lstHelpFiles = new List<string>();      // 帮助文件列表
        /// <summary>
        /// Base URL prefix; the download URL and the entry URLs are formed by appending
        /// string-table suffixes to it.
        /// </summary>
        private string strNetSitePath = "";                          // 网站路径
        public frmSeeWebHelp()
        {
            InitializeComponent();
            // Handlers are attached here in code; the buttons exist only after
            // InitializeComponent, so these lines must follow it.
            this.btnOpen.Click += new RoutedEventHandler(this.btnOpen_Click);
            this.btnExit.Click += new RoutedEventHandler(this.btnExit_Click);
            if (GlobalZaoJia.gSet.Version.IntSoft != 1)
            {
                strNetSitePath = StringTable.StringLookup.GetString(27436);
            }


            #region 应用程序配置
            // Capacity 255 matches the size argument of the next call, which limits how much is
            // written into the buffer.
            StringBuilder Indent = new StringBuilder(255);
            // Reads one key from a section of an INI file in the application base directory; a
            // missing key yields the empty default.
            DllAPIHelp.GetPrivateProfileString(StringTable.StringLookup.GetString(18060), StringTable.StringLookup.GetString(18112), "", Indent, 255, AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.GetString(18088));
            // Whatever the version check above set, this assignment replaces it: the INI value,
            // lowercased and with one string-table substring removed, becomes the base path.
            strNetSitePath = Indent.ToString().ToLower().Replace(StringTable.StringLookup.GetString(27486), "");
            #endregion

            // 读取并创建最新规则、术语定义、常见问题帮助链接
            GetAndCreateAutoHelpEntry();
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Execute Run
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // Asks the shell to act on a file under the data directory with a string-table verb,
            // showing the resulting window normally.
            RWIniHelper.ShellExecute(IntPtr.Zero, StringTable.StringLookup.GetString(18352), DirHelper.DataDir + StringTable.StringLookup.GetString(27514), "", "", RWIniHelper.ShowCommands.SW_SHOWNORMAL);
        }
        /// <summary>
        /// 读取并创建最新规则、术语定义、常见问题帮助链接
        /// </summary>
        private void GetAndCreateAutoHelpEntry()
        {
            // The list file lives at this fixed path under the data directory; it is both the
            // download target and the file read afterwards.
            string PathFile = DirHelper.DataDir + StringTable.StringLookup.GetString(27528);

            // 获取远程配置内容
            if (App.GetWebData(StringTable.StringLookup.GetString(27560), null) == "")
            {
                //检查文件是否存在，如不存在则提示
                if (!File.Exists(PathFile))
                {
                    // With no remote data and no local copy there is nothing to list, so the
                    // method returns before Read and WriteHelpEntry.
                    MessageBox.Show(StringTable.StringLookup.GetString(27606), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                
            }
            else
            {
                try
                {
                    // 下载远程配置数据
                    string strUrl = strNetSitePath + StringTable.StringLookup.GetString(27638);
                    GcDatas.GcFuctionHelper.DownloadFile(strUrl, PathFile);
                }
                catch (Exception ex)
                {
                    // A failed download is reported but not fatal: execution goes on to Read,
                    // which uses any copy already on disk or yields an empty list.
                    MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(27660) + "", StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }

            // 读取帮助列表文件并赋予lstHelpFiles列表
            Read(PathFile);
            // 创建帮助条目
            WriteHelpEntry();
        }
        /// <summary>
        /// 读取并解析帮助文件
        /// </summary>
        /// <param name="path">文件名</param>
        public void Read(string path)
        {
            // Cleared first so a repeated call replaces the list rather than appending; a missing
            // file then leaves it empty.
            this.lstHelpFiles.Clear();

            if (!File.Exists(path)) { return; }

            // Decoded with the platform's default encoding, so the file must be saved in that
            // encoding for non-ASCII text to read correctly.
            using (StreamReader sr = new StreamReader(path, Encoding.Default))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    //空行跳过
                    if (string.IsNullOrWhiteSpace(line.ToString())) continue;
                    this.lstHelpFiles.Add(line.ToString().Trim());
                }
            }
        }
        /// <summary>
        /// 创建帮助条目
        /// </summary>
        private void WriteHelpEntry()
        {
            // Adds to FileStack without clearing it, so each call appends another full set; every
            // entry gets the same URL built from strNetSitePath and this window as its third
            // argument.
            foreach (string line in this.lstHelpFiles)
            {
                ucFileView item = new ucFileView(line, strNetSitePath + StringTable.StringLookup.GetString(27706), this);
                this.FileStack.Children.Add(item);
            }
        }
    }
}
