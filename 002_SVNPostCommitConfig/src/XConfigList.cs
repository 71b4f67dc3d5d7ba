/*
 * Moves per-repository settings between XConfig objects and the XMLConfig store. GetConfig turns
 * the DataRow that XMLConfig.Select returns for a repository name into an XConfig, reading columns
 * by position. UpdateConfig and InsertConfig pass an XConfig's eight fields back in that same
 * order. GetConfigList and DeleteConfig forward straight to XMLConfig, and XConfig itself is a
 * plain holder of eight strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SVNPostCommitConfig
{
    public class XConfigList
    {
        /// <summary>
        /// Get the XConfig
        /// </summary>
        public static XConfig GetConfig(string repoName)
        {

            // Columns are read by index below, so positions 0 to 7 must match the order in which
            // UpdateConfig and InsertConfig pass the fields.
            System.Data.DataRow row = XMLConfig.Select(repoName);

            // Stays null when no row comes back, so callers get null, not an empty XConfig, for an
            // unknown repoName.
            XConfig record = null;

            if (row != null)
            {
                record = new XConfig();
                // DBNull becomes an empty string, so a row whose column 0 is DBNull gives repoName
                // == "" rather than null.
                record.repoName = row[0] != DBNull.Value ? row[0].ToString() : string.Empty;
                record.repoPath = row[1] != DBNull.Value ? row[1].ToString() : string.Empty;
                record.repoURL = row[2] != DBNull.Value ? row[2].ToString() : string.Empty;
                record.destFolder = row[3] != DBNull.Value ? row[3].ToString() : string.Empty;
                record.svnLoc = row[4] != DBNull.Value ? row[4].ToString() : string.Empty;
                record.username = row[5] != DBNull.Value ? row[5].ToString() : string.Empty;
                record.password = row[6] != DBNull.Value ? row[6].ToString() : string.Empty;
                record.batFile = row[7] != DBNull.Value ? row[7].ToString() : string.Empty;
            }
            return record;
        }

        /// <summary>
        /// Get the ConfigList
        /// </summary>
        public static System.Collections.IList GetConfigList()
        {
            // Returns the list from XMLConfig.SelectAll as is, without turning its entries into
            // XConfig objects.
            return XMLConfig.SelectAll();
        }

        /// <summary>
        /// Set the Xconfig
        /// </summary>
        public static void UpdateConfig(XConfig con)
        {
            // Fields go in the same order that GetConfig reads columns; a null con throws
            // NullReferenceException before XMLConfig is called.
            XMLConfig.Update(con.repoName, con.repoPath, con.repoURL, con.destFolder, con.svnLoc, con.username, con.password, con.batFile);
        }

        /// <summary>
        /// Insert config
        /// </summary>
        public static void InsertConfig(XConfig con)
        {
            // Any property left null is passed on as null, unlike GetConfig, which turns DBNull
            // into an empty string.
            XMLConfig.Insert(con.repoName, con.repoPath, con.repoURL, con.destFolder, con.svnLoc, con.username, con.password, con.batFile);
        }

        /// <summary>
        /// Delete config
        /// </summary>
        public static void DeleteConfig(string repoName)
        {
            // Only the repository name is passed, the same key that GetConfig selects by.
            XMLConfig.Delete(repoName);
        }
    }

    /// <summary>
    /// Properties accept any string, including null, with no validation or trimming.
    /// </summary>
    public class XConfig
    {
        /// <summary>
        /// Backing fields stay null until set; GetConfig sets all eight, so its results hold no
        /// nulls.
        /// </summary>
        private string _repoName;
        private string _repoPath;
        private string _repoURL;
        private string _destFolder;
        private string _svnLoc;
        private string _username;
        private string _password;
        private string _batFile;

        /// <summary>
        /// Gets/Sets the repoName property
        /// </summary>
        public string repoName
        {
            get { return _repoName; }
            set { _repoName = value; }
        }

        /// <summary>
        /// Gets/Sets the repoPath property
        /// </summary>
        public string repoPath
        {
            get { return _repoPath; }
            set { _repoPath = value; }
        }

        /// <summary>
        /// Gets/Sets the repoURL property
        /// </summary>
        public string repoURL
        {
            get { return _repoURL; }
            set { _repoURL = value; }
        }

        /// <summary>
        /// Gets/Sets the destFolder property
        /// </summary>
        public string destFolder
        {
            get { return _destFolder; }
            set { _destFolder = value; }
        }

        /// <summary>
        /// Gets/Sets the svnLoc property
        /// </summary>
        public string svnLoc
        {
            get { return _svnLoc; }
            set { _svnLoc = value; }
        }

        /// <summary>
        /// Gets/Sets the username property
        /// </summary>
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }

        /// <summary>
        /// Gets/Sets the password property
        /// </summary>
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Gets/Sets the batFile property
        /// </summary>
        public string batFile
        {
            get { return _batFile; }
            set { _batFile = value; }
        }
    }
}
