/*
 * Edits a list of repository hook settings in a Windows Forms window: a grid lists the records
 * returned by XConfigList, and a panel of text boxes edits one of them. Eight private string
 * fields hold the record being edited; Equal_Var copies the boxes into them, Equal_Form copies
 * them back, and most handlers call one or both around their work. A record is found by its
 * repository name: a grid click loads it, Save inserts or updates depending on whether that name
 * already exists, and Delete removes it along with its batch file. Make Bat File writes
 * post-commit.bat into the repository's hooks folder to run SVNPostCommit.exe with the record's
 * values, then saves and refreshes.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Data;
using System.Windows.Forms;

namespace SVNPostCommitConfig
{
    /// <summary>
    /// Save, Delete and Make Bat File start hidden; New shows only Save, a grid click shows all
    /// three, and RefreshData hides all three again, so Delete and Make Bat File are reachable only
    /// once a stored record is loaded.
    /// </summary>
    public class ConfigForm : Form
    {
        #region [variable]
        /// <summary>
        /// Message text set by SaveOrUpdateAction or DeleteData and shown in the status dialogs
        /// afterwards.
        /// </summary>
        private string strExp;
        /// <summary>
        /// Holds "insert" or "update", set by IsAlreadyExist and read by SaveOrUpdateAction, so the
        /// first must run before the second.
        /// </summary>
        private string strAction;
        /// <summary>
        /// Outcome of the last save or delete; SaveOrUpdateData reads it to pick a warning or an
        /// information icon.
        /// </summary>
        private bool bResult;
        /// <summary>
        /// Last record read or built; loadData, IsAlreadyExist, SaveOrUpdateAction and MakeBatFile
        /// each overwrite it.
        /// </summary>
        private XConfig config;

        /// <summary>
        /// Working copy of the edited record, one field per text box; empty strings mean "not set",
        /// and the repository name is what every lookup, save and delete uses.
        /// </summary>
        private string _rName = String.Empty;
        private string _rPath = String.Empty;
        private string _rURL = String.Empty;
        private string _dFolder = String.Empty;
        private string _sLoc = String.Empty;
        private string _uname = String.Empty;
        private string _passwd = String.Empty;
        private string _bFile = String.Empty;
        #endregion

        #region [controls]
        /// <summary>
        /// Owns the context menu and the binding source, and is disposed with the form in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView grdConfig;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.BindingSource bsConfig;
        private System.Windows.Forms.TextBox txtRepoPath;
        private System.Windows.Forms.TextBox txtRepoName;
        private System.Windows.Forms.Button btnSVNLoc;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblDestFolder;
        private System.Windows.Forms.Label lblRepoURL;
        private System.Windows.Forms.Label lblRepoPath;
        private System.Windows.Forms.Label lblRepoName;
        private System.Windows.Forms.Label lblSVNLoc;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtSVNLoc;
        private System.Windows.Forms.TextBox txtDestFolder;
        private System.Windows.Forms.TextBox txtRepoURL;
        private System.Windows.Forms.Button btnDestFolder;
        private System.Windows.Forms.Button btnRepoPath;
        /// <summary>
        /// One dialog shared by the three browse buttons, so the folder picked last is where the
        /// next browse starts.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderDialog;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ContextMenuStrip rightMenu;
        private System.Windows.Forms.ToolStripMenuItem rightNew;
        private System.Windows.Forms.ToolStripMenuItem rightSave;
        private System.Windows.Forms.ToolStripMenuItem rightDelete;
        private System.Windows.Forms.Button btnMakeBatFile;
        private System.Windows.Forms.Label lblBatFile;
        private System.Windows.Forms.TextBox txtBatFile;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnNew;
        #endregion

        #region [constructor]
        public ConfigForm()
        {
            InitializeComponent();
        }
        #endregion

        #region [designer]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is read-only, single-select and full-row, so a click always names exactly one
        /// record; the right-click menu is attached to the grid only.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.grdConfig = new System.Windows.Forms.DataGridView();
            this.rightMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.rightNew = new System.Windows.Forms.ToolStripMenuItem();
            this.rightSave = new System.Windows.Forms.ToolStripMenuItem();
            this.rightDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.bsConfig = new System.Windows.Forms.BindingSource(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnMakeBatFile = new System.Windows.Forms.Button();
            this.lblBatFile = new System.Windows.Forms.Label();
            this.txtBatFile = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnDestFolder = new System.Windows.Forms.Button();
            this.btnRepoPath = new System.Windows.Forms.Button();
            this.btnSVNLoc = new System.Windows.Forms.Button();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblDestFolder = new System.Windows.Forms.Label();
            this.lblRepoURL = new System.Windows.Forms.Label();
            this.lblRepoPath = new System.Windows.Forms.Label();
            this.lblRepoName = new System.Windows.Forms.Label();
            this.lblSVNLoc = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtSVNLoc = new System.Windows.Forms.TextBox();
            this.txtDestFolder = new System.Windows.Forms.TextBox();
            this.txtRepoURL = new System.Windows.Forms.TextBox();
            this.txtRepoPath = new System.Windows.Forms.TextBox();
            this.txtRepoName = new System.Windows.Forms.TextBox();
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdConfig)).BeginInit();
            this.rightMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsConfig)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grdConfig);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 310);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(625, 236);
            this.panel1.TabIndex = 0;
            // 
            // grdConfig
            // 
            this.grdConfig.AllowUserToAddRows = false;
            this.grdConfig.AllowUserToDeleteRows = false;
            this.grdConfig.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.grdConfig.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.grdConfig.BackgroundColor = System.Drawing.SystemColors.Window;
            this.grdConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdConfig.ContextMenuStrip = this.rightMenu;
            this.grdConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdConfig.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdConfig.Location = new System.Drawing.Point(0, 0);
            this.grdConfig.MultiSelect = false;
            this.grdConfig.Name = "grdConfig";
            this.grdConfig.ReadOnly = true;
            this.grdConfig.RowHeadersVisible = false;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.grdConfig.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.grdConfig.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdConfig.Size = new System.Drawing.Size(625, 236);
            this.grdConfig.TabIndex = 11;
            this.grdConfig.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdConfig_CellClick);
            // 
            // rightMenu
            // 
            this.rightMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rightNew,
            this.rightSave,
            this.rightDelete});
            this.rightMenu.Name = "rightMenu";
            this.rightMenu.Size = new System.Drawing.Size(117, 70);
            // 
            // rightNew
            // 
            this.rightNew.Name = "rightNew";
            this.rightNew.Size = new System.Drawing.Size(116, 22);
            this.rightNew.Text = "New";
            this.rightNew.Click += new System.EventHandler(this.rightNew_Click);
            // 
            // rightSave
            // 
            this.rightSave.Name = "rightSave";
            this.rightSave.Size = new System.Drawing.Size(116, 22);
            this.rightSave.Text = "Save";
            this.rightSave.Click += new System.EventHandler(this.rightSave_Click);
            // 
            // rightDelete
            // 
            this.rightDelete.Name = "rightDelete";
            this.rightDelete.Size = new System.Drawing.Size(116, 22);
            this.rightDelete.Text = "Delete";
            this.rightDelete.Click += new System.EventHandler(this.rightDelete_Click);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.btnDelete);
            this.panel2.Controls.Add(this.btnSave);
            this.panel2.Controls.Add(this.btnNew);
            this.panel2.Controls.Add(this.btnMakeBatFile);
            this.panel2.Controls.Add(this.lblBatFile);
            this.panel2.Controls.Add(this.txtBatFile);
            this.panel2.Controls.Add(this.btnOk);
            this.panel2.Controls.Add(this.btnDestFolder);
            this.panel2.Controls.Add(this.btnRepoPath);
            this.panel2.Controls.Add(this.btnSVNLoc);
            this.panel2.Controls.Add(this.lblPassword);
            this.panel2.Controls.Add(this.lblUserName);
            this.panel2.Controls.Add(this.lblDestFolder);
            this.panel2.Controls.Add(this.lblRepoURL);
            this.panel2.Controls.Add(this.lblRepoPath);
            this.panel2.Controls.Add(this.lblRepoName);
            this.panel2.Controls.Add(this.lblSVNLoc);
            this.panel2.Controls.Add(this.txtPassword);
            this.panel2.Controls.Add(this.txtUserName);
            this.panel2.Controls.Add(this.txtSVNLoc);
            this.panel2.Controls.Add(this.txtDestFolder);
            this.panel2.Controls.Add(this.txtRepoURL);
            this.panel2.Controls.Add(this.txtRepoPath);
            this.panel2.Controls.Add(this.txtRepoName);
            this.panel2.Location = new System.Drawing.Point(0, 1);
            this.panel2.MinimumSize = new System.Drawing.Size(625, 303);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(625, 303);
            this.panel2.TabIndex = 1;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(118, 274);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(49, 23);
            this.btnDelete.TabIndex = 23;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Visible = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(63, 274);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(49, 23);
            this.btnSave.TabIndex = 22;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(8, 274);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(49, 23);
            this.btnNew.TabIndex = 21;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnMakeBatFile
            // 
            this.btnMakeBatFile.Enabled = false;
            this.btnMakeBatFile.Location = new System.Drawing.Point(373, 217);
            this.btnMakeBatFile.Name = "btnMakeBatFile";
            this.btnMakeBatFile.Size = new System.Drawing.Size(101, 23);
            this.btnMakeBatFile.TabIndex = 10;
            this.btnMakeBatFile.Text = "Make Bat File";
            this.btnMakeBatFile.UseVisualStyleBackColor = true;
            this.btnMakeBatFile.Visible = false;
            this.btnMakeBatFile.Click += new System.EventHandler(this.btnMakeBatFile_Click);
            // 
            // lblBatFile
            // 
            this.lblBatFile.AutoSize = true;
            this.lblBatFile.Location = new System.Drawing.Point(102, 222);
            this.lblBatFile.Name = "lblBatFile";
            this.lblBatFile.Size = new System.Drawing.Size(45, 13);
            this.lblBatFile.TabIndex = 20;
            this.lblBatFile.Text = ".Bat File";
            // 
            // txtBatFile
            // 
            this.txtBatFile.Location = new System.Drawing.Point(153, 219);
            this.txtBatFile.Name = "txtBatFile";
            this.txtBatFile.Size = new System.Drawing.Size(215, 20);
            this.txtBatFile.TabIndex = 9;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(538, 274);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnDestFolder
            // 
            this.btnDestFolder.Location = new System.Drawing.Point(373, 141);
            this.btnDestFolder.Margin = new System.Windows.Forms.Padding(0);
            this.btnDestFolder.Name = "btnDestFolder";
            this.btnDestFolder.Size = new System.Drawing.Size(24, 21);
            this.btnDestFolder.TabIndex = 5;
            this.btnDestFolder.Text = "...";
            this.btnDestFolder.UseVisualStyleBackColor = true;
            this.btnDestFolder.Click += new System.EventHandler(this.btnDestFolder_Click);
            // 
            // btnRepoPath
            // 
            this.btnRepoPath.Location = new System.Drawing.Point(373, 64);
            this.btnRepoPath.Margin = new System.Windows.Forms.Padding(0);
            this.btnRepoPath.Name = "btnRepoPath";
            this.btnRepoPath.Size = new System.Drawing.Size(24, 21);
            this.btnRepoPath.TabIndex = 2;
            this.btnRepoPath.Text = "...";
            this.btnRepoPath.UseVisualStyleBackColor = true;
            this.btnRepoPath.Click += new System.EventHandler(this.btnRepoPath_Click);
            // 
            // btnSVNLoc
            // 
            this.btnSVNLoc.Location = new System.Drawing.Point(373, 11);
            this.btnSVNLoc.Margin = new System.Windows.Forms.Padding(0);
            this.btnSVNLoc.Name = "btnSVNLoc";
            this.btnSVNLoc.Size = new System.Drawing.Size(24, 21);
            this.btnSVNLoc.TabIndex = 0;
            this.btnSVNLoc.Text = "...";
            this.btnSVNLoc.UseVisualStyleBackColor = true;
            this.btnSVNLoc.Click += new System.EventHandler(this.btnSVNLoc_Click);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(94, 196);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 13;
            this.lblPassword.Text = "Password";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(90, 170);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(57, 13);
            this.lblUserName.TabIndex = 12;
            this.lblUserName.Text = "UserName";
            // 
            // lblDestFolder
            // 
            this.lblDestFolder.AutoSize = true;
            this.lblDestFolder.Location = new System.Drawing.Point(55, 144);
            this.lblDestFolder.Name = "lblDestFolder";
            this.lblDestFolder.Size = new System.Drawing.Size(92, 13);
            this.lblDestFolder.TabIndex = 11;
            this.lblDestFolder.Text = "Destination Folder";
            // 
            // lblRepoURL
            // 
            this.lblRepoURL.AutoSize = true;
            this.lblRepoURL.Location = new System.Drawing.Point(65, 93);
            this.lblRepoURL.Name = "lblRepoURL";
            this.lblRepoURL.Size = new System.Drawing.Size(82, 13);
            this.lblRepoURL.TabIndex = 10;
            this.lblRepoURL.Text = "Repository URL";
            // 
            // lblRepoPath
            // 
            this.lblRepoPath.AutoSize = true;
            this.lblRepoPath.Location = new System.Drawing.Point(65, 68);
            this.lblRepoPath.Name = "lblRepoPath";
            this.lblRepoPath.Size = new System.Drawing.Size(82, 13);
            this.lblRepoPath.TabIndex = 9;
            this.lblRepoPath.Text = "Repository Path";
            // 
            // lblRepoName
            // 
            this.lblRepoName.AutoSize = true;
            this.lblRepoName.Location = new System.Drawing.Point(59, 41);
            this.lblRepoName.Name = "lblRepoName";
            this.lblRepoName.Size = new System.Drawing.Size(88, 13);
            this.lblRepoName.TabIndex = 8;
            this.lblRepoName.Text = "Repository Name";
            // 
            // lblSVNLoc
            // 
            this.lblSVNLoc.AutoSize = true;
            this.lblSVNLoc.Location = new System.Drawing.Point(74, 15);
            this.lblSVNLoc.Name = "lblSVNLoc";
            this.lblSVNLoc.Size = new System.Drawing.Size(73, 13);
            this.lblSVNLoc.TabIndex = 7;
            this.lblSVNLoc.Text = "SVN Location";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(153, 193);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(141, 20);
            this.txtPassword.TabIndex = 8;
            this.txtPassword.TabIndexChanged += new System.EventHandler(this.txtPassword_TabIndexChanged);
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(153, 167);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(141, 20);
            this.txtUserName.TabIndex = 7;
            this.txtUserName.TabIndexChanged += new System.EventHandler(this.txtUserName_TabIndexChanged);
            // 
            // txtSVNLoc
            // 
            this.txtSVNLoc.BackColor = System.Drawing.SystemColors.Window;
            this.txtSVNLoc.Location = new System.Drawing.Point(153, 12);
            this.txtSVNLoc.Name = "txtSVNLoc";
            this.txtSVNLoc.ReadOnly = true;
            this.txtSVNLoc.Size = new System.Drawing.Size(215, 20);
            this.txtSVNLoc.TabIndex = 1;
            this.txtSVNLoc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSVNLoc_KeyPress);
            // 
            // txtDestFolder
            // 
            this.txtDestFolder.BackColor = System.Drawing.SystemColors.Window;
            this.txtDestFolder.Location = new System.Drawing.Point(153, 141);
            this.txtDestFolder.Name = "txtDestFolder";
            this.txtDestFolder.ReadOnly = true;
            this.txtDestFolder.Size = new System.Drawing.Size(215, 20);
            this.txtDestFolder.TabIndex = 6;
            this.txtDestFolder.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDestFolder_KeyPress);
            // 
            // txtRepoURL
            // 
            this.txtRepoURL.Location = new System.Drawing.Point(153, 90);
            this.txtRepoURL.Name = "txtRepoURL";
            this.txtRepoURL.Size = new System.Drawing.Size(215, 20);
            this.txtRepoURL.TabIndex = 4;
            this.txtRepoURL.TabIndexChanged += new System.EventHandler(this.txtRepoURL_TabIndexChanged);
            // 
            // txtRepoPath
            // 
            this.txtRepoPath.BackColor = System.Drawing.SystemColors.Window;
            this.txtRepoPath.Location = new System.Drawing.Point(153, 64);
            this.txtRepoPath.Name = "txtRepoPath";
            this.txtRepoPath.ReadOnly = true;
            this.txtRepoPath.Size = new System.Drawing.Size(215, 20);
            this.txtRepoPath.TabIndex = 3;
            this.txtRepoPath.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRepoPath_KeyPress);
            // 
            // txtRepoName
            // 
            this.txtRepoName.BackColor = System.Drawing.SystemColors.Window;
            this.txtRepoName.Location = new System.Drawing.Point(153, 38);
            this.txtRepoName.Name = "txtRepoName";
            this.txtRepoName.ReadOnly = true;
            this.txtRepoName.Size = new System.Drawing.Size(215, 20);
            this.txtRepoName.TabIndex = 15;
            this.txtRepoName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRepoName_KeyPress);
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(625, 546);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(633, 570);
            this.Name = "ConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SVN Post Commit Configuration";
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdConfig)).EndInit();
            this.rightMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsConfig)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region [form function]
        /// <summary>
        /// Starts with an empty editor and a freshly filled grid.
        /// </summary>
        private void ConfigForm_Load(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Order matters: MakeBatFile puts the new file path into txtBatFile, and SaveOrUpdateData
        /// then reads the boxes back, so the path is stored with the record. If no file is written,
        /// the save still runs with whatever the boxes hold.
        /// </summary>
        private void btnMakeBatFile_Click(object sender, EventArgs e)
        {
            MakeBatFile();
            SaveOrUpdateData();
            RefreshData();
        }

        /// <summary>
        /// A new record has nothing stored yet, so only Save is offered.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            NewEntry();
            btnMakeBatFile.Visible = false;
            btnMakeBatFile.Enabled = false;
            btnSave.Visible = true;
            btnDelete.Visible = false;
        }

        /// <summary>
        /// RefreshData clears the editor after the result message, whether the save succeeded or
        /// failed.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveOrUpdateData();
            RefreshData();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteData();
            RefreshData();
        }

        #region [right menu]
        /// <summary>
        /// Unlike the New button, this leaves the button visibility as it was.
        /// </summary>
        private void rightNew_Click(object sender, EventArgs e)
        {
            NewEntry();
        }

        /// <summary>
        /// No RefreshData here, so the editor keeps its values after saving; the grid is still
        /// rebuilt by SaveOrUpdateAction.
        /// </summary>
        private void rightSave_Click(object sender, EventArgs e)
        {
            SaveOrUpdateData();
        }

        /// <summary>
        /// DeleteData clears the fields but not the boxes, so the deleted record's text stays on
        /// screen until the next Equal_Form.
        /// </summary>
        private void rightDelete_Click(object sender, EventArgs e)
        {
            DeleteData();
        }
        #endregion

        /// <summary>
        /// Equal_Var first keeps any typing in the other boxes, since Equal_Form rewrites every
        /// box; on Cancel nothing changes.
        /// </summary>
        private void btnSVNLoc_Click(object sender, EventArgs e)
        {
            Equal_Var();
            DialogResult result = folderDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                _sLoc = folderDialog.SelectedPath;
                Equal_Form();
            }
        }

        private void btnRepoPath_Click(object sender, EventArgs e)
        {
            Equal_Var();
            DialogResult result = folderDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                _rPath = folderDialog.SelectedPath;
                String[] folders =_rPath.Split('\\', '/');
                _rName = folders[folders.Length - 1];
                _rURL = String.Format("http://localhost/REPOS/{0}", _rName);

                Equal_Form();
            }
        }

        /// <summary>
        /// The row index is kept so the row can be reselected after the editor is refilled. The
        /// record is looked up by the "repoName" column, which exists because populate names each
        /// column after its property.
        /// </summary>
        private void grdConfig_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (grdConfig.Rows.Count > 0)
            {
                int intRowIndex = grdConfig.CurrentRow.Index;

                loadData(grdConfig.CurrentRow.Cells["repoName"].Value.ToString());
                Equal_Form();

                grdConfig.Rows[intRowIndex].Selected = true;
                btnMakeBatFile.Visible = true;
                btnMakeBatFile.Enabled = true;
                btnSave.Visible = true;
                btnDelete.Visible = true;
            }
        }

        /// <summary>
        /// Same round trip as the other browse buttons, for the destination folder.
        /// </summary>
        private void btnDestFolder_Click(object sender, EventArgs e)
        {
            Equal_Var();
            DialogResult result = folderDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                _dFolder = folderDialog.SelectedPath;
                Equal_Form();
            }
        }

        /// <summary>
        /// Round-trips the boxes through the fields; on the way ReadOnlyText turns a red hint in an
        /// empty read-only box back into an empty string.
        /// </summary>
        private void txtRepoURL_TabIndexChanged(object sender, EventArgs e)
        {
            Equal_Var();
            Equal_Form();
        }

        private void txtUserName_TabIndexChanged(object sender, EventArgs e)
        {
            Equal_Var();
            Equal_Form();
        }

        private void txtPassword_TabIndexChanged(object sender, EventArgs e)
        {
            Equal_Var();
            Equal_Form();
        }

        /// <summary>
        /// Closes without saving, so unsaved edits in the boxes are dropped.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
            this.Dispose();
        }

        #region [read-only]
        /// <summary>
        /// The box is read-only, so a key press never changes its value; when it is empty the red
        /// hint is shown instead. ReadOnlyText keeps the hint from being taken as a value.
        /// </summary>
        private void txtRepoName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (txtRepoName.Text == String.Empty)
            {
                txtRepoName.Text = "It's read-only!";
                txtRepoName.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Same hint for the repository path box.
        /// </summary>
        private void txtRepoPath_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (txtRepoPath.Text == String.Empty)
            {
                txtRepoPath.Text = "It's read-only!";
                txtRepoPath.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Same hint for the SVN location box.
        /// </summary>
        private void txtSVNLoc_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (txtSVNLoc.Text == String.Empty)
            {
                txtSVNLoc.Text = "It's read-only!";
                txtSVNLoc.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Same hint for the destination folder box.
        /// </summary>
        private void txtDestFolder_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (txtDestFolder.Text == String.Empty)
            {
                txtDestFolder.Text = "It's read-only!";
                txtDestFolder.ForeColor = System.Drawing.Color.Red;
            }
        }        
        #endregion

        #endregion

        #region [procedure on form]
        /// <summary>
        /// Columns are cleared and re-added on each call, so repeated refreshes do not duplicate
        /// them; with AutoGenerateColumns off, only these eight bound properties appear, and the
        /// password column stays hidden.
        /// </summary>
        private void populate()
        {
            grdConfig.Columns.Clear();
            grdConfig.AutoGenerateColumns = false;

            IList data = XConfigList.GetConfigList();

            CreateTextBoxColumn(this.grdConfig, "svnLoc", "SVN Location").Width = 150;
            CreateTextBoxColumn(this.grdConfig, "repoName", "Repository Name").Width = 150;
            CreateTextBoxColumn(this.grdConfig, "repoPath", "Repository Path").Width = 150;
            CreateTextBoxColumn(this.grdConfig, "repoURL", "Repository URL");
            CreateTextBoxColumn(this.grdConfig, "destFolder", "Destination Folder");
            CreateTextBoxColumn(this.grdConfig, "batFile", ".Bat File").Visible = true;
            CreateTextBoxColumn(this.grdConfig, "username", "UserName").Visible = true;
            CreateTextBoxColumn(this.grdConfig, "password", "Password").Visible = false;

            grdConfig.DataSource = data;
        }

        /// <summary>
        /// When no record has this name, config becomes null and the fields keep their previous
        /// values.
        /// </summary>
        private void loadData(String item)
        {
            config = XConfigList.GetConfig(item);

            if (config != null)
            {
                _rName = config.repoName;
                _rPath = config.repoPath;
                _rURL = config.repoURL;
                _dFolder = config.destFolder;
                _sLoc = config.svnLoc;
                _uname = config.username;
                _passwd = config.password;
                _bFile = config.batFile;
            }
        }

        /// <summary>
        /// Sets config as a side effect; SaveOrUpdateAction replaces it with a new object straight
        /// after.
        /// </summary>
        private void IsAlreadyExist()
        {
            config = XConfigList.GetConfig(_rName);

            if (config != null)
                strAction = "update";
            else
                strAction = "insert";
        }

        /// <summary>
        /// Only the repository name is required, because every lookup, update and delete goes by
        /// it; all other values may be empty.
        /// </summary>
        private bool isValidate()
        {
            if (_rName != String.Empty)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Clears the fields only; callers that also want empty boxes follow it with Equal_Form.
        /// </summary>
        private void clearForm()
        {
            _rName = String.Empty;
            _rPath = String.Empty;
            _rURL = String.Empty;
            _dFolder = String.Empty;
            _sLoc = String.Empty;
            _uname = String.Empty;
            _passwd = String.Empty;
            _bFile = String.Empty;
        }

        /// <summary>
        /// Writes all eight fields into the boxes, overwriting anything typed there.
        /// </summary>
        private void Equal_Form()
        {
            txtRepoName.Text = _rName;
            txtRepoPath.Text = _rPath;
            txtRepoURL.Text  = _rURL;
            txtDestFolder.Text = _dFolder;
            txtSVNLoc.Text = _sLoc;
            txtUserName.Text = _uname;
            txtPassword.Text = _passwd;
            txtBatFile.Text  = _bFile;
        }

        /// <summary>
        /// Read-only boxes go through ReadOnlyText; the editable boxes are taken exactly as typed.
        /// </summary>
        private void Equal_Var()
        {
            _rName = ReadOnlyText(txtRepoName);
            _rPath = ReadOnlyText(txtRepoPath);
            _rURL  = txtRepoURL.Text;
            _dFolder = ReadOnlyText(txtDestFolder);
            _sLoc = ReadOnlyText(txtSVNLoc);
            _uname = txtUserName.Text;
            _passwd = txtPassword.Text;
            _bFile = txtBatFile.Text;
        }

        /// <summary>
        /// The text of a read-only box, less the red hint that its KeyPress handler shows.
        /// </summary>
        private static string ReadOnlyText(TextBox box)
        {
            return box.Text == "It's read-only!" ? String.Empty : box.Text;
        }
        #endregion

        #region [action on form]
        private void CancelData()
        {
            clearForm();
            Equal_Form();
        }

        /// <summary>
        /// Whether the user confirms, declines or the delete fails, the grid is rebuilt and the
        /// fields are cleared at the end.
        /// </summary>
        private void DeleteData()
        {
            try 
            {
                DialogResult result = MessageBox.Show("Are sure want to delete this record no : " + _rName + " ?", "[Confirmation]", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // Read before DeleteConfig so the stored batch file path is still at hand for
                    // the file delete below.
                    XConfig deleted = XConfigList.GetConfig(_rName);
                    XConfigList.DeleteConfig(_rName);

                    // A record with no hook file made has an empty batFile, and there is nothing to
                    // delete. The record itself is removed before the hook file, so a failure while
                    // deleting the file leaves the record already gone.
                    if (!String.IsNullOrEmpty(deleted.batFile))
                    {
                        FileInfo fBat = new FileInfo(deleted.batFile);
                        if (fBat.Exists)
                            fBat.Delete();
                    }

                    bResult = true;
                }
            }
            catch (Exception e) 
            {
                bResult = false;
                strExp = "Record " + _rName + " failed delete to datasource\n Message : " + e.Message;
                MessageBox.Show(strExp, "[Status Dialog]", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            populate();
            clearForm();
        }

        /// <summary>
        /// Focus goes to the SVN location box, the first value, which is set through its browse
        /// button.
        /// </summary>
        private void NewEntry()
        {
            clearForm();
            Equal_Form();
            txtSVNLoc.Focus();
        }

        /// <summary>
        /// Clears fields and boxes first, then rebuilds the grid, and hides the record buttons
        /// until a row is chosen or New is pressed.
        /// </summary>
        private void RefreshData()
        {
            clearForm();
            Equal_Form();
            populate();

            btnMakeBatFile.Visible = false;
            btnMakeBatFile.Enabled = false;
            btnSave.Visible = false;
            btnDelete.Visible = false;
        }

        /// <summary>
        /// With an empty repository name nothing is saved and no message is shown.
        /// </summary>
        private void SaveOrUpdateData()
        {
            Equal_Var();

            if (isValidate())
            {
                IsAlreadyExist();
                SaveOrUpdateAction();
                if (!bResult) MessageBox.Show(strExp, "[Modified Dialog]", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else MessageBox.Show(strExp, "[Modified Dialog]", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }            
        }
        #endregion

        #region [action function]
        /// <summary>
        /// Builds a fresh record from the fields rather than editing the one that was loaded.
        /// strAction must already be set by IsAlreadyExist; insert and update failures are caught
        /// and turned into bResult false plus a message.
        /// </summary>
        private void SaveOrUpdateAction()
        {
            config = new XConfig();
            config.repoName = _rName;
            config.repoPath = _rPath;
            config.repoURL = _rURL;
            config.destFolder = _dFolder;
            config.svnLoc = _sLoc;
            config.username = _uname;
            config.password = _passwd;
            config.batFile = _bFile;

            if (strAction.Equals("insert"))
            {
                try
                {
                    XConfigList.InsertConfig(config);

                    bResult = true;
                    strExp = "Record " + config.repoName + " successfully insert to datasource";
                }
                catch (Exception e)
                {
                    bResult = false;
                    strExp = "Record " + config.repoName + " failed insert to datasource\n Message : " + e.Message;
                }
            }
            else
            {
                try
                {
                    XConfigList.UpdateConfig(config);

                    bResult = true;
                    strExp = "Record " + config.repoName + " successfully update to datasource";
                }
                catch (Exception e)
                {
                    bResult = false;
                    strExp = "Record " + config.repoName + " failed update to datasource\n Message : " + e.Message;
                }
            }

            populate();
        }

        private void MakeBatFile()
        {
            // Pulls the current box values into the fields, so the command line is built from what
            // is on screen. The record is read by name, not the text boxes, so a hook can only be
            // written for a record already saved.
            Equal_Var();
            config = XConfigList.GetConfig(_rName);

            // Every value that goes into the hook command must be non-empty, both in the stored
            // record and on screen, otherwise the hook would pass an empty argument. repoPath is
            // not checked here; the hooks folder test below covers it.
            if (config != null && !String.IsNullOrEmpty(config.repoURL) && !String.IsNullOrEmpty(config.username)
                && !String.IsNullOrEmpty(config.password) && !String.IsNullOrEmpty(config.destFolder)
                && !String.IsNullOrEmpty(config.svnLoc)
                && !String.IsNullOrEmpty(_rURL) && !String.IsNullOrEmpty(_uname)
                && !String.IsNullOrEmpty(_passwd) && !String.IsNullOrEmpty(_dFolder)
                && !String.IsNullOrEmpty(_sLoc))
            { 
                // The hooks folder comes from the stored record's repoPath, not from the on-screen
                // path.
                DirectoryInfo dInfo = new DirectoryInfo(config.repoPath + @"\hooks");
                if (dInfo.Exists)
                {
                    // CreateText replaces any existing post-commit.bat in that folder.
                    FileInfo fInfo = new FileInfo(dInfo.FullName + @"\post-commit.bat");
                    StreamWriter sWrite = fInfo.CreateText();
                    // Equal_Form below puts this path into txtBatFile, which is how the save in
                    // btnMakeBatFile_Click picks it up.
                    _bFile = fInfo.FullName;

                    // SVNPostCommit.exe is expected in the same folder as the calling assembly's
                    // file.
                    String path = Assembly.GetCallingAssembly().Location;
                    String dir = Path.GetDirectoryName(path);
                    String autoPath = dir + @"\SVNPostCommit.exe";
                    // Argument order on the written line is exe path, user name, password,
                    // repository URL, destination folder, SVN location and repository name; index
                    // 7 is the quote. A password "a%b" is written as "a%%b".
                    Char q = '"';
                    // Every value is quoted so that spaces and & stay in one argument, and % is
                    // doubled because the batch shell expands it even inside quotes.
                    String arg = String.Format("{7}{0}{7} {7}{1}{7} {7}{2}{7} {7}{3}{7} {7}{4}{7} {7}{5}{7} {7}{6}{7}", autoPath, _uname, _passwd, _rURL, _dFolder, _sLoc, _rName, q).Replace("%", "%%");

                    sWrite.Write(arg);
                    sWrite.Close();

                    Equal_Form();
                }
                else
                {
                    // Shown when the repository path has no hooks folder; nothing is written.
                    MessageBox.Show("Repository not exists!");
                }
            }
            else
            {
                // Covers both a name with no stored record and any required value left empty, on
                // screen or in the record.
                MessageBox.Show("Record not found or Some arg are empty!");
            }
        }

        /// <summary>
        /// Name and DataPropertyName are set to the same string, so a column can be looked up by
        /// its property name. The column is returned so callers can set Width or Visible; every
        /// column is at least 75 pixels wide and sortable.
        /// </summary>
        private static DataGridViewTextBoxColumn CreateTextBoxColumn(
            DataGridView grid
            , String dataPropertyName
            , String headerText
            )
        {
            DataGridViewTextBoxColumn txt = new DataGridViewTextBoxColumn();
            txt.Name = dataPropertyName;
            txt.HeaderText = headerText;
            txt.MinimumWidth = 75;
            txt.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            txt.SortMode = DataGridViewColumnSortMode.Automatic;
            txt.DataPropertyName = dataPropertyName;

            grid.Columns.Add(txt);

            return txt;
        }

        #endregion

    }
}
