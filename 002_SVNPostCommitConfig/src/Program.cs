using System;
using System.Windows.Forms;

namespace SVNPostCommitConfig
{
    static class Program
    {
        /// <summary>
        /// Runs the configuration window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new ConfigForm());
        }
    }
}
