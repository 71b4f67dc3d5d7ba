using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace SVNPostCommit
{
    /// <summary>
    /// Contains helper methods for creating
    /// and executing specific SVN process commands.
    /// </summary>
    public static class SvnHelper
    {
        //Hold the current startup path.
        private static readonly string _startupPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        private const int EXPECTED_ARGS_COUNT = 6;
        private const string LOGDIRECTORY_NAME = "logs";
        private const string LOGFILE_EXTENSION = ".log";

        /// <summary>
        /// Prepare the command to execute
        /// and start execution of supplied commands.
        /// </summary>
        /// <param name="userName">User name of the SVN</param>
        /// <param name="password">Password of the SVN</param>
        /// <param name="repoUrl">Full repository URL to the SVN</param>
        /// <param name="destFolder">Destination to put the files</param>
        public static void ExecuteSvnCommand(string svnExePath,string destFolder, string repoName, string repoUrl, string userName, string password)
        {
            if (String.IsNullOrEmpty(svnExePath))
                throw new ArgumentNullException("svnExePath");

            if (String.IsNullOrEmpty(repoName))
                throw new ArgumentNullException("repoName");

            // Both argument strings are built before the choice so missing credentials fail even
            // when no command is run.
            string checkOutCmd = BuildSvnArgs("checkout", userName, password, repoUrl, destFolder);
            // Update passes an empty URL; QuoteArgument turns it into nothing, leaving a double
            // space before the folder.
            string updateCmd = BuildSvnArgs("update", userName, password, "", destFolder);
            string selectedCmd = updateCmd;

            //If the destination folder does not exist, 
            //create the folder.
            if (!Directory.Exists(destFolder))
            {
                // A freshly created folder is empty, so checkout is selected here and again by the
                // file check below.
                Directory.CreateDirectory(destFolder);
                selectedCmd = checkOutCmd;
            }

            //If the destination folder 
            //does not contain any files
            //use checkout instead.
            if (Directory.GetFiles(destFolder).Count() == 0)
                selectedCmd = checkOutCmd;


            //Execute the specific svn command and write output to log
            //file.
            var cmd = Path.Combine(svnExePath, @"svn.exe");
            // The process runs the svn.exe found in the given folder, not one on the PATH.
            var proc = PrepareSVNProcess(selectedCmd, cmd);
            proc.Start();

            string output;
            // stderr is drained while stdout is read, so a full error pipe cannot stall the child;
            // its lines are logged after the output lines.
            var errors = proc.StandardError.ReadToEndAsync();
            while ((output = proc.StandardOutput.ReadLine()) != null)
            {
                // Each output line is written with its own timestamp to logs/<repoName>.log.
                WriteLogLine(repoName, output);
            }
            foreach (string error in errors.Result.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                WriteLogLine(repoName, error);

            //close the process to release its resources.
            proc.Close();
        }

        /// <summary>
        /// Prepares the command to execute.
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static Process PrepareSVNProcess(string arg, string cmd)
        {
            Process p = new Process();
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            // Redirection requires UseShellExecute false.
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.Arguments = arg;
            p.StartInfo.FileName = cmd;

            return p;
        }

        private static string BuildSvnArgs(string commandType, string username, string password, string repoUrl, string destFolder)
        {
            if (String.IsNullOrEmpty(commandType))
                throw new ArgumentNullException("commandType");
            if (repoUrl == null)
                throw new ArgumentNullException("repoURL");

            // Both credentials are required even for update.
            if (String.IsNullOrEmpty(username) || String.IsNullOrEmpty(password))
                throw new ArgumentNullException("username or password required");

            // Leading space and command word come first; credentials appear in the child's command
            // line.
            return string.Format(" {0} --ignore-externals --username {1} --password {2} {3} {4}",
                                            commandType,
                                            QuoteArgument(username),
                                            QuoteArgument(password),
                                            QuoteArgument(repoUrl),
                                            QuoteArgument(destFolder));
        }

        /// <summary>
        /// Quotes a value so that it is passed
        /// to the process as one single argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Empty or null yields no argument at all rather than an empty quoted string.
            if (String.IsNullOrEmpty(value))
                return string.Empty;

            var builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value)
            {
                // Backslashes are counted, not written, since their meaning depends on what
                // follows.
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (ch == '"')
                {
                    // Before a quote every backslash is doubled and one more escapes the quote,
                    // e.g. a\" becomes a\\\".
                    builder.Append('\\', backslashes * 2 + 1);
                    builder.Append('"');
                }
                else
                {
                    // Backslashes before an ordinary character are literal and copied unchanged.
                    builder.Append('\\', backslashes);
                    builder.Append(ch);
                }
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not escaped, e.g. C:\dir\
            // becomes "C:\dir\\".
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        public static void WriteLogLine(string repoName, string logText)
        {
            //get the logging directory.
            string _loggingDir = Path.Combine(_startupPath, LOGDIRECTORY_NAME);

            //if the logging directory does not exitst
            //create the logging directory.
            if (!Directory.Exists(_loggingDir))
                Directory.CreateDirectory(_loggingDir);

            //prepare to log.
            string _logFile = Path.Combine(_loggingDir, repoName + LOGFILE_EXTENSION);
            // Timestamp uses the local culture's DateTime format.
            string _logText = String.Format("[{0}] {1}\r\n", DateTime.Now.ToString(), logText);
            // Appends create the file if needed; concurrent hook runs for one repository write to
            // the same file.
            File.AppendAllText(_logFile, _logText, Encoding.UTF8);
        }
    }
}
