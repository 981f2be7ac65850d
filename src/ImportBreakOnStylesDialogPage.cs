/*
 * Lets the user choose which paragraph styles from the import document become "New Topic" styles,
 * by moving them between two grids and previewing the selected style. Each time the page is
 * activated, LoadStyles refills the left grid from the document and UpdateFramePreview renders the
 * first selected style. The Add and Remove buttons, and double-clicks on either grid, all go
 * through OnControlClicked. Add and Remove rewrite the right grid, which is bound to the
 * "TopicStyles" property, and then call RunOperation. OnDialogInit must run before activation,
 * because it creates the columns and the preview browser that the later methods read.
 */
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultImportUserInterfaceKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit {
    public partial class ImportBreakOnStylesDialogPage : Dialog {

        /// <summary>
        /// Created and placed inside the preview group box in OnDialogInit, and passed to
        /// FramePreviewHelper on every preview update.
        /// </summary>
        private CustomWebBrowser mFramePreviewBrowser;

        public ImportBreakOnStylesDialogPage() {
            InitializeComponent();

            // 'New Topic' Styles Layout
            if (Application.Shared != null) {
                // Resizable layout
                WrapInVerticalSplitter(mUsedStyles, mRightPanel);
            }
        }

        public override void InitLocalizedStrings() {
            base.InitLocalizedStrings();

            // Each lookup passes the same English text that the designer sets as its fallback.
            mFramePreview.Text = S.Get(72, "Preview");
            this.Text = S.Get(73, "New Topic Styles");
        }

        public override DialogPropertyPath GetSyncName(System.Windows.Forms.Control c) {
            // 'New Topic' Styles Table
            if (c == mTopicStyles) {
                // Only the topic styles grid is bound to a property here; every other control uses
                // the base class's path.
                return new DialogPropertyPath("attribute", "TopicStyles");
            }

            return base.GetSyncName(c);
        }

        protected override bool OnControlClicked(System.Windows.Forms.Control c) {
            // Add Button
            if (c == mAdd) {
                Add();
                // Returning true marks the click as handled, so the base class does not process it
                // again.
                return true;
            }
            // Remove Button
            else if (c == mRemove) {
                Remove();
                return true;
            }

            return base.OnControlClicked(c);
        }

        protected override void OnDialogActivated(System.EventArgs e) {
            base.OnDialogActivated(e);

            if (WizardDialog != null) {
                WizardDialog.ParentWizard.WizardSubheading = S.Get(69, "'New Topic' Styles...");

				// Within the wizard, this page always continues to "OptionsFrameMaker".
				WizardDialog.ParentWizard.SetNextPage("OptionsFrameMaker");
            }

            // Reloading on every activation picks up a different import document if the user went
            // back and changed it; the preview runs afterwards so it sees the new rows.
            LoadStyles();

            UpdateFramePreview();
        }

        protected override void OnDialogInit(System.EventArgs e) {
            base.OnDialogInit(e);

            // Only init columns once for cases where we need to rerun the wizard
            if (mTopicStyles.Columns.Count > 0) {
                return;
            }

            // 'New Topic' Styles Table: Column Layout
            SetControlProperty(mTopicStyles, "valueList", true);
            SetControlProperty(mTopicStyles, "delimiter", "|");
            SetControlProperty(mTopicStyles, "valueColumn", "rowTag");

            // 'Used FrameMaker' Styles: Column Layout
            mUsedStyles.AllowUserToDeleteRows = false;
            mUsedStyles.AllowUserToResizeColumns = false;
            mUsedStyles.AllowUserToAddRows = false;
            mUsedStyles.AllowUserToResizeRows = false;
            mUsedStyles.MultiSelect = true;
            mUsedStyles.RowHeadersVisible = false;
            mUsedStyles.BackgroundColor = System.Drawing.Color.White;
            // Setting the grid lines to the background colour hides them, so the grid reads as a
            // plain list.
            mUsedStyles.GridColor = mUsedStyles.BackgroundColor;
            mUsedStyles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

            // Double Clicks
            mUsedStyles.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(mUsedStyles_CellDoubleClick);

            // Column Style
            System.Windows.Forms.DataGridViewTextBoxColumn c = new System.Windows.Forms.DataGridViewTextBoxColumn();
            // Add and Remove read cells by the name "Style", so this name must match in both
            // grids.
            c.Name = "Style";
            c.HeaderText = S.Get(70, "Used FrameMaker Styles");
            c.ReadOnly = true;
            c.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            mUsedStyles.Columns.Add(c);

            // 'New Topic' Styles: Column Layout
            mTopicStyles.AllowUserToDeleteRows = false;
            mTopicStyles.AllowUserToResizeColumns = false;
            mTopicStyles.AllowUserToAddRows = false;
            mTopicStyles.AllowUserToResizeRows = false;
            mTopicStyles.MultiSelect = true;
            mTopicStyles.RowHeadersVisible = false;
            mTopicStyles.BackgroundColor = System.Drawing.Color.White;
            mTopicStyles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            mTopicStyles.GridColor = mTopicStyles.BackgroundColor;

            // Double Clicks
            mTopicStyles.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(mTopicStyles_CellDoubleClick);

            // Column Style
            System.Windows.Forms.DataGridViewTextBoxColumn s = new System.Windows.Forms.DataGridViewTextBoxColumn();
            s.Name = "Style";
            s.HeaderText = S.Get(71, "'New Topic' Styles");
            s.ReadOnly = true;
            s.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            mTopicStyles.Columns.Add(s);

            // Buttons
            mAdd.ImageList = ExternalImageManager.Shared.GetImageList(new Url("resources:Images/MoveRight.bmp"));
            // Each button's image list is loaded from a single bitmap, so index 0 selects that
            // image.
            mAdd.ImageIndex = 0;

            mRemove.ImageList = ExternalImageManager.Shared.GetImageList(new Url("resources:Images/MoveLeft.bmp"));
            mRemove.ImageIndex = 0;

            // Preview Browser
            mFramePreviewBrowser = new CustomWebBrowser();
            mFramePreviewBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            mFramePreviewBrowser.AutoSize = true;
            mFramePreviewBrowser.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // The group box sizes itself to its content, so this minimum height keeps the preview
            // from collapsing.
            mFramePreviewBrowser.MinimumSize = new System.Drawing.Size(0, 100);

            mFramePreview.Controls.Add(mFramePreviewBrowser);
        }

        private void mUsedStyles_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e) {
            // A negative row index means a header cell was double-clicked, which is ignored.
            if (e.RowIndex < 0) {
                return;
            }

            // Add style
            OnControlClicked(mAdd);
        }

        private void mTopicStyles_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0) {
                return;
            }

            // Remove style
            OnControlClicked(mRemove);
        }

        protected override void OnDialogVisible(System.EventArgs e) {
            base.OnDialogVisible(e);
        }

        protected override void OnSelectedIndexChanged(System.Windows.Forms.Control c) {
            base.OnSelectedIndexChanged(c);

            // Update preview on used styles selection
            if (c == mUsedStyles) {
                UpdateFramePreview();
            }
        }

        protected override void OnSetPath(PropertyPath path, object val) {
            base.OnSetPath(path, val);
        }

        protected override void OnUpdateUI(System.Windows.Forms.Control c) {
            base.OnUpdateUI(c);

            // Buttons are enabled only while their source grid has a selection.
            mAdd.Enabled = mUsedStyles.SelectedRows.Count > 0;
            mRemove.Enabled = mTopicStyles.SelectedRows.Count > 0;
        }

        protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e) {
            if (WizardDialog != null) {
                // Going Back still runs the base validation, while closing the wizard skips
                // validation entirely.
                if (WizardDialog.IsGoingBack) {
                    base.OnValidateInput(e);
                    return; // Allow ourself to go Back
                } else if (WizardDialog.InClosing) {
                    return;
                }
            }

            base.OnValidateInput(e);
        }

        // Add selected 'Used FrameMaker' Styles to 'New Topic' Styles
        protected void Add() {
            // Merges the selected styles into the current bound list, sorts it, and replaces the
            // grid contents. For example, with bound list [Body, Heading1] and Heading1 and Title
            // selected, the result is [Body, Heading1, Title], with Heading1 and Title selected
            // afterwards.
            StringList boundList = GetList(mTopicStyles);

            // Add selected used styles to bound list
            StringList movedStyles = new StringList();
            foreach (System.Windows.Forms.DataGridViewRow row in mUsedStyles.SelectedRows) {
                string style = row.Cells["Style"].Value as string;
                movedStyles.Add(style);

                // We don't use AddUniqueCI here in case there is a Latin-i difference
                // in the custom config (the used doc is considered to have priority)
                boundList.AddUnique(style);
            }

            boundList.Sort();
            AddList(mTopicStyles, boundList, true);

            // Reselecting the moved styles enables Remove for them and shows the user what was
            // added.
            SetSelectedListItems(mTopicStyles, movedStyles);

            // Trigger sync build
            if (RootDialog.AcceptPropertyBag != null) {
                // Unlike in Remove, the sync only runs when the root dialog has an
                // AcceptPropertyBag.
                RunOperation(mTopicStyles);
            }
        }

        // Load 'Used FrameMaker Styles'
        protected void LoadStyles() {
            // Clearing first ensures that each activation does not stack rows on top of the
            // previous load.
            ClearList(mUsedStyles);

            try {
                if (!PreviewMode) {
                    // Get inputs
                    IFrameImportDialog dialog = (IFrameImportDialog)(WizardDialog == null ? RootDialog : WizardDialog);

                    if (dialog.ImportDocument != null) {
                        // Filter out TOC and index styles
                        StringList paraStyles = dialog.ImportDocument.UsedParagraphStyles;
                        paraStyles.Sort();

                        foreach (string p in paraStyles) {
							// The suffix check is case-sensitive, so "ChapterTOC" and "IndexIX"
							// are skipped, while "IXEntry" is kept.
							if (!p.EndsWith("TOC") && !p.EndsWith("IX")) {
								AddRow(mUsedStyles, p);
							}
                        }
                    }
                }
            } catch (System.Exception) {
                // Reading the document may fail, in which case the list stays empty.
            }
        }

        // Remove selected 'New Topic' Styles
        protected void Remove() {
            // Keep all unselected rows in list
            StringList keptList = new StringList();
            // Rebuilding the list from the unselected rows keeps their existing order, so no
            // re-sort is needed.
            foreach (System.Windows.Forms.DataGridViewRow row in mTopicStyles.Rows) {
                if (!row.Selected) {
                    string style = row.Cells["Style"].Value as string;
                    keptList.Add(style);
                }
            }

            // The grid is rewritten from the kept list rather than deleting rows one by one.
            AddList(mTopicStyles, keptList, true);

            // Trigger sync build
            RunOperation(mTopicStyles);
        }

        // Update Preview of 'Used FrameMaker Styles'
        protected void UpdateFramePreview() {
            if (!PreviewMode) {
                // Get inputs
                IFrameImportDialog dialog = (IFrameImportDialog)(WizardDialog == null ? RootDialog : WizardDialog);

                // If nothing is selected, clear preview
                if (mUsedStyles.SelectedRows.Count == 0) {
                    FramePreviewHelper.UpdateParagraphFramePreview(dialog, mFramePreviewBrowser, null);
                    return;
                }

                // With several rows selected, only the first entry of SelectedRows is previewed.
                string paraStyle = mUsedStyles.SelectedRows[0].Cells[0].Value as string;
                FramePreviewHelper.UpdateParagraphFramePreview(dialog, mFramePreviewBrowser, paraStyle);
            }
        }

        // Dispose of Custom Windows Forms Controls
        protected override void Dispose(bool disposing) {
            // The base call runs whether or not the designer container exists.
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
