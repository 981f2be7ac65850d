namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
    partial class ImportBreakOnStylesDialogPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            this.mUsedStyles = new TELTATRO.AppKit.CustomDataGridView();
            this.mTopicStyles = new TELTATRO.AppKit.CustomDataGridView();
            this.mFramePreview = new System.Windows.Forms.GroupBox();
            this.mAdd = new System.Windows.Forms.Button();
            this.mRemove = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mRightPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.mUsedStyles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTopicStyles)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.mRightPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mUsedStyles
            // 
            this.mUsedStyles.AllowUserToAddRows = false;
            this.mUsedStyles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.mUsedStyles.AutoCommitCheckBoxes = false;
            this.mUsedStyles.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mUsedStyles.AutoSaveSettings = true;
            this.mUsedStyles.AutoSelectOnRightClick = true;
            this.mUsedStyles.BackgroundColor = System.Drawing.Color.White;
            this.mUsedStyles.BorderColor = System.Drawing.Color.DarkGray;
            this.mUsedStyles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mUsedStyles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mUsedStyles.DisplayRowIndeces = false;
            this.mUsedStyles.HandleClipboardCommands = true;
            this.mUsedStyles.InLoadValue = ((int)(0));
            this.mUsedStyles.KeySearchColumnIndex = ((int)(0));
            this.mUsedStyles.Language = null;
            this.mUsedStyles.ListValueColumn = null;
            this.mUsedStyles.Location = new System.Drawing.Point(3, 3);
            this.mUsedStyles.Name = "mUsedStyles";
            this.mUsedStyles.RemoveRowsOnDelete = false;
            this.mUsedStyles.RemoveSelectedRowsOnDelete = false;
            stringFormat1.Alignment = System.Drawing.StringAlignment.Far;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            this.mUsedStyles.RowIndexFormat = stringFormat1;
            this.mUsedStyles.RowIndexFormatRightMargin = ((int)(5));
            this.mUsedStyles.SaveColumnOrder = true;
            this.mUsedStyles.SaveUniqueColumnOrder = true;
            this.mUsedStyles.ShowColumnHeaderContextMenu = false;
            this.mUsedStyles.Size = new System.Drawing.Size(274, 241);
            this.mUsedStyles.SupportsFind = false;
            this.mUsedStyles.SupportsReplace = false;
            this.mUsedStyles.SyncXml = false;
            this.mUsedStyles.SyncXmlChild = "Node";
            this.mUsedStyles.SyncXmlFromChildValues = false;
            this.mUsedStyles.SyncXmlRoot = "Root";
            this.mUsedStyles.TabIndex = 0;
            this.mUsedStyles.UpdateSelectedCheckBoxesInBulk = false;
            this.mUsedStyles.WithinInit = false;
            // 
            // mTopicStyles
            // 
            this.mTopicStyles.AllowUserToAddRows = false;
            this.mTopicStyles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.mTopicStyles.AutoCommitCheckBoxes = false;
            this.mTopicStyles.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mTopicStyles.AutoSaveSettings = true;
            this.mTopicStyles.AutoSelectOnRightClick = true;
            this.mTopicStyles.BackgroundColor = System.Drawing.Color.White;
            this.mTopicStyles.BorderColor = System.Drawing.Color.DarkGray;
            this.mTopicStyles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mTopicStyles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mTopicStyles.DisplayRowIndeces = false;
            this.mTopicStyles.HandleClipboardCommands = true;
            this.mTopicStyles.InLoadValue = ((int)(0));
            this.mTopicStyles.KeySearchColumnIndex = ((int)(0));
            this.mTopicStyles.Language = null;
            this.mTopicStyles.ListValueColumn = null;
            this.mTopicStyles.Location = new System.Drawing.Point(46, 3);
            this.mTopicStyles.Name = "mTopicStyles";
            this.mTopicStyles.RemoveRowsOnDelete = false;
            this.mTopicStyles.RemoveSelectedRowsOnDelete = false;
            stringFormat2.Alignment = System.Drawing.StringAlignment.Far;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.Character;
            this.mTopicStyles.RowIndexFormat = stringFormat2;
            this.mTopicStyles.RowIndexFormatRightMargin = ((int)(5));
            this.mTopicStyles.SaveColumnOrder = true;
            this.mTopicStyles.SaveUniqueColumnOrder = true;
            this.mTopicStyles.ShowColumnHeaderContextMenu = false;
            this.mTopicStyles.Size = new System.Drawing.Size(228, 232);
            this.mTopicStyles.SupportsFind = false;
            this.mTopicStyles.SupportsReplace = false;
            this.mTopicStyles.SyncXml = false;
            this.mTopicStyles.SyncXmlChild = "Node";
            this.mTopicStyles.SyncXmlFromChildValues = false;
            this.mTopicStyles.SyncXmlRoot = "Root";
            this.mTopicStyles.TabIndex = 2;
            this.mTopicStyles.UpdateSelectedCheckBoxesInBulk = false;
            this.mTopicStyles.WithinInit = false;
            // 
            // mFramePreview
            // 
            this.mFramePreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFramePreview.AutoSize = true;
            this.mFramePreview.Location = new System.Drawing.Point(3, 253);
            this.mFramePreview.Name = "mFramePreview";
            this.mFramePreview.Size = new System.Drawing.Size(563, 19);
            this.mFramePreview.TabIndex = 2;
            this.mFramePreview.TabStop = false;
            this.mFramePreview.Text = "Preview";
            // 
            // mAdd
            // 
            this.mAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.mAdd.Location = new System.Drawing.Point(3, 90);
            this.mAdd.Name = "mAdd";
            this.mAdd.Size = new System.Drawing.Size(31, 23);
            this.mAdd.TabIndex = 0;
            this.mAdd.UseVisualStyleBackColor = true;
            // 
            // mRemove
            // 
            this.mRemove.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mRemove.Location = new System.Drawing.Point(3, 119);
            this.mRemove.Name = "mRemove";
            this.mRemove.Size = new System.Drawing.Size(31, 23);
            this.mRemove.TabIndex = 1;
            this.mRemove.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.mRemove, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.mAdd, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(37, 232);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // mRightPanel
            // 
            this.mRightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mRightPanel.ColumnCount = 2;
            this.mRightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mRightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mRightPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.mRightPanel.Controls.Add(this.mTopicStyles, 1, 0);
            this.mRightPanel.Location = new System.Drawing.Point(283, 3);
            this.mRightPanel.Name = "mRightPanel";
            this.mRightPanel.RowCount = 1;
            this.mRightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mRightPanel.Size = new System.Drawing.Size(277, 238);
            this.mRightPanel.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.mFramePreview, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(569, 275);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mUsedStyles);
            this.panel1.Controls.Add(this.mRightPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(563, 244);
            this.panel1.TabIndex = 0;
            // 
            // ImportBreakOnStylesDialogPage
            // 
            this.ClientSize = new System.Drawing.Size(569, 275);
            this.Controls.Add(this.tableLayoutPanel2);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(403, 280);
            this.Name = "ImportBreakOnStylesDialogPage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "New Topic Styles";
            ((System.ComponentModel.ISupportInitialize)(this.mUsedStyles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTopicStyles)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.mRightPanel.ResumeLayout(false);
            this.mRightPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private global::TELTATRO.AppKit.CustomDataGridView mUsedStyles;
        private global::TELTATRO.AppKit.CustomDataGridView mTopicStyles;
        private global::System.Windows.Forms.GroupBox mFramePreview;
        private global::System.Windows.Forms.Button mAdd;
        private global::System.Windows.Forms.Button mRemove;
        private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private global::System.Windows.Forms.TableLayoutPanel mRightPanel;
        private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private global::System.Windows.Forms.Panel panel1;
    }
}
