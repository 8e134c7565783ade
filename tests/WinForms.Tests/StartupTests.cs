using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace WinForms.Tests
{
    public class StartupTests
    {
        // The caption of the licence message (and of the start's other stop messages), and the
        // splash screen's title.
        private const string MessageCaption = "打开文件发生错误";
        private const string SplashTitle = "全过程造价智能审核软件";

        /// <summary>
        /// Reads SysUpdateVersion from the single BasicInfo element of the run's
        /// Config/Version.xml. Single throws when that element is missing or repeated, and that
        /// fails the test.
        /// </summary>
        private static string SysUpdateVersion(ProgramRun run)
        {
            XDocument version = XDocument.Load(Path.Combine(run.DataDir, "Config", "Version.xml"));
            return version.Descendants("BasicInfo").Single().Attribute("SysUpdateVersion").Value;
        }

        [Fact]
        public void StartRunsFromMainToTheLicenceMessageAndEnds()
        {
            using (var run = new ProgramRun())
            {
                Process program = run.Start();
                string message = ProgramRun.WaitForWindow(MessageCaption);
                Assert.NotNull(message);
                Assert.Contains(ProgramRun.Windows(), w => w.Value == SplashTitle);
                Assert.True(Directory.Exists(Path.Combine(run.Folder, "XDTempData")));
                Assert.True(Directory.Exists(Path.Combine(run.DataDir, "Config")));
                Assert.True(Directory.Exists(Path.Combine(run.DataDir, "Project")));
                Assert.True(Directory.Exists(Path.Combine(run.DataDir, "Log")));
                // The shipped settings stand at 966: the step due (967) ran and saved its version,
                // so the message comes after the upgrade, from the licence check, which finds no key.
                Assert.Equal("967", SysUpdateVersion(run));

                ProgramRun.PressEnter(message);
                // Pressing Enter on the licence message is all it takes to end the program: it
                // must exit within a minute with code 0.
                Assert.True(program.WaitForExit(60000));
                Assert.Equal(0, program.ExitCode);
            }
        }

        [Fact]
        public void SecondStartWhileTheFirstRunsOpensNoWindowAndEnds()
        {
            using (var run = new ProgramRun())
            {
                Process first = run.Start(namedRuntime: true);
                string message = ProgramRun.WaitForWindow(MessageCaption);
                Assert.NotNull(message);
                // The window count while the first run waits at its message. The second start must
                // leave this count unchanged.
                int windows = ProgramRun.Windows().Count;

                Process second = run.Start(namedRuntime: true);
                Assert.True(second.WaitForExit(60000));
                Assert.Equal(0, second.ExitCode);
                Assert.Equal(windows, ProgramRun.Windows().Count);
                // The second start ends on its own, and the first is still waiting at its message.
                Assert.False(first.HasExited);

                ProgramRun.PressEnter(message);
                Assert.True(first.WaitForExit(60000));
            }
        }
    }
}
