/*
 * Lists the files an import produced and previews the selected one in an embedded browser, so the
 * user can accept (OK) or cancel the import. The caller sets OutUrls, ProjectRoot and Importer
 * before showing the dialog. OnDialogInit builds the columns and adds one row per output URL,
 * tagging each row with its URL. OnDialogVisible and selection changes in the table call
 * UpdatePreview. UpdatePreview picks a rendering by file extension and writes HTML or text into
 * temporary files that are reused across selections.
 */
using System;
using System.Drawing;
using System.IO;

using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlFormatKit;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.MifKit;


namespace TELTATRO.CatapultFrameImportUserInterfaceKit {
	public class ResultDialog : Dialog {

		private UrlTimeStampList mOutUrls;
		private IUrl mProjectRoot;
        /// <summary>
        /// Its Project is needed to load topic files for preview.
        /// </summary>
        private ImporterController mImporter;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button mCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button mOK;
		private TELTATRO.AppKit.CustomDataGridView mTable;
		private TELTATRO.AppKit.CustomWebBrowser mBrowser;
		
		public ImporterController Importer {
			get { return mImporter; }
			set { mImporter = value; }
		}
		
		public UrlTimeStampList OutUrls {
			get { return mOutUrls; }
			set { mOutUrls = value; }
		}
		
		public IUrl ProjectRoot {
			get { return mProjectRoot; }
			set { mProjectRoot = value; }
		}
		
		public ResultDialog() {
			HelpSystemCSHID = "Accept_Imported_Documents_Dialog";
			InitializeComponent();
			// The table and browser are wrapped in a splitter only when a shared application
			// instance exists.
			if (AppKit.Application.Shared != null) {
				WrapInVerticalSplitter(mTable, mBrowser);
			}
		}
		
		public override void InitLocalizedStrings() {
			base.InitLocalizedStrings();
			mCancel.Text = TELTATRO.AppKit.SharedStrings.DialogCancel;
			label1.Text = S.Get(46, "The import is complete. Please review the generated documents and accept/cancel the import.");
			mOK.Text = S.Get(47, "Accept");
			Text = S.Get(48, "Accept Imported Documents");
		}

		protected override bool OnControlClicked(System.Windows.Forms.Control c) {
			return base.OnControlClicked(c);
		}
		
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			mTable.AllowUserToDeleteRows = false;
			mTable.AllowUserToResizeColumns = false;
			mTable.AllowUserToAddRows = false;
			mTable.AllowUserToResizeRows = false;
			mTable.MultiSelect = true;
			mTable.RowHeadersVisible = false;
			mTable.BackgroundColor = Color.White;
			mTable.GridColor = mTable.BackgroundColor;
			mTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// Columns are rebuilt from scratch; the Filler column uses Fill mode to take the
			// leftover width, so the three content columns keep their own sizing.
			mTable.Columns.Clear();
			DataGridViewTextBoxColumn lFileCol = new DataGridViewTextBoxColumn();
			lFileCol.Name = "File";
			lFileCol.HeaderText = S.Get(11, "File");
			lFileCol.ReadOnly = true;
			lFileCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			lFileCol.Resizable = DataGridViewTriState.True;
			mTable.Columns.Add(lFileCol);
			DataGridViewTextBoxColumn lTypeCol = new DataGridViewTextBoxColumn();
			lTypeCol.Name = "Type";
			lTypeCol.HeaderText = S.Get(13, "Type");
			lTypeCol.ReadOnly = true;
			lTypeCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			lTypeCol.Resizable = DataGridViewTriState.True;
			mTable.Columns.Add(lTypeCol);
			DataGridViewTextBoxColumn lFolderCol = new DataGridViewTextBoxColumn();
			lFolderCol.Name = "Folder";
			lFolderCol.HeaderText = S.Get(14, "Folder");
			lFolderCol.ReadOnly = true;
			lFolderCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			lFolderCol.Resizable = DataGridViewTriState.True;
			mTable.Columns.Add(lFolderCol);
			DataGridViewTextBoxColumn lFillerCol = new DataGridViewTextBoxColumn();
			lFillerCol.Name = "Filler";
			lFillerCol.HeaderText = "";
			lFillerCol.ReadOnly = true;
			lFillerCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			mTable.Columns.Add(lFillerCol);
			// In preview mode no rows are added, so UpdatePreview shows the empty preview stream.
			if (!PreviewMode) {
				foreach (UrlTimeStamp urlTimeStamp in mOutUrls) {
					IUrl url = urlTimeStamp.Url;
					DataGridViewRow row = AddRow(mTable, url.Name);
					// UpdatePreview reads this tag back as a Url; a tag that is not a Url yields
					// null and falls through to "no preview available".
					row.Tag = url;
					// The folder is shown relative to ProjectRoot, and the type column is just the
					// extension.
					row.Cells["Folder"].Value = url.ToFolder().ToRelative(ProjectRoot);
					row.Cells["Type"].Value = url.Extension;
				}
			}
		}
		
		protected override void OnDialogVisible(EventArgs e) {
			base.OnDialogVisible(e);
			UpdatePreview();
		}
		
		protected override void OnSelectedIndexChanged(System.Windows.Forms.Control c) {
			base.OnSelectedIndexChanged(c);
			if (c == mTable)
				UpdatePreview();
		}
		
		protected override void OnUpdateUI(Control c) {
			base.OnUpdateUI(c);
		}

		/// <summary>
		/// With multi-select on, only the first selected row is previewed.
		/// </summary>
		protected void UpdatePreview() {
			if (mTable.SelectedRows.Count == 0) {
				mBrowser.DocumentStream = GetEmptyPreviewStream();
			}
			else {
				Url url = mTable.SelectedRows[0].Tag as Url;
				// Created once and reused: every HTML-style preview overwrites this same temporary
				// file before navigating to it.
				if (TempUrl == null)
					TempUrl = Url.GenerateTemporary("htm");
				// Topic files are loaded against the project. Their links are made absolute so
				// they still resolve from the temporary location, and autonumbers are formatted
				// before saving as XHTML.
				if (url != null && url.HasExtensionIn(CatapultTopicFile.ExtensionList)) {
					try {
						CatapultTopicFile file = new TELTATRO.CatapultProjectKit.CatapultTopicFile(Importer.Project);
						file.Load(url);
						file.CacheLinkSet();
						file.MakeAbsoluteLinks();
						DocumentFormatter formatter = new TELTATRO.XmlFormatKit.DocumentFormatter();
						formatter.FormatAutoNumbers(file.Document);
						XmlDocumentWrapper.SaveAsXhtml(file.Document, TempUrl);
						mBrowser.Navigate(TempUrl.ToString());
					}
					catch (System.Exception ex) {
						// On any preview error, the message is written into the same temporary
						// file, so the browser shows the error instead of the previous file's
						// preview.
						FileSystem.Shared.TryWriteToDisk(XmlNodeCreator.ToXmlText(S.Get(148, "Preview failed: ") + ex.Message), TempUrl);
						mBrowser.Navigate(TempUrl.ToString());
					}
				} else if (url != null && url.HasExtensionIn(CatapultCssFile.ExtensionList)) {
					// Stylesheets are copied to a .txt temporary file so the browser shows their
					// source as text; the old copy is removed first because TempUrl2 is shared by
					// every stylesheet preview.
					if (TempUrl2 == null)
						TempUrl2 = Url.GenerateTemporary("txt");
					FileSystem.Shared.TryDeleteFile(TempUrl2);
					FileSystem.Shared.CopyFile(url, TempUrl2);
					mBrowser.Navigate(TempUrl2.ToString());
				} else if (url != null && url.HasExtensionIn(CatapultProject.MediaFileExtensionList)) {
					// These raster and metafile formats are shown through an HTML page with an img
					// tag pointing at the file system path; media files of other types go to the
					// browser directly.
					if (url.Extension == "tif" || url.Extension == "tiff" || url.Extension == "wmf" || url.Extension == "emf") {
						FileSystem.Shared.TryWriteToDisk(Dialog.GetPreviewStream(string.Format("<img src=\"{0}\" alt=\"{0}\"/>", url.ToFileSystemPath())), TempUrl);
						mBrowser.Navigate(TempUrl.ToString());
					} else if (url.Extension == "eps" || url.Extension == "ps" || url.Extension == "svg") {
						// Vector formats are converted to PNG only when Ghostscript is available;
						// otherwise a message page explains why there is no preview.
						if (VectorImageManager != null && VectorImageManager.IsGhostscriptInstalled) {
							// A new temporary PNG is generated for each conversion instead of
							// reusing TempUrl.
							Url tempUrl = Url.GenerateTemporary("png");
							if (url.Extension == "eps" || url.Extension == "ps")
								VectorImageManager.PostscriptToPNG(url, tempUrl);
							else if (url.Extension == "svg")
								VectorImageManager.SVGToPNG(url, tempUrl);
							mBrowser.Navigate(tempUrl);
						} else {
							FileSystem.Shared.TryWriteToDisk(Dialog.GetPreviewStream(S.Get(27, "You must have Ghostscript installed to preview vector based images")), TempUrl);
							mBrowser.Navigate(TempUrl.ToString());
						}
					} else {
						mBrowser.Navigate(url.ToString());
					}
				} else {
					// Reached for unknown extensions and for rows without a Url tag.
					FileSystem.Shared.TryWriteToDisk(Dialog.GetPreviewStream(S.Get(15, "(no preview available)")), TempUrl);
					mBrowser.Navigate(TempUrl.ToString());
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.Drawing.StringFormat rowIndexFormat = new System.Drawing.StringFormat();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultDialog));
			this.mCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.mOK = new System.Windows.Forms.Button();
			this.mTable = new TELTATRO.AppKit.CustomDataGridView();
			this.mBrowser = new TELTATRO.AppKit.CustomWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.mTable)).BeginInit();
			this.SuspendLayout();
			// 
			// mCancel
			// 
			this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancel.Location = new System.Drawing.Point(557, 415);
			this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new System.Drawing.Size(79, 23);
			this.mCancel.TabIndex = 4;
			this.mCancel.Text = "Cancel";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(455, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "The import is complete. Please review the generated documents and accept/cancel the import.";
			// 
			// mOK
			// 
			this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOK.Location = new System.Drawing.Point(472, 415);
			this.mOK.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.mOK.Name = "mOK";
			this.mOK.Size = new System.Drawing.Size(79, 23);
			this.mOK.TabIndex = 3;
			this.mOK.Text = "Accept";
			// 
			// mTable
			// 
			this.mTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.mTable.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
			this.mTable.AutoSelectOnRightClick = true;
			this.mTable.BackgroundColor = System.Drawing.Color.White;
			this.mTable.BorderColor = System.Drawing.Color.DarkGray;
			this.mTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.mTable.DisplayRowIndeces = false;
			this.mTable.HandleClipboardCommands = true;
			this.mTable.ListValueColumn = null;
			this.mTable.Location = new System.Drawing.Point(15, 40);
			this.mTable.Name = "mTable";
			this.mTable.RemoveRowsOnDelete = false;
			this.mTable.RemoveSelectedRowsOnDelete = false;
			rowIndexFormat.Alignment = System.Drawing.StringAlignment.Far;
			rowIndexFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			rowIndexFormat.LineAlignment = System.Drawing.StringAlignment.Center;
			rowIndexFormat.Trimming = System.Drawing.StringTrimming.Character;
			this.mTable.RowIndexFormat = rowIndexFormat;
			this.mTable.RowIndexFormatRightMargin = 5;
			this.mTable.Size = new System.Drawing.Size(297, 361);
			this.mTable.SupportsFind = false;
			this.mTable.SupportsReplace = false;
			this.mTable.SyncXml = false;
			this.mTable.SyncXmlChild = "Node";
			this.mTable.SyncXmlFromChildValues = false;
			this.mTable.SyncXmlRoot = "Root";
			this.mTable.TabIndex = 1;
			this.mTable.WithinInit = false;
			// 
			// mBrowser
			// 
			this.mBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.mBrowser.BorderColor = System.Drawing.Color.DarkGray;
			this.mBrowser.DocumentStream = ((System.IO.Stream)(resources.GetObject("mBrowser.DocumentStream")));
			this.mBrowser.DocumentText = "<HTML></HTML>\0";
			this.mBrowser.Location = new System.Drawing.Point(318, 40);
			this.mBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.mBrowser.Name = "mBrowser";
			this.mBrowser.Padding = new System.Windows.Forms.Padding(1);
			this.mBrowser.Size = new System.Drawing.Size(318, 361);
			this.mBrowser.TabIndex = 2;
			this.mBrowser.Url = new System.Uri("about:blank", System.UriKind.Absolute);
			// 
			// ResultDialog
			// 
			this.AcceptButton = this.mOK;
			this.CancelButton = this.mCancel;
			this.ClientSize = new System.Drawing.Size(649, 448);
			this.Controls.Add(this.mBrowser);
			this.Controls.Add(this.mTable);
			this.Controls.Add(this.mOK);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.mCancel);
			this.MinimumSize = new System.Drawing.Size(490, 208);
			this.Name = "ResultDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Accept Imported Documents";
			((System.ComponentModel.ISupportInitialize)(this.mTable)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
