/*
 * Start-up window that lists recently used files and offers the first actions. The constructor
 * reads the recent list from an XML file in the shared directory and drops entries whose file no
 * longer exists, removing each from the main window's recent document manager too. It then binds
 * the list to the grid. The delete and clear handlers likewise edit both lists together. Most
 * other handlers close this window and hand the chosen action to the main window's view model.
 */
using C1.WPF.Extended;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Diagnostics;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Views.DingE;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class GuideWindowView : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {

        /// <summary>
        /// Bound to FileGrid as its item source, so adding or removing items here updates the grid
        /// at once; kept in step with the main window's recentDocumentManager.
        /// </summary>
        private ObservableCollection<RecentFile> RecentFileManager;

        /// <summary>
        /// Initializes a new instance of the GuideWindowView class.
        /// </summary>
        public GuideWindowView()
        {
            this.InitializeComponent();
            // Any IntSoft value other than 1 swaps the registration image for reg2.png.
            if (GlobalZaoJia.gSet.Version.IntSoft != 1)
            {
                imagereg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Resource/image/reg2.png", UriKind.Relative));
            }
            FileGrid.CellFactory = new CzxdToolTipCellFactory();

            string dir = Path.Combine(DirHelper.GongYongDir, "zaojia_recent.xml");
            XmlHelper xmlHelper = new XmlHelper(dir, false);
            RecentFileManager = xmlHelper.ElementsToCollection<RecentFile>(xmlHelper.RootXElements());

            // Enumerates a copied list because removing items from RecentFileManager while
            // enumerating it directly would throw InvalidOperationException.
            List<RecentFile> aa = RecentFileManager.ToList();
            foreach (RecentFile item in aa.Where(t => !File.Exists(t.Location)))
            {
                RecentFileManager.Remove(item);
                // new Uri needs an absolute path, so a relative Location would throw
                // UriFormatException here.
                DocumentReferenceGenerator.DelOneRecentDocumentManager(((MainWindowView)Application.Current.MainWindow).recentDocumentManager, new Uri(item.Location));
            }
            FileGrid.ItemsSource = RecentFileManager;
            // Preselects the first row so Open works without a click; an empty list leaves
            // SelectedIndex at -1.
            if (RecentFileManager.Count > 0)
            {
                FileGrid.SelectedIndex = 0;
            }
        }



        /// <summary>
        /// Any failure to start the process is caught and its full exception text shown in a
        /// message box instead of being thrown.
        /// </summary>
        private void GotoUrl(string url)
        {
            try
            {

                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = url;
                psi.Arguments = "";
                Process p = Process.Start(psi);


            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());

            }
        }
        public void SoftRegiste(string version)
        {
            // Joined by plain concatenation, so GongYongDir must end with a separator; with
            // "ZBGongLu.reg" the result is GongYongDir + "reg/ZBGongLu.reg".
            string str = DirHelper.GongYongDir + "reg/" + version;

            GotoUrl(str);
        }
        private void Del_Click(object sender, RoutedEventArgs e)
        {
            // An index of -1 means no row is selected.
            if (FileGrid.SelectedIndex < 0) return;
            // The main window's entry is removed first because it reads SelectedItem, which would
            // no longer refer to this row once it leaves RecentFileManager.
            DocumentReferenceGenerator.DelOneRecentDocumentManager(((MainWindowView)Application.Current.MainWindow).recentDocumentManager, new Uri(((RecentFile)FileGrid.SelectedItem).Location));
            RecentFileManager.Remove(((RecentFile)FileGrid.SelectedItem));
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Empties the grid and the main window's recent list together.
            RecentFileManager.Clear();
            DocumentReferenceGenerator.ClearRecentDocumentManager(((MainWindowView)Application.Current.MainWindow).recentDocumentManager);

        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            // Shows a message saying no file was chosen when no row is selected.
            if (FileGrid.SelectedIndex < 0)
                MessageBox.Show("没有指定文件");
            else
            {

                // This window closes before the main window opens the selected file's Location.
                Close();
                ((MainWindowView)Application.Current.MainWindow).vm.OpenFile(((RecentFile)FileGrid.SelectedItem).Location);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Same as Open_Click, except that a double-click with no selected row does nothing.
        /// </summary>
        private void dgRecent_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (FileGrid.SelectedIndex < 0)
                return;
            else
            {

                Close();
                ((MainWindowView)Application.Current.MainWindow).vm.OpenFile(((RecentFile)FileGrid.SelectedItem).Location);
            }
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            Close();
            ((MainWindowView)Application.Current.MainWindow).vm.NewDw();
        }

        private void btnNewPrj_Click(object sender, RoutedEventArgs e)
        {
            Close();
            ((MainWindowView)Application.Current.MainWindow).vm.NewXm();
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            Close();
            ((MainWindowView)Application.Current.MainWindow).vm.OpenFile();
        }

        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // The settings dialog is shown modally, owned by the main window, after this window
            // has closed.
            SettingsView s = new SettingsView(-1);
            s.Owner = (MainWindowView)Application.Current.MainWindow;
            s.ShowDialog();
        }


        private void rgbtn_Click(object sender, RoutedEventArgs e)
        {
            SoftRegiste("ZBGongLu.reg");
        }

        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            Close();
            ((MainWindowView)Application.Current.MainWindow).vm.JieShouZB();
        }







    }
    /// <summary>
    /// One row of the recent-file list; every field is a string, including the pinned flag and the
    /// last-opened time.
    /// </summary>
    public class RecentFile : BeldeDor.WPF.ZaoJia.Models.ModelBase
    {

        private string m_Description;

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        private string m_ImageSourceLarge;

        public string ImageSourceLarge
        {
            get { return m_ImageSourceLarge; }
            set { m_ImageSourceLarge = value; }
        }


        private string m_IsPinnedRecentDocument;

        public string IsPinnedRecentDocument
        {
            get { return m_IsPinnedRecentDocument; }
            set { m_IsPinnedRecentDocument = value; }
        }
        private string m_LastOpenedDateTime;

        public string LastOpenedDateTime
        {
            get { return m_LastOpenedDateTime; }
            set { m_LastOpenedDateTime = value; }
        }
        private string m_Location;

        /// <summary>
        /// Used as the file path for the existence check, for the Uri given to the recent document
        /// manager and for OpenFile.
        /// </summary>
        public string Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }


        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
    }
}
