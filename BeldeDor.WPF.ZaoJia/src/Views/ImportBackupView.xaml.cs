/*
 * Lets the user restore a project from the automatic backups kept in the data directory's autoSave
 * folder, either by picking project and time stamp from two lists or by browsing to any .bak file.
 * The constructor fills the project list from backup names, and selecting a project fills the time
 * list through filelist_SelectionChanged. Both restore paths read the project extension from the
 * backup name, ask where to save, copy the backup there and open the copy in the main window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class ImportBackupView : RibbonWindow
    {
        /// <summary>
        /// Owner window whose view model opens the restored copy; the restore handlers need it
        /// after this window has closed.
        /// </summary>
        private readonly MainWindowView mainWindow;
        /// <summary>
        /// A backup of the backup timer (MainWindowViewModel.BackupOpenDocuments) in DataDir\autoSave:
        /// &lt;project name&gt;-&lt;yyyyMMddhhmmss&gt;.&lt;project extension&gt;.bak.
        /// </summary>
        private static readonly Regex BackupName = new Regex(@"^(.+)-(\d{14})\.(.*)\.bak$");
        /// <summary>
        /// Builds the project list: CreateDirectory returns the existing folder, so a first run
        /// just shows an empty list.
        /// </summary>
        public ImportBackupView(MainWindowView m)
        {
            InitializeComponent();
            mainWindow = m;

            var dir = Directory.CreateDirectory(DirHelper.DataDir + @"\autoSave");
            System.IO.FileInfo[] files = dir.GetFiles();
            // Only names matching BackupName count, newest first; each keeps its project part,
            // e.g. "Bridge-" plus a 14-digit stamp plus ".x.bak" gives "Bridge".
            List<string> str = (from h in files where BackupName.IsMatch(h.Name) orderby h.CreationTime descending select BackupName.Match(h.Name).Groups[1].Value).ToList();

            // A project with several backups appears once.
            filelist.ItemsSource = str.Distinct();
            // Selecting the first project raises filelist_SelectionChanged, which loads its time
            // stamps.
            if (filelist.Items.Count > 0)
                filelist.SelectedIndex = 0;
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {        
            OpenFileDialog dia = new OpenFileDialog();
            dia.InitialDirectory = DirHelper.DataDir + @"\autoSave";
            dia.FileName = "";
            dia.Filter = "备份文件(*.bak)|*.bak";
            dia.Multiselect = false;
            dia.RestoreDirectory = true;
            dia.ShowDialog();

            // FileName was cleared before the dialog, so it is still empty when the user cancels.
            if (dia.FileName == "")
                return;

            // The rest of the handler runs after this window closes, using the stored mainWindow.
            Close();

            string str = dia.FileName;
            string fileName = Path.GetFileName(str);

            // The suggested name is the project name before the time stamp, else the whole name.
            Match match = BackupName.Match(fileName);
            string f = match.Success ? match.Groups[1].Value : fileName;

            // The project extension before ".bak" decides which project file type the backup is
            // saved as.
            string ext = match.Groups[3].Value;

            SaveFileDialog saveFileDialog1 = new SaveFileDialog()
            {
                FileName = f
            };
            // Both sides are lower-cased, so an upper-case extension in the backup name still
            // matches a configured project extension.
            switch (ext.ToLower())
            {
                case string t when t == GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt.ToLower():
                    saveFileDialog1.Filter = "文件|" + "*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";" + "*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "";
                    saveFileDialog1.DefaultExt = "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                    break;
                case string t when t == GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt.ToLower():
                    saveFileDialog1.Filter = "文件|" + "*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ";" + "*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "" ?? "";
                    saveFileDialog1.DefaultExt = "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    break;
                default:
                    // A backup with any other extension is not restored.
                    MessageBox.Show("文件格式不正确。");
                    return;
            }
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == true && saveFileDialog1.FileName != "")
            {

                // The copy overwrites any file already at the chosen path, and the backup in
                // autoSave is left in place.
                File.Copy(str, saveFileDialog1.FileName, true);
                // The copy is opened, not the backup, so later saves go to the user's chosen file.
                mainWindow.vm.OpenFile(saveFileDialog1.FileName);
            }
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Closed before the check, so the window is also gone when no time is chosen.
            Close();

            if (timelist.SelectedIndex > -1)
            {
                var dir = new DirectoryInfo(DirHelper.DataDir + @"\autoSave");
                // Only the file for the chosen project and time matches, whatever its project
                // extension.
                System.IO.FileInfo[] files = dir.GetFiles(filelist.SelectedItem + "-" + timelist.SelectedItem + ".*.bak",
                    SearchOption.TopDirectoryOnly);
                // The file may have been removed since the lists were filled.
                if (!files.Any())
                {

                    MessageBox.Show("备份文件找不到。");
                    return;
                }

                // If several files share project and time but differ in extension, the first found
                // is used.
                string f = files.FirstOrDefault().FullName;
                
                // The project extension before ".bak" picks the project file type to save as.
                string ext = BackupName.Match(files.First().Name).Groups[3].Value;

                SaveFileDialog saveFileDialog1 = new SaveFileDialog()
                {
                    FileName = filelist.SelectedItem.ToString()
                };
                switch (ext.ToLower())
                {
                    case string t when t == GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt.ToLower():
                        saveFileDialog1.Filter = "文件|" + "*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";" + "*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "";
                        saveFileDialog1.DefaultExt = "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                        break;
                    case string t when t == GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt.ToLower():
                        saveFileDialog1.Filter = "文件|" + "*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ";" + "*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "" ?? "";
                        saveFileDialog1.DefaultExt = "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                        break;
                    default:
                        MessageBox.Show("文件格式不正确。");
                        return;
                }
                saveFileDialog1.RestoreDirectory = true;
                // A cancelled dialog leaves nothing copied or opened.
                if (saveFileDialog1.ShowDialog() == true && saveFileDialog1.FileName != "")
                {
                    File.Copy(f, saveFileDialog1.FileName, true);
                    mainWindow.vm.OpenFile(saveFileDialog1.FileName);
                }
            }
            else
                MessageBox.Show("请选择时间段");
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void filelist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dir = new DirectoryInfo(DirHelper.DataDir + @"\autoSave");
            // The wildcard also matches other projects whose names start with this one and a dash.
            System.IO.FileInfo[] files = dir.GetFiles(filelist.SelectedItem + "-*.bak", SearchOption.TopDirectoryOnly);

            // Each shown time is the time stamp of a backup of exactly this project.
            List<string> str = (from h in files let m = BackupName.Match(h.Name) where m.Groups[1].Value == (string)filelist.SelectedItem orderby h.CreationTime descending select m.Groups[2].Value).ToList();
            timelist.ItemsSource = str;
            // The newest backup is preselected, so Confirm works without a further choice.
            timelist.SelectedIndex = 0;
        }
    }
}
