using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	/// <summary>
	/// Dialog to confirm which changed, previously imported documents may be overwritten
	/// </summary>
	public partial class ConfirmDeleteDialog : Dialog
	{
		/// <summary>
		/// Column names double as the keys used to address cells in each row, so they must match
		/// the names given to the columns built in OnDialogInit.
		/// </summary>
		private const string COL_Action = "Overwrite"; //$NON-NLS-1$
		private const string COL_Topic = "File"; //$NON-NLS-1$
		private const string COL_ChangeDate = "Date"; //$NON-NLS-1$
		private const string COL_Type = "Type"; //$NON-NLS-1$
		private const string COL_Location = "Folder"; //$NON-NLS-1$
		private const string COL_FillerCell = "Filler"; //$NON-NLS-1$

		/// <summary>
		/// Starts empty and is rebuilt on accept, so a cancelled dialog reports no files to keep.
		/// </summary>
		private UrlList mFilesToKeep = new UrlList();
		/// <summary>
		/// Must be set before the dialog is initialized unless in preview mode, because
		/// OnDialogInit enumerates it to fill the grid.
		/// </summary>
		private UrlTimeStampList mOutUrls;
		private IUrl mProjectRoot;

		#region properties
		///<summary>The filesystem locations to save resulting from the operation.</summary>
		public UrlList FilesToKeep
		{
			get
			{
				return mFilesToKeep;
			}
		}

		/// <summary>
		/// The documents to delete URLs
		/// </summary>
		public UrlTimeStampList OutUrls
		{
			get
			{
				return mOutUrls;
			}
			set
			{
				mOutUrls = value;
			}
		}

		/// <summary>
		/// The project root URL (for replacing project root strings in outUrls)
		/// </summary>
		public IUrl ProjectRoot
		{
			get
			{
				return mProjectRoot;
			}
			set
			{
				mProjectRoot = value;
			}
		}
		#endregion

		/// <summary>
		/// constructor
		/// </summary>
		public ConfirmDeleteDialog()
		{
			InitializeComponent();
			// init your user interface here:
			if (TELTATRO.AppKit.Application.Shared != null)
			{
				// The splitter wrap is only done when a shared application instance exists.
				WrapInVerticalSplitter(mTable, mBrowser);
			}

			this.HelpSystemCSHID = "Confirm_Overwrite_Documents_Dialog2";
		}

		//
		// localization
		//
		///<summary>Localize strings in Controls and other visible artifacts.</summary>
		public override void InitLocalizedStrings()
		{
			base.InitLocalizedStrings();

			mCancel.Text = TELTATRO.AppKit.SharedStrings.DialogCancel;
			label1.Text = S.Get(16, "Some previously imported documents have been changed, do you want to overwrite these?\r\n "); //$NON-NLS-1$ //$NON-NLS-2$
			mOK.Text = TELTATRO.AppKit.SharedStrings.DialogOK;
			mSelectAll.Text = S.Get(49, "Select All"); //$NON-NLS-1$
			mClearAll.Text = S.Get(99, "Clear All"); //$NON-NLS-1$
			mClearSelected.Text = S.Get(163, "Clear Selected"); //$NON-NLS-1$
			mCheckSelected.Text = S.Get(164, "Check Selected"); //$NON-NLS-1$
			this.Text = S.Get(17, "Confirm Overwrite Documents"); //$NON-NLS-1$
		}
		protected override void OnAcceptInput(EventArgs e)
		{
			base.OnAcceptInput(e);

			// Replaced rather than appended to, so accepting twice never accumulates duplicate
			// entries.
			mFilesToKeep = new UrlList();
			foreach (DataGridViewRow gvr in mTable.Rows)
			{
				// A missing or non-boolean cell value counts as unchecked, so such a row is kept
				// rather than overwritten.
				bool isChecked = Value.GetBooleanValue(gvr.Cells[COL_Action].Value, false);
				if (!isChecked)
				{
					// Rows whose tag is not a Url are skipped silently and are neither kept nor
					// reported.
					Url u = gvr.Tag as Url;
					if (u != null)
					{
						mFilesToKeep.Add(u);
					}
				}
			}
		}

		///<summary>
		///Raised when a button on the dialog, with a <see cref="ctrl_InterfaceEvent"/> attribute, is clicked.
		///</summary>
		///<remarks>Overridable control event handler, this allows you 
		///to handle free form pushbutton controls with the <see cref="ctrl_InterfaceEvent"/> attribute set 
		///in the editor (<see cref="MultiWindowDialog"/>).  These buttons must be of 
		///type Button (or a derived type).</remarks>
		///<param name="c">The control that was clicked.</param>
		///<returns>True if the control was attended to.</returns>
		protected override bool OnControlClicked(Control c)
		{
			if (mSelectAll == c)
			{
				// These helpers only change the Overwrite column; the row selection used for the
				// preview is left as it is.
				mTable.CheckAllRows(COL_Action, true);
				return true;
			}
			else if (mClearAll == c)
			{
				mTable.CheckAllRows(COL_Action, false);
				return true;
			}
			else if (mCheckSelected == c)
			{
				mTable.CheckSelectedRows(COL_Action, true);
				return true;
			}
			else if (mClearSelected == c)
			{
				mTable.CheckSelectedRows(COL_Action, false);
				return true;
			}
			else
			{
				return base.OnControlClicked(c);
			}
		}

		///<summary>
		///Raised when the dialog has been initialized (or reinitialized) after having been hidden.
		///</summary>
		///<remarks>It is called when the window is first shown.  Use this from a 
		///derived class to perform any UI initialization tasks.</remarks>
		///<param name="e"></param>
		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);

			// Initialize your dialog here:
			mTable.AllowUserToDeleteRows = false;
			mTable.AllowUserToResizeColumns = false;
			mTable.AllowUserToAddRows = false;
			mTable.AllowUserToResizeRows = false;
			mTable.MultiSelect = true;
			// make the grid prettier
			mTable.RowHeadersVisible = false;
			mTable.BackgroundColor = System.Drawing.Color.White;
			mTable.GridColor = mTable.BackgroundColor;
			mTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

			//
			// hack to fix up columns
			//
			mTable.Columns.Clear();
			DataGridViewCheckBoxColumn actionColumn = new DataGridViewCheckBoxColumn();
			actionColumn.Name = COL_Action;
			actionColumn.HeaderText = S.Get(10, "Overwrite"); //$NON-NLS-1$
			actionColumn.MinimumWidth = 50;
			actionColumn.ReadOnly = false;
			actionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
			mTable.Columns.Add(actionColumn);
			DataGridViewTextBoxColumn topicColumn = new DataGridViewTextBoxColumn();
			topicColumn.Name = COL_Topic;
			topicColumn.HeaderText = S.Get(11, "File"); //$NON-NLS-1$
			topicColumn.ReadOnly = true;
			topicColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			mTable.Columns.Add(topicColumn);
			DataGridViewTextBoxColumn dateColumn = new DataGridViewTextBoxColumn();
			dateColumn.Name = COL_ChangeDate;
			dateColumn.HeaderText = S.Get(12, "Change Date"); //$NON-NLS-1$
			dateColumn.ReadOnly = true;
			dateColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			mTable.Columns.Add(dateColumn);
			DataGridViewTextBoxColumn typeColumn = new DataGridViewTextBoxColumn();
			typeColumn.Name = COL_Type;
			typeColumn.HeaderText = S.Get(13, "Type"); //$NON-NLS-1$
			typeColumn.ReadOnly = true;
			typeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			mTable.Columns.Add(typeColumn);
			DataGridViewTextBoxColumn locationColumn = new DataGridViewTextBoxColumn();
			locationColumn.Name = COL_Location;
			locationColumn.HeaderText = S.Get(14, "Folder"); //$NON-NLS-1$
			locationColumn.ReadOnly = true;
			locationColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			mTable.Columns.Add(locationColumn);
			DataGridViewTextBoxColumn fillerColumn = new DataGridViewTextBoxColumn();
			fillerColumn.Name = COL_FillerCell;
			fillerColumn.HeaderText = ""; //$NON-NLS-1$
			fillerColumn.ReadOnly = true;
			// The filler column takes up the leftover width so the real columns keep their
			// auto-sized widths.
			fillerColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			mTable.Columns.Add(fillerColumn);

			// In preview mode the grid gets only its columns, with no rows.
			if (!PreviewMode)
			{
				foreach (UrlTimeStamp uts in mOutUrls)
				{
					IUrl u = uts.Url;
					DataGridViewRow row = AddRow(mTable);
					row.Tag = u;
					// Every row starts unchecked, so nothing is overwritten unless the user ticks
					// it.
					row.Cells[COL_Action].Value = false;
					row.Cells[COL_Topic].Value = u.Name;
					row.Cells[COL_ChangeDate].Value = u.TryGetLastWriteTime().ToString();
					// The folder is shown relative to ProjectRoot, so ProjectRoot should be set
					// before the dialog is shown.
					row.Cells[COL_Location].Value = u.ToFolder().ToRelative(ProjectRoot);
					row.Cells[COL_Type].Value = u.Extension;
				}
			}
		}

		///<summary>Perform additional tasks that "render" the dialog visible.</summary> 
		///<remarks> This dialog overrides this method in order to ensure that
		///the preview section (if offered) is updated before the dialog is shown.
		///</remarks>
		///<param name="e"></param>
		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
			// Runs once on show so the browser pane matches the initial selection instead of the
			// designer's blank page.
			UpdatePreview();
		}

		///<summary>
		///Raised as the selected indeces within a control with a <see cref="IndexSelectionType"/>'d attribute have changed.
		///</summary>
		///<param name="c"></param>
		///<remarks>
		///<para>Updates preview when selected row is changed.</para>
		///</remarks>
		protected override void OnSelectedIndexChanged(Control c)
		{
			// Respond to control value here:
			base.OnSelectedIndexChanged(c);

			if (c == mTable)
				UpdatePreview();
		}

		///<summary>Inspect and update the user interface.</summary>
		///<param name="c"></param>
		protected override void OnUpdateUI(Control c)
		{
			// Respond to control value here:
			base.OnUpdateUI(c);
		}

		///<summary>Update Preview</summary>
		protected void UpdatePreview()
		{
			// With no selection the preview is cleared rather than left showing the last document.
			if (mTable.SelectedRows.Count == 0)
			{
				mBrowser.DocumentStream = GetEmptyPreviewStream();
				return;
			}
			// With MultiSelect on, only the first selected row is previewed.
			Url topicUrl = mTable.SelectedRows[0].Tag as Url;
			// Only topic-file extensions are navigated to; any other file type gets a placeholder
			// message.
			if ((topicUrl != null) && (topicUrl.HasExtensionIn(CatapultTopicFile.ExtensionList)))
			{
				mBrowser.Navigate(topicUrl.ToString());
			}
			else
			{
				mBrowser.DocumentStream = GetPreviewStream(S.Get(15, "(no preview available)")); //$NON-NLS-1$
			}
		}
	}
}
