using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace WinForms.Tests
{
    /// <summary>
    /// Runs the program (BeldeDor.Win.ZaoJia.exe) under Mono in a child process, from a fresh copy of
    /// the test's output folder, so each run starts on the shipped data. Its windows on the test's X
    /// display are read and answered with xdotool.
    /// </summary>
    internal sealed class ProgramRun : IDisposable
    {
        public const string ExeName = "BeldeDor.Win.ZaoJia";
        private readonly List<Process> processes = new List<Process>();

        public ProgramRun()
        {
            Folder = Path.Combine(Path.GetTempPath(), "WinForms.Tests." + Guid.NewGuid().ToString("N"));
            string source = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(Folder, file.Substring(source.Length).TrimStart('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        public string Folder { get; }

        public string DataDir => Path.Combine(Folder, "Data");

        /// <summary>
        /// Starts the program. With <paramref name="namedRuntime"/> the runtime runs under the
        /// program's own name, as the program is on Windows, so that one start sees the other in
        /// the process list (under plain "mono" every Mono process is named mono-sgen).
        /// </summary>
        public Process Start(bool namedRuntime = false)
        {
            string runtime = "mono";
            if (namedRuntime)
            {
                runtime = Path.Combine(Folder, ExeName);
                if (!File.Exists(runtime))
                {
                    File.Copy(Process.GetCurrentProcess().MainModule.FileName, runtime);
                    Run("chmod", "+x " + runtime);
                }
            }
            var info = new ProcessStartInfo(runtime, ExeName + ".exe")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process process = Process.Start(info);
            processes.Add(process);
            return process;
        }

        /// <summary>The titles of the top-level windows on the display.</summary>
        public static List<KeyValuePair<string, string>> Windows()
        {
            var list = new List<KeyValuePair<string, string>>();
            foreach (string id in Run("xdotool", "search --onlyvisible --name .").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                list.Add(new KeyValuePair<string, string>(id.Trim(), Run("xdotool", "getwindowname " + id.Trim()).Trim()));
            }
            return list;
        }

        /// <summary>Waits for a window with this title and gives its id, or null.</summary>
        public static string WaitForWindow(string title, int seconds = 120)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                string id = Windows().Where(w => w.Value == title).Select(w => w.Key).FirstOrDefault();
                if (id != null)
                {
                    return id;
                }
                Thread.Sleep(500);
            }
            return null;
        }

        public static void PressEnter(string windowId)
        {
            Run("xdotool", "key --window " + windowId + " Return");
        }

        private static string Run(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        public void Dispose()
        {
            foreach (Process process in processes)
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit();
                }
                process.Dispose();
            }
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
