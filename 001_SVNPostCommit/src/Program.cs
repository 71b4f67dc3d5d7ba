using System;
using System.IO;
using System.Reflection;

namespace SVNPostCommit
{
    /// <summary>
    /// Entry point run by the server after each commit; every failure is caught and logged so the
    /// server is never handed an unhandled exception.
    /// </summary>
    class Program
    {
        private const int EXPECTED_ARGS_COUNT = 6;
        private const string FORMAT_ERROR = "Error : DateTime {0}";

        //Hold the current startup path.
        private static readonly string _startupPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        static void Main(string[] args)
        {
            try
            {
                // PrintUsage does not return, so with no arguments args[0] throws and the catch
                // logs it to Application.log.
                if (args.Length == 0)
                    PrintUsage();

                var username = args[0];
                var password = args[1];
                var repoUrl = args[2];
                var destFolder = args[3];

                // Fewer than six arguments throws IndexOutOfRangeException here or above, which
                // the catch writes to the general log.
                var svnExeDir = args[4];
                var repoName = args[5];

                //call the svn update through process.
                SvnHelper.ExecuteSvnCommand(svnExeDir, destFolder, repoName, repoUrl, username, password);
            }
            catch (Exception ex)
            {
                //we actually dont want to cause crash to svn server.
                SvnHelper.WriteLogLine("Application", String.Format(FORMAT_ERROR, DateTime.Now.ToString()));//log state time of error.
                // Only the message is logged, so the stack trace is lost.
                SvnHelper.WriteLogLine("Application", ex.Message);//log the exception message.
            }
        }

        /// <summary>
        /// write the steps to make the
        /// program executed properly.
        /// </summary>
        private static void PrintUsage()
        {
            string usage = "Usage : SVNPostCommit username password repoURL destFolder svn location repoName";
            Console.WriteLine(usage);
        }
    }
}
