/*
 * FrmMain turns one ribbon or menu command key into one action on the main MDI form.
 * ExecuteCommand lowercases the key and switches over fixed labels, calling this class's own
 * methods for new, open, import, save, export, layout, settings and help. Several labels lead to
 * the same call, and some labels are matched but do nothing. A key that matches no label goes to
 * IsGridColumnCommand, which compares it with thirteen strings from StringTable.StringLookup. On a
 * match it runs HideFlexGridCols, the same call made by the column and theme labels.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using Aspose.Cells;

using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJia;
using BeldeDor.Win.ZaoJiaDb.Common;
using System.ServiceModel;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Models;

namespace BeldeDor.Win.ZaoJia
{
    public partial class FrmMain : C1RibbonForm
    {
        #region == 公共菜单 ==
        /// <summary>
        /// Runs at most one action per call. C# needs switch labels to be distinct constants, so
        /// each string reaches exactly one branch. Keys that match no label fall to the default
        /// branch.
        /// </summary>
        private void ExecuteCommand(string command)
        {
            // The key is lowercased before matching and the labels are compared ordinally, so only
            // a label written entirely in lowercase can match. A null command throws here. Each
            // ribbon and application-menu item sends its Tag, else its Name (GetCommandKey); the
            // lowercased key of each item stands beside the command its text names, or for
            // CascadeButton and TileHorizontalButton the layout their designer fields name.
            switch (command.ToLower())
            {
                // NewDw is reached from this group and from a second group further down. Many
                // actions here have two such entry points, each holding its own labels.
                case "mew":
                case "btnmsys":
                    NewDw();
                    break;
                case "open":
                case "btnopen":
                    OpenFile();
                    break;
                case "póe":
                case "btnopenbk":
                    ImportBackup();
                    break;
                // SaveFile gets 0 here and in the "sane" group, and 1 in the "sauy" and "sayg"
                // groups. That argument is the only difference between those branches.
                case "sale":
                    SaveFile(0);
                    break;
                case "sali":
                case "rspmsaveall":
                    SaveAllFile();
                    break;
                case "sauy":
                case "sayy":
                case "btnsaveas":
                    SaveFile(1);
                    break;
                case "5ebw":
                    ReleaseMemory();
                    break;
                case "help":
                    OpenGuidWindow();
                    break;
                case "set":
                case "settingsbutton":
                    OpenHelpTarget("设置");
                    break;
                case "REse":
                case "filterclearbutton":
                    rbtnClear_AppItem_Click();
                    break;
                case "fm去":
                case "closewindowbutton":
                case "btnmquit":
                    CloseForm();
                    break;
                case "ele":
                    this.NewXm();
                    break;
                case "qn0":
                case "comparebutton":
                case "newprojectbutton":
                    NewDw();
                    break;
                case "60q":
                case "openbutton":
                case "openprojectbutton":
                    OpenFile();
                    break;
                case "pg0":
                case "printresultbutton":
                    ImportBackup();
                    break;
                case "sane":
                case "filterallbutton":
                case "saveprojectbutton":
                    SaveFile(0);
                    break;
                case "saqg":
                    SaveAllFile();
                    break;
                case "sayg":
                case "filterchangedbutton":
                    SaveFile(1);
                    break;
                case "create":
                    OpenCloudSave();
                    break;
                case "5eP":
                    ReleaseMemory();
                    break;
                // Both labels pass the fixed value 2 to OpenProjectCheck; no other branch calls
                // it.
                case "insert":
                case "chartbutton9":
                    OpenProjectCheck(2);
                    break;
                case "delegq":
                    OpenBphCheck();
                    break;
                // ExportActiveExcel gets 1 through 4 from four branches. Only this first branch
                // has more than one label, three of them.
                case "q0jg":
                case "exportbutton":
                case "rbtnexport":
                    ExportActiveExcel(1);
                    break;
                case "q0ng":
                    ExportActiveExcel(2);
                    break;
                case "ng75":
                    ExportActiveExcel(3);
                    break;
                case "ng90":
                    ExportActiveExcel(4);
                    break;
                case "reset":
                    RefreshActiveFilter();
                    break;
                case "set6":
                    MoveActiveUp();
                    break;
                case "chg3":
                case "spuchb":
                    ShowAllActive();
                    break;
                // chg1 and chg2 always leave the two check boxes in opposite states: chg1 checks
                // LargeIconsCheck and clears ShowRulerCheck, and chg2 does the reverse. Both set
                // the boxes before SetActiveGcmcSort is called.
                case "chg1":
                case "rchbtnsty":
                    LargeIconsCheck.Checked = true;
                    ShowRulerCheck.Checked = false;
                    SetActiveGcmcSort();
                    break;
                case "chg2":
                case "rchbtnprice":
                    LargeIconsCheck.Checked = false;
                    ShowRulerCheck.Checked = true;
                    SetActiveGcmcSort();
                    break;
                // All fifteen labels run HideFlexGridCols with no argument, so the method cannot
                // tell which item sent the command. The two labels in Chinese characters have no
                // letter case, so ToLower leaves them unchanged and they can match.
                case "setup":
                case "mode":
                case "chbtn1":
                case "chbtn2":
                case "chbtn3":
                case "chbtn4":
                case "confirmexitcheck":
                case "compactmodecheck":
                case "debugcheck":
                case "light":
                case "dark":
                case "blue":
                case "green":
                case "款号下方":
                case "颜色列右侧":
                    HideFlexGridCols();
                    break;
                case "change1":
                    ToggleShortcutPanel();
                    break;
                // Four labels pass the same first string to OpenRootFile. Only "6ms" passes 2 as
                // the second argument; the others, and "cha" with its own string, pass 1.
                case "6ms":
                    OpenRootFile("7-22-01-021", 2);
                    break;
                case "77":
                    OpenRootFile("7-22-01-021", 1);
                    break;
                case "ng9n":
                    OpenRootFile("7-22-01-021", 1);
                    break;
                case "ch-ndgejai":
                    OpenRootFile("7-22-01-021", 1);
                    break;
                case "insa1":
                    OpenRegisteredExe();
                    break;
                case "cha":
                    OpenRootFile("9-31-02-007", 1);
                    break;
                // The SetWindow argument does not follow the label's digit: sel1 passes 1, sel2
                // passes 3 and sel3 passes 2.
                case "sel2":
                    SetWindow(3);
                    break;
                case "sel1":
                    SetWindow(1);
                    break;
                case "sel3":
                    SetWindow(2);
                    break;
                // LayoutMdi arranges this form's open MDI child windows. The three window groups
                // differ only in the MdiLayout value they pass.
                case "wlm9l":
                case "rbtnvwpurorder":
                    this.LayoutMdi(MdiLayout.Cascade);
                    break;
                case "wlmjz":
                case "rbtnvwpurorderv":
                    this.LayoutMdi(MdiLayout.TileHorizontal);
                    break;
                case "wlmf3":
                case "rbtnvertical":
                    this.LayoutMdi(MdiLayout.TileVertical);
                    break;
                case "zcgk1":
                    SetPageShow(true);
                    break;
                case "zcgk2":
                    SetPageShow(false);
                    break;
                case "button1":
                    BtnDisposeMemory();
                    break;
                case "urg1":
                    ResetOpenInfoConfig();
                    break;
                // ShowSysSet gets an index one below the label's digit, from 0 for xtsz1 to 4 for
                // xtsz5. displaybutton shares index 0, and colorbutton and fontbutton share index
                // 2.
                case "xtsz1":
                case "displaybutton":
                    ShowSysSet(0);
                    break;
                case "xtsz2":
                    ShowSysSet(1);
                    break;
                case "xtsz3":
                case "colorbutton":
                case "fontbutton":
                    ShowSysSet(2);
                    break;
                case "xtsz4":
                    ShowSysSet(3);
                    break;
                case "xtsz5":
                    ShowSysSet(4);
                    break;
                // ActivateLicense runs before the executable is started.
                case "xtsz6":
                    ActivateLicense();
                    // The path is built by plain string concatenation, so GongYongDir has to end
                    // with a directory separator for the file name to land inside that folder.
                    OpenExe(DirHelper.GongYongDir + "维护更新工具.exe");
                    break;
                // These labels break without any call. Because they are matched here, they never
                // reach the default branch and its string-table check.
                case "qm":
                    break;
                case "aaah":
                    break;
                case "reck":
                    break;
                case "社区交流1":
                    break;
                case "社区交流2":
                    break;
                case "社区交流3":
                    break;
                case "社区交流4":
                    break;
                case "资料1":
                    break;
                case "资料2":
                    break;
                case "资料3":
                    break;
                case "资料4":
                    break;
                case "资料5":
                    break;
                case "数据接口":
                    CheckLicenseAndRestart();
                    break;
                case "flash":
                    OpenRootProgram();
                    break;
                case "otm":
                case "rbtcnot":
                    ShowTechSupport();
                    break;
                case "ok":
                    OpenCommonTool();
                    break;
                case "l":
                case "rbtnabout":
                    ShowAboutBox();
                    break;
                case "y":
                    DoNothing();
                    break;
                case "p":
                    ShowCloudAccount();
                    break;
                case "n":
                    ConfirmCloudLogout();
                    break;
                case "help1":
                case "rbtnhelp":
                    ShowWebHelp();
                    break;
                // The default branch runs for every key not listed above. The key is lowercased
                // again here, so the table comparison sees the same form the switch did.
                default:
                    if (IsGridColumnCommand(command.ToLower()))
                    {
                        HideFlexGridCols();
                    }
                    break;
            }
        }

        /// <summary>
        /// Walks the thirteen ids in order and returns true at the first one whose looked-up string
        /// equals key. The string == operator is ordinal and case-sensitive, and key arrives
        /// lowercased. So a table string with any uppercase letter never matches, and a null from
        /// GetString simply compares unequal.
        /// </summary>
        private static bool IsGridColumnCommand(string key)
        {
            int[] ids = { 39012, 39046, 39076, 39110, 39144, 39178, 39212, 39246, 39276, 39306, 39336, 39366, 39404 };
            foreach (int id in ids)
            {
                // Each id is looked up on every call; no result is kept between calls.
                if (key == StringTable.StringLookup.GetString(id))
                {
                    return true;
                }
            }
            // Reached only after all thirteen strings have compared unequal, leaving the default
            // branch with nothing to do.
            return false;
        }
        #endregion
    }
}
