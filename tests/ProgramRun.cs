using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MacMBoxExport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MacMBoxExport.Tests
{
    // Runs the program's own Main on a script of typed commands, in the HOME that the test command set.
    public static class ProgramRun
    {
        /// <summary>
        /// On Unix UserProfile is HOME; Clean refuses to run unless it lies under the temp folder.
        /// </summary>
        public static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        public static readonly string Desktop = Path.Combine(Home, "Desktop");
        public static readonly string Data = Path.Combine(Home, "data");
        public static readonly string Dest = Path.Combine(Home, "dest");
        public static readonly string Logs = Path.Combine(Desktop, "TalsaTix", "CSVConverter");
        public static readonly string Config = Path.Combine(Home, "CSVConverter", "Config.plist");

        // A fresh Desktop, config folder, data and destination for each test; never outside a temp HOME.
        public static void Clean()
        {
            // GetTempPath ends in a separator, so the added "/" admits HOME being the temp folder
            // itself as well as one inside it.
            Assert.StartsWith(Path.GetTempPath(), Home + "/");
            foreach (string strDir in new[] { Desktop, Data, Dest, Path.GetDirectoryName(Config) })
            {
                if (Directory.Exists(strDir))
                {
                    Directory.Delete(strDir, true);
                }
            }
            // Only Data and Dest are recreated; Desktop and the config folder stay absent until
            // the program makes them.
            Directory.CreateDirectory(Data);
            Directory.CreateDirectory(Dest);
        }

        public static string Csv(string strName, params string[] lines)
        {
            string strPath = Path.Combine(Data, strName);
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            // Lines are joined with "\n" and end with one, as the expected output assumes.
            File.WriteAllText(strPath, string.Join("\n", lines) + "\n");
            return strPath;
        }

        // The script's lines are strings and arrays of them; "pause N" holds it N ms, as a person waits.
        public static string Run(params object[] script)
        {
            StringWriter output = new StringWriter();
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            // Array entries are flattened, so ToMapping and Export splice into a script.
            Console.SetIn(new ScriptReader(script.SelectMany(line => line as string[] ?? new[] { (string)line })));
            Console.SetOut(output);
            try
            {
                // Console is swapped before Main runs, so every prompt reads from the script and
                // every line written is captured.
                typeof(ViewController).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Restored even when Main throws, so the next test gets the real console.
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        // Adds the files, scans, and goes on to the mapping tab with the destination Dest.
        public static string[] ToMapping(params string[] files)
        {
            return new[] { "click Add Files", string.Join(";", files), "click Next", "wait", "click Browse", Dest, "click Next" };
        }

        public static readonly string[] Export = { "click Export", "wait", "show" };

        // The one .vcf written under Dest/<date and time>/ at that relative path.
        public static string Vcf(string strRelative)
        {
            // Single throws unless the export made exactly one dated folder.
            string strDated = Directory.GetDirectories(Dest).Single();
            return File.ReadAllText(Path.Combine(strDated, strRelative));
        }

        public static string ErrorLog()
        {
            return File.ReadAllText(Path.Combine(Logs, "ErrorLog.txt"));
        }

        private class ScriptReader : TextReader
        {
            private readonly Queue<string> lines;

            public ScriptReader(IEnumerable<string> script)
            {
                lines = new Queue<string>(script);
            }

            public override string ReadLine()
            {
                // Pause lines are used up here and never reach the program; 6 is the length of
                // "pause ".
                while (lines.Count > 0 && lines.Peek().StartsWith("pause ", StringComparison.Ordinal))
                {
                    Thread.Sleep(int.Parse(lines.Dequeue().Substring(6)));
                }
                // An empty queue gives null, as at the end of real input.
                return lines.Count > 0 ? lines.Dequeue() : null;
            }
        }
    }
}
