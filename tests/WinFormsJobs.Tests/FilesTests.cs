/*
 * Drives the main window's file jobs end to end: projects, pricing files and backups are built in
 * a per-test temp folder, then opened, merged, saved or restored through ribbon items, menu
 * commands and dialogs. ProgramUi runs each step on the UI thread and is given the answers for the
 * dialogs a step raises. The shared main window and the global project list carry state between
 * tests, so Dispose closes every project before the folder is deleted. Several tests reach private
 * methods by reflection to run one step of a job directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia;
using BeldeDor.Win.ZaoJiaDb.Models;
using Xunit;
using DirHelper = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper;
using SaveOpenManager = BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager;
using WinModels = BeldeDor.Win.ZaoJia.Models;

namespace WinFormsJobs.Tests
{
    /// <summary>
    /// The file jobs of the main window (8a): each through the ribbon or application-menu item that
    /// reaches it, then the rules they rest on. The projects are made by the program's own save.
    /// </summary>
    public class FilesTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's files apart. The constructor creates the
        /// folder and Dispose deletes it with everything in it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "FilesTests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One main window is shared by every test. Tests must leave it with no project open, which
        /// Dispose ensures.
        /// </summary>
        private readonly FrmMain main = ProgramUi.Main;

        public FilesTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // Projects are closed before the folder is deleted, so no open project is left
            // pointing into a removed folder.
            CloseProjects();
            Directory.Delete(folder, true);
        }

        /// <summary>Closes every open project as the window does on closing, without its questions.</summary>
        private void CloseProjects()
        {
            ProgramUi.Run(() =>
            {
                // ToList takes a snapshot because disposing forms can change Application.OpenForms
                // while the loop runs.
                foreach (FrmMain frm in Application.OpenForms.OfType<FrmMain>().ToList())
                {
                    foreach (Form child in frm.MdiChildren)
                        child.Dispose();
                    // CloseProject is private and takes no arguments. It is called directly so the
                    // window's close questions never appear.
                    typeof(FrmMain).GetMethod("CloseProject", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, null);
                    // The shared main window is kept for later tests. Any other FrmMain found is
                    // disposed.
                    if (frm != main)
                        frm.Dispose();
                }
                // Clears the global project list so the next test starts with none loaded.
                GlobalZaoJia.LstXm.Clear();
            });
        }

        /// <summary>A project with one unit project, written by the program's own save.</summary>
        private string MakeProject(string name)
        {
            string path = Path.Combine(folder, name);
            // The project is built and saved on the UI thread. SaveFile's result is returned, and
            // the assertion below fails the test at once if the save did not succeed.
            bool saved = ProgramUi.Call(() =>
            {
                var project = new XmProject_Data_Compare();
                project.m_fileinfo = new BeldeDor.Win.ZaoJiaDb.Models.FileInfo();
                // FileVersion and CheckVersion are both set to the running program's version.
                project.m_fileinfo.FileVersion = GlobalZaoJia.g_AppVar.Version;
                project.m_fileinfo.CheckVersion = GlobalZaoJia.g_AppVar.Version;
                var data = new XmProject_Data(false);
                // Three nodes by Lb: 1 is the project, 2 the single project under it, and 3 the
                // unit project. Only the unit gets Dwgc_Data, holding one row with Ysid 1.
                data.gGcList.Add(new ZaoJia_Property { Lb = 1, Mc = "办公楼" });
                data.gGcList.Add(new ZaoJia_Property { Lb = 2, Mc = "主楼" });
                var unit = new ZaoJia_Property { Lb = 3, Mc = "土建工程", dwgc_data = new Dwgc_Data() };
                unit.dwgc_data.gZhys.gDicFbfx.Add(new ZaoJia_GC_Zhys { Ysid = 1 });
                data.gGcList.Add(unit);
                project.ListXmpro.Add(data);
                project.m_name = name;
                return main.SaveFile(path, project);
            });
            Assert.True(saved);
            return path;
        }

        private void OpenThroughRibbon(string path, params Answer[] more)
        {
            // Answer.File(path) is queued first, so it answers the open dialog. Any further
            // answers given by the caller follow it in order.
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "OpenButton"), new[] { Answer.File(path) }.Concat(more).ToArray());
        }

        [Fact]
        public void OpenButtonOpensTheProjectInADocumentWindowAndListsItAsRecent()
        {
            string path = MakeProject("办公楼.SJE");
            OpenThroughRibbon(path);
            // The null-conditional turns a failed open into a plain mismatch with null instead of
            // a NullReferenceException.
            Assert.Equal(path, ProgramUi.Call(() => GlobalZaoJia.gActiveXm?.m_path));
            Assert.True(ProgramUi.Call(() => main.MdiChildren.OfType<Frm2018Document>().Any()));
            // Each recent-documents entry begins with the full path followed by "|", so a prefix
            // match finds this project's entry.
            Assert.Contains(ProgramUi.Call(() => Launcher_RecentDocuments()), d => d.StartsWith(path + "|"));
        }

        private static string[] Launcher_RecentDocuments()
        {
            // The settings are reached by reflection: the static AppSettings field of
            // Launcher.StartupProgram, then its RecentDocuments StringCollection. This reads what
            // the program itself stored.
            Type startup = typeof(FrmMain).Assembly.GetType("Launcher.StartupProgram");
            var settings = startup.GetField("AppSettings").GetValue(null);
            var list = (System.Collections.Specialized.StringCollection)settings.GetType().GetProperty("RecentDocuments").GetValue(settings);
            return list.Cast<string>().ToArray();
        }

        /// <summary>
        /// A pricing file (.zaojia) as another program of the suite writes it: the project with its
        /// unit projects' data as bytes (zipped binary objects, the unit's rows one stream each).
        /// </summary>
        private string MakePricingFile(string name)
        {
            // Built with the WinModels types rather than the database models used by MakeProject.
            // Each unit's data is carried as zipped byte arrays, not as live objects.
            string path = Path.Combine(folder, name);
            var project = new WinModels.XmProject_Data(false);
            project.gGcList.Add(Named(new WinModels.ZaoJia_Property { Lb = 1 }, "XMGK", "XMMC", "综合楼"));
            project.gGcList.Add(Named(new WinModels.ZaoJia_Property { Lb = 2 }, "DXGC", "DXGCMC", "综合楼主体"));
            // Zzj 125000 is the unit's total. The merge test checks it in both merged readings.
            var unit = Named(new WinModels.ZaoJia_Property { Lb = 3, Zzj = 125000m }, "DWGC", "GCMC", "安装工程");
            var data = new WinModels.Dwgc_Data();
            var rows = new System.Collections.Generic.List<byte[]>();
            // Each row is serialized into its own stream. The list holds one byte array per row;
            // here there is a single row with Ysid 1.
            using (var stream = new MemoryStream())
            {
                WinModels.ZaoJia_GC_Zhys.WriteToStream(new WinModels.ZaoJia_GC_Zhys { Ysid = 1 }, stream);
                rows.Add(stream.ToArray());
            }
            project.gGcList.Add(unit);
            var file = new WinModels.ZaoJia_File { Xmproject = project };
            // GcGuid ties this byte set to the unit node added above. The quota stream list,
            // serbyte_dezc, is an empty list.
            file.gGcByteList.Add(new WinModels.ZaoJia_GC_Bytes
            {
                GcGuid = unit.GcGuid,
                serbyte_dwgc_data = SaveOpenManager.SaveObj2byteZip(data),
                serbyte_fbfx = SaveOpenManager.SaveObj2byteZip(rows),
                serbyte_dezc = SaveOpenManager.SaveObj2byteZip(new System.Collections.Generic.List<byte[]>())
            });
            // The whole file object is zipped and written to the path without encryption.
            SaveOpenManager.SaveObjZipNoEncrypt(path, file);
            return path;
        }

        /// <summary>A node's name where the model reads it (Mc: XMGK/XMMC, DXGC/DXGCMC or DWGC/GCMC by Lb).</summary>
        private static WinModels.ZaoJia_Property Named(WinModels.ZaoJia_Property node, string group, string code, string name)
        {
            // Replaces any earlier entry for the group with a one-item list that holds the code
            // and the name.
            node.DicProperty[group] = new System.Collections.Generic.List<WinModels._Property> { new WinModels._Property { Bm = code, Value = name } };
            return node;
        }

        private static void ClickCell(C1.Win.C1FlexGrid.C1FlexGrid grid, int row, string column)
        {
            // Row and Col select the cell first, because the grid's click handlers act on the
            // current cell.
            grid.Row = row;
            grid.Col = grid.Cols[column].Index;
            // OnClick is protected on Control, so it is invoked by reflection. This raises the
            // grid's Click as a real click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void NewProjectMergesTwoReadingsOfAPricingFileSavesAndOpensIt()
        {
            string input = MakePricingFile("综合楼.zaojia");
            string target = Path.Combine(folder, "综合楼审核.SJE");
            // The NewXm callback runs first. The two file answers that follow go to the open
            // dialog (the input) and then to the save dialog (the target).
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "CompareButton"), Answer.Window<NewXm>(f =>
            {
                var grid = ProgramUi.Find<C1.Win.C1FlexGrid.C1FlexGrid>(f, "gridFiles");
                // Verification mode (on) reads the chosen file into rows 1 and 2; row 1 is the one that may change.
                ClickCell(grid, 1, "已选择文件");
                Assert.Equal("综合楼.zaojia", grid[2, "6716"]);
                ClickCell(grid, 1, "是否允许修改");
                ProgramUi.Find<Button>(f, "btnOk").PerformClick();
            }), Answer.File(input), Answer.File(target));
            Assert.Equal(target, ProgramUi.Call(() => GlobalZaoJia.gActiveXm?.m_path));
            // Two readings of the one file give two projects in ListXmpro. Each must still carry
            // the unit whose total is 125000.
            Assert.Equal(2, ProgramUi.Call(() => GlobalZaoJia.gActiveXm.ListXmpro.Count));
            Assert.True(ProgramUi.Call(() => GlobalZaoJia.gActiveXm.ListXmpro.All(x => x.gGcList.Any(g => g.Lb == 3 && g.Zzj == 125000m))));
            // The document opens on its unit-project view: the unit's name in the title, then the project's, the
            // single project's and the unit's names.
            string[] names = ProgramUi.Call(() =>
            {
                var view = ProgramUi.Controls<BeldeDor.Win.ZaoJia.Reports.UnitProjectDetailView>((Frm2018Document)GlobalZaoJia.gActiveXm.m_dwgcpage).Single();
                var grid = ProgramUi.Controls<C1.Win.C1FlexGrid.C1FlexGrid>(view).Single();
                // Rows from index 5 to the end hold the tree names. Range(5, Count - 5) covers
                // them, so the three expected names mean Rows.Count is 8.
                return new[] { (string)grid[2, "zzj1"] }.Concat(Enumerable.Range(5, grid.Rows.Count - 5).Select(r => (string)grid[r, "mc"])).ToArray();
            });
            Assert.Equal(new[] { "工程项目:安装工程", "综合楼", "综合楼主体", "安装工程" }, names);
        }

        [Fact]
        public void NewProjectPreparesAMergedUnitProjectThatHasNoRowsYet()
        {
            // The step the merge runs on each chosen unit project (NewXm: GcDtInitial).
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            // The true argument is passed as the merge passes it. The result expected is Ysid
            // reset to 0 and IsInit set.
            BeldeDor.Win.ConvertDataDb.GcDatas.GcDataInitialFile.GcDtInitial(unit, true);
            Assert.Equal(0, unit.dwgc_data.Ysid);
            Assert.True(unit.IsInit);
        }

        [Fact]
        public void NewProjectReadsAUnitProjectStoredWithoutItemRows()
        {
            // The merge reads each chosen unit project from its bytes (NewXm: GcOpenSave.DeserializeDWGC).
            var unit = new WinModels.ZaoJia_Property { Lb = 3, serbyte_dwgc_data = SaveOpenManager.SaveObj2byteZip(new WinModels.Dwgc_Data()) };
            // Only serbyte_dwgc_data is filled and no row bytes are given. The read must still
            // return true and leave the item-row list empty.
            Assert.True(BeldeDor.Win.ZaoJia.GcDatas.GcOpenSave.DeserializeDWGC(unit, true, false, false));
            Assert.Empty(unit.dwgc_data.gZhys.gDicFbfx);
        }

        /// <summary>
        /// Runs one step of reading a unit project of a tender file (ClsZhaoTouBiaoXML, which the merge
        /// runs for a .zaojiaentity file through frmJieShouTBWJWSh) on the unit's XML, as RecZB runs it.
        /// </summary>
        private static bool ReadTenderPart(string step, string xml, ZaoJia_Property unit)
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            // The reader is built off the UI thread, but the step itself is invoked on it through
            // ProgramUi.Call.
            var reader = new ClsZhaoTouBiaoXML(true, false, true);
            // The private step is found by name and called with fixed arguments 100L, 100L, the
            // root element, 1 and the unit, in that order. Its bool result is returned.
            return ProgramUi.Call(() => (bool)typeof(ClsZhaoTouBiaoXML).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(reader, new object[] { 100L, 100L, doc.DocumentElement, 1, unit }));
        }

        [Fact]
        public void NewProjectReadsThePricesOfAnEntryOfABillItemDirectlyUnderTheTenderList()
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            // The bill item has quantity 100, and its one entry has unit price 4.5 and total 450.
            Assert.True(ReadTenderPart("ImportBillItems", "<单位工程><qdgcGclist><清单 编号=\"1\" 清单编码=\"010101001001\" 单位名称=\"平整场地\" 清单特征=\"\" " +
                "清单计算规则=\"\" 单位=\"m2\" 工程量=\"100\" 单价=\"5\" 合计=\"500\" 暂估除税合价=\"0\" 备注=\"\"><组价条目列表><条目 编码=\"A1-1\" 单位名称=\"人工平整\" " +
                "单位=\"m2\" 人工费=\"4\" 机械费=\"0\" 管理费=\"0.3\" 利润=\"0.2\" 单价=\"4.5\" 合计=\"450\" 消耗量=\"1\" 工程量=\"1\"/></组价条目列表></清单></qdgcGclist></单位工程>", unit));
            // The entry is the row with Fbcch 0. Its Zhdj, Zhhj and Yssl must come out as 4.5, 450
            // and 100.
            var entry = unit.dwgc_data.gZhys.gDicFbfx.Single(r => r.Fbcch == 0);
            Assert.Equal(new[] { 4.5m, 450m, 100m }, new[] { entry.Zhdj, entry.Zhhj, entry.Yssl });
        }

        [Fact]
        public void NewProjectStripsTheHundredPrefixFromTheUnitOfAMeasureRow()
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            // The XML holds no measure rows. The step works on the row already present, whose unit
            // carries the "％百" prefix.
            var row = new ZaoJia_GC_Zhys { Mc = "脚手架", Dw = "％百m2", Yssl = 2 };
            unit.dwgc_data.gZhys.gDicZjCsxm.Add(row);
            Assert.True(ReadTenderPart("ImportMeasureItems", "<单位工程><摘要分部分项/></单位工程>", unit));
            // Stripping "％百" sets Zhxs to 100 and leaves Cgdw "m2". Cysl becomes Yssl times the
            // factor: 2 × 100 = 200.
            Assert.Equal(new object[] { 100, 200m, "m2" }, new object[] { row.Zhxs, row.Cysl, row.Cgdw });
        }

        [Fact]
        public void NewProjectStripsTheThousandPrefixFromTheUnitOfAQuotaRow()
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            // The quota row has unit "％千m3" and quantity 0.5.
            Assert.True(ReadTenderPart("ImportQuotaItems", "<单位工程><定额子目数据><子目 序号=\"1\" 编号=\"A1-1\" 名称=\"挖土方\" 清单特征=\"\" 计算工作内容=\"\" " +
                "单位=\"％千m3\" 工程量=\"0.5\" 组合合价=\"100\" 组合单价=\"200\" 综合单价=\"200\"/></定额子目数据></单位工程>", unit));
            var row = unit.dwgc_data.gZhys.gDicDjCsxm.Single();
            // The thousand prefix gives Zhxs 1000. Cysl is 0.5 × 1000 = 500, and Cgdw is "m3".
            Assert.Equal(new object[] { 1000, 500m, "m3" }, new object[] { row.Zhxs, row.Cysl, row.Cgdw });
        }

        [Fact]
        public void NewProjectNumbersTheDayworkRowsOfATenderFileByTheirCategory()
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<单位工程><JRFXZB><JRFXZBT Xh=\"一\" Mc=\"人工\" Je=\"300\" Gclb=\"人工\"><JRFXZBMX Xh=\"1\" Mc=\"普工\" Dw=\"工日\" Sl=\"2\" Dj=\"150\" Hj=\"300\"/></JRFXZBT>" +
                "<JRFXZBT Xh=\"二\" Mc=\"材料\" Je=\"80\" Gclb=\"材料\"><JRFXZBMX Xh=\"1\" Mc=\"水泥\" Dw=\"t\" Sl=\"0.2\" Dj=\"400\" Hj=\"80\"/></JRFXZBT></JRFXZB></单位工程>");
            // GetJiRiGong takes the node by ref, so it has to be held in a local variable.
            System.Xml.XmlNode node = doc.DocumentElement;
            Assert.True(ProgramUi.Call(() => new ClsZhaoTouBiaoXML().GetJiRiGong(ref node, unit)));
            // Group rows 4 and 5, their items 1 and 2, their subtotals 7 and 8, then the total 11.
            Assert.Equal(new[] { 4, 1, 7, 5, 2, 8, 11 }, unit.dwgc_data.gQtxm.gDicJrg.Select(r => r.Xmlb));
        }

        [Fact]
        public void NewUnitProjectKeepsTheMeasureRateOfItsProjectType()
        {
            // The fee step that initialising a unit project ends with (GcDataInitial.NewGcInitial: ApplyFeeValues).
            var jjff = new Jjff();
            // Only the first calculation method is set up. Its rate table has one entry, for
            // category "一类工程" and item "安全文明施工费", at 2.5.
            jjff.JsffList[0].ZH = "1";
            jjff.JsffList[0].CsFlList.Add(new CsFl { CkFl = "一类工程", ZhXm = "安全文明施工费", Fl = 2.5m });
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            // The row starts at rate 1. It is matched by Zmlb against ZhXm, and the Gclxdy's CsDy
            // against CkFl.
            var row = new ZaoJia_GC_Zhys { Zmlb = "安全文明施工费", Fl = 1m };
            unit.dwgc_data.gZhys.gDicZjCsxm.Add(row);
            // ApplyFeeValues is private and static, so the target is null. Its seven arguments are
            // passed in the order shown.
            typeof(BeldeDor.Win.ZaoJia.GcDatas.GcDataInitial).GetMethod("ApplyFeeValues", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { null, unit, new Gclxdy { Gclx = "建筑工程", CsDy = "一类工程" }, jjff, "1", true, false });
            Assert.Equal(2.5m, row.Fl);
        }

        [Fact]
        public void NewUnitProjectLeavesOutOnlyTheFeeCategoriesItsProjectTypeExcludes()
        {
            // Categories 1, 2 and 12 of the specialty, and a project type that excludes 12 alone.
            var jjff = new Jjff { eJjff = EnumJJFF.清单计价法 };
            // Three categories of the same specialty are added, with Qfid 1, 2 and 12.
            foreach (int qfid in new[] { 1, 2, 12 })
                jjff.JjcxList.Add(new Jjcx { Gclx = "类别" + qfid, Qfid = qfid, Zyid = (int)EnumZYLB.公路 });
            // The project type "类别1" lists 12 as its only excluded category.
            jjff.GclxdyList.Add(new Gclxdy { Gclx = "类别1", Zy = "公路", Qfid = 1, ExceptQfid = "12" });
            jjff.JsffList[0].Gclb = "一类";
            var project = new XmProject_Data(false);
            project.gGcList.Add(new ZaoJia_Property { Lb = 1 });
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            // The settings keys name the category, specialty, type and class that NewGcInitial
            // reads for this unit.
            var settings = new System.Collections.Generic.Dictionary<string, string> { ["StrQFID"] = "1", ["FileQFID"] = "1", ["StrZY"] = "公路",
                ["StrGclx"] = "类别1", ["StrLb"] = "一类", ["间接费费"] = "", ["计税方法"] = "" };
            ProgramUi.Run(() =>
            {
                // Inserted at index 0 of the global list so NewGcInitial finds this method first.
                // The finally block removes it again, so later tests see the list unchanged.
                GlobalZaoJia.gSet.DeData.JjffList.Insert(0, jjff);
                try
                {
                    BeldeDor.Win.ZaoJia.GcDatas.GcDataInitial.NewGcInitial(project, unit, settings, false, false);
                }
                finally
                {
                    GlobalZaoJia.gSet.DeData.JjffList.Remove(jjff);
                }
            });
            // Category 12 is left out while 1 and 2 remain. The expected sequence of Qfid values
            // is 0, 1, 2.
            Assert.Equal(new[] { 0, 1, 2 }, unit.dwgc_data.gJjcx.gJjcxList.Select(c => c.Qfid));
        }

        [Fact]
        public void NewProjectMergesNoFewerThanTwoFiles()
        {
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "CompareButton"), Answer.Window<NewXm>(f =>
            {
                var grid = ProgramUi.Find<C1.Win.C1FlexGrid.C1FlexGrid>(f, "gridFiles");
                // "30428" is a column name and is used as it stands. Row 1 is expected to read
                // "合并工程".
                Assert.Equal("合并工程", grid[1, "30428"]);
                // OK is pressed with no files chosen, and the message containing "不足以合并" is
                // expected.
                ProgramUi.Find<Button>(f, "btnOk").PerformClick();
                // The window stays open after the message, so the test closes it. No project
                // becomes active.
                f.Close();
            }), Answer.Message("不足以合并"));
            Assert.Null(ProgramUi.Call(() => GlobalZaoJia.gActiveXm));
        }

        /// <summary>The window layouts take the maximized document window out of its maximized state.</summary>
        [Fact]
        public void LayoutButtonsCascadeAndTileTheDocumentWindow()
        {
            OpenThroughRibbon(MakeProject("办公楼.SJE"));
            foreach (string button in new[] { "CascadeButton", "TileHorizontalButton" })
            {
                // The window is maximized again before each button, since the previous button has
                // already taken it out of that state.
                ProgramUi.Run(() => main.MdiChildren.Single().WindowState = FormWindowState.Maximized);
                ProgramUi.Run(() => ProgramUi.ClickItem(main, button));
                Assert.Equal(FormWindowState.Normal, ProgramUi.Call(() => main.MdiChildren.Single().WindowState));
            }
        }

        [Fact]
        public void OpenRefusesAFileThatIsNotSje()
        {
            string path = Path.Combine(folder, "清单.xls");
            // The file's content is a valid saved project. Only the extension differs, so the
            // refusal comes from the name and not from the data.
            File.Copy(MakeProject("清单.SJE"), path);
            var seen = ProgramUi.Run(() => ProgramUi.ClickItem(main, "OpenButton"), Answer.File(path), Answer.Message("目前该版本暂不支持"));
            Assert.Null(ProgramUi.Call(() => GlobalZaoJia.gActiveXm));
        }

        [Fact]
        public void OpenOffersTheTempCopyLeftByACrashAndDropsIt()
        {
            string path = MakeProject("宿舍.SJE");
            // The copy sits under the data folder's Temp directory with the same file name as the
            // project.
            string temp = DirHelper.DataDir + "Temp/宿舍.SJE";
            Directory.CreateDirectory(Path.GetDirectoryName(temp));
            File.Copy(path, temp, true);
            // Answering Yes to the "发现临时备份文件" question makes the open read the temp copy.
            OpenThroughRibbon(path, Answer.Message("发现临时备份文件", DialogResult.Yes));
            // The copy is read, the project keeps the original path, and the copy is gone.
            Assert.Equal(path, ProgramUi.Call(() => GlobalZaoJia.gActiveXm?.m_path));
            Assert.False(File.Exists(temp));
        }

        [Fact]
        public void SaveSaveAsAndSaveAllWriteTheOpenProject()
        {
            string path = MakeProject("食堂.SJE");
            OpenThroughRibbon(path);
            DateTime before = File.GetLastWriteTimeUtc(path);
            // A wait of just over a second lets the file's last-write time move past coarse
            // timestamp resolution, so the comparison below can see the new write.
            System.Threading.Thread.Sleep(1100);

            // The item FilterAllButton writes the open project to its own path. The message
            // "食堂.SJE保存成功" confirms it.
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "FilterAllButton"), Answer.Message("食堂.SJE保存成功"));
            Assert.True(File.GetLastWriteTimeUtc(path) > before);

            string copy = Path.Combine(folder, "食堂二期.SJE");
            // FilterChangedButton takes a new path from the file dialog. After it, the active
            // project's path becomes the copy.
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "FilterChangedButton"), Answer.File(copy), Answer.Message("文件保存成功"));
            Assert.True(File.Exists(copy));
            Assert.Equal(copy, ProgramUi.Call(() => GlobalZaoJia.gActiveXm.m_path));

            // The first file is deleted. The copy must still exist after PageSetupButton runs,
            // because the project's path is now the copy.
            File.Delete(path);
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "PageSetupButton"), Answer.Message("文件保存成功"));
            Assert.True(File.Exists(copy));
        }

        [Fact]
        public void BackupTimerWritesATimestampedCopyUnderBakAndKeepsTheNewestFive()
        {
            string path = MakeProject("车库.SJE");
            OpenThroughRibbon(path);
            string bak = DirHelper.DataDir + "Bak";
            Directory.CreateDirectory(bak);
            // Any backups left over for this name are cleared first, so the count of five below is
            // exact.
            foreach (string old in Directory.GetFiles(bak, "车库.SJE*"))
                File.Delete(old);
            for (int i = 0; i < 5; i++)
            {
                string old = Path.Combine(bak, "车库.SJE.2020-01-0" + (i + 1) + "-00-00-00.SJE.bak");
                File.WriteAllText(old, "");
                File.SetLastWriteTime(old, new DateTime(2020, 1, i + 1));
            }
            try
            {
                // OnBackupTimerTick is private, so it is invoked by reflection with a null sender,
                // just as a timer tick would run it.
                ProgramUi.Run(() => typeof(FrmMain).GetMethod("OnBackupTimerTick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { null, EventArgs.Empty }));
                string[] files = Directory.GetFiles(bak, "车库.SJE*").Select(Path.GetFileName).ToArray();
                // BackupNum is 5: the oldest of the five went, the new one is <name>.<yyyy-MM-dd-HH-mm-ss>.<ext>.bak.
                Assert.Equal(5, files.Length);
                Assert.DoesNotContain("车库.SJE.2020-01-01-00-00-00.SJE.bak", files);
                Assert.Single(files, f => System.Text.RegularExpressions.Regex.IsMatch(f, @"^车库\.SJE\.20\d\d-\d\d-\d\d-\d\d-\d\d-\d\d\..+\.bak$") && !f.StartsWith("车库.SJE.2020-01"));
            }
            finally
            {
                // The finally block removes every backup of this name even when an assertion
                // fails, so the shared Bak folder does not grow.
                foreach (string old in Directory.GetFiles(bak, "车库.SJE*"))
                    File.Delete(old);
            }
        }

        [Fact]
        public void StartPageListsTheRecentProjectAndOpensIt()
        {
            string path = MakeProject("门卫.SJE");
            OpenThroughRibbon(path);
            // The project is closed first, so opening from the start page has to read the file
            // again.
            CloseProjects();
            ProgramUi.Run(() => main.OpenGuidWindow(), Answer.Window<FrmGuidWindow>(f =>
            {
                var grid = ProgramUi.Find<C1.Win.C1FlexGrid.C1FlexGrid>(f, "flxList");
                // Row 0 is the header. The search finds the first later row whose Location is this
                // path.
                int row = Enumerable.Range(1, grid.Rows.Count - 1).First(r => (string)grid[r, "Location"] == path);
                grid.Row = row;
                // "精品课程" is the control name clicked to open the selected row.
                ProgramUi.Click(f, "精品课程");
            }));
            Assert.Equal(path, ProgramUi.Call(() => GlobalZaoJia.gActiveXm?.m_path));
        }

        [Fact]
        public void LocateFileOfTheStartPageKeepsTheRecentEntry()
        {
            string path = MakeProject("传达室.SJE");
            OpenThroughRibbon(path);
            CloseProjects();
            ProgramUi.Run(() => main.OpenGuidWindow(), Answer.Window<FrmGuidWindow>(f =>
            {
                var grid = ProgramUi.Find<C1.Win.C1FlexGrid.C1FlexGrid>(f, "flxList");
                grid.Row = Enumerable.Range(1, grid.Rows.Count - 1).First(r => (string)grid[r, "Location"] == path);
                // "定位文件" runs on the selected row. The recent entry is then checked to make sure
                // it is still there.
                ProgramUi.Click(f, "定位文件");
                f.Close();
            }));
            Assert.Contains(ProgramUi.Call(() => Launcher_RecentDocuments()), d => d.StartsWith(path + "|"));
        }

        [Fact]
        public void OpenBackupRestoresWhatTheBackupTimerWrote()
        {
            string path = MakeProject("锅炉房.SJE");
            OpenThroughRibbon(path);
            string bak = DirHelper.DataDir + "Bak";
            try
            {
                // A single tick writes one backup of the open project. The project is then closed
                // before the restore.
                ProgramUi.Run(() => typeof(FrmMain).GetMethod("OnBackupTimerTick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { null, EventArgs.Empty }));
                CloseProjects();
                string restored = Path.Combine(folder, "锅炉房恢复.SJE");
                ProgramUi.Run(() => ProgramUi.ClickItem(main, "PrintResultButton"), Answer.Window<frmImportBackup>(f =>
                {
                    var files = ProgramUi.Find<ListBox>(f, "lstFiles");
                    files.SelectedItem = "锅炉房.SJE";
                    // Only the one tick wrote a backup for this name, so exactly one date is
                    // expected.
                    Assert.Equal(1, ProgramUi.Find<ListBox>(f, "lstDates").Items.Count);
                    ProgramUi.Find<Button>(f, "btnRestore").PerformClick();
                }), Answer.File(restored));
                Assert.Equal(restored, ProgramUi.Call(() => GlobalZaoJia.gActiveXm?.m_path));
            }
            finally
            {
                foreach (string old in Directory.GetFiles(bak, "锅炉房.SJE*"))
                    File.Delete(old);
            }
        }

        [Fact]
        public void RecentProjectOfTheApplicationMenuOpensAgain()
        {
            string path = MakeProject("配电房.SJE");
            OpenThroughRibbon(path);
            CloseProjects();
            ProgramUi.Run(() =>
            {
                var ribbon = ProgramUi.Find<C1.Win.C1Ribbon.C1Ribbon>(main, "mainRibbon");
                // The application-menu item is found by its ToolTip, which holds the full path.
                var item = ribbon.ApplicationMenu.RightPaneItems.First(i => i.ToolTip == path);
                // Tool is a private field of RibbonItem. Clicking that tool-strip item runs the
                // item's own handler.
                var tool = (ToolStripItem)typeof(C1.Win.C1Ribbon.RibbonItem).GetField("Tool", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
                tool.PerformClick();
            });
            Assert.Equal(path, ProgramUi.Call(() => GlobalZaoJia.gActiveXm?.m_path));
        }

        [Fact]
        public void ReleaseMemoryAsksForAProjectFirst()
        {
            // Command "5ebw" with no project open shows "请先打开工程". With a project open it raises no
            // dialog, so no answer is given.
            ProgramUi.Run(() => ProgramUi.Command(main, "5ebw"), Answer.Message("请先打开工程"));
            string path = MakeProject("仓库.SJE");
            OpenThroughRibbon(path);
            ProgramUi.Run(() => ProgramUi.Command(main, "5ebw"));
        }

        [Fact]
        public void LicenceActivationAsksNothingWithoutAKey()
        {
            // The key check found no key, so there is no lock name to activate: no input box opens, and the
            // update tool that the command starts next is not installed. The job shows no window at all.
            Assert.Empty(ProgramUi.Run(() => ProgramUi.Command(main, "xtsz6")));
        }

        [Fact]
        public void ActivationCodeIsFiveDigitsForThisEdition()
        {
            MethodInfo validate = typeof(FrmMain).GetMethod("IsLockValidate", BindingFlags.Instance | BindingFlags.NonPublic);
            // IsLockValidate is private. Each key is checked on the UI thread.
            Func<string, bool> valid = key => ProgramUi.Call(() => (bool)validate.Invoke(main, new object[] { key }));
            // Exactly five digits are accepted. Four digits, six digits, or a letter among five
            // characters are refused.
            Assert.True(valid("01234"));
            Assert.False(valid("0123"));
            Assert.False(valid("012345"));
            Assert.False(valid("01a34"));
        }

        [Fact]
        public void HelpAboutAndCloudWindowsStandOnlyInTheWpfProgram()
        {
            // Both items only show the "无法打开窗口" message.
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "ManualButton"), Answer.Message("无法打开窗口"));
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "AboutButton"), Answer.Message("无法打开窗口"));
            // The cloud account needs a lock number first, which the key check did not find.
            ProgramUi.Run(() => ProgramUi.Command(main, "create"), Answer.Message("该锁不可用"));
        }

        [Fact]
        public void ShortcutPanelShowsOneCommandPerToolAndHidesAgain()
        {
            // Command "change1" toggles the panel. The first call shows SideDock, and the second
            // call hides it again.
            ProgramUi.Run(() => ProgramUi.Command(main, "change1"));
            var bar = ProgramUi.Call(() => ProgramUi.Find<C1.Win.C1Command.C1ToolBar>(main, "MainToolBar"));
            Assert.True(ProgramUi.Call(() => ProgramUi.Find<Control>(main, "SideDock").Visible));
            // Twelve command links are expected, and the one at index 3 has the text "上网查定额价".
            Assert.Equal(12, ProgramUi.Call(() => bar.CommandLinks.Count));
            Assert.Equal("上网查定额价", ProgramUi.Call(() => bar.CommandLinks[3].Command.Text));
            ProgramUi.Run(() => ProgramUi.Command(main, "change1"));
            Assert.False(ProgramUi.Call(() => ProgramUi.Find<Control>(main, "SideDock").Visible));
        }

        [Fact]
        public void TechSupportButtonOpensItsWindow()
        {
            // The test passes once frmJiShuZhiChi has opened. The callback closes it so nothing
            // stays open.
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "ContactButton"), Answer.Window<frmJiShuZhiChi>(f => f.Close()));
        }
    }
}
