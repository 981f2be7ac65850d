using System;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportStylesEditorKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultFrameImportKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit {
	/// <summary>
	/// ImportSelectStylesDialog manages the  'ImportSelectStyles' page in the 'ImportConversion' wizard.
	/// </summary>
	public class ImportSelectStylesDialogPage : Dialog {

		/// <summary>
		/// Constructor.
		/// </summary>
		public ImportSelectStylesDialogPage () {
			// InitializeComponent must run first, since the calls below refer to the
			// designer-created controls.
			InitializeComponent();

			// Controls that should be saved to the field 'controlValues'
			SetControlProperty(sync_attribute_Stylesheet, "saveitems", true);
			// The preserve radio pair lives inside this panel, and each button's Tag
			// ("True"/"False") holds the value it stands for, so the default of true selects
			// mPreserve.
			SetDefaultValue(sync_attribute_PreserveSourceStyles, true);
		}

		// Initialize now all strings from the resource
		public override void InitLocalizedStrings () {
			base.InitLocalizedStrings();

			// mPickSource
			this.mPickSource.Text = S.Get(58, "Stylesheet...");

			// label1
			this.label1.Text = S.Get(61, "Do you want to associate a stylesheet with the new project?");

			// label2
			this.label2.Text = S.Get(168, "If you associate a stylesheet, you can map Frame-styles to CSS styles.");

			// mPreserve
			this.mPreserve.Text = S.Get(63, "Preserve FrameMaker Styles");

			// sync_attribute_PreserveSourceStyles
			this.sync_attribute_PreserveSourceStyles.Text = S.Get(64, "Source Styles");

			// mImportStyles
			this.mImportStyles.Text = S.Get(67, "Conversion Styles...");

			// mDontPreserve
			this.mDontPreserve.Text = S.Get(66, "Don't Preserve FrameMaker Styles");

			// ImportSelectStylesDialog
			this.Text = S.Get(59, "Stylesheet");

			// mPreserveSourceStyles
			this.mPreserveSourceStyles.Text = S.Get(180, "Source Styles");

			return ;
		}

		// A control was clicked.
		protected override Boolean OnControlClicked (Control c) {

			// In preview mode: Proceed with the default handler
			if(PreviewMode || RootDialog.PreviewMode) {
				// Preview mode shows the page without acting on it, so no file dialog or editor is
				// opened.
				return base.OnControlClicked(c);
			}

			// Button 'mPickSource'
			if(c == mPickSource) {

				// Create the file dialog
				OpenFileDialog fileDialog = new OpenFileDialog();
				using(fileDialog) {

					// Restore from registry
					RestoreFileDialog(fileDialog, "ImportFrameWizardCss");

					// Set the file filter
					fileDialog.Filter = "";
					// The filter is reset first so a filter restored from the registry is not
					// extended with a second CSS entry.
					fileDialog.Filter += S.Get(56, "CSS Stylesheets (*.css)|*.css");

					// Single selection only
					fileDialog.Multiselect = false;

					// Execute the dialog
					DialogResult result = fileDialog.ShowDialog();

					// Store into the registry
					StoreFileDialog(fileDialog, "ImportFrameWizardCss");

					// File selected?
					if(result == DialogResult.OK) {

						// Only a single file can be chosen, so FileName is the whole selection.
						SetControl(sync_attribute_Stylesheet,fileDialog.FileName);

						// RunOperation pushes the newly picked path through the page's sync
						// machinery; setting the combobox text alone would not update it.
						// OnUpdateUI then refreshes button states.
						RunOperation(sync_attribute_Stylesheet);
						OnUpdateUI(null);

					}

				}

				// Done
				return (true);
			}

			// Button 'mImportStyles'
			if(c == mImportStyles) {

				// Create the dialog
				using(CatapultImportStylesEditor editor = new CatapultImportStylesEditor()) {

					// Construct a pseudo URL
					Url url = new Url();

					// Interface to the import dialog
					IFrameImportDialog importDialog =
					    (WizardDialog==null?RootDialog:WizardDialog) as IFrameImportDialog;

					// Get the ImportDocument
					CatapultImportFrameFile importDocument = importDialog.ImportDocument;

					// Construct a CatapultImportFrameFile object
					// We need the global MakerToCatapult settings
					CatapultImportFrameFile importFrameFile = new CatapultImportFrameFile(null);
					// The editor works on a clone so that cancelling leaves the import document's
					// styles untouched; only an OK result copies the edited styles back below.
					importFrameFile.ImportStyles = importDocument.ImportStyles.Clone();

					// Initialize the tag
					url.Tag = importFrameFile;

					// Run the modal style editor
					if(TELTATRO.AppKit.Application.Shared.RunModalEditor(editor, url) == DialogResult.Cancel) {

						// Done
						return (true);
					}

					// Are we in a wizard dialog?
					if(RootDialog is TELTATRO.AppKit.WizardDialog) {

						// Store the changed styles at the ImportDocument
						importDialog.ImportDocument.ImportStyles = importFrameFile.ImportStyles;

					} else {

						// Set the 'ImportStyles' element in the options dialog
						RunOperation("import-styles", importFrameFile.ImportStyles.XmlDocument.OuterXml, 
										S.Get(57, "Edit Conversion Styles"));

					}

					// Done
					return (true);

				}

			}

			// Default
			return (base.OnControlClicked(c));

		}

		// On dialog activated
		protected override void OnDialogActivated (EventArgs e) {

			// Call the base class
			base.OnDialogActivated(e);

			// Set the wizard subheading and the next page
			if (WizardDialog!=null) {

				// Set next page
				WizardDialog.ParentWizard.WizardSubheading = S.Get(58, "Stylesheet...");
				WizardDialog.ParentWizard.SetNextPage("MapStylesParaFrameMaker");
			}

			// Done
			return ;
		}

		// Called when the dialog was initialized with controls
		protected override void OnDialogInit (EventArgs e) {

			// Insert the branded product name
			label2.Text = Branding.GetBrandedString(label2.Text);

			// Call the base class
			base.OnDialogInit(e);

			// Done
			return ;
		}

		/// <summary>
		/// This method is called when the wizard was initialized with values
		/// </summary>
		/// <param name="e">Event Arguments</param>
		protected override void OnDialogVisible(EventArgs e) {

			// Call the base class
			base.OnDialogVisible(e);

			// Cast to the import dialog
			IFrameImportDialog importDialog = RootDialog as IFrameImportDialog;

			// Collect all stylesheets
			if(importDialog != null && !PreviewMode && importDialog.ImportDocument != null) {

				// Load the list of stylesheets
				UrlList stylesheetUrlList = importDialog.CollectStylesheets();

				// Set the list of stylesheets to the combobox
				if(stylesheetUrlList != null) {
					// The list is filled on each time the page becomes visible, not at init,
					// because the import document may only exist once the wizard has values. It is
					// skipped in preview mode or without an import document.
					AddList (sync_attribute_Stylesheet, stylesheetUrlList.ToFileSystemPathStringList(), true);
				}

			}

			// Done
			return ;
		}

		// Selected index changed in some combobox
		protected override void OnSelectedIndexChanged(Control c) {

			// Go to the base class
			base.OnSelectedIndexChanged (c);

			// finished
			return;
		}

		/// <summary>
		/// This method is called when the control should update the visibility
		/// and availability state of its child controls.
		/// </summary>
		/// <param name="control">Control that need to be updated.</param>
		protected override void OnUpdateUI(Control control) {

			// Let the dialog proceed
			base.OnUpdateUI(control);

			// Enable the Conversion button only if we have to preserve the styles
			mImportStyles.Enabled = mPreserve.Checked;

			// Conversion styles can only be edited while source styles are preserved;
			// mImportStyles follows mPreserve on every UI update.
			return ;
		}

		// The page is going to be closed. Check all input fields
		protected override void OnValidateInput (System.ComponentModel.CancelEventArgs e) {

			// Check the wizard state
			if(WizardDialog!=null) {

				// Going back
				if (WizardDialog.IsGoingBack) {
					// Going back skips the stylesheet file check, so the user can leave the page
					// with an incomplete path.
					base.OnValidateInput(e);
					return;
				}

				// We are currently canceling
				if (WizardDialog.InClosing) {
					// While the wizard closes, no validation runs at all, so cancelling never gets
					// blocked by a missing file.
					return;
				}

			}

			// Check the files
			if (!ValidateExistingFile(sync_attribute_Stylesheet, true, S.Get(59, "Stylesheet"))) {
				// Cancelling keeps the page open until the stylesheet path names an existing file.
				e.Cancel = true;
				return ;
			}

			// Call the base class
			base.OnValidateInput(e);
		}

		// Clean up any resources being used.
		protected override void Dispose(bool disposing) {
			// components may be null when the designer added no components needing disposal.
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		// Required designer variable.
		private System.ComponentModel.IContainer components;

		// The stylesheet picker button
		private System.Windows.Forms.Button mPickSource;

		/// <summary>
		/// The sync_attribute_ prefix ties this control to the Stylesheet value the dialog keeps in
		/// controlValues.
		/// </summary>
		private System.Windows.Forms.ComboBox sync_attribute_Stylesheet;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.RadioButton mPreserve;
		private System.Windows.Forms.GroupBox mPreserveSourceStyles;
		private System.Windows.Forms.RadioButton mDontPreserve;
		private System.Windows.Forms.Button mImportStyles;
		private System.Windows.Forms.TableLayoutPanel sync_attribute_PreserveSourceStyles;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mPickSource = new System.Windows.Forms.Button();
			this.sync_attribute_Stylesheet = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.mPreserve = new System.Windows.Forms.RadioButton();
			this.mPreserveSourceStyles = new System.Windows.Forms.GroupBox();
			this.sync_attribute_PreserveSourceStyles = new System.Windows.Forms.TableLayoutPanel();
			this.mImportStyles = new System.Windows.Forms.Button();
			this.mDontPreserve = new System.Windows.Forms.RadioButton();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.mPreserveSourceStyles.SuspendLayout();
			this.sync_attribute_PreserveSourceStyles.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// mPickSource
			// 
			this.mPickSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mPickSource.Location = new System.Drawing.Point(354, 3);
			this.mPickSource.Name = "mPickSource";
			this.mPickSource.Size = new System.Drawing.Size(113, 22);
			this.mPickSource.TabIndex = 3;
			this.mPickSource.Text = "Stylesheet...";
			// 
			// sync_attribute_Stylesheet
			// 
			this.sync_attribute_Stylesheet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_Stylesheet.FormattingEnabled = true;
			this.sync_attribute_Stylesheet.Location = new System.Drawing.Point(3, 3);
			this.sync_attribute_Stylesheet.Name = "sync_attribute_Stylesheet";
			this.sync_attribute_Stylesheet.Size = new System.Drawing.Size(345, 21);
			this.sync_attribute_Stylesheet.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 9);
			this.label1.Margin = new System.Windows.Forms.Padding(3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(290, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Do you want to associate a stylesheet with the new project?";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 28);
			this.label2.Margin = new System.Windows.Forms.Padding(3);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(463, 31);
			this.label2.TabIndex = 1;
			this.label2.Text = "If you associate a stylesheet, you can map Frame-styles to CSS styles.";
			// 
			// mPreserve
			// 
			this.mPreserve.AutoSize = true;
			this.mPreserve.Location = new System.Drawing.Point(3, 3);
			this.mPreserve.Name = "mPreserve";
			this.mPreserve.Size = new System.Drawing.Size(160, 17);
			this.mPreserve.TabIndex = 0;
			this.mPreserve.TabStop = true;
			this.mPreserve.Tag = "True";
			this.mPreserve.Text = "Preserve FrameMaker Styles";
			this.mPreserve.UseVisualStyleBackColor = true;
			// 
			// mPreserveSourceStyles
			// 
			this.mPreserveSourceStyles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mPreserveSourceStyles.AutoSize = true;
			this.mPreserveSourceStyles.Controls.Add(this.sync_attribute_PreserveSourceStyles);
			this.mPreserveSourceStyles.Location = new System.Drawing.Point(9, 99);
			this.mPreserveSourceStyles.Name = "mPreserveSourceStyles";
			this.mPreserveSourceStyles.Size = new System.Drawing.Size(470, 70);
			this.mPreserveSourceStyles.TabIndex = 4;
			this.mPreserveSourceStyles.TabStop = false;
			this.mPreserveSourceStyles.Text = "Source Styles";
			// 
			// sync_attribute_PreserveSourceStyles
			// 
			this.sync_attribute_PreserveSourceStyles.AutoSize = true;
			this.sync_attribute_PreserveSourceStyles.ColumnCount = 2;
			this.sync_attribute_PreserveSourceStyles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.sync_attribute_PreserveSourceStyles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.sync_attribute_PreserveSourceStyles.Controls.Add(this.mImportStyles, 1, 0);
			this.sync_attribute_PreserveSourceStyles.Controls.Add(this.mPreserve, 0, 0);
			this.sync_attribute_PreserveSourceStyles.Controls.Add(this.mDontPreserve, 0, 1);
			this.sync_attribute_PreserveSourceStyles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sync_attribute_PreserveSourceStyles.Location = new System.Drawing.Point(3, 16);
			this.sync_attribute_PreserveSourceStyles.Name = "sync_attribute_PreserveSourceStyles";
			this.sync_attribute_PreserveSourceStyles.RowCount = 2;
			this.sync_attribute_PreserveSourceStyles.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.sync_attribute_PreserveSourceStyles.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.sync_attribute_PreserveSourceStyles.Size = new System.Drawing.Size(464, 51);
			this.sync_attribute_PreserveSourceStyles.TabIndex = 6;
			// 
			// mImportStyles
			// 
			this.mImportStyles.Location = new System.Drawing.Point(197, 3);
			this.mImportStyles.Name = "mImportStyles";
			this.mImportStyles.Size = new System.Drawing.Size(142, 22);
			this.mImportStyles.TabIndex = 1;
			this.mImportStyles.Text = "Conversion Styles...";
			// 
			// mDontPreserve
			// 
			this.mDontPreserve.AutoSize = true;
			this.mDontPreserve.Location = new System.Drawing.Point(3, 31);
			this.mDontPreserve.Name = "mDontPreserve";
			this.mDontPreserve.Size = new System.Drawing.Size(188, 17);
			this.mDontPreserve.TabIndex = 2;
			this.mDontPreserve.TabStop = true;
			this.mDontPreserve.Tag = "False";
			this.mDontPreserve.Text = "Don\'t Preserve FrameMaker Styles";
			this.mDontPreserve.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.sync_attribute_Stylesheet, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.mPickSource, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(9, 65);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(470, 28);
			this.tableLayoutPanel1.TabIndex = 5;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.mPreserveSourceStyles, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.label2, 0, 1);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.Padding = new System.Windows.Forms.Padding(6);
			this.tableLayoutPanel2.RowCount = 4;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(488, 232);
			this.tableLayoutPanel2.TabIndex = 6;
			// 
			// ImportSelectStylesDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(488, 232);
			this.Controls.Add(this.tableLayoutPanel2);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(504, 270);
			this.Name = "ImportSelectStylesDialogPage";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Stylesheet";
			this.mPreserveSourceStyles.ResumeLayout(false);
			this.mPreserveSourceStyles.PerformLayout();
			this.sync_attribute_PreserveSourceStyles.ResumeLayout(false);
			this.sync_attribute_PreserveSourceStyles.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
