using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Models;
using C1.Win.C1FlexGrid;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using DirHelper = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper;

namespace WinFormsJobs.Tests
{
    /// <summary>
    /// The checks of the main window (8b): the bid-response and rate check (frmCheckBphBj) against a
    /// bid file read through the shipped schema, and the project check (frmCheckGcView); each from the
    /// main window on a project made by the program's own save and opened through the ribbon, then
    /// the rules they rest on.
    /// </summary>
    public class ChecksTests : IDisposable
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ChecksTests." + Guid.NewGuid().ToString("N"));
        private readonly FrmMain main = ProgramUi.Main;

        /// <summary>The bid file shipped beside the program (Data), as the check reads it.</summary>
        private static string Bid => Path.Combine(DirHelper.DataDir, "报价文件.TBS");

        public ChecksTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            ProgramUi.Run(() =>
            {
                foreach (FrmMain frm in Application.OpenForms.OfType<FrmMain>().ToList())
                {
                    foreach (Form child in frm.MdiChildren)
                        child.Dispose();
                    typeof(FrmMain).GetMethod("CloseProject", Private).Invoke(frm, null);
                    if (frm != main)
                        frm.Dispose();
                }
                GlobalZaoJia.LstXm.Clear();
            });
            Directory.Delete(folder, true);
            // What the program's save writes beside the project under Data (its copies named after it).
            foreach (string file in Directory.GetFiles(DirHelper.DataDir, "检查工程*"))
                File.Delete(file);
            if (Directory.Exists(DirHelper.RootDir + "T_LinShi"))
                Directory.Delete(DirHelper.RootDir + "T_LinShi", true);
        }

        /// <summary>
        /// A unit project ticked for the check, with its bill items. Its name (DWGC GCMC, which makes
        /// its drawing code) is also its code in the bid (Id).
        /// </summary>
        private static ZaoJia_Property Unit(string name, params ZaoJia_GC_Zhys[] items)
        {
            var unit = new ZaoJia_Property { Lb = 3, Mxlb = "单位工程", IsCheckValue = true, dwgc_data = new Dwgc_Data() };
            unit.DicProperty["DWGC"] = new List<_Property> { new _Property { Bm = "GCMC", Value = name } };
            unit.DicProperty["Id"] = new List<_Property> { new _Property { Bm = "", Value = name } };
            unit.DicProperty["itembaseinfo"] = new List<_Property>();
            foreach (ZaoJia_GC_Zhys item in items)
                unit.dwgc_data.gZhys.gDicFbfx.Add(item);
            return unit;
        }

        private static ZaoJia_GC_Zhys Item(string code, string name, decimal quantity, decimal price)
        {
            return new ZaoJia_GC_Zhys { Bh = code, Mc = name, Qdtz = "土壤类别:三类土", Dw = "m2", Yssl = quantity, Zhdj = price, Zhhj = quantity * price, Fbcch = 5, Qdlb = 0 };
        }

        /// <summary>The priced original (m_type 1, m_index 1) with these unit projects, in memory.</summary>
        private static XmProject_Data_Compare Project(params ZaoJia_Property[] units)
        {
            var project = new XmProject_Data_Compare { m_name = "检查工程" };
            project.m_fileinfo = new BeldeDor.Win.ZaoJiaDb.Models.FileInfo { FileVersion = GlobalZaoJia.g_AppVar.Version, CheckVersion = GlobalZaoJia.g_AppVar.Version };
            var data = new XmProject_Data(false) { xmlx = "招标控制价", m_type = 1, m_index = 1 };
            data.m_fileinfo.Soft = GlobalZaoJia.gSet.Version.IntSoft;
            var root = new ZaoJia_Property { Lb = 1 };
            root.DicProperty["XMGK"] = new List<_Property> { new _Property { Bm = "XMMC", Value = "检查工程" } };
            data.gGcList.Add(root);
            foreach (ZaoJia_Property unit in units)
                data.gGcList.Add(unit);
            project.ListXmpro.Add(data);
            return project;
        }

        /// <summary>Saves the project with the program's save and opens it through the ribbon's open item.</summary>
        private void Open(params ZaoJia_Property[] units)
        {
            string path = Path.Combine(folder, "检查工程.SJE");
            Assert.True(ProgramUi.Call(() => main.SaveFile(path, Project(units))));
            ProgramUi.Run(() => ProgramUi.ClickItem(main, "OpenButton"), Answer.File(path));
        }

        /// <summary>
        /// The bid check's window: once it has read the bid and checked (Load), <paramref name="inspect"/>
        /// looks at it, then its 返回 button closes it.
        /// </summary>
        private static Answer CheckWindow(Action<frmCheckBphBj> inspect)
        {
            return new Answer("bid check", (f, t) => f is frmCheckBphBj, f =>
            {
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    if (!(bool)typeof(frmCheckBphBj).GetField("IsLoaded", Private).GetValue(f))
                        return;
                    timer.Dispose();
                    inspect((frmCheckBphBj)f);
                    ProgramUi.Click(f, "返回");
                };
                timer.Start();
            });
        }

        /// <summary>The bid items the check read.</summary>
        private static List<ZaoJia_GC_Zhys> BidItems(frmCheckBphBj form)
        {
            return (List<ZaoJia_GC_Zhys>)typeof(frmCheckBphBj).GetField("Items", Private).GetValue(form);
        }

        /// <summary>
        /// Runs the bid check from the main window on <paramref name="bid"/>. The bidder counts' node
        /// and attributes are hidden strings, so reading a bid ends with "打开文件失败" after its items,
        /// and the check of a ticked unit divides by the zero count ("检查数据出错").
        /// </summary>
        private List<string> RunBidCheck(string bid, Action<frmCheckBphBj> inspect, params Answer[] more)
        {
            return ProgramUi.Run(() => ProgramUi.Command(main, "delegq"),
                new[] { Answer.File(bid), Answer.Message("检查数据出错"), CheckWindow(inspect) }.Concat(more).ToArray());
        }

        [Fact]
        public void BidCheckFromTheMainWindowReadsTheBidThroughTheSchema()
        {
            Open(Unit("土建工程", Item("010101001001", "平整场地", 1000, 6.00m)));
            List<ZaoJia_GC_Zhys> items = null;
            string summary = null;
            int checks = 0;
            RunBidCheck(Bid, f =>
            {
                items = BidItems(f);
                summary = ProgramUi.Find<Control>(f, "ProjectLabel").Text;
                checks = ProgramUi.Find<C1FlexGrid>(f, "LeftGrid").Rows.Count - 1;
            }, Answer.Message("打开文件失败"));
            Assert.Equal(new[] { "010101001001", "010401001001", "011701001001", "1" }, items.Select(i => i.Bh));
            Assert.All(items, i => Assert.Equal("土建工程", i.Bzbh));
            Assert.Equal(5.20m, items[0].Zhdj);
            Assert.Equal(12000m, items[2].Zhhj);
            Assert.StartsWith("投标人共:0家", summary);
            Assert.Equal(8, checks);
        }

        [Theory]
        [InlineData("综合单价=\"5.20\"", "综合单价=\"五元\"", "是否继续使用该报价文件", DialogResult.No)]
        [InlineData("TLBJJB=\"3\"", "TLBJJB=\"2\"", "不是丽华格式的经济标", DialogResult.OK)]
        public void BidCheckRefusesABidTheSchemaOrItsVersionRejects(string good, string bad, string message, DialogResult answer)
        {
            Open(Unit("土建工程", Item("010101001001", "平整场地", 1000, 6.00m)));
            string bid = Path.Combine(folder, "报价文件.TBS");
            File.WriteAllText(bid, File.ReadAllText(Bid).Replace(good, bad), Encoding.UTF8);
            int read = -1;
            List<string> seen = RunBidCheck(bid, f => read = BidItems(f).Count, Answer.Message(message, answer));
            Assert.Equal(0, read);
            Assert.DoesNotContain(seen, w => w.Contains("打开文件失败"));
        }

        [Fact]
        public void BidCheckUnpacksAPackagedBidUnderTLinShiAndReadsIt()
        {
            Open(Unit("土建工程", Item("010101001001", "平整场地", 1000, 6.00m)));
            string bid = Path.Combine(folder, "报价文件.TBW");
            using (var zipped = new MemoryStream())
            {
                using (var zip = new ZipOutputStream(zipped))
                {
                    zip.PutNextEntry(new ZipEntry("qapf.zbk.bak"));
                    byte[] content = File.ReadAllBytes(Bid);
                    zip.Write(content, 0, content.Length);
                }
                File.WriteAllText(bid, "<?xml version=\"1.0\" encoding=\"utf-8\"?><适合于鄂市建量第2号文施行的数据文件>"
                    + Convert.ToBase64String(zipped.ToArray()) + "</适合于鄂市建量第2号文施行的数据文件>");
            }
            int read = -1;
            RunBidCheck(bid, f => read = BidItems(f).Count, Answer.Message("打开文件失败"));
            Assert.Equal(4, read);
            Assert.NotEmpty(Directory.GetFiles(DirHelper.RootDir + "T_LinShi", "xhj_jcb", SearchOption.AllDirectories));
        }

        /// <summary>
        /// The unit-price rules of the bid check on a bill item against the bid's item of the same
        /// code: flagged when the project's rate is above the bid's (单价比较), and when it is more than
        /// the lower-limit box (%) above it. Checked through the check's own pair filters (its check
        /// stops before them, on the hidden bidder counts).
        /// </summary>
        [Theory]
        [InlineData("6.00", true, true)]
        [InlineData("5.50", true, false)]
        [InlineData("5.20", false, false)]
        public void BidCheckFlagsAUnitRateAboveTheBidsAndBeyondTheLimit(string price, bool higher, bool beyondLimit)
        {
            ZaoJia_GC_Zhys item = Item("010101001001", "平整场地", 1000, decimal.Parse(price));
            ZaoJia_Property unit = Unit("土建工程", item);
            frmCheckBphBj form = ProgramUi.Call(() => new frmCheckBphBj(Project(unit), null));
            ProgramUi.Run(() => typeof(frmCheckBphBj).GetMethod("ProcessSelectedFile", Private).Invoke(form, new object[] { Bid }), Answer.Message("打开文件失败"));
            ZaoJia_GC_Zhys bid = BidItems(form).Single(i => i.Bh == "010101001001");
            Type contextType = typeof(frmCheckBphBj).GetNestedType("CheckContext", BindingFlags.NonPublic);
            object context = Activator.CreateInstance(contextType, true);
            contextType.GetField("Form").SetValue(context, form);
            contextType.GetField("DrawingCode").SetValue(context, GcFuctionHelper.GetDwgcPpData(unit, 1));
            var pair = new Pair<ZaoJia_GC_Zhys, ZaoJia_GC_Zhys>(item, bid);
            bool Flags(string filter) => ProgramUi.Call(() => (bool)contextType.GetMethod(filter, Private).Invoke(context, new object[] { pair }));
            ProgramUi.Call(() => ProgramUi.Find<TextBox>(form, "LowerLimitBox").Text = "10");
            Assert.Equal(higher, Flags("IsHigherPriceInUnit"));
            Assert.Equal(beyondLimit, Flags("IsExceedingTolerance"));
            ProgramUi.Call(() => { form.Dispose(); return true; });
        }

        [Fact]
        public void BidCheckRestoresItsRatioOptionsOnTheNextCheck()
        {
            // The folder the window saves its options into on closing, named as it names it.
            string cache = AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache";
            Directory.CreateDirectory(cache);
            try
            {
                ProgramUi.Call(() =>
                {
                    var first = new frmCheckBphBj(Project(Unit("土建工程")), null);
                    ProgramUi.Find<TextBox>(first, "Ratio2Box").Text = "7";
                    typeof(frmCheckBphBj).GetMethod("SaveSettings", Private).Invoke(first, null);
                    first.Dispose();
                    return true;
                });
                string ratio = ProgramUi.Call(() =>
                {
                    var next = new frmCheckBphBj(Project(Unit("土建工程")), null);
                    typeof(frmCheckBphBj).GetMethod("LoadSettings", Private).Invoke(next, null);
                    string text = ProgramUi.Find<TextBox>(next, "Ratio2Box").Text;
                    next.Dispose();
                    return text;
                });
                Assert.Equal("7", ratio);
            }
            finally
            {
                Directory.Delete(cache, true);
            }
        }

        /// <summary>Opens the project check from the ribbon (数据对比) and gives its two grids' rows.</summary>
        private List<string>[] RunProjectCheck(Action<frmCheckGcView> before = null)
        {
            return ProgramUi.Call(() =>
            {
                ProgramUi.ClickItem(main, "ChartButton9");
                frmCheckGcView form = Application.OpenForms.OfType<frmCheckGcView>().Single();
                before?.Invoke(form);
                var grids = new[] { "gvzb", "qdgv" }.Select(name =>
                {
                    C1FlexGrid grid = ProgramUi.Find<C1FlexGrid>(form, name);
                    return Enumerable.Range(1, grid.Rows.Count - 1).Select(r => string.Join(" | ", Enumerable.Range(1, grid.Cols.Count - 1).Select(c => grid[r, c]))).ToList();
                }).ToArray();
                form.Close();
                return grids;
            });
        }

        [Fact]
        public void ProjectCheckFromTheRibbonListsAnItemPricedDifferentlyInTwoUnits()
        {
            Open(Unit("土建工程", Item("010101001001", "平整场地", 1000, 5.20m)), Unit("装饰工程", Item("010101001002", "平整场地", 500, 6.00m)));
            List<string>[] grids = RunProjectCheck();
            Assert.Equal(new[] { "土建工程【1条汇总记录】", "差异取费费率【1条汇总记录】", "010101001001", "装饰工程【1条汇总记录】", "差异取费费率【1条汇总记录】", "010101001002" },
                grids[0].Select(r => r.Split('|')[0].Trim()));
            Assert.Contains("| 【共 1000 条】 | 【共 5.20 条】 | m2", grids[0][2]);
            Assert.Equal(new[] { "010101001001 | 平整场地 | 土壤类别:三类土 | m2 | 1000 | 5.20 | 5200.00 | 土建工程 |  | ",
                "010101001002 | 平整场地 | 土壤类别:三类土 | m2 | 500 | 6.00 | 3000.00 | 装饰工程 |  | " }, grids[1]);
        }

        /// <summary>
        /// Items are compared when the ticked criteria agree (code's first 9 characters, name, features,
        /// work content, unit), and listed only when their unit rates differ.
        /// </summary>
        [Theory]
        [InlineData("5.20", "平整场地", true, 0)]
        [InlineData("6.00", "场地平整", true, 0)]
        [InlineData("6.00", "场地平整", false, 2)]
        public void ProjectCheckListsOnlyComparedItemsWhoseRatesDiffer(string price, string name, bool compareNames, int listed)
        {
            Open(Unit("土建工程", Item("010101001001", "平整场地", 1000, 5.20m)), Unit("装饰工程", Item("010101001002", name, 500, decimal.Parse(price))));
            List<string>[] grids = RunProjectCheck(form =>
            {
                if (!compareNames)
                    typeof(Control).GetMethod("OnClick", Private).Invoke(ProgramUi.Find<CheckBox>(form, "cbName"), new object[] { EventArgs.Empty });
            });
            Assert.Equal(listed, grids[1].Count);
        }
    }
}
