using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia;
using BeldeDor.Win.ZaoJiaDb.Models;
using C1.Win.C1FlexGrid;
using Xunit;
using DirHelper = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper;
using EntityHelper = BeldeDor.Win.ZaoJia.Common.Helpers.EntityHelper;
using RWIniHelper = BeldeDor.WPF.ZaoJia.Common.Helpers.RWIniHelper;

namespace WinFormsJobs.Tests
{
    /// <summary>
    /// The settings window (8d): frmSettings opened by the main window's commands xtsz1-5 (ShowSysSet 0-4) with its pages
    /// OptionsForm, BackupSettingsForm and ColorSettingForm. Each page's test changes a setting, presses OK and has the
    /// program read the user settings file back; then the rules: bad input refused, Cancel, Restore's defaults, the
    /// choices kept for the next start. The shipped settings are put back after each test.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        private readonly FrmMain main = ProgramUi.Main;
        private static readonly string UserDefFile = Path.Combine(DirHelper.DataDir, "Config", "UserDef.xml");
        private static readonly string ConfigIni = Path.Combine(DirHelper.RootDir, "Config.ini");
        /// <summary>
        /// Read when the test object is built, before the test writes anything; Dispose writes it
        /// back.
        /// </summary>
        private readonly string shipped = File.ReadAllText(UserDefFile);
        /// <summary>
        /// Null when the program had no Config.ini, and Dispose then deletes the one a test made.
        /// </summary>
        private readonly string configIni = File.Exists(ConfigIni) ? File.ReadAllText(ConfigIni) : null;
        /// <summary>
        /// A static flag on the launcher, set by the 64-bit start choice; Dispose clears it so the
        /// next test starts without a relaunch pending.
        /// </summary>
        private static readonly FieldInfo RelaunchPending = typeof(FrmMain).Assembly.GetType("Launcher.StartupProgram").GetField("RelaunchPending");
        /// <summary>
        /// The field objects of the live settings as the test found them. Dispose puts these same
        /// objects back, because parts of the program hold on to them.
        /// </summary>
        private readonly Dictionary<FieldInfo, object> kept = typeof(XtSet_UserDef).GetFields().ToDictionary(f => f, f => f.GetValue(GlobalZaoJia.gSet.UserDef));

        public void Dispose()
        {
            File.WriteAllText(UserDefFile, shipped);
            if (configIni == null)
                File.Delete(ConfigIni);
            else
                File.WriteAllText(ConfigIni, configIni);
            // The program's own settings objects again (the backup timer listens to Save), with the shipped values.
            ProgramUi.Call(() =>
            {
                XtSet_UserDef userDef = GlobalZaoJia.gSet.UserDef;
                Settings.getInstance().GetConfigUserDef();
                // Taken after the reload, so these hold the shipped values. The loop below puts
                // back the objects the test started with, and the shipped values are then copied
                // into them.
                UserDefBasic basic = userDef.Basic;
                UserDef_Save save = userDef.Save;
                List<ColSet> columns = userDef.QdxmColSet;
                foreach (var field in kept)
                    field.Key.SetValue(userDef, field.Value);
                EntityHelper.DeepCopyObject(basic, userDef.Basic);
                EntityHelper.DeepCopyObject(save, userDef.Save);
                // Only Visible is restored, matched by index. This relies on the reread list
                // having the same order and count as the kept one.
                for (int i = 0; i < columns.Count; i++)
                    userDef.QdxmColSet[i].Visible = columns[i].Visible;
                RelaunchPending.SetValue(null, false);
                // The result only satisfies Call.
                return true;
            });
        }

        /// <summary>
        /// Opens the settings window by the ribbon item <paramref name="item"/> (or, for a key xtsz1-5, by the command
        /// switch: xtsz2 has no item) and, in it, does <paramref name="act"/> and then presses <paramref name="button"/>.
        /// </summary>
        private List<string> OpenSettings(string item, Action<frmSettings> act, string button = "btnOk", params Answer[] more)
        {
            return ProgramUi.Run(() =>
            {
                // Keys xtsz1-5 go through the command switch. Any other name is clicked as a
                // ribbon item.
                if (item.StartsWith("xtsz"))
                    ProgramUi.Command(main, item);
                else
                    ProgramUi.ClickItem(main, item);
            }, new[]
            {
                Answer.Window<frmSettings>(f =>
                {
                    // The page is changed first and the button pressed last, so OK or Cancel sees
                    // every change.
                    act(f);
                    ProgramUi.Find<Button>(f, button).PerformClick();
                })
            }.Concat(more).ToArray());
        }

        /// <summary>Types <paramref name="text"/> into a field of the page and leaves it for the field <paramref name="next"/>.</summary>
        private static void Type(Form page, string field, string text, string next)
        {
            Control box = ProgramUi.Find<Control>(page, field);
            // Focus is moved into the field and out again so its leave handlers run. The
            // refused-input tests need this, because the bad text is undone only on leaving.
            page.ActiveControl = box;
            box.Text = text;
            page.ActiveControl = ProgramUi.Find<Control>(page, next);
        }

        private static void ClickBox(Form page, string name)
        {
            // CheckBox has no PerformClick. Calling OnClick toggles an auto-check box and runs its
            // Click handlers as a mouse click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ProgramUi.Find<CheckBox>(page, name), new object[] { EventArgs.Empty });
        }

        /// <summary>The bill column of this key (the one of no report).</summary>
        private static bool BillColumn(ColSet column, string key) => column.Key == key && column.ReportName == "";

        /// <summary>Ticks or clears the 显隐 box of a bill column in the 显示项目 grid, through the grid's editor.</summary>
        private static void ShowColumn(Form page, string key, bool visible)
        {
            var grid = ProgramUi.Find<C1FlexGrid>(page, "m_fgLeftIndex");
            // Row 0 is the grid's header. First throws if no bill column has this key.
            int row = Enumerable.Range(1, grid.Rows.Count - 1).First(r => BillColumn((ColSet)grid[r, "col_colSet"], key));
            grid.Select(row, grid.Cols["col_colCheck"].Index);
            DataGridView view = ProgramUi.Controls<DataGridView>(grid).First();
            // The check goes through the DataGridView the grid hosts as its editor, as "True" or
            // "False", and FinishEditing commits it to the row.
            view.BeginEdit(true);
            view.EditingControl.Text = visible.ToString();
            grid.FinishEditing();
        }

        private static XtSet_UserDef ReadBack()
        {
            return ProgramUi.Call(() =>
            {
                // Reloads the user settings file so the asserts check what was written, not only
                // what is in memory.
                Settings.getInstance().GetConfigUserDef();
                return GlobalZaoJia.gSet.UserDef;
            });
        }

        private int BackupTimerInterval()
        {
            // The interval is in milliseconds.
            return ProgramUi.Call(() => ProgramUi.Find<Timer>(main, "RefreshTimer").Interval);
        }

        [Fact]
        public void BackupPageSavesTheIntervalThatTheBackupTimerUses()
        {
            OpenSettings("xtsz2", f =>
            {
                var page = ProgramUi.Find<BackupSettingsForm>(f, "_frmBCSZ");
                // The shipped interval is 10 minutes.
                Assert.Equal("10", ProgramUi.Find<Control>(page, "txtBackTime").Text);
                Type(page, "txtBackTime", "7", "txtBackNum");
                // Moving on to txtSavePath makes txtBackNum give up focus, so its value is taken.
                Type(page, "txtBackNum", "3", "txtSavePath");
            });

            // 7 minutes is 7 × 60 × 1000 = 420000 ms.
            Assert.Equal(7 * 60 * 1000, BackupTimerInterval());
            XtSet_UserDef read = ReadBack();
            Assert.Equal(7, read.Save.BackupTime);
            Assert.Equal(3, read.Save.BackupNum);
        }

        [Fact]
        public void OptionsPageSavesTheChoiceToSaveOnExit()
        {
            OpenSettings("DisplayButton", f =>
            {
                var page = ProgramUi.Find<OptionsForm>(f, "_frmCZSZ");
                // The shipped file has this choice off, so one click turns it on.
                Assert.False(ProgramUi.Find<CheckBox>(page, "tjsclc").Checked);
                ClickBox(page, "tjsclc");
            });

            Assert.True(ReadBack().Basic.IsSaveOnExit);
        }

        [Fact]
        public void ColorPageSavesAColumnHiddenInItsDisplayGridAndTheResultFont()
        {
            OpenSettings("ColorButton", f =>
            {
                var page = ProgramUi.Find<ColorSettingForm>(f, "_frmJMSZ");
                ShowColumn(page, "Mc", false);
                ProgramUi.Find<Button>(page, "m_btResultFontSetting").PerformClick();
            }, "btnOk", new Answer("font dialog -> Bold", (f, t) => f.Text == "Font", f =>
            {
                // The font dialog is found by its title. Bold is picked, and the dialog's accept
                // button is pressed.
                ProgramUi.Controls<ListBox>(f).First(l => l.Items.Contains("Bold")).SelectedItem = "Bold";
                ProgramUi.Controls<Button>(f).First(b => f.AcceptButton == b).PerformClick();
            }));

            XtSet_UserDef read = ReadBack();
            Assert.False(read.QdxmColSet.Single(c => BillColumn(c, "Mc")).Visible);
            // A column the test did not touch stays visible.
            Assert.True(read.QdxmColSet.Single(c => BillColumn(c, "Bh")).Visible);
            Assert.True(read.Fonts.YssFont.Bold);
        }

        [Fact]
        public void BackupPageRefusesAnIntervalThatIsNoNumberAndAFolderThatIsMissing()
        {
            List<string> seen = OpenSettings("xtsz2", f =>
            {
                var page = ProgramUi.Find<BackupSettingsForm>(f, "_frmBCSZ");
                Type(page, "txtBackTime", "5分", "txtBackNum");
                // The text is no number, so on leaving the box goes back to the shipped 10.
                Assert.Equal("10", ProgramUi.Find<Control>(page, "txtBackTime").Text);
                Type(page, "txtSavePath", "/no/such/folder", "txtBackTime");
                // A folder that does not exist is cleared on leaving.
                Assert.Equal("", ProgramUi.Find<Control>(page, "txtSavePath").Text);
            }, "btnOk", Answer.Message("请检查输入的数字格式是否正确"), Answer.Message("请检查保存的文件名称目录是否存在"));

            Assert.Equal(2, seen.Count(s => s.Contains("请检查")));
            // Still 10 minutes, 600000 ms: nothing refused reached the timer.
            Assert.Equal(10 * 60 * 1000, BackupTimerInterval());
            Assert.Equal(10, ReadBack().Save.BackupTime);
        }

        [Fact]
        public void BackupPageRefusesACountPastTheIntegerRange()
        {
            List<string> seen = OpenSettings("xtsz2", f =>
            {
                var page = ProgramUi.Find<BackupSettingsForm>(f, "_frmBCSZ");
                // 99999999999 is past int.MaxValue, 2147483647, so it is refused and the shipped 5
                // comes back.
                Type(page, "txtBackNum", "99999999999", "txtBackTime");
                Assert.Equal("5", ProgramUi.Find<Control>(page, "txtBackNum").Text);
            }, "btnOk", Answer.Message("请检查输入的数字格式是否正确"));

            Assert.Single(seen, s => s.Contains("请检查"));
            Assert.Equal(5, ReadBack().Save.BackupNum);
        }

        [Fact]
        public void CancelLeavesTheSettingsAsTheyWere()
        {
            OpenSettings("xtsz2", f => Type(ProgramUi.Find<BackupSettingsForm>(f, "_frmBCSZ"), "txtBackTime", "7", "txtBackNum"), "btnCancel");

            Assert.Equal(10, ProgramUi.Call(() => GlobalZaoJia.gSet.UserDef.Save.BackupTime));
            // Cancel writes nothing, so the file matches the shipped text exactly.
            Assert.Equal(shipped, File.ReadAllText(UserDefFile));
        }

        [Fact]
        public void RestorePutsBackEachPagesDefaults()
        {
            OpenSettings("xtsz1", f =>
            {
                var page = ProgramUi.Find<OptionsForm>(f, "_frmCZSZ");
                ClickBox(page, "tjsclc");
                ProgramUi.Find<Button>(f, "btnRestore").PerformClick();
                // Restore sets the page's defaults before OK is pressed.
                Assert.False(ProgramUi.Find<CheckBox>(page, "tjsclc").Checked);
            });
            OpenSettings("xtsz2", f =>
            {
                var page = ProgramUi.Find<BackupSettingsForm>(f, "_frmBCSZ");
                Type(page, "txtBackTime", "7", "txtBackNum");
                ProgramUi.Find<Button>(f, "btnRestore").PerformClick();
                Assert.Equal("10", ProgramUi.Find<Control>(page, "txtBackTime").Text);
            });
            OpenSettings("xtsz3", f =>
            {
                var page = ProgramUi.Find<ColorSettingForm>(f, "_frmJMSZ");
                ShowColumn(page, "Mc", false);
                ProgramUi.Find<Button>(f, "btnRestore").PerformClick();
            });

            XtSet_UserDef read = ReadBack();
            Assert.False(read.Basic.IsSaveOnExit);
            Assert.Equal(10, read.Save.BackupTime);
            Assert.True(read.QdxmColSet.Single(c => BillColumn(c, "Mc")).Visible);
            // The test never changed this value, and it is still at its default of 3 after the
            // three saves.
            Assert.Equal(3, read.Basic.GclDigital);
        }

        [Fact]
        public void OptionsPageKeepsTheStartChoicesForTheNextStart()
        {
            List<string> seen = OpenSettings("xtsz1", f =>
            {
                var page = ProgramUi.Find<OptionsForm>(f, "_frmCZSZ");
                ClickBox(page, "isAutoZRFDPI");
                ClickBox(page, "g64qd");
                // The 64-bit choice asks for a relaunch, and clicking it again withdraws the
                // request.
                Assert.True((bool)RelaunchPending.GetValue(null));
                ClickBox(page, "g64qd");
                Assert.False((bool)RelaunchPending.GetValue(null));
            }, "btnOk", Answer.Message("请重启软件生效"), Answer.Message("设置成功,以"), Answer.Message("设置成功,以"));

            // Three of the program's messages carry 设置成功.
            Assert.Equal(3, seen.Count(s => s.Contains("设置成功")));
            // The DPI choice is kept in Config.ini, not in the user settings file.
            Assert.Equal("True", RWIniHelper.ReadValue("Config", "IsNormalSetDPI", ConfigIni));
        }
    }
}
