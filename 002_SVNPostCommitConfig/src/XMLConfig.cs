/*
 * Keeps repository settings in a static DataSet and a shared DataView, stored with their schema in
 * Config.xml in the startup folder. SelectAll must run first, since it loads the file and binds
 * the view to the first table. Insert, Update, Delete and Select all work through that view, and
 * every change rewrites the whole file.
 */
using System;
using System.Windows.Forms;
using System.Data;
namespace SVNPostCommitConfig
{
    public sealed class XMLConfig
    {
        private static DataSet ds = new DataSet();
        private static DataView dv = new DataView();
        private XMLConfig()
        {
        }

        public static void save()
        {
            ds.WriteXml(Application.StartupPath + "\\Config.xml", XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Values are set by column position, so the schema's column order must match the parameter
        /// order.
        /// </summary>
        public static void Insert( string repoName, string repoPath, string repoURL, string destFolder, string svnLoc, string username, string password, string batFile)
        {
            DataRow dr = dv.Table.NewRow(); 
            dr[0] = repoName; 
            dr[1] = repoPath;
            dr[2] = repoURL;
            dr[3] = destFolder;
            dr[4] = svnLoc;
            dr[5] = username;
            dr[6] = password;
            dr[7] = batFile;
            dv.Table.Rows.Add(dr);
            save();
        }

        public static void Update(string repoName, string repoPath, string repoURL, string destFolder, string svnLoc, string username, string password, string batFile)
        {
            // The repoName must already exist, because Select returns null otherwise; the name
            // column itself is left unchanged.
            DataRow dr = Select(repoName);
            dr[1] = repoPath;
            dr[2] = repoURL;
            dr[3] = destFolder;
            dr[4] = svnLoc;
            dr[5] = username;
            dr[6] = password;
            dr[7] = batFile;
            save();
        }

        public static void Delete(string repoName)
        {
            dv.RowFilter = "repoName='" + EscapeFilterValue(repoName) + "'";
            dv.Sort = "repoName";
            // The name must match a row, or index 0 is out of range; only the first match is
            // removed.
            dv.Delete(0);
            dv.RowFilter = "";
            save();
        }

        public static DataRow Select(string repoName)
        {
            dv.RowFilter = "repoName='" + EscapeFilterValue(repoName) + "'";
            DataRow dr = null;
            if (dv.Count > 0)
            {
                dr = dv[0].Row;
            }
            // Clearing the filter restores the full view that callers got from SelectAll.
            dv.RowFilter = "";
            return dr;
        }

        public static DataView SelectAll()
        {
            // Reset first so re-reading the file replaces the table and its rows; ReadSchema
            // throws when the table is already in the DataSet.
            ds.Reset();
            ds.ReadXml(Application.StartupPath + "\\Config.xml", XmlReadMode.ReadSchema);
            dv = ds.Tables[0].DefaultView;
            return dv;
        }

        private static string EscapeFilterValue(string value)
        {
            // Doubling quotes keeps the filter literal intact: a'b becomes repoName='a''b'.
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
