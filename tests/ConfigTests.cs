/*
 * Checks the configuration window and the XConfigList store against the Config.xml beside the test
 * binaries. Each test makes records with unique names through Record and inserts them. It drives
 * the form's private methods and controls by reflection through Call and Field. It then deletes
 * its records, mostly in finally blocks, so the shared file does not keep them. The tests run one
 * at a time because every test touches the same store.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SVNPostCommitConfig;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The configuration window and its records in the shipped Config.xml (run under Xvfb).
    /// </summary>
    public class ConfigTests
    {
        /// <summary>
        /// Read back as raw text to check what was actually written, apart from what the in-memory
        /// list returns.
        /// </summary>
        static readonly string ConfigFile = Path.Combine(Svn.Here, "Config.xml");

        static XConfig Record(string name, string repoPath)
        {
            return new XConfig
            {
                repoName = name, repoPath = repoPath, repoURL = "file://" + repoPath,
                destFolder = Svn.NewFolder(), svnLoc = Svn.Stubs, username = "user", password = "secret", batFile = ""
            };
        }

        /// <summary>
        /// GetMethod returns null for a missing or renamed method, so Invoke then throws
        /// NullReferenceException. Exceptions raised inside the method arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        static object Call(ConfigForm form, string method, params object[] args)
        {
            return typeof(ConfigForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        /// <summary>
        /// A wrong T fails with InvalidCastException, and a missing field name fails with
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(ConfigForm form, string name)
        {
            return (T)typeof(ConfigForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void RecordsAreInsertedUpdatedAndDeletedByName()
        {
            // The "N" format gives 32 hex digits with no hyphens, so the name is unique and can be
            // searched for in the file text below.
            string name = "rec" + Guid.NewGuid().ToString("N");
            XConfigList.GetConfigList();
            XConfig record = Record(name, "/srv/repos/" + name);
            XConfigList.InsertConfig(record);
            record.username = "carol";
            // The update finds the stored record by its repoName, which is unchanged here.
            XConfigList.UpdateConfig(record);

            // Loads the list again before the lookup, so the reads follow a fresh load and not
            // only the insert and update calls.
            XConfigList.GetConfigList();
            XConfig read = XConfigList.GetConfig(name);
            Assert.Equal("/srv/repos/" + name, read.repoPath);
            Assert.Equal(record.destFolder, read.destFolder);
            Assert.Equal(Svn.Stubs, read.svnLoc);
            Assert.Equal("carol", read.username);
            Assert.Contains("<username>carol</username>", File.ReadAllText(ConfigFile));

            XConfigList.DeleteConfig(name);
            Assert.Null(XConfigList.GetConfig(name));
            // Checks the whole file text, so no leftover element anywhere may still hold the name.
            Assert.DoesNotContain(name, File.ReadAllText(ConfigFile));
        }

        [Fact]
        public void WindowListsTheSavedRecords()
        {
            string name = "grid" + Guid.NewGuid().ToString("N");
            XConfigList.GetConfigList();
            XConfigList.InsertConfig(Record(name, "/srv/repos/" + name));
            // The finally block removes the record even when an assertion fails.
            try
            {
                using (var form = new ConfigForm())
                {
                    form.Show();
                    var names = new List<string>();
                    foreach (DataGridViewRow row in Field<DataGridView>(form, "grdConfig").Rows)
                        names.Add(row.Cells["repoName"].Value.ToString());
                    Assert.Contains(name, names);
                }
            }
            finally
            {
                XConfigList.DeleteConfig(name);
            }
        }

        [Fact]
        public void MakeBatFileWritesTheHookThatExportsEachCommit()
        {
            string repo = Svn.CreateRepo();
            string name = Path.GetFileName(repo);
            XConfig record = Record(name, repo);
            // Space, & and % must reach the program as one argument.
            record.password = "se cret&50%";
            XConfigList.GetConfigList();
            XConfigList.InsertConfig(record);
            try
            {
                using (var form = new ConfigForm())
                {
                    form.Show();
                    // A row click, then what the button runs, less the message box of its save.
                    Call(form, "loadData", name);
                    Call(form, "Equal_Form");
                    Call(form, "MakeBatFile");
                    Call(form, "Equal_Var");
                    Call(form, "IsAlreadyExist");
                    Call(form, "SaveOrUpdateAction");
                }
                string bat = Path.Combine(repo, "hooks", "post-commit.bat");
                string exe = Path.GetDirectoryName(typeof(ConfigForm).Assembly.Location) + "\\SVNPostCommit.exe";
                // Seven quoted arguments: exe, username, password, URL, destination, svn location
                // and name. The % becomes %% for batch files, so "se cret&50%" is written as "se
                // cret&50%%".
                Assert.Equal(string.Format("\"{0}\" \"user\" \"se cret&50%%\" \"file://{1}\" \"{2}\" \"{3}\" \"{4}\"", exe, repo, record.destFolder, Svn.Stubs, name),
                             File.ReadAllText(bat));
                // Saving stores the hook path in the record.
                Assert.Equal(bat, XConfigList.GetConfig(name).batFile);

                // The server runs the hook after each commit, and the export follows.
                File.Copy(Path.Combine(Svn.Stubs, "post-commit"), Path.Combine(repo, "hooks", "post-commit"));
                Svn.Commit(repo, "a.txt");
                Assert.True(File.Exists(Path.Combine(record.destFolder, "a.txt")));
            }
            finally
            {
                XConfigList.DeleteConfig(name);
            }
        }

        [Fact]
        public void DeleteRemovesTheRecordAndItsHookFileWithNoWarning()
        {
            string repo = Svn.CreateRepo();
            string bat = Path.Combine(repo, "hooks", "post-commit.bat");
            // The file only needs to exist, and its deletion is checked at the end.
            File.WriteAllText(bat, "");
            XConfig withHook = Record("del" + Guid.NewGuid().ToString("N"), repo);
            // Only this record points at the hook file, while the other keeps an empty batFile.
            withHook.batFile = bat;
            XConfig withoutHook = Record("del" + Guid.NewGuid().ToString("N"), repo);
            XConfigList.GetConfigList();
            XConfigList.InsertConfig(withHook);
            XConfigList.InsertConfig(withoutHook);

            // Each message box is answered with its first button (Yes) and its caption kept.
            var captions = new List<string>();
            using (var form = new ConfigForm())
            using (var answer = new Timer { Interval = 50 })
            {
                // Timer ticks keep firing during a message box's modal loop. Each tick answers at
                // most one open window other than the main form, by clicking its first Button
                // control.
                answer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms)
                        if (box != form)
                        {
                            captions.Add(box.Text);
                            foreach (Control button in box.Controls)
                                if (button is Button) { ((Button)button).PerformClick(); break; }
                            return;
                        }
                };
                answer.Start();
                form.Show();
                foreach (XConfig record in new[] { withHook, withoutHook })
                {
                    Call(form, "loadData", record.repoName);
                    Call(form, "DeleteData");
                    Assert.Null(XConfigList.GetConfig(record.repoName));
                }
            }
            // Deleting the record that has a hook also deletes its bat file.
            Assert.False(File.Exists(bat));
            // Exactly one confirmation per delete, so the record without a hook raises no extra
            // box.
            Assert.Equal(new[] { "[Confirmation]", "[Confirmation]" }, captions);
        }

        [Fact]
        public void MenuNewClearsSaveWithoutNameDoesNothingHintShowsAndOkCloses()
        {
            int records = XConfigList.GetConfigList().Count;
            using (var form = new ConfigForm())
            {
                form.Show();
                TextBox svnLoc = Field<TextBox>(form, "txtSVNLoc");
                svnLoc.Text = "/opt/svn";
                // The New menu item is expected to clear the fields.
                Field<ToolStripMenuItem>(form, "rightNew").PerformClick();
                Assert.Equal("", svnLoc.Text);

                // Calls the key handler directly, as a typed 'a' would.
                Call(form, "txtSVNLoc_KeyPress", svnLoc, new KeyPressEventArgs('a'));
                Assert.Equal("It's read-only!", svnLoc.Text);
                Assert.Equal(Color.Red, svnLoc.ForeColor);

                // Saving with no repository name must leave the record count unchanged.
                Field<ToolStripMenuItem>(form, "rightSave").PerformClick();
                Assert.Equal(records, XConfigList.GetConfigList().Count);

                Field<Button>(form, "btnOk").PerformClick();
                Assert.True(form.IsDisposed);
            }
        }
    }
}
