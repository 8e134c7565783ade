// Stand-in for RockeyShell.exe, the network dongle's helper that 64-bit processes run (a device program that
// can't be had here). "Hidden" probes for keys and writes RockeyHid.ini beside itself; this one finds none, so
// LockInstalled stays empty. "HiddenClose" closes the keys it opened: there are none.
using System;
using System.IO;

namespace RockeyShell
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "Hidden")
            {
                string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
                File.WriteAllText(Path.Combine(dir, "RockeyHid.ini"), "[Lock]\r\nLockInstalled=\r\n");
            }
            return 0;
        }
    }
}
