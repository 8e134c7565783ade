/*
 * View model that downloads one file from a web service and opens the local copy. The constructor
 * joins DataDir with the relative path to get the local file. IfFileExist then enables the view's
 * btnSee button and turns txtpath blue only when that file exists. DownLoadFile asks before it
 * overwrites a file, tests the server with a trivial query, fetches the service URL plus the
 * relative path, and refreshes the view. SeeFile starts the local file through the operating
 * system.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System.IO;

using System.Windows.Interop;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public class ucFileViewModel:ModelBase
    {
        public ucFileView m_fileview;
        private string _strFilePath = string.Empty;
        string strWebServiceUrl = string.Empty;
        string strFullFile = string.Empty;
        frmSeeWebHelp WebHelp;

        public ucFileViewModel(ucFileView _fileview, string _strFilePath, string _strUrl, frmSeeWebHelp webhelp)
        {
            m_fileview = _fileview;
            strFilePath = _strFilePath;
            strWebServiceUrl = _strUrl;
            WebHelp = webhelp;
            // For example, if DataDir is C:\Data and the path is help\a.pdf, the local file is
            // C:\Data\help\a.pdf. DownLoadFile appends the same relative path to the service URL.
            strFullFile = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "\\" + strFilePath;
            IfFileExist();
        }

        public string strFilePath
        {
            get
            {
                return _strFilePath;
            }
            set
            {
                _strFilePath = value;
                OnPropertyChanged("strFilePath");
            }
        }

        public void DownLoadFile()
        {
            if( File.Exists(strFullFile))
            {
                if (MessageBox.Show("本地已有同名文件，是否需要覆盖？","提示",MessageBoxButton.YesNo,MessageBoxImage.Question) == MessageBoxResult.No)

                {
                    return;
                }
            }

            // An empty reply to this trivial query counts as a failed connection, so the method
            // stops before any transfer starts.
            if (App.GetWebData("SELECT 1", null) == "")
            {
                MessageBox.Show("连接服务器失败，请检查网络或代理是否设置正确","提示",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                return;
            }
            try
            {
                WebHelp.Cursor = Cursors.Wait;
                string strRemoteFile = strWebServiceUrl + strFilePath;
                string strLocFile = strFullFile;

                BeldeDor.WPF.ZaoJia.GcDatas.GcFuctionHelper.DownloadFile(strRemoteFile, strLocFile);
                // Checks for the file again so that btnSee and the text colour show the result of
                // the download.
                IfFileExist();
                WebHelp.Cursor = null;
                MessageBox.Show("下载成功","提示",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show("下载失败，错误如下：" + ex.Message + "请检查文件是否存在！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                // This runs on both the success and the error path, so the wait cursor is cleared
                // even when the download throws.
                WebHelp.Cursor = null;
            }
        }

        private void IfFileExist()
        {
            bool boltemp = File.Exists(strFullFile);
            m_fileview.btnSee.IsEnabled = boltemp;
            m_fileview.txtpath.Foreground = boltemp ? Brushes.Blue : Brushes.Black;
        }

        public void SeeFile()
        {
            // If the local file is missing, nothing happens and no message is shown.
            if (File.Exists(strFullFile))
            {

                try
                {
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                    startInfo.FileName = @strFullFile;
                    startInfo.Arguments = "";
                    System.Diagnostics.Process pro = System.Diagnostics.Process.Start(startInfo);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }
    }
}
