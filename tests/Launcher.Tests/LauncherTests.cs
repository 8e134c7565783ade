using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>
    /// Starts the launcher (BeldeDor.exe, beside the tests) under Mono with the arguments the program gives it,
    /// and checks what it leaves beside itself.
    /// </summary>
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// The launcher writes config.ini, license, x86, x64 and XceedZip.exe beside itself, so
        /// Dispose clears these from here as well as from work.
        /// </summary>
        private static readonly string dir = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public LauncherTests()
        {
            Directory.CreateDirectory(work);
            // Job files are read from the license folder beside the launcher.
            Directory.CreateDirectory(Path.Combine(dir, "license"));
        }

        public void Dispose()
        {
            Directory.Delete(work, true);
            foreach (string name in new[] { "license", "x64", "x86" })
                if (Directory.Exists(Path.Combine(dir, name))) Directory.Delete(Path.Combine(dir, name), true);
            foreach (string name in new[] { "config.ini", "XceedZip.exe" })
                File.Delete(Path.Combine(dir, name));
        }

        private static void Launch(params string[] args)
        {
            // Each argument is quoted so that a path with spaces reaches the launcher as one
            // argument.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "BeldeDor.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                WorkingDirectory = dir,
            };
            // MONO_IOMAP=all lets Mono resolve Windows-style paths and file names that differ in
            // case.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process launcher = Process.Start(start))
            {
                // A hung launcher fails the test after two minutes (120000 ms) instead of blocking
                // the run.
                Assert.True(launcher.WaitForExit(120000), "the launcher did not end");
            }
        }

        /// <summary>
        /// The launcher takes the job's file name as its first argument and reads the job from
        /// license.
        /// </summary>
        private static string Job(string name, string content)
        {
            File.WriteAllText(Path.Combine(dir, "license", name), content);
            return name;
        }

        [Fact]
        public void NetworkKeyProbeWritesNetsSectionOfConfigIni()
        {
            // With no network key present, flag is False, and state and wlgIndex are written
            // empty.
            Launch("0");

            string[] ini = File.ReadAllLines(Path.Combine(dir, "config.ini"));
            Assert.Equal("[nets]", ini[0]);
            Assert.Contains("flag=False", ini);
            Assert.Contains("state=", ini);
            Assert.Contains("wlgIndex=", ini);
            Assert.Single(ini, line => line.StartsWith("info="));
        }

        [Fact]
        public void ZipJobAndUnzipJobRoundTrip()
        {
            string zip = Path.Combine(work, "pack.zip");
            File.WriteAllText(Path.Combine(work, "a.txt"), "first");
            Directory.CreateDirectory(Path.Combine(work, "sub"));
            File.WriteAllText(Path.Combine(work, "sub", "b.xml"), "<b/>");

            // The zipjob file holds the archive path, a comma, then the files to pack, separated
            // by semicolons.
            Launch(Job("zipjob", zip + "," + Path.Combine(work, "a.txt") + ";" + Path.Combine(work, "sub", "b.xml")), "1");
            string target = Path.Combine(work, "out");
            // The unzipjob fields are separated by commas: archive, name pattern (empty here), an
            // empty field, target folder, and a flag.
            Launch(Job("unzipjob", zip + ",,," + target + ",False"), "0");

            Assert.Equal("first", File.ReadAllText(Path.Combine(target, "a.txt")));
            // b.xml comes out at the top of the target, not under sub.
            Assert.Equal("<b/>", File.ReadAllText(Path.Combine(target, "b.xml")));
            // A job that succeeds leaves no .log file.
            Assert.False(File.Exists(Path.Combine(dir, "license", "zipjob.log")) || File.Exists(Path.Combine(dir, "license", "unzipjob.log")));
        }

        [Fact]
        public void UnzipJobTakesOnlyTheNamedFiles()
        {
            string zip = Path.Combine(work, "pack.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                archive.CreateEntry("qapf.zbk.bak");
                archive.CreateEntry("dir/zbqd.slzb");
                archive.CreateEntry("other.txt");
            }
            string target = Path.Combine(work, "out");

            Launch(Job("unzipjob", zip + ",*.slzb,," + target + ",False"), "0");

            // Only the entry matching *.slzb is extracted, even though it sits in a folder of the
            // archive.
            Assert.Equal(new[] { "zbqd.slzb" }, Directory.GetFiles(target, "*", SearchOption.AllDirectories).Select(Path.GetFileName));
        }

        [Fact]
        public void ZipHelperSwapWaitsForTheProgramCopiesTheHelperAndRecordsIs64()
        {
            Directory.CreateDirectory(Path.Combine(dir, "x86"));
            Directory.CreateDirectory(Path.Combine(dir, "x64"));
            File.WriteAllText(Path.Combine(dir, "x86", "XceedZip.exe"), "x86 helper");
            File.WriteAllText(Path.Combine(dir, "x64", "XceedZip.exe"), "x64 helper");
            string program = Path.Combine(work, "zzprogram");
            // This copies sleep under a unique name and runs it for 2 seconds, so the launcher has
            // a process named zzprogram to wait for.
            using (Process running = Process.Start(new ProcessStartInfo("/bin/sh", "-c 'cp /bin/sleep \"" + program + "\" && exec \"" + program + "\" 2'") { UseShellExecute = false }))
            {
                // This waits up to 100 × 50 ms = 5 s for the process to show up, so the launch
                // does not start before it.
                for (int i = 0; i < 100 && Process.GetProcessesByName("zzprogram").Length == 0; i++)
                    System.Threading.Thread.Sleep(50);
                // "name|flag": 1 copies the x86 helper and records Is64=False, 0 copies the x64
                // helper and records Is64=True.
                Launch("zzprogram|1");
                // The program has ended by the time the launcher returns, which shows the launcher
                // waited for it.
                Assert.True(running.HasExited, "the launcher ended while the program still ran");
            }

            Assert.Equal("x86 helper", File.ReadAllText(Path.Combine(dir, "XceedZip.exe")));
            Assert.Contains("Is64=False", File.ReadAllLines(Path.Combine(dir, "config.ini")));

            Launch("zzprogram|0");

            Assert.Equal("x64 helper", File.ReadAllText(Path.Combine(dir, "XceedZip.exe")));
            Assert.Contains("Is64=True", File.ReadAllLines(Path.Combine(dir, "config.ini")));
        }

        [Fact]
        public void BadJobFileEndsInTheJobLog()
        {
            // Each of these job files holds one field only, so reading the next field throws, and
            // the launcher writes that message to <job>.log.
            Launch(Job("unzipjob", Path.Combine(work, "pack.zip")), "0");
            Launch(Job("mdbjob", Path.Combine(work, "project.mdb")), "2");
            Launch("nosuchjob", "0");

            Assert.Equal("Index was outside the bounds of the array.", File.ReadAllText(Path.Combine(dir, "license", "unzipjob.log")).Trim());
            Assert.Equal("Index was outside the bounds of the array.", File.ReadAllText(Path.Combine(dir, "license", "mdbjob.log")).Trim());
            // A job file that does not exist produces no log.
            Assert.False(File.Exists(Path.Combine(dir, "license", "nosuchjob.log")));
        }
    }
}
