// CatapultFrameImportUserInterfaceKit
// TELTATRO.CatapultFrameImportUserInterfaceKit
// ImportMapStylesDialogPage.cs

using TELTATRO;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;
using TELTATRO.MifKit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit {
    public class ImportMapStylesDialogPage : Dialog {
        /// <summary>
        /// Holds the dictionary taken from the import document's map for this page's type on the
        /// last activation, keyed by source style name with a "tag.class" target as value. It stays
        /// null until an activation outside preview mode finds an import document. MapStyle,
        /// UnmapStyle and OnSetPath all write into it.
        /// </summary>
        private IDictionary<string, string> mImportMap;
        private CustomWebBrowser mBrowser;
        /// <summary>
        /// First segment of the property paths that MapStyle and UnmapStyle record, and that
        /// OnSetPath matches. Only the parameterless constructor leaves it null, and
        /// InitLocalizedStrings checks for that null to decide whether to set the generic title.
        /// </summary>
        private string mPathPrefix;

        private CustomWebBrowser mFramePreviewBrowser;
        /// <summary>
        /// Chooses which import map, source style list, target tag set, wizard next page and frame
        /// preview this page uses.
        /// </summary>
        private StyleMapType mMapType;
        /// <summary>
        /// Set by GetStylesheet on each list load and read by UpdatePreview, which looks up the
        /// cross-reference format in it.
        /// </summary>
        private CssStylesheet mStylesheet;

        private System.ComponentModel.IContainer components = null;


        private TELTATRO.AppKit.CustomDataGridView mTable;
        private TELTATRO.AppKit.CustomDataGridView mTargetTable;
        private GroupBox mFramePreview;
        private GroupBox mPreview;
        private Button mMap;
        private Button mUnmap;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel mRightPanel;
        private TableLayoutPanel mLeftPanel;

        /// <summary>
        /// Leaves mMapType at its default and mPathPrefix null, so the page keeps the generic title
        /// set in InitLocalizedStrings.
        /// </summary>
        public ImportMapStylesDialogPage() {
            this.InitializeComponent();

            // The two panels go into a vertical splitter only when a shared application instance
            // exists; otherwise they keep the layout from InitializeComponent.
            if (TELTATRO.AppKit.Application.Shared != null) {
                this.WrapInVerticalSplitter(this.mLeftPanel, this.mRightPanel);
            }
        }

        public override void InitLocalizedStrings() {
            base.InitLocalizedStrings();

            this.mFramePreview.Text = S.Get(72, "Preview");
            this.mPreview.Text = S.Get(72, "Preview");
            this.mMap.Text = S.Get(83, "Map");
            this.mUnmap.Text = S.Get(84, "Unmap");
            // A page made for a map type keeps the title its constructor chose.
            if (this.mPathPrefix == null) {
                this.Text = S.Get(85, "Paragraph Style Mapping");
            }
        }

        /// <summary>
        /// Each map type gets its own title and path prefix. Any value other than Paragraph, Table
        /// or XRef falls through to the character title and the "character-map" prefix.
        /// </summary>
        public ImportMapStylesDialogPage(StyleMapType type) {
            this.mMapType = type;

            this.InitializeComponent();

            if (this.mMapType == StyleMapType.Paragraph) {
                this.Text = S.Get(149, "Paragraph Styles");
                this.mPathPrefix = "paragraph-map";
            } else if (this.mMapType == StyleMapType.Table) {
                this.Text = S.Get(150, "Table Styles");
                this.mPathPrefix = "table-map";
            } else if (this.mMapType == StyleMapType.XRef) {
                this.Text = S.Get(151, "Cross-Reference Styles");
                this.mPathPrefix = "xref-map";
            } else {
                this.Text = S.Get(152, "Character Styles");
                this.mPathPrefix = "character-map";
            }

            if (TELTATRO.AppKit.Application.Shared != null) {
                this.WrapInVerticalSplitter(this.mLeftPanel, this.mRightPanel);
            }
        }

        /// <summary>
        /// Map and Unmap clicks are handled here and report true, so the base class does not
        /// process them again. Every other control goes to the base handler.
        /// </summary>
        protected override bool OnControlClicked(Control c) {
            if (c == this.mMap) {
                this.MapStyle();
                return true;
            }

            if (c == this.mUnmap) {
                this.UnmapStyle();
                return true;
            }

            return base.OnControlClicked(c);
        }

        /// <summary>
        /// Runs on every activation. It rebinds mImportMap to the matching import document map,
        /// sets the wizard subheading and next page, and refills both tables. Both previews are
        /// refreshed at the end. In preview mode the map and lists are left untouched.
        /// </summary>
        protected override void OnDialogActivated(EventArgs e) {
            base.OnDialogActivated(e);

            // The chosen dialog must implement IFrameImportDialog, because each branch below casts
            // to it without a check.
            Dialog rootDialog = (this.WizardDialog == null) ? this.RootDialog : this.WizardDialog;

            if (this.mMapType == StyleMapType.Paragraph) {

                if (!this.PreviewMode) {
                    IFrameImportDialog frameDialog = (IFrameImportDialog)rootDialog;

                    if (frameDialog.ImportDocument != null) {
                        this.mImportMap = frameDialog.ImportDocument.ParagraphStylesMap;
                    }
                }

                if (this.WizardDialog != null) {
                    this.WizardDialog.ParentWizard.WizardSubheading = S.Get(74, "Paragraph Style Mapping...");
                    // The next page names chain the pages: paragraph, then character, then
                    // cross-reference.
                    this.WizardDialog.ParentWizard.SetNextPage("MapStylesCharFrameMaker");
                }

                // Both tables are rebuilt on every activation, so they match the import map after
                // going back and forward in the wizard, and after OnSetPath reruns activation.
                if (!this.PreviewMode) {
                    this.LoadParagraphCSS();
                    this.LoadParagraphFrame();
                }
            } else if (this.mMapType == StyleMapType.Character) {

                if (!this.PreviewMode) {
                    IFrameImportDialog frameDialog = (IFrameImportDialog)rootDialog;

                    if (frameDialog.ImportDocument != null) {
                        this.mImportMap = frameDialog.ImportDocument.CharacterStyleMap;
                    }
                }

                if (this.WizardDialog != null) {
                    this.WizardDialog.ParentWizard.WizardSubheading = S.Get(75, "Character Style Mapping...");
                    this.WizardDialog.ParentWizard.SetNextPage("MapStylesXRefFrameMaker");
                    this.WizardDialog.ParentWizard.FinishAction = "Import";
                }

                if (!this.PreviewMode) {
                    this.LoadCharacterCSS();
                    this.LoadCharacterFrame();
                }
            } else if (this.mMapType == StyleMapType.XRef) {

                if (!this.PreviewMode) {
                    IFrameImportDialog frameDialog = (IFrameImportDialog)rootDialog;

                    if (frameDialog.ImportDocument != null) {
                        this.mImportMap = frameDialog.ImportDocument.XRefStylesMap;
                    }
                }

                if (this.WizardDialog != null) {
                    this.WizardDialog.ParentWizard.WizardSubheading = S.Get(76, "X-Ref Style Mapping...");
                    this.WizardDialog.ParentWizard.SetNextPage(null);
                    this.WizardDialog.ParentWizard.FinishAction = "Import";
                }

                if (!this.PreviewMode) {
                    this.LoadXRefCSS();
                    this.LoadXRefFrame();
                }
            }

            // Both previews are refreshed even in preview mode. UpdateFramePreview returns early
            // in that mode; UpdatePreview does not.
            this.UpdateFramePreview();
            this.UpdatePreview();
        }

        /// <summary>
        /// Sets up both grids and creates the two preview browsers.
        /// </summary>
        protected override void OnDialogInit(EventArgs e) {
            base.OnDialogInit(e);

            // Existing columns mean the page was already set up. Returning here stops duplicate
            // columns, a second CellDoubleClick handler and extra browsers on a repeated init.
            if (this.mTable.Columns.Count > 0) return;

            this.mTable.AllowUserToDeleteRows    = false;
            this.mTable.AllowUserToResizeColumns = false;
            this.mTable.AllowUserToAddRows       = false;
            this.mTable.AllowUserToResizeRows    = false;
            // The source grid allows several selected rows, so one Map click can assign a single
            // target to many source styles. The target grid allows only one.
            this.mTable.MultiSelect              = true;
            this.mTable.RowHeadersVisible        = false;
            this.mTable.BackgroundColor          = Color.White;
            this.mTable.GridColor                = this.mTable.BackgroundColor;
            this.mTable.SelectionMode            = DataGridViewSelectionMode.FullRowSelect;

            this.mTable.Columns.Clear();

            // Column 0 is "SourceStyle" and UpdateFramePreview reads it by index. The names
            // "SourceStyle" and "TargetStyle" are the keys that LoadUsedStyles, MapStyle, SetMap
            // and UnmapStyle use.
            DataGridViewTextBoxColumn srcCol     = new DataGridViewTextBoxColumn();
            srcCol.Name                          = "SourceStyle";
            srcCol.HeaderText                    = S.Get(77, "FrameMaker Style");
            srcCol.MinimumWidth                  = 140;
            srcCol.ReadOnly                      = true;
            srcCol.AutoSizeMode                  = DataGridViewAutoSizeColumnMode.AllCells;
            this.mTable.Columns.Add(srcCol);

            DataGridViewTextBoxColumn dstCol     = new DataGridViewTextBoxColumn();
            dstCol.Name                          = "TargetStyle";
            dstCol.HeaderText                    = Branding.GetBrandedString(S.Get(78, "Flare Style"));
            dstCol.ReadOnly                      = true;
            dstCol.AutoSizeMode                  = DataGridViewAutoSizeColumnMode.Fill;
            this.mTable.Columns.Add(dstCol);

            this.mTargetTable.AllowUserToDeleteRows    = false;
            this.mTargetTable.AllowUserToResizeColumns = false;
            this.mTargetTable.AllowUserToAddRows       = false;
            this.mTargetTable.AllowUserToResizeRows    = false;
            this.mTargetTable.MultiSelect              = false;
            this.mTargetTable.RowHeadersVisible        = false;
            this.mTargetTable.BackgroundColor          = Color.White;
            this.mTargetTable.GridColor                = this.mTargetTable.BackgroundColor;
            this.mTargetTable.SelectionMode            = DataGridViewSelectionMode.FullRowSelect;
            // The handler is attached only here, behind the column guard, so it runs once per
            // double click.
            this.mTargetTable.CellDoubleClick         += this.mTargetTable_CellDoubleClick;

            this.mTargetTable.Columns.Clear();

            DataGridViewTextBoxColumn targetCol        = new DataGridViewTextBoxColumn();
            targetCol.Name                             = "TargetStyle";
            targetCol.HeaderText                       = Branding.GetBrandedString(S.Get(79, "Flare Styles"));
            targetCol.ReadOnly                         = true;
            targetCol.AutoSizeMode                     = DataGridViewAutoSizeColumnMode.Fill;
            this.mTargetTable.Columns.Add(targetCol);

            this.mFramePreviewBrowser = new CustomWebBrowser();
            this.mFramePreviewBrowser.Dock = DockStyle.Fill;
            this.mFramePreviewBrowser.BorderStyle = BorderStyle.None;
            this.mFramePreviewBrowser.AutoSize = true;
            this.mFramePreviewBrowser.MinimumSize = new Size(0,100);

            this.mFramePreview.Controls.Add(this.mFramePreviewBrowser);

            this.mBrowser                 = new CustomWebBrowser();
            this.mBrowser.Dock            = DockStyle.Fill;
            this.mBrowser.BorderStyle     = BorderStyle.None;
            this.mBrowser.AutoSize        = true;
            this.mBrowser.MinimumSize     = new Size(0,100);

            this.mPreview.Controls.Add(this.mBrowser);
        }

        protected override void OnDialogVisible(EventArgs e) {
            base.OnDialogVisible(e);
        }

        /// <summary>
        /// A selection in the source grid drives the frame preview, and a selection in the target
        /// grid drives the stylesheet preview.
        /// </summary>
        protected override void OnSelectedIndexChanged(Control c) {
            base.OnSelectedIndexChanged(c);

            if (c == this.mTable) {
                this.UpdateFramePreview();
            } else if (c == this.mTargetTable) {
                this.UpdatePreview();

            }
        }

        protected override void OnSetPath(PropertyPath path, object val) {
            // Segment 1 is the source style name, matching the DialogPropertyPath(mPathPrefix, s)
            // built in MapStyle and UnmapStyle. For example, "paragraph-map" / "Body" with the
            // value "p.note" maps Body to p.note.
            if (path.TryGetAt(0) == this.mPathPrefix) {
                // A change under this page's own prefix, such as a Map or Unmap being replayed
                // through the property path, is applied to the import map (null removes the
                // mapping), then activation reruns so both tables are rebuilt from the current
                // import map instead of patching individual rows.
                if (val == null) {
                    this.mImportMap.Remove(path.TryGetAt(1));
                } else {
                    // A non-string value becomes null through the as cast. That stores a null
                    // mapping instead of removing the key.
                    this.mImportMap[path.TryGetAt(1)] = val as string;
                }
                this.OnDialogActivated(new EventArgs());
            } else {
                base.OnSetPath(path, val);
            }
        }

        /// <summary>
        /// Map needs at least one source row and exactly one target row, while Unmap needs only
        /// source rows. For example, three source rows with no target selected leaves Map disabled
        /// and Unmap enabled.
        /// </summary>
        protected override void OnUpdateUI(Control c) {
            base.OnUpdateUI(c);

            this.mMap.Enabled   = (this.mTable.SelectedRows.Count > 0) && 
                                  (this.mTargetTable.SelectedRows.Count == 1);
            this.mUnmap.Enabled = (this.mTable.SelectedRows.Count > 0);
        }

        /// <summary>
        /// Moving back in a wizard still runs base validation. Closing a wizard skips validation
        /// entirely. Outside a wizard, base validation always runs.
        /// </summary>
        protected override void OnValidateInput(CancelEventArgs e) {
            if (this.WizardDialog != null) {
                if (this.WizardDialog.IsGoingBack) {
                    base.OnValidateInput(e);
                    return;
                }
                if (this.WizardDialog.InClosing) {
                    return;
                }
            }

            base.OnValidateInput(e);
        }

        private void mTargetTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            // Header cells report RowIndex -1 and are ignored. Checking mMap.Enabled applies the
            // same selection rule as the button before mapping through the same click path.
            if (e.RowIndex >= 0 && this.mMap.Enabled) {
                this.OnControlClicked(this.mMap);
            }
        }

        /// <summary>
        /// Fills the target grid with entries for inline HTML tags found in the current stylesheet.
        /// </summary>
        protected void LoadCharacterCSS() {
            this.ClearList(this.mTargetTable);

            CssStylesheet sheet = this.GetStylesheet();

            string[] tags = new string[] { "span", "a", "b", "i", "u", "sub", "sup", "code", "cite", "strong", "big", "small" };

            this.LoadStyles(sheet, tags);
        }

        /// <summary>
        /// Refills the source grid from the character styles the import document uses. Without an
        /// import document the grid is left empty.
        /// </summary>
        protected void LoadCharacterFrame() {
            IFrameImportDialog frameDialog = (IFrameImportDialog)((this.WizardDialog == null) ? this.RootDialog : this.WizardDialog);

            this.ClearList(this.mTable);

            if (frameDialog.ImportDocument != null) {
                StringList usedStyles = frameDialog.ImportDocument.UsedCharacterStyles;

                this.LoadUsedStyles(usedStyles);
            }
        }


        /// <summary>
        /// Fills the target grid with entries for block-level HTML tags.
        /// </summary>
        protected void LoadParagraphCSS() {
            this.ClearList(this.mTargetTable);

            CssStylesheet sheet = this.GetStylesheet();

            string[] tags = new string[] { "p", "h1", "h2", "h3", "h4", "h5", "h6", "div", "blockquote", "pre" };

            this.LoadStyles(sheet, tags);
        }

        /// <summary>
        /// Refills the source grid from the document's paragraph styles. Without an import document
        /// the grid is left empty.
        /// </summary>
        protected void LoadParagraphFrame() {
            IFrameImportDialog frameDialog = (IFrameImportDialog)((this.WizardDialog == null) ? this.RootDialog : this.WizardDialog);

            this.ClearList(this.mTable);

            if (frameDialog.ImportDocument != null) {
                StringList usedStyles = frameDialog.ImportDocument.UsedParagraphStyles;

                this.LoadUsedStyles(usedStyles);
            }
        }

        protected void LoadXRefCSS() {
            this.ClearList(this.mTargetTable);

            var sheet = GetStylesheet();

            // Cross-reference targets are built from this one namespaced element name only.
            string[] tags = new[] { "TorbeTra:xref" };

            this.LoadStyles(sheet, tags);
        }

        /// <summary>
        /// Refills the source grid from the document's cross-reference styles. Without an import
        /// document the grid is left empty.
        /// </summary>
        protected void LoadXRefFrame() {
            IFrameImportDialog frameDialog = (IFrameImportDialog)((this.WizardDialog == null) ? this.RootDialog : this.WizardDialog);

            this.ClearList(this.mTable);

            if (frameDialog.ImportDocument != null) {
                StringList usedStyles = frameDialog.ImportDocument.UsedXRefStyles;

                this.LoadUsedStyles(usedStyles);
            }
        }

        /// <summary>
        /// Reads the stylesheet location from the root dialog's property bag. When it is set, the
        /// method builds a new CssStylesheet and loads it from that location. When it is empty, it
        /// returns an empty stylesheet. The result is stored in mStylesheet for UpdatePreview.
        /// </summary>
        protected CssStylesheet GetStylesheet() {
            this.mStylesheet = null;

            string s = this.RootDialog.PropertyBag.GetString(new PropertyPath("attribute", "Stylesheet"));

            if (!String.IsNullOrEmpty(s)) {
                // The location may be relative or absolute.
                Url url = new Url(s, UrlParseOptions.Default, UriKind.RelativeOrAbsolute);

                if (this.mStylesheet != null && this.mStylesheet.SourceUrl.Equals(url)) {
                    return this.mStylesheet;
                }

                this.mStylesheet = new CssStylesheet();

                // The TryLoad result is not checked, so a sheet that did not load is still stored
                // and returned.
                this.mStylesheet.TryLoad(url);

                return this.mStylesheet;
            } else {
                if (this.mStylesheet == null) {
                    this.mStylesheet = new CssStylesheet();
                }

                return this.mStylesheet;
            }
        }

        /// <summary>
        /// Builds the target list for the given tags. With the preserve-source-styles flag off,
        /// each tag adds its bare name, its placeholder "(FrameMaker Style)" class and every class
        /// the sheet defines for it. With the flag on, only the placeholder entry is added. For
        /// example, tags p and h1, flag off, with p rules using classes note and warn: the entries
        /// are p, p.(placeholder), p.note, p.warn, h1 and h1.(placeholder).
        /// </summary>
        protected void LoadStyles(CssStylesheet sheet, IEnumerable<string> ptags) {
            StringList sl = new StringList();

            foreach (string tag in ptags) {
                List<CssRulesetItem> rItems = new List<CssRulesetItem>();

                if (!this.RootDialog.PropertyBag.GetBoolean("attribute_PreserveSourceStyles", false)) {
                    sl.Add(tag);

                    rItems = sheet.CollectRules(tag, 0, -1);
                }

                sl.Add(tag + ".(FrameMaker Style)");

                // rItems stays empty when the flag is on, so classes are collected only for tags
                // that have matching rules in the sheet.
                if (rItems.Count > 0) {
                    StringList cssClasses = new StringList();

                    sheet.CollectClasses(tag, cssClasses);

                    foreach (string cls in cssClasses) {
                        sl.Add(tag + "." + cls);
                    }
                }
            }

            // Entries from all tags are sorted as one list before filling the grid.
            sl.Sort();

            this.AddList(this.mTargetTable, sl, true);
        }

        /// <summary>
        /// Adds one source row per used style, in sorted order. A row whose name already has an
        /// entry in mImportMap shows that target through SetMap; other rows keep an empty target
        /// cell.
        /// </summary>
        protected void LoadUsedStyles(StringList usedStyles) {
            usedStyles.Sort();

            foreach (string s in usedStyles) {
                DataGridViewRow row = this.AddRow(this.mTable);

                row.Cells["SourceStyle"].Value = s;

                if (this.mImportMap.ContainsKey(s)) {
                    string styleMap = this.mImportMap[s];

                    this.SetMap(row, styleMap);
                }
            }
        }

        /// <summary>
        /// Applies the single selected target to every selected source row. For each row it updates
        /// the display, records an operation under mPathPrefix and the source name, and then stores
        /// the mapping. The caller must ensure exactly one target row is selected; OnUpdateUI and
        /// the double-click check enforce this.
        /// </summary>
        protected void MapStyle() {
            string targetMap = this.mTargetTable.SelectedRows[0].Cells["TargetStyle"].Value as string;

            foreach (DataGridViewRow row in this.mTable.SelectedRows) {
                string s = row.Cells["SourceStyle"].Value as string;

                this.SetMap(row, targetMap);

                var path = new DialogPropertyPath(this.mPathPrefix, s);

                this.RunOperation(path, targetMap, string.Format(S.Get(153, "Map {0}"), s));

                // Replaces any earlier target for this source name.
                this.mImportMap[s] = targetMap;
            }
        }

        /// <summary>
        /// The cell Tag keeps the full mapped value, while Value holds the displayed text. With the
        /// placeholder class, the display uses the source style name as the class. For example,
        /// source "Body" mapped to "p.(FrameMaker Style)" shows "p.Body" and keeps the original in
        /// Tag. "p.note" is shown unchanged.
        /// </summary>
        protected void SetMap(DataGridViewRow row, string mapped) {
            string cssClass = "";
            string cssTag = StringHelpers.SplitTagAndClass(mapped, ref cssClass);
            string lastPart = mapped;

            if (cssClass == "(FrameMaker Style)") {
                // If the source cell is null, the ?. yields null and the display becomes just the
                // tag and a dot, for example "p.".
                lastPart = cssTag + "." + row.Cells["SourceStyle"].Value?.ToString();
            }

            row.Cells["TargetStyle"].Tag = mapped;
            row.Cells["TargetStyle"].Value = lastPart;
        }

        /// <summary>
        /// Clears both display and Tag on each selected row. It records an operation with a null
        /// value, which OnSetPath treats as removal, and then drops the key from the import map.
        /// </summary>
        protected void UnmapStyle() {
            foreach (DataGridViewRow row in this.mTable.SelectedRows) {
                string s = row.Cells["SourceStyle"].Value as string;

                row.Cells["TargetStyle"].Value = null;
                row.Cells["TargetStyle"].Tag   = null;

                var path = new DialogPropertyPath(this.mPathPrefix, s);

                this.RunOperation(path, null, string.Format(S.Get(154, "Unmap {0}"), s));

                this.mImportMap.Remove(s);
            }
        }

        /// <summary>
        /// Passes the first selected source style, or null when nothing is selected, to the helper
        /// for this map type. Table and other types call no helper, and preview mode skips the
        /// update entirely.
        /// </summary>
        protected void UpdateFramePreview() {
            if (!this.PreviewMode) {
                IFrameImportDialog frameDialog = (IFrameImportDialog)((this.WizardDialog == null) ? this.RootDialog : this.WizardDialog);

                string stl = null;

                if (this.mTable.SelectedRows.Count > 0) stl = this.mTable.SelectedRows[0].Cells[0].Value as string;

                if (this.mMapType == StyleMapType.Paragraph) {
                    FramePreviewHelper.UpdateParagraphFramePreview(frameDialog, this.mFramePreviewBrowser, stl);
                } else if (this.mMapType == StyleMapType.Character) {
                    FramePreviewHelper.UpdateCharacterFramePreview(frameDialog, this.mFramePreviewBrowser, stl);
                } else if(this.mMapType == StyleMapType.XRef) {
                    FramePreviewHelper.UpdateXRefFramePreview(frameDialog, this.mFramePreviewBrowser, stl);
                }
            }
        }

        /// <summary>
        /// Renders the selected target as one element with its tag and class inside a page linked
        /// to the stylesheet. For example, "p.note" becomes a p element with class 'note' holding
        /// the sample text. With no selection the browser shows the no-selection text instead.
        /// </summary>
        protected void UpdatePreview() {
            if (this.mTargetTable.SelectedRows.Count == 0) {
                this.mBrowser.DocumentText = NoSelectionText;
                return;
            }

            string stl = this.mTargetTable.SelectedRows[0].Cells[0].Value as string;
            string cssClass = null;

            string cssTag = TELTATRO.CoreKit.StringHelpers.SplitTagAndClass(stl, ref cssClass);

            string cssPath = this.RootDialog.PropertyBag.GetString("attribute_Stylesheet");
            string sampleText = S.Get(19, "Big Red Dog");
            Url cssUrl = new Url(cssPath, UrlParseOptions.Default, UriKind.RelativeOrAbsolute);

            // For cross-references the sample text is the sheet's "mc-format" value for that
            // selector, falling back to a "format not set" message.
            if (this.mMapType == StyleMapType.XRef) {
                sampleText = this.mStylesheet.LookupString(new CssSelectorItem(cssTag, cssClass), "mc-format", S.Get(155, "(format not set)"));
            }

            // The page is written as UTF-16. Flushing before resetting the position to 0 ensures
            // WriteToDisk copies the whole page from the start.
            using(MemoryStream ms = new MemoryStream()) {
                using (StreamWriter sw = new StreamWriter(ms, Encoding.Unicode)) {
                    sw.WriteLine("<html>");
                    sw.WriteLine(String.Format("<head><link rel='stylesheet' href='{0}'></link></head>", cssUrl.ToString()));
                    sw.WriteLine("<body>");
                    sw.WriteLine(String.Format("<{0} href='javascript:' class='{1}'>{2}</{0}>", cssTag, cssClass, sampleText));
                    sw.WriteLine("</body>");
                    sw.WriteLine("</html>");
                    sw.Flush();

                    ms.Position = 0;

                    // The temporary file is created once and reused, so each refresh overwrites
                    // the same file before the browser navigates to it.
                    if(this.TempUrl == null) {
                        this.TempUrl = Url.GenerateTemporary("htm");
                    }

                    TELTATRO.CoreKit.FileSystem.Shared.WriteToDisk(ms, this.TempUrl);

                    mBrowser.Navigate(this.TempUrl.ToString());
                }
            }
        }

        /// <summary>
        /// Disposes designer components only on explicit disposal, then lets the base class release
        /// the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && ( this.components != null )) {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The left panel holds the source grid above its frame preview group.
        /// The right panel holds a button column beside the target grid, with the stylesheet
        /// preview group below the grid. The default title set here is replaced by the typed
        /// constructor or by InitLocalizedStrings.
        /// </summary>
        private void InitializeComponent() {
            StringFormat stringFormat1 = new StringFormat();
            StringFormat stringFormat2 = new StringFormat();
            this.mTable = new TELTATRO.AppKit.CustomDataGridView();
            this.mTargetTable = new TELTATRO.AppKit.CustomDataGridView();
            this.mFramePreview = new System.Windows.Forms.GroupBox();
            this.mPreview = new System.Windows.Forms.GroupBox();
            this.mMap = new System.Windows.Forms.Button();
            this.mUnmap = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mRightPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mLeftPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.mTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTargetTable)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.mRightPanel.SuspendLayout();
            this.mLeftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTable
            // 
            this.mTable.AllowUserToAddRows = false;
            this.mTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.mTable.AutoCommitCheckBoxes = false;
            this.mTable.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mTable.AutoSaveSettings = true;
            this.mTable.AutoSelectOnRightClick = true;
            this.mTable.BackgroundColor = System.Drawing.Color.White;
            this.mTable.BorderColor = System.Drawing.Color.DarkGray;
            this.mTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mTable.DisplayRowIndeces = false;
            this.mTable.HandleClipboardCommands = true;
            this.mTable.InLoadValue = 0;
            this.mTable.KeySearchColumnIndex = 0;
            this.mTable.Language = null;
            this.mTable.ListValueColumn = null;
            this.mTable.Location = new System.Drawing.Point(3, 3);
            this.mTable.Name = "mTable";
            this.mTable.RemoveRowsOnDelete = false;
            this.mTable.RemoveSelectedRowsOnDelete = false;
            stringFormat1.Alignment = System.Drawing.StringAlignment.Far;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            this.mTable.RowIndexFormat = stringFormat1;
            this.mTable.RowIndexFormatRightMargin = 5;
            this.mTable.SaveColumnOrder = true;
            this.mTable.SaveUniqueColumnOrder = true;
            this.mTable.ShowColumnHeaderContextMenu = false;
            this.mTable.Size = new System.Drawing.Size(184, 223);
            this.mTable.SupportsFind = false;
            this.mTable.SupportsReplace = false;
            this.mTable.SyncXml = false;
            this.mTable.SyncXmlChild = "Node";
            this.mTable.SyncXmlFromChildValues = false;
            this.mTable.SyncXmlRoot = "Root";
            this.mTable.TabIndex = 0;
            this.mTable.UpdateSelectedCheckBoxesInBulk = false;
            this.mTable.WithinInit = false;
            // 
            // mTargetTable
            // 
            this.mTargetTable.AllowUserToAddRows = false;
            this.mTargetTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.mTargetTable.AutoCommitCheckBoxes = false;
            this.mTargetTable.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mTargetTable.AutoSaveSettings = true;
            this.mTargetTable.AutoSelectOnRightClick = true;
            this.mTargetTable.BackgroundColor = System.Drawing.Color.White;
            this.mTargetTable.BorderColor = System.Drawing.Color.DarkGray;
            this.mTargetTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mTargetTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mTargetTable.DisplayRowIndeces = false;
            this.mTargetTable.HandleClipboardCommands = true;
            this.mTargetTable.InLoadValue = 0;
            this.mTargetTable.KeySearchColumnIndex = 0;
            this.mTargetTable.Language = null;
            this.mTargetTable.ListValueColumn = null;
            this.mTargetTable.Location = new System.Drawing.Point(103, 3);
            this.mTargetTable.Name = "mTargetTable";
            this.mTargetTable.RemoveRowsOnDelete = false;
            this.mTargetTable.RemoveSelectedRowsOnDelete = false;
            stringFormat2.Alignment = System.Drawing.StringAlignment.Far;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.Character;
            this.mTargetTable.RowIndexFormat = stringFormat2;
            this.mTargetTable.RowIndexFormatRightMargin = 5;
            this.mTargetTable.SaveColumnOrder = true;
            this.mTargetTable.SaveUniqueColumnOrder = true;
            this.mTargetTable.ShowColumnHeaderContextMenu = false;
            this.mTargetTable.Size = new System.Drawing.Size(246, 223);
            this.mTargetTable.SupportsFind = false;
            this.mTargetTable.SupportsReplace = false;
            this.mTargetTable.SyncXml = false;
            this.mTargetTable.SyncXmlChild = "Node";
            this.mTargetTable.SyncXmlFromChildValues = false;
            this.mTargetTable.SyncXmlRoot = "Root";
            this.mTargetTable.TabIndex = 2;
            this.mTargetTable.UpdateSelectedCheckBoxesInBulk = false;
            this.mTargetTable.WithinInit = false;
            // 
            // mFramePreview
            // 
            this.mFramePreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFramePreview.AutoSize = true;
            this.mFramePreview.Location = new System.Drawing.Point(3, 232);
            this.mFramePreview.Name = "mFramePreview";
            this.mFramePreview.Size = new System.Drawing.Size(184, 19);
            this.mFramePreview.TabIndex = 1;
            this.mFramePreview.TabStop = false;
            this.mFramePreview.Text = "Preview";
            // 
            // mPreview
            // 
            this.mPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPreview.AutoSize = true;
            this.mPreview.Location = new System.Drawing.Point(103, 232);
            this.mPreview.Name = "mPreview";
            this.mPreview.Size = new System.Drawing.Size(246, 19);
            this.mPreview.TabIndex = 3;
            this.mPreview.TabStop = false;
            this.mPreview.Text = "Preview";
            // 
            // mMap
            // 
            this.mMap.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.mMap.AutoSize = true;
            this.mMap.Location = new System.Drawing.Point(3, 85);
            this.mMap.Name = "mMap";
            this.mMap.Size = new System.Drawing.Size(88, 23);
            this.mMap.TabIndex = 0;
            this.mMap.Text = "Map";
            // 
            // mUnmap
            // 
            this.mUnmap.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mUnmap.AutoSize = true;
            this.mUnmap.Location = new System.Drawing.Point(3, 114);
            this.mUnmap.Name = "mUnmap";
            this.mUnmap.Size = new System.Drawing.Size(88, 23);
            this.mUnmap.TabIndex = 1;
            this.mUnmap.Text = "Unmap";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.mMap, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mUnmap, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(94, 223);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // mRightPanel
            // 
            this.mRightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mRightPanel.ColumnCount = 2;
            this.mRightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.mRightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mRightPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.mRightPanel.Controls.Add(this.mTargetTable, 1, 0);
            this.mRightPanel.Controls.Add(this.mPreview, 1, 1);
            this.mRightPanel.Location = new System.Drawing.Point(205, 12);
            this.mRightPanel.Name = "mRightPanel";
            this.mRightPanel.RowCount = 2;
            this.mRightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mRightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mRightPanel.Size = new System.Drawing.Size(352, 254);
            this.mRightPanel.TabIndex = 4;
            // 
            // mLeftPanel
            // 
            this.mLeftPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mLeftPanel.ColumnCount = 1;
            this.mLeftPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mLeftPanel.Controls.Add(this.mTable, 0, 0);
            this.mLeftPanel.Controls.Add(this.mFramePreview, 0, 1);
            this.mLeftPanel.Location = new System.Drawing.Point(12, 12);
            this.mLeftPanel.Name = "mLeftPanel";
            this.mLeftPanel.RowCount = 2;
            this.mLeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mLeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mLeftPanel.Size = new System.Drawing.Size(190, 254);
            this.mLeftPanel.TabIndex = 0;
            // 
            // ImportMapStylesDialogPage
            // 
            this.ClientSize = new System.Drawing.Size(569, 281);
            this.Controls.Add(this.mLeftPanel);
            this.Controls.Add(this.mRightPanel);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(490, 283);
            this.Name = "ImportMapStylesDialogPage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Paragraph Style Mapping";
            ((System.ComponentModel.ISupportInitialize)(this.mTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTargetTable)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.mRightPanel.ResumeLayout(false);
            this.mRightPanel.PerformLayout();
            this.mLeftPanel.ResumeLayout(false);
            this.mLeftPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
