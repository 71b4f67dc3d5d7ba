/*
 * Runs SVNPostCommit.exe under mono with the positional arguments a hook passes: username,
 * password, URL, destination, svn location and name. Results are checked through the exported
 * files and through per-name log files in the logs folder beside the binaries.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SVNPostCommit.exe run as the server's hook runs it.
    /// </summary>
    public class PostCommitTests
    {
        static readonly string Logs = Path.Combine(Svn.Here, "logs");

        static string PostCommit(string args)
        {
            // Only the exe path is quoted here, so callers quote their own arguments. Svn.Run
            // asserts exit code 0, so even the bad calls below must exit with 0.
            return Svn.Run("mono", "\"" + Path.Combine(Svn.Here, "SVNPostCommit.exe") + "\" " + args);
        }

        static string Log(string name)
        {
            string file = Path.Combine(Logs, name + ".log");
            // A missing log reads as empty, so Substring(before.Length) starts at 0 on a first
            // run.
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        [Fact]
        public void ChecksOutIntoANewFolderThenUpdatesIt()
        {
            string repo = Svn.CreateRepo();
            Svn.Commit(repo, "a.txt");
            // A space in the folder checks that it reaches svn as one argument.
            string dest = Path.Combine(Svn.NewFolder(), "export here");
            string name = Path.GetFileName(repo);
            string args = string.Format("user secret file://{0} \"{1}\" \"{2}\" {3}", repo, dest, Svn.Stubs, name);

            // The destination does not exist yet, so the first run checks out and the second run
            // updates.
            PostCommit(args);
            Assert.True(File.Exists(Path.Combine(dest, "a.txt")));
            Assert.Contains("Checked out revision 1.", Log(name));

            Svn.Commit(repo, "b.txt");
            PostCommit(args);
            Assert.True(File.Exists(Path.Combine(dest, "b.txt")));
            Assert.Contains("Updated to revision 2.", Log(name));

            // svn's error lines reach the log too.
            PostCommit(string.Format("user secret file://{0}-missing \"{1}\" \"{2}\" {3}", repo, Svn.NewFolder(), Svn.Stubs, name));
            Assert.Contains("svn: E", Log(name));
        }

        [Fact]
        public void BadCallsRunNothingAndAreLogged()
        {
            // Only the text appended after this point is searched.
            string before = Log("Application");
            Assert.Contains("Usage : SVNPostCommit", PostCommit(""));
            Assert.Contains("Index was outside the bounds of the array.", Log("Application").Substring(before.Length));

            string dest = Svn.NewFolder();
            before = Log("Application");
            // The empty quoted password must stop the run before anything is created in dest.
            PostCommit(string.Format("user \"\" file:///nowhere \"{0}\" \"{1}\" nowhere", dest, Svn.Stubs));
            Assert.Contains("username or password required", Log("Application").Substring(before.Length));
            Assert.False(Directory.Exists(dest));
        }
    }
}
