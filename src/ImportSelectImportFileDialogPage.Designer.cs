using System.ComponentModel;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	partial class ImportSelectImportFileDialogPage
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		////<summary>Designer generated code.</summary>
		private void InitializeComponent()
		{
			this.mPickSource = new System.Windows.Forms.Button();
			this.sync_attribute_ImportDocument = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mPickSource
			// 
			this.mPickSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mPickSource.Location = new System.Drawing.Point(298, 99);
			this.mPickSource.Name = "mPickSource";
			this.mPickSource.Size = new System.Drawing.Size(270, 22);
			this.mPickSource.TabIndex = 2;
			this.mPickSource.Text = "Saved Import Data...";
			// 
			// sync_attribute_ImportDocument
			// 
			this.sync_attribute_ImportDocument.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_ImportDocument.FormattingEnabled = true;
			this.sync_attribute_ImportDocument.Location = new System.Drawing.Point(21, 72);
			this.sync_attribute_ImportDocument.Name = "sync_attribute_ImportDocument";
			this.sync_attribute_ImportDocument.Size = new System.Drawing.Size(547, 21);
			this.sync_attribute_ImportDocument.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(18, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(550, 54);
			this.label1.TabIndex = 6;
			this.label1.Text = "Click \"Saved Import Data...\" to import a project using previously selected data o" +
    "r click \"Next\" to start from scratch.";
			// 
			// ImportSelectImportFileDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(599, 342);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.sync_attribute_ImportDocument);
			this.Controls.Add(this.mPickSource);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(615, 380);
			this.Name = "ImportSelectImportFileDialogPage";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Import File";
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.Button mPickSource;
		private System.Windows.Forms.ComboBox sync_attribute_ImportDocument;
		private System.Windows.Forms.Label label1;
	}
}
