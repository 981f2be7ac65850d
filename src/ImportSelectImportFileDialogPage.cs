using System;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultFrameImportKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	/// <summary>
	/// Wizard page to select previously saved import data.
	/// </summary>
	public partial class ImportSelectImportFileDialogPage : Dialog
	{
		/// <summary>
		/// constructor
		/// </summary>
		public ImportSelectImportFileDialogPage()
		{
			//
			// Initialize the user interface
			//
			InitializeComponent();

			// Has the base dialog keep the combo box items between sessions.
			SetControlProperty(sync_attribute_ImportDocument, "saveitems", true); //$NON-NLS-1$
		}

		//
		// localization
		//
		///<summary>Localize strings in Controls and other visible artifacts.</summary>
		public override void InitLocalizedStrings()
		{
			base.InitLocalizedStrings();

			mPickSource.Text = S.Get(53, "Saved Import Data..."); //$NON-NLS-1$
			label1.Text = S.Get(54, "Click \"Saved Import Data...\" to import a project using previously selected data or click \"Next\" to start from scratch."); //$NON-NLS-1$ //$NON-NLS-2$
			this.Text = S.Get(55, "Import File"); //$NON-NLS-1$
		}

		///<summary>
		///Raised when a button on the dialog, with a <see cref="TELTATRO.AppKit.ctrl_InterfaceEvent"/> attribute, is clicked.
		///</summary>
		///<remarks>Handle free form controls here. </remarks>
		protected override bool OnControlClicked(Control c)
		{
			if (c == mPickSource)
			{
				using (OpenFileDialog ofd = new OpenFileDialog())
				{
					// The same key restores and stores the dialog state, so the last folder and
					// settings persist across uses.
					RestoreFileDialog(ofd, "ImportFrameWizardImportDoc"); //$NON-NLS-1$

					AddFilterExtension(ofd, Branding.GetBrandedString(S.Get(167, "Flare FrameMaker Import Data")), CatapultImportFrameFile.Extension); //$NON-NLS-1$
					ofd.Multiselect = false;

					DialogResult result = ofd.ShowDialog();
					StoreFileDialog(ofd, "ImportFrameWizardImportDoc"); //$NON-NLS-1$
					// Cancelling the file dialog leaves the previously entered path unchanged.
					if (result == DialogResult.OK)
					{
						SetControl(sync_attribute_ImportDocument, ofd.FileName);
						// patch up Next/Finish button
						OnUpdateUI(null);
					}
				}
				return true;
			}
			else
			{
				return base.OnControlClicked(c);
			}
		}

		///<summary>
		///Raised when the dialog has been activated (as opposed to shown, if modal).
		///</summary>
		///<remarks>You may implement this method to perform dynamic intialization activities.</remarks>
		///<param name="e"></param>
		protected override void OnDialogActivated(EventArgs e)
		{
			base.OnDialogActivated(e);
			if (WizardDialog != null)
			{
				WizardDialog.WizardSubheading = S.Get(50, "Reuse Previous Import Data..."); //$NON-NLS-1$
				// This page always proceeds to the project-info page, whether or not import data
				// was chosen.
				WizardDialog.SetNextPage("ProjectInfoFrameMaker"); //$NON-NLS-1$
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
			// Initialize your dialog here:
			base.OnDialogInit(e);
		}

		///<summary>Perform additional tasks that "render" the dialog visible.</summary> 
		///<param name="e"></param>
		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible (e);
		}

		///<summary> CONTROL helper: This will be called when any non-button control is changed that has a <see cref="IndexSelectionType"/>'d attribute.</summary> 
		///<param name="c"></param>
		///<remarks>
		///The system calls this virtual method when any control with a InterfaceEvent or IndexSelectionType 
		///attribute is changed within the dialog.  In free form layouts, you may also use the listbox
		///as a way of storing and translating your radiobutton settings.
		///</remarks>
		protected override void OnSelectedIndexChanged(Control c)
		{
			// Respond to control value here:
			base.OnSelectedIndexChanged(c);
		}

		///<summary> CONTROL helper: This will be called when enabling / disabling controls at the conclusion of any changes to the dialog.</summary> 
		///<param name="c"></param>
		protected override void OnUpdateUI(Control c)
		{
			// Respond to control value here:
			base.OnUpdateUI(c);
		}

		///<summary>
		///Perform additional validation of the user interface state immediately before accepting all settings.
		///</summary>
		/// <remarks>
		/// Set e.Cancel = true to keep the dialog open.
		/// </remarks>
		protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
		{
			if (WizardDialog != null)
			{
				// Going back skips file validation so the user can leave the page with an empty or
				// bad path.
				if (WizardDialog.IsGoingBack)
				{
					base.OnValidateInput (e);
					return;
				}
				// While the wizard is closing, neither file validation nor the base validation
				// runs.
				if (WizardDialog.InClosing)
				{
					return;
				}
			}

			// Stops here when the file check fails, keeping the page open before any load is
			// tried.
			if (!ValidateExistingFile(sync_attribute_ImportDocument, true, S.Get(51, "Import Data File"))) //$NON-NLS-1$
			{
				e.Cancel = true;
				return;
			}

			String importDocument = GetControlString(sync_attribute_ImportDocument);
			Url importDocumentUrl = new Url(importDocument);
			// The file object is created up front so its last error text can be reported if
			// loading fails.
			CatapultImportFrameFile importDocumentFile = new CatapultImportFrameFile(null);
			// An empty path skips loading, so the root dialog's import document is left untouched
			// and the import starts from scratch.
			if (!importDocumentUrl.IsEmpty)
			{
				if (!importDocumentFile.TryLoad(importDocumentUrl, false))
				{
					// The failure message carries the loader's last exception text and keeps the
					// page open.
					UA.Format(S.Get(52, "Failed to load import document [{0}]"), importDocumentFile.LastExceptionString); //$NON-NLS-1$
					UA.ReportException();
					e.Cancel = true;
					return;
				}
				else
				{
					((IFrameImportDialog)RootDialog).ImportDocument = importDocumentFile;
				}
			}

			base.OnValidateInput (e);
		}
	}
}
