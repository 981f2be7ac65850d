/*
 * Presents a page of options for topic continuation links, topic-size thresholds, filename length,
 * passthrough markers, image, table-style and equation handling, and works either on its own or as
 * a page inside a wizard. The constructor flags which controls keep their value or list items and
 * seeds the passthrough marker list. The base dialog then calls the overridden hooks (init,
 * visible, activated, update, click, validate), which share state only through the controls
 * themselves. OnUpdateUI enables each dependent control only while its checkbox is ticked.
 * OnControlClicked sends the two Edit buttons through a format editor. OnValidateInput checks the
 * numeric fields before the page may be left.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.CodeDom;
using TELTATRO;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;
using TELTATRO.CssKit.DOMCSS;
using TELTATRO.XmlStylesKit;
using TELTATRO.XmlStylesKit.Symbols;
using TELTATRO.XmlStylesKit.Translators;
using TELTATRO.XmlFormatKit;
using TELTATRO.XmlFormatUserInterfaceKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
   /// <summary>
   /// All behaviour comes from overriding hooks of the base Dialog; no method here is called
   /// directly by other code except through those hooks.
   /// </summary>
   public class ImportOptionsDialogPage : TELTATRO.AppKit.Dialog
   {
      /// <summary>
      /// Disposed in Dispose only when it is non-null.
      /// </summary>
      private System.ComponentModel.IContainer components;

      public ImportOptionsDialogPage()
      {
         InitializeComponent();

         // Must run after InitializeComponent, because the control fields are null until then. The
         // two link-format combos and the two threshold combos get both "savevalue" and
         // "saveitems", while the checkboxes get only "savevalue".
         SetControlProperty(sync_attribute_AddContinuedLinks, "savevalue", true);
         SetControlProperty(sync_attribute_AddContinuedFromLinks, "savevalue", true);
         SetControlProperty(sync_attribute_ContinuedLinkFormat, "saveitems", true);
         SetControlProperty(sync_attribute_ContinuedFromLinkFormat, "saveitems", true);
         SetControlProperty(sync_attribute_ContinuedLinkFormat, "savevalue", true);
         SetControlProperty(sync_attribute_ContinuedFromLinkFormat, "savevalue", true);
         SetControlProperty(sync_attribute_UseMaxCharLimit, "savevalue", true);
         SetControlProperty(sync_attribute_UseMinCharLimit, "savevalue", true);
         SetControlProperty(sync_attribute_MaxCharLimit, "savevalue", true);
         SetControlProperty(sync_attribute_MinCharLimit, "savevalue", true);
         SetControlProperty(sync_attribute_MaxCharLimit, "saveitems", true);
         SetControlProperty(sync_attribute_MinCharLimit, "saveitems", true);
         // The passthrough combo gets its entries from an item list object rather than from string
         // presets like the threshold combos.
         AddList(sync_attribute_PassthroughMarkerMethod, new PassthroughMarkerMethodDialogItemList(), true);
         SetControlProperty(sync_attribute_PassthroughMarkerMethod, "savevalue", true);

         SetControlProperty(sync_attribute_EnablePassthroughMarkers, "savevalue", true);
         SetControlProperty(sync_attribute_PreserveImageSize, "savevalue", true);
         SetControlProperty(sync_attribute_CreateTableStyleForTables, "savevalue", true);
         SetControlProperty(sync_attribute_ReimportTableStyles, "savevalue", true);

         SetControlProperty(sync_attribute_ConvertMathFullFormToMathML, "savevalue", true);
      }

      public override void InitLocalizedStrings()
      {
         base.InitLocalizedStrings();

         // Each text comes from S.Get with a numeric id and an English fallback. Identical
         // captions share an id: 26 for both format labels, 28 for both Edit buttons, 31 for both
         // threshold labels and 32 for all three "characters" labels.
         sync_attribute_AddContinuedLinks.Text = S.Get(24, "Add \"Topic Continued\" links when appropriate");
         sync_attribute_AddContinuedFromLinks.Text = S.Get(25, "Add \"Topic Continued From...\" links when appropriate");
         label1.Text = S.Get(26, "Cross-Reference Format:");
         label2.Text = S.Get(26, "Cross-Reference Format:");
         mEdit.Text = S.Get(28, "Edit...");
         mEditFrom.Text = S.Get(28, "Edit...");
         sync_attribute_UseMaxCharLimit.Text = S.Get(30, "Split Long Topics");
         label3.Text = S.Get(31, "Threshold:");
         label4.Text = S.Get(32, "characters");
         sync_attribute_UseMinCharLimit.Text = S.Get(62, "Avoid Creating 'Empty' Topics");
         label5.Text = S.Get(31, "Threshold:");
         label6.Text = S.Get(32, "characters");
         sync_attribute_AutoSync.Text = S.Get(171, "Auto-reimport before 'Generate Output'");
         mCharacterLabel.Text = S.Get(32, "characters");
         mFilenameLengthLabel.Text = S.Get(39, "Approximate Filename Length:");
         sync_attribute_EnablePassthroughMarkers.Text = S.Get(172, "Enable 'Passthrough' Markers");
         label8.Text = S.Get(159, "Passthrough Marker  Format:");
         sync_attribute_PreserveImageSize.Text = S.Get(165, "Preserve Image Size");
         sync_attribute_CreateTableStyleForTables.Text = S.Get(166, "Convert Table Styles");
         sync_attribute_ReimportTableStyles.Text = S.Get(173, "Reimport Table Styles");

         Text = S.Get(41, "Options");
         sync_attribute_AnchoredFrameHandling.Text = S.Get(174, "Anchored Frames With Images");
         mFlattenedImagesRadioButton.Text = S.Get(175, "Generate Flattened Images");
         mWithCalloutsRadioButton.Text = S.Get(176, "Generate Images With Callouts");
         mWithoutCalloutsRadioButton.Text = S.Get(29, "Generate Images Without Callouts");

         sync_attribute_ConvertMathFullFormToMathML.Text = S.Get(177, "Convert equations to MathML");
         // The group box caption uses id 179, while the layout panel inside it uses 174 with the
         // same fallback text.
         mAnchoredFrameHandling.Text = S.Get(179, "Anchored Frames With Images");
      }

      protected override bool OnControlClicked(Control c)
      {
         // The Edit button opens the format editor seeded with the combo's current text, so the
         // user edits the existing value rather than starting blank.
         if(c == mEdit) {
            using(EditFormatDialog dialog = new EditFormatDialog()) {
               dialog.XmlFormat = sync_attribute_ContinuedLinkFormat.Text;

               // Only an OK result writes back; Cancel leaves the combo untouched.
               if (dialog.Run(this) == DialogResult.OK) {
                  SetControl(sync_attribute_ContinuedLinkFormat, dialog.XmlFormat);
                  // After the new format is stored in the combo, the base operation is run for it
                  // and the enable state is refreshed.
                  RunOperation(sync_attribute_ContinuedLinkFormat);
                  OnUpdateUI(null);
               }
            }
            // Returning true skips the base handler and also skips the PreserveImageSize update
            // below, which applies only to other clicked controls.
            return true;
         }
         else if(c == mEditFrom) {
            using(EditFormatDialog dialog = new EditFormatDialog()) {
               dialog.XmlFormat = sync_attribute_ContinuedFromLinkFormat.Text;

               if (dialog.Run(this) == DialogResult.OK) {
                  SetControl(sync_attribute_ContinuedFromLinkFormat, dialog.XmlFormat);
                  RunOperation(sync_attribute_ContinuedFromLinkFormat);
                  OnUpdateUI(null);
               }
            }
            return true;
         }

         // Ties the Preserve Image Size checkbox to the callout choice: clicking "Generate Images
         // With Callouts" disables it, and picking either of the other two radio buttons enables
         // it again.
         sync_attribute_PreserveImageSize.Enabled = !mWithCalloutsRadioButton.Checked;

         return base.OnControlClicked(c);
      }

      protected override void OnDialogActivated(System.EventArgs e)
      {
         base.OnDialogActivated(e);

         // These steps happen only when hosted as a wizard page.
         if(WizardDialog != null) {
            // As a wizard page, it sets the subheading and names the page that follows.
            WizardDialog.ParentWizard.WizardSubheading = S.Get(23, "Options...");
            WizardDialog.ParentWizard.SetNextPage("SelectStylesheetFrameMaker");
         }

         // Repeats the rule from OnControlClicked so the checkbox matches a saved radio choice as
         // soon as the page is shown, before any click.
         sync_attribute_PreserveImageSize.Enabled = !mWithCalloutsRadioButton.Checked;
      }

      protected override void OnDialogInit(System.EventArgs e)
      {
         // The help button is attached to the right edge of the anchored-frame group box before
         // base initialisation runs.
         QuickHelpFlatButton b = CreateQuickHelpButton(mAnchoredFrameHandling, System.Windows.Forms.AnchorStyles.Right, null, QuickHelpIcon.Help);

         b.HelpText = S.Get(40, "This option is used to create images when anchored frames include text (such as callouts). Click the Help button for more information.");
         b.HelpSystemCSHID = "Anchored_Frames_with_Images";

         base.OnDialogInit(e);
      }

      protected override void OnDialogVisible(System.EventArgs e)
      {
         base.OnDialogVisible(e);

         // Runs only when no anchored-frame mode is stored. The default then comes from the
         // boolean "attribute_GenerateImages", which is treated as true when missing. True gives
         // "flattened" and false gives "withoutCallouts", matching the Tag values of the radio
         // buttons.
         if (string.IsNullOrEmpty(GetStringFromPropertyBag("attribute_AnchoredFrameHandling", string.Empty)))
         {
            if (GetBoolFromPropertyBag("attribute_GenerateImages", true))
            {
               SetControl(sync_attribute_AnchoredFrameHandling, "flattened");
            }
            else
            {
               SetControl(sync_attribute_AnchoredFrameHandling, "withoutCallouts");
            }
         }
      }

      protected override void OnLoadInitialRegistryItems(Control c)
      {
         // Fills the combo presets only for the two threshold combos and ignores any other
         // control: 1000 to 10000 for splitting, 50 to 3000 for the empty-topic limit.
         if (c == sync_attribute_MaxCharLimit) {
            AddList(sync_attribute_MaxCharLimit, "1000");
            AddList(sync_attribute_MaxCharLimit, "2000");
            AddList(sync_attribute_MaxCharLimit, "3000");
            AddList(sync_attribute_MaxCharLimit, "5000");
            AddList(sync_attribute_MaxCharLimit, "10000");
         }

         if (c == sync_attribute_MinCharLimit) {
            AddList(sync_attribute_MinCharLimit, "50");
            AddList(sync_attribute_MinCharLimit, "500");
            AddList(sync_attribute_MinCharLimit, "1000");
            AddList(sync_attribute_MinCharLimit, "2000");
            AddList(sync_attribute_MinCharLimit, "3000");
         }
      }

      protected override void OnSelectedIndexChanged(Control c)
      {
         base.OnSelectedIndexChanged(c);
      }

      protected override void OnUpdateUI(Control c)
      {
         base.OnUpdateUI(c);

         // Each dependent control follows its checkbox. For example, unticking Split Long Topics
         // greys out its threshold combo, and unticking the continued-links box disables both its
         // format combo and its Edit button.
         sync_attribute_ContinuedLinkFormat.Enabled = sync_attribute_AddContinuedLinks.Checked;
         sync_attribute_ContinuedFromLinkFormat.Enabled = sync_attribute_AddContinuedFromLinks.Checked;
         mEdit.Enabled = sync_attribute_AddContinuedLinks.Checked;
         mEditFrom.Enabled = sync_attribute_AddContinuedFromLinks.Checked;
         sync_attribute_MaxCharLimit.Enabled = sync_attribute_UseMaxCharLimit.Checked;
         sync_attribute_MinCharLimit.Enabled = sync_attribute_UseMinCharLimit.Checked;
         sync_attribute_PassthroughMarkerMethod.Enabled = sync_attribute_EnablePassthroughMarkers.Checked;
         // Reimport Table Styles is shown only when the page is not hosted in a wizard.
         sync_attribute_ReimportTableStyles.Visible = WizardDialog == null;
      }

      protected override void OnValidateInput(CancelEventArgs e)
      {
         // In a wizard, going back skips this page's own checks but still runs the base
         // validation. Closing returns at once without setting Cancel, so invalid numbers never
         // block closing.
         if (WizardDialog != null)
         {
            if (WizardDialog.ParentWizard.IsGoingBack)
            {
               base.OnValidateInput(e);
               return;
            }
            else
            {
               if (WizardDialog.ParentWizard.InClosing)
               {
                  return;
               }
            }
         }

         // A threshold is checked only while its checkbox is ticked, using the range 10 to
         // 99999999. For example, a split threshold of "5" sets Cancel and stops at the first
         // failing field.
         if ((sync_attribute_UseMaxCharLimit.Checked) && (!ValidateInteger(sync_attribute_MaxCharLimit, S.Get(145, "Split Long Topics Threshold"), false, 10, 99999999))) {
            e.Cancel = true;
            return;
         }

         if ((sync_attribute_UseMinCharLimit.Checked) && (!ValidateInteger(sync_attribute_MinCharLimit, S.Get(146, "Avoid Empty Topics Threshold"), false, 10, 99999999))) {
            e.Cancel = true;
            return;
         }

         // Filename length is always checked, against 8 to 100. The spinner itself allows up to
         // 1000, so a value such as 150 can be entered but is rejected here.
         if(!ValidateInteger(sync_attribute_FilenameLength, S.Get(147, "Filename Length"), false, 8, 100)) {
            e.Cancel = true;
            return;
         }

         base.OnValidateInput(e);
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Owned components are released only on an explicit dispose, not from a finaliser.
         if( disposing )
         {
				if(components != null)
				{
					components.Dispose();
				}
         }
			base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         sync_attribute_AddContinuedLinks = new System.Windows.Forms.CheckBox();
         sync_attribute_AddContinuedFromLinks = new System.Windows.Forms.CheckBox();
         label1 = new System.Windows.Forms.Label();
         label2 = new System.Windows.Forms.Label();
         sync_attribute_ContinuedLinkFormat = new System.Windows.Forms.ComboBox();
         mEdit = new System.Windows.Forms.Button();
         sync_attribute_ContinuedFromLinkFormat = new System.Windows.Forms.ComboBox();
         mEditFrom = new System.Windows.Forms.Button();
         sync_attribute_UseMaxCharLimit = new System.Windows.Forms.CheckBox();
         label3 = new System.Windows.Forms.Label();
         sync_attribute_MaxCharLimit = new System.Windows.Forms.ComboBox();
         label4 = new System.Windows.Forms.Label();
         sync_attribute_UseMinCharLimit = new System.Windows.Forms.CheckBox();
         label5 = new System.Windows.Forms.Label();
         sync_attribute_MinCharLimit = new System.Windows.Forms.ComboBox();
         label6 = new System.Windows.Forms.Label();
         sync_attribute_AutoSync = new System.Windows.Forms.CheckBox();
         mCharacterLabel = new System.Windows.Forms.Label();
         mFilenameLengthLabel = new System.Windows.Forms.Label();
         sync_attribute_FilenameLength = new System.Windows.Forms.NumericUpDown();
         sync_attribute_EnablePassthroughMarkers = new System.Windows.Forms.CheckBox();
         sync_attribute_PassthroughMarkerMethod = new System.Windows.Forms.ComboBox();
         label8 = new System.Windows.Forms.Label();
         sync_attribute_PreserveImageSize = new System.Windows.Forms.CheckBox();
         sync_attribute_CreateTableStyleForTables = new System.Windows.Forms.CheckBox();
         sync_attribute_ReimportTableStyles = new System.Windows.Forms.CheckBox();
         mAnchoredFrameHandling = new System.Windows.Forms.GroupBox();
         sync_attribute_AnchoredFrameHandling = new System.Windows.Forms.TableLayoutPanel();
         mFlattenedImagesRadioButton = new System.Windows.Forms.RadioButton();
         mWithoutCalloutsRadioButton = new System.Windows.Forms.RadioButton();
         mWithCalloutsRadioButton = new System.Windows.Forms.RadioButton();
         sync_attribute_ConvertMathFullFormToMathML = new System.Windows.Forms.CheckBox();
         tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
         tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
         tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
         panel1 = new System.Windows.Forms.Panel();
         ((System.ComponentModel.ISupportInitialize)(sync_attribute_FilenameLength)).BeginInit();
         mAnchoredFrameHandling.SuspendLayout();
         sync_attribute_AnchoredFrameHandling.SuspendLayout();
         tableLayoutPanel1.SuspendLayout();
         tableLayoutPanel2.SuspendLayout();
         tableLayoutPanel4.SuspendLayout();
         tableLayoutPanel5.SuspendLayout();
         panel1.SuspendLayout();
         SuspendLayout();
         //
         // sync_attribute_AddContinuedLinks
         //
         sync_attribute_AddContinuedLinks.AutoSize = true;
         tableLayoutPanel1.SetColumnSpan(sync_attribute_AddContinuedLinks, 2);
         sync_attribute_AddContinuedLinks.Location = new System.Drawing.Point(5, 5);
         sync_attribute_AddContinuedLinks.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_AddContinuedLinks.Name = "sync_attribute_AddContinuedLinks";
         sync_attribute_AddContinuedLinks.Size = new System.Drawing.Size(318, 21);
         sync_attribute_AddContinuedLinks.TabIndex = 0;
         sync_attribute_AddContinuedLinks.Text = "Add \"Topic Continued\" links when appropriate";
         //
         // sync_attribute_AddContinuedFromLinks
         //
         sync_attribute_AddContinuedFromLinks.AutoSize = true;
         tableLayoutPanel1.SetColumnSpan(sync_attribute_AddContinuedFromLinks, 2);
         sync_attribute_AddContinuedFromLinks.Location = new System.Drawing.Point(5, 69);
         sync_attribute_AddContinuedFromLinks.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_AddContinuedFromLinks.Name = "sync_attribute_AddContinuedFromLinks";
         sync_attribute_AddContinuedFromLinks.Size = new System.Drawing.Size(366, 21);
         sync_attribute_AddContinuedFromLinks.TabIndex = 4;
         sync_attribute_AddContinuedFromLinks.Text = "Add \"Topic Continued From...\" links when appropriate";
         //
         // label1
         //
         label1.AutoSize = true;
         label1.Location = new System.Drawing.Point(3, 34);
         label1.Margin = new System.Windows.Forms.Padding(3);
         label1.Name = "label1";
         label1.Padding = new System.Windows.Forms.Padding(20, 3, 0, 0);
         label1.Size = new System.Drawing.Size(187, 20);
         label1.TabIndex = 1;
         label1.Text = "Cross-Reference Format:";
         //
         // label2
         //
         label2.AutoSize = true;
         label2.Location = new System.Drawing.Point(3, 98);
         label2.Margin = new System.Windows.Forms.Padding(3);
         label2.Name = "label2";
         label2.Padding = new System.Windows.Forms.Padding(20, 3, 0, 0);
         label2.Size = new System.Drawing.Size(187, 20);
         label2.TabIndex = 5;
         label2.Text = "Cross-Reference Format:";
         //
         // sync_attribute_ContinuedLinkFormat
         //
         sync_attribute_ContinuedLinkFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
         sync_attribute_ContinuedLinkFormat.FormattingEnabled = true;
         sync_attribute_ContinuedLinkFormat.Location = new System.Drawing.Point(196, 34);
         sync_attribute_ContinuedLinkFormat.Name = "sync_attribute_ContinuedLinkFormat";
         sync_attribute_ContinuedLinkFormat.Size = new System.Drawing.Size(248, 24);
         sync_attribute_ContinuedLinkFormat.TabIndex = 2;
         //
         // mEdit
         //
         mEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         mEdit.AutoSize = true;
         mEdit.Location = new System.Drawing.Point(450, 34);
         mEdit.Name = "mEdit";
         mEdit.Size = new System.Drawing.Size(75, 27);
         mEdit.TabIndex = 3;
         mEdit.Text = "Edit...";
         mEdit.UseVisualStyleBackColor = true;
         //
         // sync_attribute_ContinuedFromLinkFormat
         //
         sync_attribute_ContinuedFromLinkFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
         sync_attribute_ContinuedFromLinkFormat.FormattingEnabled = true;
         sync_attribute_ContinuedFromLinkFormat.Location = new System.Drawing.Point(196, 98);
         sync_attribute_ContinuedFromLinkFormat.Name = "sync_attribute_ContinuedFromLinkFormat";
         sync_attribute_ContinuedFromLinkFormat.Size = new System.Drawing.Size(248, 24);
         sync_attribute_ContinuedFromLinkFormat.TabIndex = 6;
         //
         // mEditFrom
         //
         mEditFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         mEditFrom.AutoSize = true;
         mEditFrom.Location = new System.Drawing.Point(450, 98);
         mEditFrom.Name = "mEditFrom";
         mEditFrom.Size = new System.Drawing.Size(75, 27);
         mEditFrom.TabIndex = 7;
         mEditFrom.Text = "Edit...";
         mEditFrom.UseVisualStyleBackColor = true;
         //
         // sync_attribute_UseMaxCharLimit
         //
         sync_attribute_UseMaxCharLimit.AutoSize = true;
         tableLayoutPanel2.SetColumnSpan(sync_attribute_UseMaxCharLimit, 2);
         sync_attribute_UseMaxCharLimit.Location = new System.Drawing.Point(5, 5);
         sync_attribute_UseMaxCharLimit.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_UseMaxCharLimit.Name = "sync_attribute_UseMaxCharLimit";
         sync_attribute_UseMaxCharLimit.Size = new System.Drawing.Size(139, 21);
         sync_attribute_UseMaxCharLimit.TabIndex = 0;
         sync_attribute_UseMaxCharLimit.Text = "Split Long Topics";
         //
         // label3
         //
         label3.AutoSize = true;
         label3.Location = new System.Drawing.Point(5, 36);
         label3.Margin = new System.Windows.Forms.Padding(5);
         label3.Name = "label3";
         label3.Size = new System.Drawing.Size(76, 17);
         label3.TabIndex = 1;
         label3.Text = "Threshold:";
         //
         // sync_attribute_MaxCharLimit
         //
         sync_attribute_MaxCharLimit.FormattingEnabled = true;
         sync_attribute_MaxCharLimit.Location = new System.Drawing.Point(89, 34);
         sync_attribute_MaxCharLimit.Name = "sync_attribute_MaxCharLimit";
         sync_attribute_MaxCharLimit.Size = new System.Drawing.Size(81, 24);
         sync_attribute_MaxCharLimit.TabIndex = 2;
         //
         // label4
         //
         label4.AutoSize = true;
         label4.Location = new System.Drawing.Point(230, 36);
         label4.Margin = new System.Windows.Forms.Padding(3, 5, 5, 5);
         label4.Name = "label4";
         label4.Size = new System.Drawing.Size(75, 17);
         label4.TabIndex = 3;
         label4.Text = "characters";
         //
         // sync_attribute_UseMinCharLimit
         //
         sync_attribute_UseMinCharLimit.AutoSize = true;
         tableLayoutPanel2.SetColumnSpan(sync_attribute_UseMinCharLimit, 2);
         sync_attribute_UseMinCharLimit.Location = new System.Drawing.Point(5, 67);
         sync_attribute_UseMinCharLimit.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_UseMinCharLimit.Name = "sync_attribute_UseMinCharLimit";
         sync_attribute_UseMinCharLimit.Size = new System.Drawing.Size(217, 21);
         sync_attribute_UseMinCharLimit.TabIndex = 4;
         sync_attribute_UseMinCharLimit.Text = "Avoid Creating 'Empty' Topics";
         //
         // label5
         //
         label5.AutoSize = true;
         label5.Location = new System.Drawing.Point(5, 98);
         label5.Margin = new System.Windows.Forms.Padding(5);
         label5.Name = "label5";
         label5.Size = new System.Drawing.Size(76, 17);
         label5.TabIndex = 5;
         label5.Text = "Threshold:";
         //
         // sync_attribute_MinCharLimit
         //
         sync_attribute_MinCharLimit.FormattingEnabled = true;
         sync_attribute_MinCharLimit.Location = new System.Drawing.Point(89, 96);
         sync_attribute_MinCharLimit.Name = "sync_attribute_MinCharLimit";
         sync_attribute_MinCharLimit.Size = new System.Drawing.Size(81, 24);
         sync_attribute_MinCharLimit.TabIndex = 6;
         //
         // label6
         //
         label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
         label6.AutoSize = true;
         label6.Location = new System.Drawing.Point(230, 98);
         label6.Margin = new System.Windows.Forms.Padding(3, 5, 5, 5);
         label6.Name = "label6";
         label6.Size = new System.Drawing.Size(75, 17);
         label6.TabIndex = 7;
         label6.Text = "characters";
         //
         // sync_attribute_AutoSync
         //
         sync_attribute_AutoSync.AutoSize = true;
         tableLayoutPanel4.SetColumnSpan(sync_attribute_AutoSync, 2);
         sync_attribute_AutoSync.Location = new System.Drawing.Point(5, 36);
         sync_attribute_AutoSync.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_AutoSync.Name = "sync_attribute_AutoSync";
         sync_attribute_AutoSync.Size = new System.Drawing.Size(278, 21);
         sync_attribute_AutoSync.TabIndex = 18;
         sync_attribute_AutoSync.Text = "Auto-reimport before 'Generate Output'";
         //
         // mCharacterLabel
         //
         mCharacterLabel.AutoSize = true;
         mCharacterLabel.Location = new System.Drawing.Point(61, 98);
         mCharacterLabel.Margin = new System.Windows.Forms.Padding(3, 5, 5, 5);
         mCharacterLabel.Name = "mCharacterLabel";
         mCharacterLabel.Size = new System.Drawing.Size(75, 17);
         mCharacterLabel.TabIndex = 21;
         mCharacterLabel.Text = "characters";
         //
         // mFilenameLengthLabel
         //
         mFilenameLengthLabel.AutoSize = true;
         tableLayoutPanel4.SetColumnSpan(mFilenameLengthLabel, 2);
         mFilenameLengthLabel.Location = new System.Drawing.Point(5, 67);
         mFilenameLengthLabel.Margin = new System.Windows.Forms.Padding(5);
         mFilenameLengthLabel.Name = "mFilenameLengthLabel";
         mFilenameLengthLabel.Size = new System.Drawing.Size(199, 17);
         mFilenameLengthLabel.TabIndex = 19;
         mFilenameLengthLabel.Text = "Approximate Filename Length:";
         //
         // sync_attribute_FilenameLength
         //
         sync_attribute_FilenameLength.Location = new System.Drawing.Point(15, 98);
         sync_attribute_FilenameLength.Margin = new System.Windows.Forms.Padding(15, 5, 3, 5);
         sync_attribute_FilenameLength.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
         sync_attribute_FilenameLength.Name = "sync_attribute_FilenameLength";
         sync_attribute_FilenameLength.Size = new System.Drawing.Size(40, 22);
         sync_attribute_FilenameLength.TabIndex = 20;
         sync_attribute_FilenameLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         sync_attribute_FilenameLength.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
         //
         // sync_attribute_EnablePassthroughMarkers
         //
         sync_attribute_EnablePassthroughMarkers.AutoSize = true;
         sync_attribute_EnablePassthroughMarkers.Location = new System.Drawing.Point(293, 67);
         sync_attribute_EnablePassthroughMarkers.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_EnablePassthroughMarkers.Name = "sync_attribute_EnablePassthroughMarkers";
         sync_attribute_EnablePassthroughMarkers.Size = new System.Drawing.Size(219, 21);
         sync_attribute_EnablePassthroughMarkers.TabIndex = 25;
         sync_attribute_EnablePassthroughMarkers.Text = "Enable 'Passthrough' Markers";
         //
         // sync_attribute_PassthroughMarkerMethod
         //
         sync_attribute_PassthroughMarkerMethod.FormattingEnabled = true;
         sync_attribute_PassthroughMarkerMethod.Location = new System.Drawing.Point(303, 128);
         sync_attribute_PassthroughMarkerMethod.Margin = new System.Windows.Forms.Padding(15, 3, 3, 3);
         sync_attribute_PassthroughMarkerMethod.Name = "sync_attribute_PassthroughMarkerMethod";
         sync_attribute_PassthroughMarkerMethod.Size = new System.Drawing.Size(181, 24);
         sync_attribute_PassthroughMarkerMethod.TabIndex = 27;
         //
         // label8
         //
         label8.AutoSize = true;
         label8.Location = new System.Drawing.Point(293, 101);
         label8.Margin = new System.Windows.Forms.Padding(5, 8, 5, 5);
         label8.Name = "label8";
         label8.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
         label8.Size = new System.Drawing.Size(202, 17);
         label8.TabIndex = 26;
         label8.Text = "Passthrough Marker  Format:";
         //
         // sync_attribute_PreserveImageSize
         //
         sync_attribute_PreserveImageSize.AutoSize = true;
         tableLayoutPanel4.SetColumnSpan(sync_attribute_PreserveImageSize, 2);
         sync_attribute_PreserveImageSize.Location = new System.Drawing.Point(5, 5);
         sync_attribute_PreserveImageSize.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_PreserveImageSize.Name = "sync_attribute_PreserveImageSize";
         sync_attribute_PreserveImageSize.Size = new System.Drawing.Size(160, 21);
         sync_attribute_PreserveImageSize.TabIndex = 17;
         sync_attribute_PreserveImageSize.Text = "Preserve Image Size";
         //
         // sync_attribute_CreateTableStyleForTables
         //
         sync_attribute_CreateTableStyleForTables.AutoSize = true;
         tableLayoutPanel4.SetColumnSpan(sync_attribute_CreateTableStyleForTables, 2);
         sync_attribute_CreateTableStyleForTables.Location = new System.Drawing.Point(5, 161);
         sync_attribute_CreateTableStyleForTables.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_CreateTableStyleForTables.Name = "sync_attribute_CreateTableStyleForTables";
         sync_attribute_CreateTableStyleForTables.Size = new System.Drawing.Size(161, 21);
         sync_attribute_CreateTableStyleForTables.TabIndex = 23;
         sync_attribute_CreateTableStyleForTables.Text = "Convert Table Styles";
         //
         // sync_attribute_ReimportTableStyles
         //
         sync_attribute_ReimportTableStyles.AutoSize = true;
         tableLayoutPanel4.SetColumnSpan(sync_attribute_ReimportTableStyles, 2);
         sync_attribute_ReimportTableStyles.Location = new System.Drawing.Point(5, 192);
         sync_attribute_ReimportTableStyles.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_ReimportTableStyles.Name = "sync_attribute_ReimportTableStyles";
         sync_attribute_ReimportTableStyles.Size = new System.Drawing.Size(169, 21);
         sync_attribute_ReimportTableStyles.TabIndex = 24;
         sync_attribute_ReimportTableStyles.Text = "Reimport Table Styles";
         //
         // mAnchoredFrameHandling
         //
         mAnchoredFrameHandling.Controls.Add(sync_attribute_AnchoredFrameHandling);
         mAnchoredFrameHandling.Location = new System.Drawing.Point(3, 3);
         mAnchoredFrameHandling.Name = "mAnchoredFrameHandling";
         mAnchoredFrameHandling.Padding = new System.Windows.Forms.Padding(10, 3, 10, 3);
         mAnchoredFrameHandling.Size = new System.Drawing.Size(240, 110);
         mAnchoredFrameHandling.TabIndex = 2;
         mAnchoredFrameHandling.TabStop = false;
         mAnchoredFrameHandling.Text = "Anchored Frames With Images";
         //
         // sync_attribute_AnchoredFrameHandling
         //
         sync_attribute_AnchoredFrameHandling.AutoSize = true;
         sync_attribute_AnchoredFrameHandling.ColumnCount = 1;
         sync_attribute_AnchoredFrameHandling.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         sync_attribute_AnchoredFrameHandling.Controls.Add(mFlattenedImagesRadioButton, 0, 2);
         sync_attribute_AnchoredFrameHandling.Controls.Add(mWithoutCalloutsRadioButton, 0, 0);
         sync_attribute_AnchoredFrameHandling.Controls.Add(mWithCalloutsRadioButton, 0, 1);
         sync_attribute_AnchoredFrameHandling.Location = new System.Drawing.Point(13, 19);
         sync_attribute_AnchoredFrameHandling.Name = "sync_attribute_AnchoredFrameHandling";
         sync_attribute_AnchoredFrameHandling.RowCount = 3;
         sync_attribute_AnchoredFrameHandling.RowStyles.Add(new System.Windows.Forms.RowStyle());
         sync_attribute_AnchoredFrameHandling.RowStyles.Add(new System.Windows.Forms.RowStyle());
         sync_attribute_AnchoredFrameHandling.RowStyles.Add(new System.Windows.Forms.RowStyle());
         sync_attribute_AnchoredFrameHandling.Size = new System.Drawing.Size(254, 93);
         sync_attribute_AnchoredFrameHandling.TabIndex = 0;
         //
         // mFlattenedImagesRadioButton
         //
         mFlattenedImagesRadioButton.AutoSize = true;
         mFlattenedImagesRadioButton.Location = new System.Drawing.Point(5, 67);
         mFlattenedImagesRadioButton.Margin = new System.Windows.Forms.Padding(5);
         mFlattenedImagesRadioButton.Name = "mFlattenedImagesRadioButton";
         mFlattenedImagesRadioButton.Size = new System.Drawing.Size(201, 21);
         mFlattenedImagesRadioButton.TabIndex = 2;
         mFlattenedImagesRadioButton.TabStop = true;
         mFlattenedImagesRadioButton.Tag = "flattened";
         mFlattenedImagesRadioButton.Text = "Generate Flattened Images";
         mFlattenedImagesRadioButton.UseVisualStyleBackColor = true;
         //
         // mWithoutCalloutsRadioButton
         //
         mWithoutCalloutsRadioButton.AutoSize = true;
         mWithoutCalloutsRadioButton.Location = new System.Drawing.Point(5, 5);
         mWithoutCalloutsRadioButton.Margin = new System.Windows.Forms.Padding(5);
         mWithoutCalloutsRadioButton.Name = "mWithoutCalloutsRadioButton";
         mWithoutCalloutsRadioButton.Size = new System.Drawing.Size(244, 21);
         mWithoutCalloutsRadioButton.TabIndex = 0;
         mWithoutCalloutsRadioButton.TabStop = true;
         mWithoutCalloutsRadioButton.Tag = "withoutCallouts";
         mWithoutCalloutsRadioButton.Text = "Generate Images Without Callouts";
         mWithoutCalloutsRadioButton.UseVisualStyleBackColor = true;
         //
         // mWithCalloutsRadioButton
         //
         mWithCalloutsRadioButton.AutoSize = true;
         mWithCalloutsRadioButton.Location = new System.Drawing.Point(5, 36);
         mWithCalloutsRadioButton.Margin = new System.Windows.Forms.Padding(5);
         mWithCalloutsRadioButton.Name = "mWithCalloutsRadioButton";
         mWithCalloutsRadioButton.Size = new System.Drawing.Size(224, 21);
         mWithCalloutsRadioButton.TabIndex = 1;
         mWithCalloutsRadioButton.TabStop = true;
         mWithCalloutsRadioButton.Tag = "withCallouts";
         mWithCalloutsRadioButton.Text = "Generate Images With Callouts";
         mWithCalloutsRadioButton.UseVisualStyleBackColor = true;
         //
         // sync_attribute_ConvertMathFullFormToMathML
         //
         sync_attribute_ConvertMathFullFormToMathML.AutoSize = true;
         tableLayoutPanel4.SetColumnSpan(sync_attribute_ConvertMathFullFormToMathML, 2);
         sync_attribute_ConvertMathFullFormToMathML.Location = new System.Drawing.Point(5, 130);
         sync_attribute_ConvertMathFullFormToMathML.Margin = new System.Windows.Forms.Padding(5);
         sync_attribute_ConvertMathFullFormToMathML.Name = "sync_attribute_ConvertMathFullFormToMathML";
         sync_attribute_ConvertMathFullFormToMathML.Size = new System.Drawing.Size(215, 21);
         sync_attribute_ConvertMathFullFormToMathML.TabIndex = 22;
         sync_attribute_ConvertMathFullFormToMathML.Text = "Convert equations to MathML";
         //
         // tableLayoutPanel1
         //
         tableLayoutPanel1.AutoSize = true;
         tableLayoutPanel1.ColumnCount = 3;
         tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tableLayoutPanel1.Controls.Add(sync_attribute_AddContinuedLinks, 0, 0);
         tableLayoutPanel1.Controls.Add(label1, 0, 1);
         tableLayoutPanel1.Controls.Add(sync_attribute_ContinuedLinkFormat, 1, 1);
         tableLayoutPanel1.Controls.Add(mEdit, 2, 1);
         tableLayoutPanel1.Controls.Add(sync_attribute_AddContinuedFromLinks, 0, 2);
         tableLayoutPanel1.Controls.Add(label2, 0, 3);
         tableLayoutPanel1.Controls.Add(sync_attribute_ContinuedFromLinkFormat, 1, 3);
         tableLayoutPanel1.Controls.Add(mEditFrom, 2, 3);
         tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
         tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
         tableLayoutPanel1.Name = "tableLayoutPanel1";
         tableLayoutPanel1.RowCount = 4;
         tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel1.Size = new System.Drawing.Size(528, 128);
         tableLayoutPanel1.TabIndex = 0;
         //
         // tableLayoutPanel2
         //
         tableLayoutPanel2.AutoSize = true;
         tableLayoutPanel2.ColumnCount = 3;
         tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tableLayoutPanel2.Controls.Add(sync_attribute_UseMaxCharLimit, 0, 0);
         tableLayoutPanel2.Controls.Add(label3, 0, 1);
         tableLayoutPanel2.Controls.Add(sync_attribute_MaxCharLimit, 1, 1);
         tableLayoutPanel2.Controls.Add(label4, 2, 1);
         tableLayoutPanel2.Controls.Add(sync_attribute_UseMinCharLimit, 0, 2);
         tableLayoutPanel2.Controls.Add(label5, 0, 3);
         tableLayoutPanel2.Controls.Add(sync_attribute_MinCharLimit, 1, 3);
         tableLayoutPanel2.Controls.Add(label6, 2, 3);
         tableLayoutPanel2.Location = new System.Drawing.Point(0, 128);
         tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
         tableLayoutPanel2.Name = "tableLayoutPanel2";
         tableLayoutPanel2.RowCount = 4;
         tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel2.Size = new System.Drawing.Size(310, 124);
         tableLayoutPanel2.TabIndex = 1;
         //
         // tableLayoutPanel4
         //
         tableLayoutPanel4.AutoSize = true;
         tableLayoutPanel4.ColumnCount = 3;
         tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tableLayoutPanel4.Controls.Add(sync_attribute_PreserveImageSize, 0, 0);
         tableLayoutPanel4.Controls.Add(sync_attribute_AutoSync, 0, 1);
         tableLayoutPanel4.Controls.Add(mFilenameLengthLabel, 0, 2);
         tableLayoutPanel4.Controls.Add(sync_attribute_ConvertMathFullFormToMathML, 0, 4);
         tableLayoutPanel4.Controls.Add(sync_attribute_PassthroughMarkerMethod, 2, 4);
         tableLayoutPanel4.Controls.Add(sync_attribute_ReimportTableStyles, 0, 6);
         tableLayoutPanel4.Controls.Add(label8, 2, 3);
         tableLayoutPanel4.Controls.Add(sync_attribute_EnablePassthroughMarkers, 2, 2);
         tableLayoutPanel4.Controls.Add(sync_attribute_FilenameLength, 0, 3);
         tableLayoutPanel4.Controls.Add(sync_attribute_CreateTableStyleForTables, 0, 5);
         tableLayoutPanel4.Controls.Add(mCharacterLabel, 1, 3);
         tableLayoutPanel4.Location = new System.Drawing.Point(0, 395);
         tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
         tableLayoutPanel4.Name = "tableLayoutPanel4";
         tableLayoutPanel4.RowCount = 7;
         tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel4.Size = new System.Drawing.Size(517, 218);
         tableLayoutPanel4.TabIndex = 3;
         //
         // tableLayoutPanel5
         //
         tableLayoutPanel5.AutoSize = true;
         tableLayoutPanel5.ColumnCount = 1;
         tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tableLayoutPanel5.Controls.Add(panel1, 0, 2);
         tableLayoutPanel5.Controls.Add(tableLayoutPanel1, 0, 0);
         tableLayoutPanel5.Controls.Add(tableLayoutPanel4, 0, 3);
         tableLayoutPanel5.Controls.Add(tableLayoutPanel2, 0, 1);
         tableLayoutPanel5.Location = new System.Drawing.Point(8, 8);
         tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
         tableLayoutPanel5.Name = "tableLayoutPanel5";
         tableLayoutPanel5.RowCount = 4;
         tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tableLayoutPanel5.Size = new System.Drawing.Size(528, 613);
         tableLayoutPanel5.TabIndex = 4;
         //
         // panel1
         //
         panel1.Controls.Add(mAnchoredFrameHandling);
         panel1.Dock = System.Windows.Forms.DockStyle.Fill;
         panel1.Location = new System.Drawing.Point(3, 255);
         panel1.Name = "panel1";
         panel1.Size = new System.Drawing.Size(522, 137);
         panel1.TabIndex = 5;
         //
         // ImportOptionsDialogPage
         //
         AutoSize = true;
         ClientSize = new System.Drawing.Size(523, 592);
         Controls.Add(tableLayoutPanel5);
         MinimizeBox = false;
         MinimumSize = new System.Drawing.Size(541, 639);
         Name = "ImportOptionsDialogPage";
         RightToLeft = System.Windows.Forms.RightToLeft.No;
         SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
         Text = "Options";
         ((System.ComponentModel.ISupportInitialize)(sync_attribute_FilenameLength)).EndInit();
         mAnchoredFrameHandling.ResumeLayout(false);
         mAnchoredFrameHandling.PerformLayout();
         sync_attribute_AnchoredFrameHandling.ResumeLayout(false);
         sync_attribute_AnchoredFrameHandling.PerformLayout();
         tableLayoutPanel1.ResumeLayout(false);
         tableLayoutPanel1.PerformLayout();
         tableLayoutPanel2.ResumeLayout(false);
         tableLayoutPanel2.PerformLayout();
         tableLayoutPanel4.ResumeLayout(false);
         tableLayoutPanel4.PerformLayout();
         tableLayoutPanel5.ResumeLayout(false);
         tableLayoutPanel5.PerformLayout();
         panel1.ResumeLayout(false);
         ResumeLayout(false);
         PerformLayout();

      }
      #endregion

      private System.Windows.Forms.CheckBox sync_attribute_AddContinuedLinks;
      private System.Windows.Forms.CheckBox sync_attribute_AddContinuedFromLinks;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.ComboBox sync_attribute_ContinuedLinkFormat;
      private System.Windows.Forms.Button mEdit;
      private System.Windows.Forms.ComboBox sync_attribute_ContinuedFromLinkFormat;
      private System.Windows.Forms.Button mEditFrom;
      private System.Windows.Forms.CheckBox sync_attribute_UseMaxCharLimit;
      private System.Windows.Forms.Label label3;
      /// <summary>
      /// Editable combo: its text, not a selected index, is what OnValidateInput parses as an
      /// integer.
      /// </summary>
      private System.Windows.Forms.ComboBox sync_attribute_MaxCharLimit;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.CheckBox sync_attribute_UseMinCharLimit;
      private System.Windows.Forms.Label label5;
      private System.Windows.Forms.ComboBox sync_attribute_MinCharLimit;
      private System.Windows.Forms.Label label6;
      private System.Windows.Forms.CheckBox sync_attribute_AutoSync;
      private System.Windows.Forms.Label mCharacterLabel;
      private System.Windows.Forms.Label mFilenameLengthLabel;
      /// <summary>
      /// The designer sets this to 24 with a maximum of 1000. OnValidateInput narrows the accepted
      /// range to 8 to 100.
      /// </summary>
      private System.Windows.Forms.NumericUpDown sync_attribute_FilenameLength;
      private TELTATRO.AppKit.CSHControl cshControl1;
      private System.Windows.Forms.CheckBox sync_attribute_EnablePassthroughMarkers;
      private System.Windows.Forms.ComboBox sync_attribute_PassthroughMarkerMethod;
      private System.Windows.Forms.Label label8;
      private System.Windows.Forms.CheckBox sync_attribute_PreserveImageSize;
      private System.Windows.Forms.CheckBox sync_attribute_CreateTableStyleForTables;
      private System.Windows.Forms.CheckBox sync_attribute_ReimportTableStyles;
      private System.Windows.Forms.GroupBox mAnchoredFrameHandling;
      private System.Windows.Forms.RadioButton mFlattenedImagesRadioButton;
      private System.Windows.Forms.RadioButton mWithCalloutsRadioButton;
      private System.Windows.Forms.RadioButton mWithoutCalloutsRadioButton;
      private System.Windows.Forms.CheckBox sync_attribute_ConvertMathFullFormToMathML;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
      /// <summary>
      /// This is a layout panel rather than an input control. Its three radio buttons carry the Tag
      /// values "withoutCallouts", "withCallouts" and "flattened", the same strings OnDialogVisible
      /// passes to SetControl for this panel.
      /// </summary>
      private System.Windows.Forms.TableLayoutPanel sync_attribute_AnchoredFrameHandling;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
      private System.Windows.Forms.Panel panel1;
   }
}
