/*
 * Drives the program's document window on its UI thread. A class fixture saves a three-file
 * comparison with the program's own save, opens it through the ribbon and keeps the resulting
 * Frm2018Document for every test. Tests show a report by invoking the tree's private click handler
 * and read the one view in panelClient. They find grid rows by a cell's text and columns by name,
 * and read exported workbooks back with NPOI. Message boxes and file dialogs are answered by the
 * Answer objects given to ProgramUi.Run. Because the document is shared, several tests restore
 * what they change in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia;
using BeldeDor.Win.ZaoJia.Dialog;
using BeldeDor.Win.ZaoJiaDb.Models;
using C1.Win.C1FlexGrid;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;
using DirHelper = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper;

namespace WinFormsJobs.Tests
{
    /// <summary>
    /// The document window (8c): Frm2018Document on a comparison of three files (送审 the reference, 审定 at 110 %,
    /// 复核 at 90 %), made by the program's own save and opened through the ribbon. Each report view of its tree, the
    /// four Excel exports, the view commands of the ribbon and the unit-project view's windows (GcSelectForm,
    /// frmSeeXmInfo, frmDingZhiCK).
    /// </summary>
    public class DocumentTests : IClassFixture<DocumentTests.OpenDocument>
    {
        /// <summary>
        /// Reaches the document's and main window's private fields and handlers by reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        private readonly FrmMain main = ProgramUi.Main;
        /// <summary>
        /// xUnit passes the same fixture to every test of the class, so any change a test leaves in
        /// the document is seen by the tests after it.
        /// </summary>
        private readonly OpenDocument open;

        public DocumentTests(OpenDocument open)
        {
            this.open = open;
        }

        private Frm2018Document Doc => open.Document;

        /// <summary>The comparison, saved and opened once for the class, closed after it.</summary>
        public sealed class OpenDocument : IDisposable
        {
            /// <summary>
            /// A unique temporary folder holds the saved comparison and every exported workbook,
            /// and is deleted with the fixture.
            /// </summary>
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "DocumentTests." + Guid.NewGuid().ToString("N"));
            public readonly Frm2018Document Document;

            // What the filter window and the project choice write beside the program (their last choices).
            private readonly string[] choices = { "zaojia.ini", "ZaoJiaSet.ini" };
            /// <summary>
            /// Whether each choice file existed before the class ran, so that Dispose removes only
            /// the files the tests created.
            /// </summary>
            private readonly bool[] hadChoices;

            public OpenDocument()
            {
                // Taken before anything is opened, so a choice file written later by the filter
                // window or project choice counts as new.
                hadChoices = choices.Select(c => File.Exists(AppDomain.CurrentDomain.BaseDirectory + c)).ToArray();
                Directory.CreateDirectory(Folder);
                FrmMain main = ProgramUi.Main;
                string path = Path.Combine(Folder, "对比.SJE");
                // SaveFile must report success before the ribbon's OpenButton is clicked and its
                // file dialog is answered with this path.
                Assert.True(ProgramUi.Call(() => main.SaveFile(path, Project())));
                ProgramUi.Run(() => ProgramUi.ClickItem(main, "OpenButton"), Answer.File(path));
                // The document is the active project's page; if that page is not a Frm2018Document
                // the cast gives null and the assert fails.
                Document = ProgramUi.Call(() => GlobalZaoJia.gActiveXm.m_dwgcpage as Frm2018Document);
                Assert.NotNull(Document);
            }

            public void Dispose()
            {
                // On the UI thread: disposes MDI children and calls each main window's private
                // CloseProject, then clears the global project list so later test classes start
                // with nothing open.
                ProgramUi.Run(() =>
                {
                    foreach (FrmMain frm in Application.OpenForms.OfType<FrmMain>().ToList())
                    {
                        foreach (Form child in frm.MdiChildren)
                            child.Dispose();
                        typeof(FrmMain).GetMethod("CloseProject", Private).Invoke(frm, null);
                    }
                    GlobalZaoJia.LstXm.Clear();
                });
                Directory.Delete(Folder, true);
                // The save's copies under Data, named after the comparison and its first file.
                foreach (string file in Directory.GetFiles(DirHelper.DataDir, "对比.SJE*").Concat(Directory.GetFiles(DirHelper.DataDir, "送审.SJE*")))
                    File.Delete(file);
                // A choice file that existed before is left as the tests left it; only a new one
                // is deleted.
                for (int i = 0; i < choices.Length; i++)
                {
                    if (!hadChoices[i])
                        File.Delete(AppDomain.CurrentDomain.BaseDirectory + choices[i]);
                }
            }

            /// <summary>
            /// The comparison's root with three files: 送审 (type "3") is the reference at factor 1,
            /// 审定 ("Del") is at 1.1 and 复核 ("name") at 0.9. 复核 alone has specialty code "02", the
            /// others "01".
            /// </summary>
            private static XmProject_Data_Compare Project()
            {
                var project = new XmProject_Data_Compare { m_name = "对比.SJE", m_fileinfo = new BeldeDor.Win.ZaoJiaDb.Models.FileInfo() };
                project.m_fileinfo.FileVersion = GlobalZaoJia.g_AppVar.Version;
                project.m_fileinfo.CheckVersion = GlobalZaoJia.g_AppVar.Version;
                project.DicProperty["工程名称"] = Values("专业编号", "建筑");
                project.ListXmpro.Add(Compared("送审.SJE", "3", true, 1m, "01"));
                project.ListXmpro.Add(Compared("审定.SJE", "Del", false, 1.1m, "01"));
                project.ListXmpro.Add(Compared("复核.SJE", "name", false, 0.9m, "02"));
                return project;
            }

            private static List<_Property> Values(string code, string value)
            {
                // The code serves as both the property's Bm and its Mc.
                return new List<_Property> { new _Property { Bm = code, Mc = code, Value = value } };
            }

            /// <summary>One compared file: a project, a single project and a unit project whose amounts are k times the reference's.</summary>
            private static XmProject_Data Compared(string name, string type, bool reference, decimal k, string specialty)
            {
                // Name, file name and path are all the same string; xmcz marks the reference file.
                var file = new XmProject_Data(true) { m_name = name, filename = name, filepath = name, xmlx = type, xmcz = reference };
                var project = new ZaoJia_Property { Lb = 1 };
                project.DicProperty["XMGK"] = Values("XMMC", "住宅小区");
                var single = new ZaoJia_Property { Lb = 2 };
                single.DicProperty["DXGC"] = Values("DXGCMC", "1号楼");
                // Zzj is 1000 × k: 1000 for the reference, 1100 for 审定 and 900 for 复核, the figures
                // the unit-project view shows.
                var unit = new ZaoJia_Property { Lb = 3, Zzj = 1000m * k, dwgc_data = new Dwgc_Data() };
                unit.DicProperty["DWGC"] = Values("GCMC", "土建工程");
                unit.DicProperty["工程编号"] = Values("专业代码", specialty);
                Dwgc_Data data = unit.dwgc_data;
                // Each bill total equals quantity × rate: 100 × 5k = 500k for this item and 50 ×
                // 10k = 500k for the next, so both read 550 at 110 % and 450 at 90 %.
                data.gZhys.gDicFbfx.Add(new ZaoJia_GC_Zhys { Bh = "010101001001", Mc = "平整场地", Dw = "m2", Qdtz = "土壤类别", Fbcch = 5, Yssl = 100m, Zhdj = 5m * k, Zhhj = 500m * k });
                data.gZhys.gDicFbfx.Add(new ZaoJia_GC_Zhys { Bh = "010101002001", Mc = "挖一般土方", Dw = "m3", Qdtz = "深度", Fbcch = 5, Yssl = 50m, Zhdj = 10m * k, Zhhj = 500m * k });
                // The cost item has a total only, 80k, which gives 88 for 审定.
                data.gZhys.gDicZjCsxm.Add(new ZaoJia_GC_Zhys { Bh = "011707001001", Mc = "安全文明施工", Dw = "项", Fbcch = 6, Zhhj = 80m * k, Jsjc = "RGF", Fl = 10m });
                data.gZhys.gDicDjCsxm.Add(new ZaoJia_GC_Zhys { Bh = "011701001001", Mc = "综合脚手架", Dw = "m2", Qdtz = "层高", Fbcch = 5, Yssl = 200m, Zhdj = 2m * k, Zhhj = 400m * k });
                // Each resource total is quantity × price, for example 20 × 100k = 2000k, so 2200
                // for 审定.
                data.gGchz.gDicRcjHz.Add(new ZaoJia_GC_RcjHz { Bh = "00010101", Mc = "综合工日", Dw = "工日", RcjLb = 1, Sl = 20m, Xxj = 100m * k, XHj = 2000m * k });
                data.gGchz.gDicRcjHz.Add(new ZaoJia_GC_RcjHz { Bh = "04010101", Mc = "水泥", Dw = "t", RcjLb = 2, Sl = 3m, Xxj = 400m * k, XHj = 1200m * k });
                data.gGchz.gDicRcjHz.Add(new ZaoJia_GC_RcjHz { Bh = "99010101", Mc = "挖掘机", Dw = "台班", RcjLb = 3, Sl = 2m, Xxj = 800m * k, XHj = 1600m * k });
                // The summary amounts equal the labour, material and machine resource totals:
                // 2000k, 1200k and 1600k.
                data.gGchz.gDicDwhz.Add(new ZaoJia_GC_Dwhz { Xmlb = "rgf", FyMc = "人工费", Je = 2000m * k, Fl = 100m });
                data.gGchz.gDicDwhz.Add(new ZaoJia_GC_Dwhz { Xmlb = "clf", FyMc = "材料费", Je = 1200m * k, Fl = 100m });
                data.gGchz.gDicDwhz.Add(new ZaoJia_GC_Dwhz { Xmlb = "jxf", FyMc = "机械费", Je = 1600m * k, Fl = 100m });
                data.gQtxm.gDicQtxm.Add(new ZaoJia_GC_Qtxm { Cch = 2, Mc = "暂列金额", Dw = "项", Xmlb = "费用", Jsjc = "ZLJE", Je = 300m * k });
                // The order project (Lb 1), single (Lb 2), unit (Lb 3) puts the unit project at
                // index 2, which the last test reads back.
                file.gGcList.Add(project);
                file.gGcList.Add(single);
                file.gGcList.Add(unit);
                return file;
            }
        }

        /// <summary>The report nodes of the document's tree in their order (the group node included), as the user sees them.</summary>
        private List<TreeNode> Nodes()
        {
            var tree = (TreeView)typeof(Frm2018Document).GetField("tvwXmlxl", Private).GetValue(Doc);
            // Flattens the first root's children, each parent followed by its own children, so the
            // node indices the tests use follow the tree as displayed; only two levels are
            // reached.
            return tree.Nodes[0].Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).ToList();
        }

        /// <summary>Clicks a report node of the tree and gives the view the document then shows.</summary>
        private Control Show(int node)
        {
            TreeNode target = Nodes()[node];
            // The handler is called directly, with a null sender and a left click on the node, as
            // the tree would raise it.
            typeof(Frm2018Document).GetMethod("tvwXmlxl_NodeMouseClick", Private).Invoke(Doc, new object[] { null, new TreeNodeMouseClickEventArgs(target, MouseButtons.Left, 1, 0, 0) });
            var panel = (Panel)typeof(Frm2018Document).GetField("panelClient", Private).GetValue(Doc);
            // Single fails unless the document shows exactly one view after the click.
            return panel.Controls.Cast<Control>().Single();
        }

        private static C1FlexGrid Grid(Control view) => ProgramUi.Controls<C1FlexGrid>(view).Single();

        /// <summary>The texts of a grid row, by column name.</summary>
        private static Dictionary<string, string> Row(C1FlexGrid grid, string text)
        {
            // Takes the first row in which any cell, header row and column 0 included, equals the
            // text; First throws if there is none.
            int row = Enumerable.Range(0, grid.Rows.Count).First(r => Enumerable.Range(0, grid.Cols.Count).Any(c => Equals(grid[r, c], text)));
            // Keys are column names from column 1 on. Convert.ToString turns an empty cell into
            // "", which is how a file with no matching unit reads.
            return Enumerable.Range(1, grid.Cols.Count - 1).ToDictionary(c => grid.Cols[c].Name, c => Convert.ToString(grid[row, c]));
        }

        /// <summary>A message box of the program (their texts are hidden strings): the button of <paramref name="result"/> is pressed.</summary>
        private static Answer Box(DialogResult result = DialogResult.OK)
        {
            // Matched by type name. The button carrying the wanted result is pressed, and if the
            // box has none, the form's DialogResult is set directly.
            return new Answer("message box -> " + result, (f, t) => f.GetType().Name == "MessageBoxForm", f =>
            {
                var button = ProgramUi.Controls<Control>(f).OfType<IButtonControl>().FirstOrDefault(b => b.DialogResult == result);
                if (button != null)
                    button.PerformClick();
                else
                    f.DialogResult = result;
            });
        }

        // Node, a row's text, the column of the file at 110 % and its value there.
        [Theory]
        [InlineData(0, "土建工程", "zzj2", "1100")]
        [InlineData(1, "材料费", "je2", "1320")]
        [InlineData(2, "平整场地", "ZHHJ2", "550")]
        [InlineData(4, "安全文明施工", "总价2", "88")]
        [InlineData(5, "综合脚手架", "cols62", "440")]
        [InlineData(6, "暂列金额", "预算价2", "330")]
        [InlineData(7, "综合工日", "XHj2", "2200")]
        [InlineData(8, "水泥", "XHj2", "1320")]
        [InlineData(9, "挖掘机", "XHj2", "1760")]
        [InlineData(10, "人工费", "je2", "2200")]
        public void EachViewShowsTheProjectsRowsComparedWithTheReference(int node, string text, string column, string amount)
        {
            // Only the row's texts are read on the UI thread; the parsing and asserts run on the
            // test thread.
            Dictionary<string, string> row = ProgramUi.Call(() => Row(Grid(Show(node)), text));
            Assert.Equal(decimal.Parse(amount), decimal.Parse(row[column]));
            // The difference to the reference (the same column name with the reference's number 1 is the reference's value).
            string reference = column.Substring(0, column.Length - 1) + "1";
            // Dropping the last character works only because every column name ends in its file
            // number: "XHj2" with 2200 gives "XHj1", which must read 2200 / 1.1 = 2000.
            Assert.Equal(decimal.Parse(amount) / 1.1m, decimal.Parse(row[reference]));
        }

        [Fact]
        public void CostItemViewNumbersTheReferenceItems()
        {
            // The reference file's cost item is numbered "1" in the 序号 column.
            Assert.Equal("1", ProgramUi.Call(() => Row(Grid(Show(4)), "安全文明施工")["序号"]));
        }

        /// <summary>The visible sheets of an exported workbook, each as its rows of cell texts.</summary>
        private static List<List<string[]>> Sheets(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                var book = new HSSFWorkbook(stream);
                // Hidden sheets are skipped and absent rows become empty arrays. Numeric cells are
                // formatted with double.ToString, so 550 reads "550".
                return Enumerable.Range(0, book.NumberOfSheets).Where(i => !book.IsSheetHidden(i)).Select(i => book.GetSheetAt(i))
                    .Select(sheet => Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r))
                        .Select(row => row == null ? new string[0] : row.Cells.Select(c => c.CellType == CellType.Numeric ? c.NumericCellValue.ToString() : c.StringCellValue).ToArray()).ToList())
                    .ToList();
            }
        }

        /// <summary>
        /// Both texts must be whole cells of the same row.
        /// </summary>
        private static bool Holds(List<string[]> sheet, string text, string amount) => sheet.Any(row => row.Contains(text) && row.Contains(amount));

        [Fact]
        public void ExportButtonWritesTheShownReport()
        {
            string path = Path.Combine(open.Folder, "分部分项.xls");
            ProgramUi.Call(() => Show(2));
            // The save dialog gets the path, and the message box that follows is closed with OK.
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "ExportButton"), Answer.File(path), Box());
            var sheet = Assert.Single(Sheets(path));
            Assert.True(Holds(sheet, "平整场地", "550"));
            // 450 is 复核's 500 × 0.9, found in the same row as the item's name.
            Assert.True(Holds(sheet, "挖一般土方", "450"));
        }

        [Fact]
        public void ExportOfTheUnitProjectWritesEveryReportAsASheet()
        {
            string path = Path.Combine(open.Folder, "单位工程.xls");
            ProgramUi.Run(() => ProgramUi.Command(main, "q0ng"), Answer.File(path), Box());
            var sheets = Sheets(path);
            // Exporting the unit project gives ten visible sheets.
            Assert.Equal(10, sheets.Count);
            Assert.Contains(sheets, s => Holds(s, "土建工程", "1100"));
            Assert.Contains(sheets, s => Holds(s, "综合工日", "2200"));
            Assert.Contains(sheets, s => Holds(s, "暂列金额", "330"));
        }

        [Fact]
        public void ExportOverALargerFileLeavesNoneOfItsBytes()
        {
            string path = Path.Combine(open.Folder, "旧单位工程.xls");
            // 4 << 20 is 4,194,304 bytes, far more than the export writes.
            const int old = 4 << 20;
            File.WriteAllBytes(path, Enumerable.Repeat((byte)0x55, old).ToArray());
            // The save dialog asks whether to replace the file: yes.
            ProgramUi.Run(() => ProgramUi.Command(main, "q0ng"), Answer.File(path), Box(DialogResult.Yes), Box());
            // A shorter file means the export replaced the old content instead of writing over its
            // start and leaving its tail.
            Assert.True(new System.IO.FileInfo(path).Length < old);
            Assert.Equal(10, Sheets(path).Count);
        }

        [Fact]
        public void ExportOfAllUnitProjectsWritesTheirReportsInOneWorkbook()
        {
            string path = Path.Combine(open.Folder, "全部.xls");
            // A question is answered Yes before the file dialog, the progress window may or may
            // not appear (OrNone), and a closing box gets OK.
            ProgramUi.Run(() => ProgramUi.Command(main, "ng75"), Box(DialogResult.Yes), Answer.File(path),
                new Answer("progress", (f, t) => f is frmReportExportDialog, f => { }).OrNone(), Box());
            var sheets = Sheets(path);
            Assert.Equal(10, sheets.Count);
            Assert.Contains(sheets, s => Holds(s, "挖掘机", "1760"));
            Assert.Contains(sheets, s => Holds(s, "安全文明施工", "88"));
            // The document must be enabled again once the export has finished.
            Assert.True(ProgramUi.Call(() => Doc.Enabled));
        }

        [Fact]
        public void ExportOfCheckedReportsWantsACheckedReport()
        {
            // Unchecks every node, the group node included, so no report is checked.
            ProgramUi.Call(() => { Nodes().ForEach(n => n.Checked = false); return true; });
            // The message only: no question and no file dialog follow.
            ProgramUi.Run(() => ProgramUi.Command(main, "ng90"), Box());
        }

        [Fact]
        public void FilterWindowListsTheComparedFilesAndFiltersTheBillView()
        {
            // The bill view is shown first because the filter acts on the view that is open.
            ProgramUi.Call(() => Show(2));
            ProgramUi.Run(() => ProgramUi.Command(main, "reset"));
            frmDingZhiCK filter = ProgramUi.Call(() => Application.OpenForms.OfType<frmDingZhiCK>().Single());
            try
            {
                var types = ProgramUi.Call(() => ProgramUi.Find<ComboBox>(filter, "cmbxmlx").Items.Cast<string>().ToArray());
                // Only the non-reference files' types are listed, in file order; the reference's
                // "3" does not appear.
                Assert.Equal(new[] { "Del", "name" }, types);
                // A query on 审定 marks the view as filtered; showing all takes it back.
                ProgramUi.Run(() => ProgramUi.Find<Button>(filter, "btGCSearch").PerformClick());
                // The view is shown again to read its grid: a filtered view is painted PaleGreen
                // and an unfiltered one White.
                Assert.Equal(System.Drawing.Color.PaleGreen, ProgramUi.Call(() => Grid(Show(2)).BackColor));
                ProgramUi.Run(() => ProgramUi.Find<Button>(filter, "btAllSearch").PerformClick());
                Assert.Equal(System.Drawing.Color.White, ProgramUi.Call(() => Grid(Show(2)).BackColor));
            }
            finally
            {
                // The window is closed even if an assert fails, because the later tests expect to
                // find a single filter window.
                ProgramUi.Run(() => filter.Close());
            }
        }

        [Fact]
        public void FilterWindowOpensWithNoProjectTypeWhenEveryFileIsTheReference()
        {
            ProgramUi.Call(() => Show(2));
            // ToList fixes which files were compared before their flags are flipped, so exactly
            // those are set back afterwards.
            List<fileinfo> compared = ProgramUi.Call(() => Doc.filelist.Where(f => !f.xmcz).ToList());
            ProgramUi.Call(() => { compared.ForEach(f => f.xmcz = true); return true; });
            try
            {
                ProgramUi.Run(() => ProgramUi.Command(main, "reset"));
                frmDingZhiCK filter = ProgramUi.Call(() => Application.OpenForms.OfType<frmDingZhiCK>().Single());
                // With every file marked as the reference, the type list is empty.
                Assert.Equal(0, ProgramUi.Call(() => ProgramUi.Find<ComboBox>(filter, "cmbxmlx").Items.Count));
            }
            finally
            {
                ProgramUi.Run(() =>
                {
                    // The flags are restored before any filter window is closed, on the UI thread.
                    compared.ForEach(f => f.xmcz = false);
                    Application.OpenForms.OfType<frmDingZhiCK>().ToList().ForEach(f => f.Close());
                });
            }
        }

        [Fact]
        public void MoveUpOpensTheProjectFilesOfTheDocument()
        {
            ProgramUi.Run(() => ProgramUi.Command(main, "set6"), Answer.Window<NewXm>(f =>
            {
                // The window's xmproject field must be the very object the document holds, not a
                // copy.
                Assert.Same(Doc.xmProject_Data, typeof(NewXm).GetField("xmproject", Private | BindingFlags.Public).GetValue(f));
                f.Close();
            }));
        }

        [Fact]
        public void ShowAllFollowsTheShowCheckOfTheRibbon()
        {
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "EnglishCheck"));
            // Each click of EnglishCheck flips m_IsShowDe, so two clicks leave it as it was.
            Assert.True(ProgramUi.Call(() => Doc.m_IsShowDe));
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "EnglishCheck"));
            Assert.False(ProgramUi.Call(() => Doc.m_IsShowDe));
            // The bill view still shows 审定's total of 550 after the round trip.
            Assert.Equal(550m, decimal.Parse(ProgramUi.Call(() => Row(Grid(Show(2)), "平整场地")["ZHHJ2"])));
        }

        [Fact]
        public void SortBySpecialtyCodeComparesOnlyUnitsOfTheSameCode()
        {
            try
            {
                // 复核 (file 3) has another specialty code than the reference: matched by code it drops out.
                ProgramUi.Run(() => ProgramUi.ClickItem(main, "ShowRulerCheck"));
                // ShowRulerCheck sets the matching mode to 2, matching units by specialty code.
                Assert.Equal(2, ProgramUi.Call(() => Doc.G_IntGcppLx));
                Dictionary<string, string> row = ProgramUi.Call(() => Row(Grid(Show(2)), "平整场地"));
                // 复核's code "02" differs from the reference's "01", so its column is empty while
                // 审定 still reads 550.
                Assert.Equal("", row["ZHHJ3"]);
                Assert.Equal(550m, decimal.Parse(row["ZHHJ2"]));
            }
            finally
            {
                // LargeIconsCheck puts the mode back to 1 even if an assert fails; 复核 is then
                // matched again and reads 450.
                ProgramUi.Run(() => ProgramUi.ClickItem(main, "LargeIconsCheck"));
            }
            Assert.Equal(1, ProgramUi.Call(() => Doc.G_IntGcppLx));
            Assert.Equal(450m, decimal.Parse(ProgramUi.Call(() => Row(Grid(Show(2)), "平整场地"))["ZHHJ3"]));
        }

        [Fact]
        public void HideColumnsAppliesTheReportColumnSettingsToTheOpenViews()
        {
            // The column setting for report "-" and key "flag" in the global user settings; Single
            // throws unless there is exactly one.
            ColSet flag = GlobalZaoJia.gSet.UserDef.QdxmColSet.Single(c => c.ReportName == "-" && c.Key == "flag");
            Func<bool> shown = () => ProgramUi.Call(() => Grid(Show(0)).Cols["flag"].Visible);
            Assert.True(shown());
            try
            {
                flag.Visible = false;
                // Changing the setting alone does not touch the open views; chbtn1 applies it to
                // them.
                ProgramUi.Run(() => ProgramUi.ClickItem(main, "chbtn1"));
                Assert.False(shown());
            }
            finally
            {
                // Restored and applied again so later tests see the flag column.
                flag.Visible = true;
                ProgramUi.Run(() => ProgramUi.ClickItem(main, "chbtn1"));
            }
            Assert.True(shown());
        }

        [Fact]
        public void WindowCommandsStackTileAndCascadeTheMainWindows()
        {
            // The window state and bounds are saved so the finally block can put the main window
            // back.
            var before = ProgramUi.Call(() => Tuple.Create(main.WindowState, main.Bounds));
            var area = SystemInformation.WorkingArea;
            try
            {
                ProgramUi.Run(() => ProgramUi.Command(main, "sel1"));
                Assert.Equal(new System.Drawing.Rectangle(0, 0, area.Width, area.Height), ProgramUi.Call(() => main.Bounds));
                ProgramUi.Run(() => ProgramUi.Command(main, "sel2"));
                // Two thirds of the working area with integer division: a 1920 × 1040 area gives
                // 1280 × 693.
                Assert.Equal(new System.Drawing.Rectangle(0, 0, area.Width * 2 / 3, area.Height * 2 / 3), ProgramUi.Call(() => main.Bounds));
                ProgramUi.Run(() => ProgramUi.Command(main, "sel3"));
                Assert.Equal(new System.Drawing.Rectangle(0, 0, area.Width, area.Height), ProgramUi.Call(() => main.Bounds));
                // After sel3 the window is back at full size in the Normal state.
                Assert.Equal(FormWindowState.Normal, ProgramUi.Call(() => main.WindowState));
            }
            finally
            {
                ProgramUi.Run(() => { main.Bounds = before.Item2; main.WindowState = before.Item1; });
            }
        }

        [Fact]
        public void PageCommandsShowOrHideTheWindowTabsAndKeepTheChoice()
        {
            string file = Path.Combine(DirHelper.DataDir, "Config", "UserDef.xml");
            // The file's shipped text is kept so that it can be written back afterwards.
            string shipped = File.ReadAllText(file);
            Func<bool> tabs = () => ProgramUi.Call(() => ((Control)typeof(FrmMain).GetField("WindowTabs", Private | BindingFlags.Public).GetValue(main)).Visible);
            try
            {
                ProgramUi.Run(() => ProgramUi.Command(main, "zcgk1"));
                Assert.True(tabs());
                // Each command also writes the choice to UserDef.xml, as IsPageShow True or False.
                Assert.Contains("<IsPageShow value=\"True\"", File.ReadAllText(file));
                ProgramUi.Run(() => ProgramUi.Command(main, "zcgk2"));
                Assert.False(tabs());
                Assert.Contains("<IsPageShow value=\"False\"", File.ReadAllText(file));
            }
            finally
            {
                File.WriteAllText(file, shipped);
                // Writing the file back does not change the setting already loaded, so the
                // in-memory flag is reset as well.
                GlobalZaoJia.gSet.UserDef.Basic.IsPageShow = false;
            }
        }

        [Fact]
        public void UnitProjectViewShowsTheFilesProjectsAndPicksOneToCompare()
        {
            Control view = ProgramUi.Call(() => Show(0));
            ProgramUi.Run(() => ProgramUi.Find<ToolStripMenuItem>(view, "menuSeeXmInfo").PerformClick());
            frmSeeXmInfo info = ProgramUi.Call(() => Application.OpenForms.OfType<frmSeeXmInfo>().Single());
            try
            {
                // The file list of frmSeeXmInfo holds all three compared files.
                Assert.Equal(3, ProgramUi.Call(() => ProgramUi.Find<ComboBox>(info, "cmbFileName").Items.Count));
                var names = ProgramUi.Call(() => { var g = ProgramUi.Find<C1FlexGrid>(info, "grdGcList"); return Enumerable.Range(1, g.Rows.Count - 1).Select(r => g[r, "Mc"]).ToArray(); });
                // The grid lists project, single and unit project in the order of gGcList.
                Assert.Equal(new object[] { "住宅小区", "1号楼", "土建工程" }, names);
            }
            finally
            {
                ProgramUi.Run(() => info.Close());
            }
            // 选择工程对比 offers the projects of the file typed "name"; a unit project is taken.
            string chosen = null;
            ProgramUi.Run(() => ProgramUi.Find<ToolStripMenuItem>(view, "menuSelectCompare").PerformClick(), Answer.Window<GcSelectForm>(f =>
            {
                var grid = ProgramUi.Find<C1FlexGrid>(f, "gridProjects");
                Assert.Equal(new object[] { "住宅小区", "1号楼", "土建工程" }, Enumerable.Range(1, grid.Rows.Count - 1).Select(r => grid[r, "PRO_NM"]).ToArray());
                // Row 0 is the header, so row 3 is the unit project 土建工程.
                grid.Row = 3;
                ProgramUi.Click(f, "确定");
                // strGcGuid is read after 确定 has been clicked, once the choice has been made.
                chosen = f.strGcGuid;
            }));
            // The chosen id is that of the unit project (index 2) in the third file, 复核, which is
            // typed "name".
            Assert.Equal(ProgramUi.Call(() => Doc.xmProject_Data.ListXmpro[2].gGcList[2].GcGuid), chosen);
        }
    }
}
