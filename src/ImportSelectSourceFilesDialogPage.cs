/*
 * Wizard page where the user builds an ordered list of source files in a grid, then adds, removes,
 * reorders or opens them. Each grid row keeps the file's Url string in its Tag and shows a display
 * form in the visible cell. Every method that reads the grid back goes by the Tag. After each
 * edit, RunOperation is called on the grid when the root dialog has an AcceptPropertyBag.
 * OnDialogInit builds the columns once and reloads rows from the wizard property bag.
 * OnValidateInput checks every listed file, saves the list to the root property bag and lets the
 * wizard advance only if the root dialog's ScanSourceFiles succeeds.
 */
using System;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Drawing.Text;

using TELTATRO.XmlKit;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.CssKit;

using TELTATRO.MifKit;
using TELTATRO.FileBrowserKit;
using TELTATRO.SharePointKit;
using TELTATRO.ReplicatedFileSystemKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	/// <summary>
	/// Wizard page for selecting the source files to import.
	/// </summary>
	public class ImportSelectSourceFilesDialogPage : Dialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button mPickSource;
		/// <summary>
		/// Row Tags hold the Url strings read back by the delete, move, select, open and validation
		/// code; the SourceFile cell holds only the ToUIString text.
		/// </summary>
		private System.Windows.Forms.DataGridView sync_attribute_SourceFiles;
		private System.Windows.Forms.Button mUp;
		private System.Windows.Forms.Button mDown;
		private System.Windows.Forms.CheckBox sync_attribute_KeepSourceLinks;
		private System.Windows.Forms.Button mOpenFile;
		private System.Windows.Forms.Button mRemove;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mPickSource = new System.Windows.Forms.Button();
			this.sync_attribute_SourceFiles = new System.Windows.Forms.DataGridView();
			this.mUp = new System.Windows.Forms.Button();
			this.mDown = new System.Windows.Forms.Button();
			this.sync_attribute_KeepSourceLinks = new System.Windows.Forms.CheckBox();
			this.mOpenFile = new System.Windows.Forms.Button();
			this.mRemove = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.sync_attribute_SourceFiles)).BeginInit();
			this.SuspendLayout();
			// 
			// mPickSource
			// 
			this.mPickSource.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.mPickSource.Location = new System.Drawing.Point(386, 244);
			this.mPickSource.Name = "mPickSource";
			this.mPickSource.Size = new System.Drawing.Size(116, 22);
			this.mPickSource.TabIndex = 6;
			this.mPickSource.Text = "Add Files...";
			// 
			// sync_attribute_SourceFiles
			// 
			this.sync_attribute_SourceFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_SourceFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.sync_attribute_SourceFiles.Location = new System.Drawing.Point(12, 12);
			this.sync_attribute_SourceFiles.Name = "sync_attribute_SourceFiles";
			this.sync_attribute_SourceFiles.Size = new System.Drawing.Size(490, 192);
			this.sync_attribute_SourceFiles.TabIndex = 0;
			// 
			// mUp
			// 
			this.mUp.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.mUp.Location = new System.Drawing.Point(254, 216);
			this.mUp.Name = "mUp";
			this.mUp.Size = new System.Drawing.Size(126, 22);
			this.mUp.TabIndex = 2;
			this.mUp.Text = "Move Up";
			// 
			// mDown
			// 
			this.mDown.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.mDown.Location = new System.Drawing.Point(254, 244);
			this.mDown.Name = "mDown";
			this.mDown.Size = new System.Drawing.Size(126, 22);
			this.mDown.TabIndex = 5;
			this.mDown.Text = "Move Down";
			// 
			// sync_attribute_KeepSourceLinks
			// 
			this.sync_attribute_KeepSourceLinks.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.sync_attribute_KeepSourceLinks.AutoSize = true;
			this.sync_attribute_KeepSourceLinks.Location = new System.Drawing.Point(12, 248);
			this.sync_attribute_KeepSourceLinks.Name = "sync_attribute_KeepSourceLinks";
			this.sync_attribute_KeepSourceLinks.Size = new System.Drawing.Size(200, 17);
			this.sync_attribute_KeepSourceLinks.TabIndex = 4;
			this.sync_attribute_KeepSourceLinks.Text = "Link Generated Files To Source Files";
			this.sync_attribute_KeepSourceLinks.UseVisualStyleBackColor = true;
			// 
			// mOpenFile
			// 
			this.mOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.mOpenFile.Location = new System.Drawing.Point(12, 216);
			this.mOpenFile.Name = "mOpenFile";
			this.mOpenFile.Size = new System.Drawing.Size(82, 22);
			this.mOpenFile.TabIndex = 1;
			this.mOpenFile.Text = "Open File";
			// 
			// mRemove
			// 
			this.mRemove.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.mRemove.Location = new System.Drawing.Point(386, 216);
			this.mRemove.Name = "mRemove";
			this.mRemove.Size = new System.Drawing.Size(116, 22);
			this.mRemove.TabIndex = 3;
			this.mRemove.Text = "Remove";
			// 
			// ImportSelectSourceFilesDialogPage
			// 
			this.MinimumSize = new System.Drawing.Size(489, 200);
			this.ClientSize = new System.Drawing.Size(514, 278);
			this.Controls.Add(this.mRemove);
			this.Controls.Add(this.mOpenFile);
			this.Controls.Add(this.sync_attribute_KeepSourceLinks);
			this.Controls.Add(this.mDown);
			this.Controls.Add(this.mUp);
			this.Controls.Add(this.sync_attribute_SourceFiles);
			this.Controls.Add(this.mPickSource);
			this.MinimizeBox = false;
			this.Name = "ImportSelectSourceFilesDialogPage";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Source Files";
			((System.ComponentModel.ISupportInitialize)(this.sync_attribute_SourceFiles)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public ImportSelectSourceFilesDialogPage() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public override void InitLocalizedStrings()
		{
			base.InitLocalizedStrings();
			// Each visible text is looked up in S by a numeric id, with the designer text passed
			// alongside it.
			mPickSource.Text = S.Get(130, "Add Files...");
			mUp.Text = S.Get(131, "Move Up");
			mDown.Text = S.Get(132, "Move Down");
			sync_attribute_KeepSourceLinks.Text = S.Get(133, "Link Generated Files To Source Files");
			mOpenFile.Text = S.Get(134, "Open File");
			mRemove.Text = S.Get(135, "Remove");
			this.Text = S.Get(136, "Source Files");
		}

		protected void AddFiles(string[] files)
		{
			// New files go after the last entry of SelectedRows, or at the end when nothing is
			// selected. With five rows and row 1 selected, two new files land at rows 2 and 3.
			int index = sync_attribute_SourceFiles.Rows.Count;
			if (sync_attribute_SourceFiles.SelectedRows.Count > 0)
			{
				index = sync_attribute_SourceFiles.SelectedRows[sync_attribute_SourceFiles.SelectedRows.Count-1].Index;
				index++;
			}
			
			// Duplicates are checked against this snapshot of the grid, taken before any of the
			// new files are inserted.
			UrlList curr = new UrlList(GetList(sync_attribute_SourceFiles));
			
			foreach(string file in files)
			{
				Url url = new Url(file);
				if (curr.IndexOf(url) == -1)
				{
					InsertFile(index, url);
					// The index only advances after a real insertion, so a skipped duplicate
					// leaves no gap.
					index++;
				}
				else
				{
					// A duplicate is reported to the user and skipped, and the loop continues with
					// the next file.
					UA.Format(S.Get(119, "{0}:\n\nThis file is already in the list."), url.ToUIString());
					UA.ConfirmOK();
				}
			}
            if (this.RootDialog.AcceptPropertyBag != null)
            {
                this.RunOperation(this.sync_attribute_SourceFiles);
            }
		}

		protected void DeleteFiles()
		{
			// At least one row must be selected here. The delete command and the Remove button are
			// only enabled when there is one.
			int index = sync_attribute_SourceFiles.SelectedRows[0].Index;
			index--;
			
			// The grid is rebuilt from the unselected rows instead of removing rows one at a time.
			UrlList curr = new UrlList();
			foreach (DataGridViewRow row in sync_attribute_SourceFiles.Rows)
			{
				if(!row.Selected)
				{
					curr.Add(new Url(row.Tag.ToString()));
				}
			}
			
			index = Math.Max(index, 0);
			AddList(sync_attribute_SourceFiles, curr.ToStringList(), true);

            if (this.RootDialog.AcceptPropertyBag != null)
            {
                this.RunOperation(this.sync_attribute_SourceFiles);
            }			
			OnUpdateUI(null);
		}

		protected void InsertFile(int index, Url url)
		{
			// InSetControl is raised for the whole edit and lowered at the end, so the counter
			// stays balanced.
			++InSetControl;
			DataGridViewRow row = null;
			// An index equal to the row count appends the row; any smaller index inserts before
			// the existing row.
			if (index == sync_attribute_SourceFiles.Rows.Count)
			{
				int nrow = sync_attribute_SourceFiles.Rows.Add();
				row = sync_attribute_SourceFiles.Rows[nrow];
			}
			else
			{
				sync_attribute_SourceFiles.Rows.Insert(index, 1);
				row = sync_attribute_SourceFiles.Rows[index];
			}
			// Only the file cell and the Tag are filled here; the Status cell stays empty, unlike
			// rows built by OnAddDataGridRow.
			row.Cells["SourceFile"].Value = url.ToUIString();
			row.Tag = url.ToString();
			--InSetControl;
		}

		protected void MoveDown()
		{
			// The selected block is reinserted one slot past the first selected row, counted after
			// the selected rows are taken out; the value is capped at the count of remaining rows.
			// With rows 0 to 4 and rows 1 and 2 selected, the block lands at index 2 of the three
			// remaining rows, so it then fills rows 2 and 3.
			int index = GetFirstSelectedRowIndex(sync_attribute_SourceFiles);
			index++;

			// The block is collected in its on-screen order so it is reinserted in that order.
			UrlList sel = new UrlList();
			foreach (DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index))
			{
				sel.Add(new Url(row.Tag.ToString()));
			}

			UrlList curr = new UrlList();
			foreach (DataGridViewRow row in sync_attribute_SourceFiles.Rows)
			{
				if(!row.Selected)
				{
					curr.Add(new Url(row.Tag.ToString()));
				}
			}
			
			index = Math.Min(index, curr.Count);
			foreach(Url url in sel)
			{
				curr.Insert(index, url);
				index++;
			}
			
			AddList(sync_attribute_SourceFiles, curr.ToStringList(), true);
			// After the rebuild, the moved urls are selected again, so repeated clicks keep moving
			// the same block.
			SelectList(sel);

			if (this.RootDialog.AcceptPropertyBag != null)
			{
				this.RunOperation(this.sync_attribute_SourceFiles);
			}			
			OnUpdateUI(null);
		}
		
		protected void MoveUp()
		{
			// With rows 0 to 4 and rows 2 and 3 selected, the index becomes 1. The remaining rows
			// are 0, 1 and 4, so the result is 0, 2, 3, 1, 4.
			int index = GetFirstSelectedRowIndex(sync_attribute_SourceFiles);
			index--;

			UrlList sel = new UrlList();
			// The block is reinserted in its order on screen, whatever order the grid reports its
			// selected rows in.
			foreach (DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index))
			{
				sel.Add(new Url(row.Tag.ToString()));
			}

			UrlList curr = new UrlList();
			foreach (DataGridViewRow row in sync_attribute_SourceFiles.Rows)
			{
				if(!row.Selected)
				{
					curr.Add(new Url(row.Tag.ToString()));
				}
			}
			
			// When the block already starts at row 0, the index of -1 is clamped to 0.
			index = Math.Max(index, 0);
			foreach(Url url in sel)
			{
				curr.Insert(index, url);
				index++;
			}
			
			AddList(sync_attribute_SourceFiles, curr.ToStringList(), true);
			SelectList(sel);

			if (this.RootDialog.AcceptPropertyBag != null)
			{
				this.RunOperation(this.sync_attribute_SourceFiles);
			}			
			OnUpdateUI(null);
		}
		
		protected void OpenFiles()
		{
			foreach (DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows)
			{
				Url url = new Url(row.Tag.ToString());
				// Selected files that no longer exist are skipped without a message.
				if (url != null && url.DoesFileExist())
				{
					FileSystem.Shared.SendFile("default", url);
				}
			}
		}
		
		protected void SelectList(UrlList sel)
		{
			// Every row's selection is set explicitly, so rows outside sel are deselected by
			// matching their Tag urls.
			foreach (DataGridViewRow row in sync_attribute_SourceFiles.Rows)
			{
				Url url = new Url(row.Tag.ToString());
				if (sel.IndexOf(url) >= 0)
				{
					row.Selected = true;
				}
				else
				{
					row.Selected = false;
				}
			}
		}

		public override bool OnCommand(CommandContext cc)
		{
			// Delete is handled only while the grid has focus. The update pass sets the enabled
			// state, and the execute pass deletes the selected rows.
			if (cc.Command is EditDeleteCommand)
			{
				if (cc.InUpdate && sync_attribute_SourceFiles.Focused)
				{
					cc.Enabled = (sync_attribute_SourceFiles.SelectedRows.Count > 0);
					return true;
				}
				else if (!cc.InUpdate && sync_attribute_SourceFiles.Focused)
				{
					DeleteFiles();
					return true;
				}
			}
			return base.OnCommand(cc);
		}

		public override void OnAddDataGridRow(DataGridView view, object value, string ui)
		{
			// Builds one row for a stored value. The Status cell is filled only when the file is
			// missing.
			Url url = new Url(value.ToString());
			int nrow = view.Rows.Add();
			DataGridViewRow row = view.Rows[nrow]; 
			row.Tag = url.ToString();
			DataGridViewCell c1 = row.Cells["SourceFile"];
			c1.Value = url.ToUIString();
			
			DataGridViewCell c2 = row.Cells["Status"];
			if(!url.DoesFileExist())
				c2.Value = S.Get(120, "Missing file");
		}

		protected override bool OnControlClicked(Control c)
		{
			if (c == mPickSource)
			{
				using (FileExplorerFileDialog dialog = new FileExplorerFileDialog())
				{
					// The last folder is reused only if it is stored and still exists as a
					// directory.
					string filePath = Registry.GetString("SaveFileLastFolder", null);
					if (filePath != null && SharePointFileSystem.Shared.DoesDirectoryExist(new Url(filePath)))
					{
						dialog.InitialDirectory = filePath;
					}
					dialog.Filter = String.Empty;
					// The three strings join into one filter, because each later string begins
					// with the "|" separator.
					dialog.Filter += S.Get(121, "FrameMaker Documents (*.book;*.fm;*.mif)|*.book;*.fm;*.mif");
					dialog.Filter += S.Get(122, "|FrameMaker Books (*.book)|*.book");
					dialog.Filter += S.Get(123, "|FrameMaker Chapters (*.fm)|*.fm");
					dialog.MultiSelect = true;
					
					DialogResult result = dialog.Run(this);
					if (result == DialogResult.OK)
					{
						// The folder of the chosen file is remembered for the next time the picker
						// opens.
						string fp = new Url(dialog.FileName).ToFolderPath();
						Registry.Set("SaveFileLastFolder", fp);
						
						AddFiles(dialog.SelectedUrls.ToFileSystemPathStringList().ToArray());
						OnUpdateUI(null);
					}
				}
				return true;
			}
			else if (c == mOpenFile)
			{
				OpenFiles();
				return true;
			}
			else if (c == mRemove)
			{
				DeleteFiles();
				return true;
			}
			else if (c == mUp)
			{
				MoveUp();
				return true;
			}
			else if (c == mDown)
			{
				MoveDown();
				return true;
			}
			return base.OnControlClicked(c);
		}

		protected override void OnDialogActivated(EventArgs e)
		{
			base.OnDialogActivated(e);
			if (WizardDialog != null)
			{
				WizardDialog.WizardSubheading = S.Get(124, "Select FrameMaker documents to import...");
				// The subheading and next page are set again on every activation, not once.
				WizardDialog.SetNextPage("BreakOnStylesFrameMaker");
			}
		}

		protected override void OnDialogInit(EventArgs e)
		{
			// Once the columns exist, the page counts as initialized, and both the reload and
			// base.OnDialogInit are skipped.
			if (sync_attribute_SourceFiles.Columns.Count > 0)
			{
				return;
			}

			SetControlProperty(sync_attribute_SourceFiles, "valueList", true);
			SetControlProperty(sync_attribute_SourceFiles, "delimiter", "|");
			SetControlProperty(sync_attribute_SourceFiles, "valueColumn", "rowTag");
			
			sync_attribute_SourceFiles.AllowUserToDeleteRows = true;
			sync_attribute_SourceFiles.AllowUserToResizeColumns = false;
			sync_attribute_SourceFiles.AllowUserToAddRows = false;
			sync_attribute_SourceFiles.AllowUserToResizeRows = false;
			sync_attribute_SourceFiles.BackgroundColor = System.Drawing.Color.White;
			sync_attribute_SourceFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

			// A double-click on cell content opens the selected files, just like the Open File
			// button.
			sync_attribute_SourceFiles.CellContentDoubleClick += delegate { OpenFiles(); };

			sync_attribute_SourceFiles.Columns.Clear();
			
			DataGridViewTextBoxColumn c1 = new DataGridViewTextBoxColumn();
			c1.Name = "SourceFile";
			c1.HeaderText = S.Get(125, "FrameMaker Files");
			c1.MinimumWidth = 150;
			c1.ReadOnly = true;
			c1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			sync_attribute_SourceFiles.Columns.Add(c1);
			
			DataGridViewTextBoxColumn c2 = new DataGridViewTextBoxColumn();
			c2.Name = "Status";
			c2.HeaderText = S.Get(126, "Status");
			c2.MinimumWidth = 80;
			c2.ReadOnly = true;
			c2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			sync_attribute_SourceFiles.Columns.Add(c2);
			
			DataGridViewTextBoxColumn c3 = new DataGridViewTextBoxColumn();
			c3.Name = "Filler";
			c3.HeaderText = "";
			c3.ReadOnly = true;
			// The Filler column takes the width that the two auto-sized columns leave over.
			c3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			sync_attribute_SourceFiles.Columns.Add(c3);

			// Rows are reloaded only after the columns exist, because row building addresses the
			// SourceFile and Status cells by name.
			if (WizardDialog != null)
			{
				ReloadFromPropertyBag(WizardDialog.PropertyBag);
			}
			
			base.OnDialogInit(e);
		}

		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
		}
		
		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);
			
			Url url = null;
			// Open File is enabled only when exactly one row is selected and its file exists.
			if (sync_attribute_SourceFiles.SelectedRows.Count == 1)
			{
				url = new Url(sync_attribute_SourceFiles.SelectedRows[0].Tag.ToString());
			}
			mOpenFile.Enabled      = url != null && url.DoesFileExist();
			mRemove.Enabled        = sync_attribute_SourceFiles.SelectedRows.Count > 0;
			// Move Up and Move Down test the first and last entries of SelectedRows. With three
			// rows and row 2 selected, Move Down is disabled because 2 is not less than 2.
			mUp.Enabled            = sync_attribute_SourceFiles.SelectedRows.Count > 0 && sync_attribute_SourceFiles.SelectedRows[0].Index > 0;
			mDown.Enabled          = sync_attribute_SourceFiles.SelectedRows.Count > 0 && sync_attribute_SourceFiles.SelectedRows[sync_attribute_SourceFiles.SelectedRows.Count-1].Index < sync_attribute_SourceFiles.Rows.Count - 1;
		}
		
		protected override void OnValidateInput(CancelEventArgs e)
		{
			if (WizardDialog != null)
			{
				// Going back skips all file checks. Closing returns without checks and without
				// calling base validation.
				if (WizardDialog.IsGoingBack)
				{
					base.OnValidateInput(e);
					return;
				}
				else if (WizardDialog.InClosing)
				{
					return;
				}
			}

			StringList list = GetList(sync_attribute_SourceFiles);
			foreach(string url in list)
			{
				// The first file that has one of these characters or does not exist is reported,
				// cancels the step and ends validation.
				string exclude = "?*\"<>|%#";
				if (url.IndexOfAny(exclude.ToCharArray()) >= 0)
				{
					UA.Format(S.Get(128, "Illegal filename: {0}\n\nFilenames cannot contain any of these characters: {1}"), url, exclude);
					UA.ReportException();
					e.Cancel = true;
					return;
				}

				Url fileUrl = new Url(url);
				if (!fileUrl.DoesFileExist())
				{
					UA.Format(S.Get(129, "Missing source file: {0}"), url);
					UA.ReportException();
					e.Cancel = true;
					return;
				}
			}

            // The list is saved before the scan so that the root dialog's property bag holds the
            // current files; the cast throws if the root dialog does not implement
            // IFrameImportDialog.
            SaveToPropertyBag(this.RootDialog.PropertyBag);
									  
			if (((IFrameImportDialog)this.RootDialog).ScanSourceFiles())
			{
				base.OnValidateInput(e);
			}
			else
			{
				// A failed scan keeps the wizard on this page.
				e.Cancel = true;
			}
		}
	}
}
