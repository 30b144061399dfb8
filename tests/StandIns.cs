/*
 * Helpers shared by the tests: temporary folders and files, plus child processes for the Python
 * scripts under stubs and for ZenreZa.exe under mono. Start redirects the child's output. Each
 * script launcher reads one line of standard output before returning, so a test goes on only after
 * the child has written it. Finish waits for the exit and returns the rest of the output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace SolveRel.Tests
{
    /// <summary>Starts the stand-ins of stubs/ and the programs under test as child processes.</summary>
    internal static class StandIns
    {
        /// <summary>
        /// Field initializers run in declaration order, so Root is set before Shim uses it.
        /// </summary>
        public static readonly string Root = FindRoot();
        public static readonly string Shim = Path.Combine(Root, "stubs", "build", "libptyshim.so");

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs up from the test output folder until it finds a folder holding SolveRel.slnx.
            while (!File.Exists(Path.Combine(dir.FullName, "SolveRel.slnx")))
                dir = dir.Parent;
            return dir.FullName;
        }

        public static string NewFolder()
        {
            // The Guid keeps each call's folder distinct; nothing here removes the folders.
            string path = Path.Combine(Path.GetTempPath(), "solverel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string NewFile(string folder, string name, int size)
        {
            var data = new byte[size];
            // Seeding Random with the size makes the bytes depend only on the size, so equal sizes
            // give equal contents.
            new Random(size).NextBytes(data);
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        public static Process Start(string file, string args, bool preloadShim = false)
        {
            // UseShellExecute must be false for output redirection to work and for
            // EnvironmentVariables to apply.
            var info = new ProcessStartInfo(file, args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            if (preloadShim)
                info.EnvironmentVariables["LD_PRELOAD"] = Shim;
            return Process.Start(info);
        }

        /// <summary>The defibrillator stand-in; its pty is linked at <paramref name="link"/> before this returns.</summary>
        public static Process Defib(string link, params string[] files)
        {
            return DefibWith("--timeout 30", link, files);
        }

        /// <summary>The defibrillator stand-in with options of its own.</summary>
        public static Process DefibWith(string options, string link, params string[] files)
        {
            var p = Start("python3", string.Format("\"{0}\" {1} --link \"{2}\" {3}",
                Path.Combine(Root, "stubs", "defib.py"), options, link, string.Join(" ", files.Select(f => "\"" + f + "\""))));
            // Blocks until the script writes its first line, which is how the pty link is known to
            // exist before a test opens it.
            p.StandardOutput.ReadLine();
            return p;
        }

        /// <summary>The X Series device stand-in serving <paramref name="folder"/>; gives its port.</summary>
        public static Process XSeries(string folder, out int port, string extra = "")
        {
            var p = Start("python3", string.Format("\"{0}\" --folder \"{1}\" {2}", Path.Combine(Root, "stubs", "xseries.py"), folder, extra));
            // The port is the second space-separated word of the first output line; a first line
            // whose second word is 5000 gives port 5000.
            port = int.Parse(p.StandardOutput.ReadLine().Split(' ')[1]);
            return p;
        }

        /// <summary>The 12-lead service stand-in keeping what it receives in <paramref name="store"/>; gives its port.</summary>
        public static Process TwelveLeadService(string store, out int port)
        {
            var p = Start("python3", string.Format("\"{0}\" --store \"{1}\" --users medic:medic --lists \"Cardiology;Emergency\"", Path.Combine(Root, "stubs", "twelvelead.py"), store));
            port = int.Parse(p.StandardOutput.ReadLine().Split(' ')[1]);
            return p;
        }

        public static Process ZenreZa(string args)
        {
            // ZenreZa.exe is taken from the test output folder and run under mono with the shim
            // preloaded.
            return Start("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZenreZa.exe") + "\" " + args, true);
        }

        public static string Finish(Process p, int seconds = 60)
        {
            // The wait is in milliseconds, so the default of 60 seconds waits 60000 ms; a child
            // still running after that is killed, and a TimeoutException carrying its arguments
            // fails the test.
            if (!p.WaitForExit(seconds * 1000))
            {
                p.Kill();
                throw new TimeoutException("still running: " + p.StartInfo.Arguments);
            }
            return p.StandardOutput.ReadToEnd();
        }
    }
}
