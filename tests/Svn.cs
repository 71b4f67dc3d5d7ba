using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// Config.xml is one static DataSet shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Repositories, commits and program runs for the tests, through Debian's svn and mono.
    /// </summary>
    static class Svn
    {
        public static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(Here, "..", "..", "..", "..", "stubs"));

        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "svnpc-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>Creates a repository and returns its folder.</summary>
        public static string CreateRepo()
        {
            string repo = NewFolder();
            Run("svnadmin", "create \"" + repo + "\"");
            return repo;
        }

        /// <summary>Commits one new file, named name, into the repository's root.</summary>
        public static void Commit(string repo, string name)
        {
            string file = Path.Combine(NewFolder(), name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, name);
            Run("svn", string.Format("import -q -m add \"{0}\" \"file://{1}/{2}\"", file, repo, name));
        }

        public static string Run(string file, string args)
        {
            var info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, file + " " + args + " exited with " + p.ExitCode);
                return output;
            }
        }
    }
}
