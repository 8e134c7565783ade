using System;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// The ribbon's click handlers, which LoadRibbonHandlers wires to every ribbon, application
    /// menu and configuration item, and the small filters the window's document methods use.
    /// </summary>
    public partial class FrmMain : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// Set while a document tab closes, so that RefreshMainPages keeps the tab pages until the
        /// close is done.
        /// </summary>
        private bool bolClosingTab = false;

        /// <summary>
        /// The command key of a ribbon item: its Tag where the designer gives one (menu items are
        /// wired only with a Tag), otherwise its Name.
        /// </summary>
        private static string GetCommandKey(object item)
        {
            RibbonItem ribbonItem = item as RibbonItem;
            if (ribbonItem == null)
            {
                return string.Empty;
            }
            return ribbonItem.Tag != null ? ribbonItem.Tag.ToString() : ribbonItem.Name;
        }

        private void RibbonButton_Click(object sender, EventArgs e)
        {
            ExecuteCommand(GetCommandKey(sender));
        }

        private void ApplicationMenu_Click(object sender, EventArgs e)
        {
            ExecuteCommand(GetCommandKey(sender));
        }

        private void GetActiveModleToRibbonItem_Click(object sender, EventArgs e)
        {
            ExecuteCommand(GetCommandKey(sender));
        }

        private void ctb_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExecuteCommand(GetCommandKey(sender));
        }

        /// <summary>外观: applies the appearance the item names to every main window.</summary>
        private void SetAppearanceStyle(object sender, EventArgs e)
        {
            ApplyTheme(GetCommandKey(sender), true);
        }

        /// <summary>修改列表项: moves the project to the top of the recent files.</summary>
        private void XiuGaiListItem(string strPath, string strName)
        {
            commandState.AddOrMoveToTop(strPath);
            commandState.RefreshOpenWindows(this);
        }

        private static bool ShowsProject(Form frm, string strPath)
        {
            Frm2018Document doc = frm as Frm2018Document;
            return doc != null && doc.xmProject_Data != null && doc.xmProject_Data.m_path == strPath;
        }

        /// <summary>The document window of a project path.</summary>
        private sealed class DocumentPathFilter
        {
            public string strPath;

            internal bool IsOpenWithPath(Form frm) => ShowsProject(frm, strPath);
        }

        /// <summary>The document window of a tab page (tagged with the project path).</summary>
        private sealed class TabPageMatcher
        {
            public C1.Win.C1Command.C1DockingTabPage tabpage;

            internal bool IsOpenInTab(Form frm) => ShowsProject(frm, tabpage.Tag.ToString());
        }

        /// <summary>The document window of a tab's key (the project path the tab is tagged with).</summary>
        private sealed class GcGuidFilter
        {
            public string strGcGuid;

            internal bool IsOpenWithGuid(Form frm) => ShowsProject(frm, strGcGuid);
        }

        /// <summary>One theme button of the theme menu.</summary>
        private sealed class ThemeApplier
        {
            public FrmMain Owner;
            public string theme;

            internal void ApplyTheme(object sender, EventArgs e)
            {
                Owner.ApplyTheme(theme, true);
            }
        }
    }
}
