// Replaces TELTATRO.AppKit's Dialog: a Form that is run as a modal dialog or hosted as a wizard page.
// It binds controls named sync_attribute_X to the entry attribute_X of a PropertyBag, raises the
// page life-cycle and control events, and runs a background task with progress for progress dialogs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	public class Dialog : Form
	{
		const string SyncPrefix = "sync_attribute_";
		readonly Dictionary<Control, Dictionary<string, object>> mControlProperties = new Dictionary<Control, Dictionary<string, object>>();
		readonly Dictionary<Control, object> mDefaults = new Dictionary<Control, object>();
		PropertyBag mPropertyBag, mAcceptPropertyBag;
		ExecContext mExecContext;
		UserAssistent mUA;
		volatile bool mTaskRunning;
		internal WizardDialog mWizard;
		internal bool mInitialized;

		/// <summary>Raised while code changes controls; control events are ignored meanwhile.</summary>
		protected int InSetControl;

		public static string NoSelectionText { get { return "<html><body><p>(no selection)</p></body></html>"; } }
		public static string MultipleStyleDefinitionsText { get { return "<html><body><p>(multiple style definitions)</p></body></html>"; } }

		/// <summary>An HTML page that shows the given text or markup.</summary>
		public static Stream GetPreviewStream(string htmlOrText)
		{
			return new MemoryStream(Encoding.UTF8.GetBytes("<html><body>" + htmlOrText + "</body></html>"));
		}

		public static Stream GetEmptyPreviewStream() { return GetPreviewStream(""); }

		#region Properties
		public PropertyBag PropertyBag
		{
			get { return mPropertyBag ?? (mWizard == null ? null : mWizard.PropertyBag); }
			set { mPropertyBag = value; }
		}

		public PropertyBag AcceptPropertyBag
		{
			get { return mAcceptPropertyBag ?? (mWizard == null ? null : mWizard.AcceptPropertyBag); }
			set { mAcceptPropertyBag = value; }
		}

		public Dialog RootDialog { get { return mWizard == null ? this : mWizard.RootDialog; } }
		public WizardDialog WizardDialog { get { return mWizard; } }
		public bool PreviewMode { get; protected set; }
		public bool InClosing { get; protected set; }
		public string HelpSystemCSHID { get; set; }
		public IUrl TempUrl { get; set; }
		public IUrl TempUrl2 { get; set; }
		public Control Caller { get; private set; }
		public UserAssistent UA { get { return mUA ?? (mUA = new UserAssistent(this)); } }
		public IVectorImageManager VectorImageManager { get { return AppComponentLoader.TryLoadVectorImageManagerInstance(); } }
		public bool EnableBackgroundThread { get; set; }
		public bool DelayVisibility { get; set; }
		public bool UserAborted { get; set; }
		public bool Aborted { get { return UserAborted || ExecContext.Aborted; } }
		public bool Failed { get; set; }
		public virtual IOutputControl OutputControl { get { return null; } }
		public virtual ProgressBar ProgressBar { get { return null; } }
		public virtual ProgressBar ProgressBar2 { get { return null; } }
		public virtual Control StatusBox { get { return null; } }

		public ExecContext ExecContext
		{
			get { return mExecContext ?? (mExecContext = new DialogExecContext(this)); }
			set { mExecContext = value; }
		}
		#endregion

		#region Running
		/// <summary>Shows the dialog modally; from another thread it is shown on the owner's thread.</summary>
		public virtual DialogResult Run(Control owner)
		{
			if (owner != null && owner.InvokeRequired)
				return (DialogResult)owner.Invoke(new Func<DialogResult>(() => Run(owner)));
			Caller = owner;
			if (DelayVisibility)
			{
				Opacity = 0;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 700 };
				timer.Tick += delegate { timer.Dispose(); Opacity = 1; };
				timer.Start();
			}
			return ShowDialog(owner == null ? null : owner.TopLevelControl);
		}

		internal void InitDialog()
		{
			mInitialized = true;
			foreach (Control c in OwnControls(this))
				Hook(c);
			InitLocalizedStrings();
			foreach (ComboBox c in OwnControls(this).OfType<ComboBox>().Where(c => HasProperty(c, "saveitems")))
			{
				string items = Registry.GetString(RegistryKey(c) + ".items", null);
				if (string.IsNullOrEmpty(items))
					OnLoadInitialRegistryItems(c);
				else
					c.Items.AddRange(items.Split('\n'));
			}
			OnDialogInit(EventArgs.Empty);
			OnUpdateUI(null);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (TopLevel && !mInitialized)
				InitDialog();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (!TopLevel)
				return;
			OnDialogVisible(e);
			OnUpdateUI(null);
			if (EnableBackgroundThread)
				StartBackgroundThread();
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			if (TopLevel)
				OnDialogActivated(e);
		}

		/// <summary>OK is validated and accepted first; a cancel while the task runs aborts the task instead.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (mTaskRunning)
			{
				e.Cancel = true;
				DialogResult = DialogResult.None;
				UserAborted = true;
				ExecContext.Aborted = true;
				return;
			}
			if (DialogResult == DialogResult.OK && !EnableBackgroundThread)
			{
				CancelEventArgs ce = new CancelEventArgs();
				OnValidateInput(ce);
				if (ce.Cancel)
				{
					e.Cancel = true;
					DialogResult = DialogResult.None;
					return;
				}
				if (PropertyBag != null)
					SaveToPropertyBag(PropertyBag);
				OnAcceptInput(EventArgs.Empty);
			}
			else
				InClosing = true;
			base.OnFormClosing(e);
		}

		public void CloseDialog(DialogResult result)
		{
			DialogResult = result;
			Close();
		}

		void StartBackgroundThread()
		{
			mTaskRunning = true;
			Thread worker = new Thread(() =>
			{
				try
				{
					OnDoBackgroundThreadTask(EventArgs.Empty);
				}
				catch (Exception ex)
				{
					if (!Aborted)
					{
						Failed = true;
						ExecContext.LogStandard(ex.Message);
						UA.ReportException(ex.Message);
					}
				}
				mTaskRunning = false;
				BeginInvoke(new MethodInvoker(() => OnBackgroundThreadFinished(EventArgs.Empty)));
			});
			worker.IsBackground = true;
			worker.Start();
		}

		void OnUIThread(MethodInvoker action)
		{
			if (InvokeRequired)
				BeginInvoke(action);
			else
				action();
		}

		public void SetProgress(int position, int maximum) { OnUIThread(() => SetBar(ProgressBar, position, maximum)); }
		public void SetProgress2(int position, int maximum) { OnUIThread(() => SetBar(ProgressBar2, position, maximum)); }
		public void IncProgress(int step) { OnUIThread(() => { if (ProgressBar != null) SetBar(ProgressBar, ProgressBar.Value + step, ProgressBar.Maximum); }); }
		internal void IncProgress2(int step) { OnUIThread(() => { if (ProgressBar2 != null) SetBar(ProgressBar2, ProgressBar2.Value + step, ProgressBar2.Maximum); }); }
		internal void SetStatus(string text) { OnUIThread(() => { if (StatusBox != null) StatusBox.Text = text; }); }

		/// <summary>(-1, -1) makes the bar run without a position.</summary>
		static void SetBar(ProgressBar bar, int position, int maximum)
		{
			if (bar == null)
				return;
			bar.Style = maximum < 0 ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
			bar.Maximum = Math.Max(maximum, 0);
			bar.Value = Math.Max(0, Math.Min(position, bar.Maximum));
		}

		public void Log(string tabName, string text) { OnUIThread(() => { if (OutputControl != null) OutputControl.Log(tabName, text); }); }

		public void EnableCancelButton(bool enable)
		{
			Control cancel = CancelButton as Control;
			if (cancel != null)
				cancel.Enabled = enable;
		}

		public void MakeCancelButtonCloseButton()
		{
			Control cancel = CancelButton as Control;
			if (cancel != null)
				cancel.Text = SharedStrings.DialogClose;
		}
		#endregion

		#region Life-cycle and events (overridden by the dialogs)
		public virtual void InitLocalizedStrings() { }

		/// <summary>Loads the bound controls from the property bag.</summary>
		protected virtual void OnDialogInit(EventArgs e)
		{
			if (PropertyBag != null)
				ReloadFromPropertyBag(PropertyBag);
		}

		protected virtual void OnDialogVisible(EventArgs e) { }
		protected virtual void OnDialogActivated(EventArgs e) { }
		protected virtual bool OnControlClicked(Control c) { return false; }
		protected virtual void OnSelectedIndexChanged(Control c) { }
		protected virtual void OnUpdateUI(Control c) { }
		protected virtual void OnValidateInput(CancelEventArgs e) { }
		protected virtual void OnAcceptInput(EventArgs e) { }
		protected virtual void OnSetPath(PropertyPath path, object value) { }
		protected virtual void OnLoadInitialRegistryItems(Control c) { }
		protected virtual void OnBackgroundThreadFinished(EventArgs e) { }
		protected virtual void OnDoBackgroundThreadTask(EventArgs e) { }
		public virtual bool OnCommand(CommandContext cc) { return false; }

		internal void RaiseDialogActivated() { OnDialogActivated(EventArgs.Empty); }
		internal void RaiseDialogVisible() { OnDialogVisible(EventArgs.Empty); }
		internal void RaiseUpdateUI(Control c) { OnUpdateUI(c); }
		internal void RaiseValidateInput(CancelEventArgs e) { OnValidateInput(e); }
		internal void RaiseSetPath(PropertyPath path, object value) { OnSetPath(path, value); }

		public void UpdateUI() { OnUpdateUI(null); }

		/// <summary>Runs OnUpdateUI for the dialog that holds c, then for this one.</summary>
		public void UpdateUITree(Control c)
		{
			Dialog holder = c.FindForm() as Dialog;
			if (holder != null && holder != this)
				holder.OnUpdateUI(c);
			OnUpdateUI(c);
		}

		/// <summary>The Delete key is routed as the Edit > Delete command.</summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Delete && OnCommand(new CommandContext(new EditDeleteCommand(), false)))
				return true;
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>The controls of this dialog, without those of dialogs hosted in it.</summary>
		static IEnumerable<Control> OwnControls(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Dialog)
					continue;
				yield return c;
				foreach (Control child in OwnControls(c))
					yield return child;
			}
		}

		void Hook(Control c)
		{
			if (c is QuickHelpFlatButton)
				return;
			if (c is ButtonBase && !(c is CheckBox))
				c.Click += delegate { if (InSetControl == 0) Clicked(c); };
			if (c is CheckBox)
				((CheckBox)c).CheckedChanged += delegate { if (InSetControl == 0) OnUpdateUI(c); };
			if (c is ComboBox)
				((ComboBox)c).SelectedIndexChanged += delegate { if (InSetControl == 0) OnSelectedIndexChanged(c); };
			if (c is TextBoxBase || c is ComboBox || c is NumericUpDown)
				c.TextChanged += delegate { if (InSetControl == 0) OnUpdateUI(c); };
			if (c is DataGridView)
				((DataGridView)c).SelectionChanged += delegate
				{
					if (InSetControl > 0)
						return;
					OnSelectedIndexChanged(c);
					OnUpdateUI(c);
				};
		}

		/// <summary>A button that closes the dialog also does so when the dialog is not modal.</summary>
		void Clicked(Control c)
		{
			OnControlClicked(c);
			OnUpdateUI(c);
			Button button = c as Button;
			if (button != null && button.DialogResult != DialogResult.None && !Modal && TopLevel)
				CloseDialog(button.DialogResult);
		}
		#endregion

		#region Binding to the property bag
		public void SetControlProperty(Control c, string key, object value)
		{
			if (!mControlProperties.ContainsKey(c))
				mControlProperties[c] = new Dictionary<string, object>();
			mControlProperties[c][key] = value;
		}

		object GetControlProperty(Control c, string key)
		{
			Dictionary<string, object> properties;
			object value = null;
			if (mControlProperties.TryGetValue(c, out properties))
				properties.TryGetValue(key, out value);
			return value;
		}

		bool HasProperty(Control c, string key) { return Value.GetBooleanValue(GetControlProperty(c, key), false); }
		string Delimiter(Control c) { return (GetControlProperty(c, "delimiter") as string) ?? "|"; }
		string RegistryKey(Control c) { return GetType().Name + "." + c.Name; }

		public virtual DialogPropertyPath GetSyncName(Control c)
		{
			return c.Name != null && c.Name.StartsWith(SyncPrefix) ? new DialogPropertyPath("attribute", c.Name.Substring(SyncPrefix.Length)) : null;
		}

		public void SetDefaultValue(Control c, object value) { mDefaults[c] = value; }

		public virtual object GetDefaultValue(Control c)
		{
			object value;
			return mDefaults.TryGetValue(c, out value) ? value : null;
		}

		IEnumerable<Control> BoundControls { get { return OwnControls(this).Where(c => GetSyncName(c) != null).ToList(); } }

		protected virtual IEnumerable<Dialog> HostedDialogs { get { return Enumerable.Empty<Dialog>(); } }

		/// <summary>
		/// Loads every bound control (and those of the hosted pages) from the bag; a control without an
		/// entry takes its value saved from an earlier run ("savevalue"), else its default value.
		/// </summary>
		public void ReloadFromPropertyBag(PropertyBag bag)
		{
			foreach (Control c in BoundControls)
			{
				object value = bag[GetSyncName(c)];
				if (value == null && HasProperty(c, "savevalue"))
					value = Registry.GetString(RegistryKey(c), null);
				if (value == null)
					value = GetDefaultValue(c);
				if (value != null)
					SetControlValue(c, value);
			}
			foreach (Dialog page in HostedDialogs.Where(d => d.mInitialized))
				page.ReloadFromPropertyBag(bag);
		}

		/// <summary>Saves every bound control into the bag, and the values and items to keep between runs.</summary>
		public void SaveToPropertyBag(PropertyBag bag)
		{
			foreach (Control c in BoundControls)
			{
				object value = GetControlValue(c);
				bag[GetSyncName(c)] = value;
				if (HasProperty(c, "savevalue"))
					Registry.Set(RegistryKey(c), Convert.ToString(value));
				ComboBox combo = c as ComboBox;
				if (combo != null && HasProperty(c, "saveitems") && combo.Text.Length > 0)
				{
					if (!combo.Items.Contains(combo.Text))
						combo.Items.Insert(0, combo.Text);
					Registry.Set(RegistryKey(c) + ".items", string.Join("\n", combo.Items.Cast<object>().Take(10)));
				}
			}
		}

		static IEnumerable<RadioButton> Radios(Control c) { return OwnControls(c).OfType<RadioButton>(); }

		object GetControlValue(Control c)
		{
			if (c is CheckBox)
				return ((CheckBox)c).Checked;
			if (c is NumericUpDown)
				return (int)((NumericUpDown)c).Value;
			if (c is DataGridView)
				return GetList(c).Save(Delimiter(c));
			DialogItem item = c is ComboBox ? ((ComboBox)c).SelectedItem as DialogItem : null;
			if (item != null && item.Text == c.Text)
				return item.Value;
			if (Radios(c).Any())
			{
				RadioButton radio = Radios(c).FirstOrDefault(r => r.Checked);
				return radio == null || radio.Tag == null ? null : radio.Tag.ToString();
			}
			return c.Text;
		}

		void SetControlValue(Control c, object value)
		{
			string text = Convert.ToString(value);
			InSetControl++;
			try
			{
				if (c is CheckBox)
					((CheckBox)c).Checked = Value.GetBooleanValue(value, false);
				else if (c is NumericUpDown)
				{
					NumericUpDown number = (NumericUpDown)c;
					decimal d;
					if (decimal.TryParse(text, out d))
						number.Value = Math.Max(number.Minimum, Math.Min(number.Maximum, d));
				}
				else if (c is DataGridView)
				{
					// A grid without its columns yet is filled when its page is shown.
					if (((DataGridView)c).ColumnCount > 0)
						AddList(c, new StringList(text, Delimiter(c)[0], false), true);
				}
				else if (c is ComboBox && ((ComboBox)c).Items.OfType<DialogItem>().Any(i => i.Value == text))
					((ComboBox)c).SelectedItem = ((ComboBox)c).Items.OfType<DialogItem>().First(i => i.Value == text);
				else if (Radios(c).Any())
				{
					foreach (RadioButton radio in Radios(c))
						radio.Checked = radio.Tag != null && string.Equals(radio.Tag.ToString(), text, StringComparison.OrdinalIgnoreCase);
				}
				else
					c.Text = text;
			}
			finally
			{
				InSetControl--;
			}
		}

		public void SetControl(Control c, string value) { SetControlValue(c, value); }
		public string GetControlString(Control c) { return Convert.ToString(GetControlValue(c)); }

		public string GetStringFromPropertyBag(string key, string defaultValue)
		{
			PropertyBag bag = RootDialog.PropertyBag;
			return bag == null ? defaultValue : bag.GetString(key, defaultValue);
		}

		public bool GetBoolFromPropertyBag(string key, bool defaultValue)
		{
			PropertyBag bag = RootDialog.PropertyBag;
			return bag == null ? defaultValue : bag.GetBoolean(key, defaultValue);
		}

		/// <summary>Records the control's current value in the root dialog's accept bag.</summary>
		public void RunOperation(Control c)
		{
			PropertyBag bag = RootDialog.AcceptPropertyBag;
			if (bag != null)
				bag[GetSyncName(c)] = GetControlValue(c);
		}

		/// <summary>Records one change of a path (null removes it) and tells the other pages of the wizard.</summary>
		public void RunOperation(DialogPropertyPath path, object value, string description)
		{
			PropertyBag bag = RootDialog.AcceptPropertyBag;
			if (bag != null)
				bag[path] = value;
			foreach (Dialog page in RootDialog.HostedDialogs.Where(d => d != this && d.mInitialized))
				page.OnSetPath(path, value);
		}

		public void RunOperation(string path, string value, string description)
		{
			PropertyBag bag = RootDialog.AcceptPropertyBag;
			if (bag != null)
				bag[path] = value;
		}
		#endregion

		#region Lists
		public void AddList(Control c, StringList items, bool clear)
		{
			InSetControl++;
			try
			{
				DataGridView view = c as DataGridView;
				if (view != null)
				{
					if (clear)
						view.Rows.Clear();
					foreach (string item in items)
						OnAddDataGridRow(view, item, item);
				}
				else
				{
					ComboBox combo = (ComboBox)c;
					string text = combo.Text;
					if (clear)
						combo.Items.Clear();
					combo.Items.AddRange(items.ToArray());
					combo.Text = text;
				}
			}
			finally
			{
				InSetControl--;
			}
		}

		public void AddList(Control c, DialogItemList items, bool clear)
		{
			ComboBox combo = (ComboBox)c;
			if (clear)
				combo.Items.Clear();
			combo.Items.AddRange(items.ToArray());
		}

		public void AddList(Control c, string item)
		{
			ComboBox combo = (ComboBox)c;
			if (!combo.Items.Contains(item))
				combo.Items.Add(item);
		}

		/// <summary>The default row: the text in the first cell, the value in the row's Tag.</summary>
		public virtual void OnAddDataGridRow(DataGridView view, object value, string ui)
		{
			DataGridViewRow row = AddRow(view, ui);
			row.Tag = value;
		}

		/// <summary>The row values: the row tags for a grid whose value column is "rowTag", else the first cells.</summary>
		public StringList GetList(Control c)
		{
			bool rowTag = (GetControlProperty(c, "valueColumn") as string) == "rowTag";
			return new StringList(((DataGridView)c).Rows.Cast<DataGridViewRow>()
				.Select(r => Convert.ToString(rowTag ? r.Tag : r.Cells[0].Value)));
		}

		public void ClearList(Control c)
		{
			InSetControl++;
			((DataGridView)c).Rows.Clear();
			InSetControl--;
		}

		public void SetSelectedListItems(Control c, StringList values)
		{
			InSetControl++;
			foreach (DataGridViewRow row in ((DataGridView)c).Rows)
				row.Selected = values.Contains(Convert.ToString(row.Tag ?? row.Cells[0].Value));
			InSetControl--;
		}

		public DataGridViewRow AddRow(DataGridView view) { return view.Rows[view.Rows.Add()]; }

		public DataGridViewRow AddRow(DataGridView view, string firstCellValue)
		{
			DataGridViewRow row = AddRow(view);
			row.Cells[0].Value = firstCellValue;
			return row;
		}

		public int GetFirstSelectedRowIndex(DataGridView view)
		{
			return view.SelectedRows.Count == 0 ? -1 : view.SelectedRows.Cast<DataGridViewRow>().Min(r => r.Index);
		}
		#endregion

		#region Layout helpers
		/// <summary>Puts the two controls side by side into a splitter the user can drag.</summary>
		public void WrapInVerticalSplitter(Control left, Control right)
		{
			Control parent = left.Parent;
			SplitContainer split = new SplitContainer
			{
				Bounds = Rectangle.Union(left.Bounds, right.Bounds),
				Anchor = left.Anchor | right.Anchor,
				Dock = left.Dock == DockStyle.Fill || right.Dock == DockStyle.Fill ? DockStyle.Fill : DockStyle.None,
			};
			int index = parent.Controls.GetChildIndex(left);
			int leftWidth = left.Width;
			parent.Controls.Add(split);
			parent.Controls.SetChildIndex(split, index);
			split.Panel1.Controls.Add(left);
			split.Panel2.Controls.Add(right);
			left.Dock = DockStyle.Fill;
			right.Dock = DockStyle.Fill;
			split.SplitterDistance = Math.Max(split.Panel1MinSize, Math.Min(leftWidth, split.Width - split.Panel2MinSize - split.SplitterWidth));
		}

		/// <summary>A small help button at the owner's top edge that shows the help text.</summary>
		public QuickHelpFlatButton CreateQuickHelpButton(Control owner, AnchorStyles anchor, object image, QuickHelpIcon icon)
		{
			QuickHelpFlatButton button = new QuickHelpFlatButton { Size = new Size(18, 18), Anchor = AnchorStyles.Top | anchor };
			button.Location = new Point((anchor & AnchorStyles.Right) != 0 ? owner.Width - button.Width - 4 : 4, 0);
			owner.Controls.Add(button);
			button.BringToFront();
			return button;
		}
		#endregion

		#region Validation and file dialogs
		bool Invalid(Control c, string format, params object[] args)
		{
			UserAssistent ua = UA;
			ua.Format(format, args);
			ua.ReportException();
			ShowValidationError(c);
			return false;
		}

		public bool ValidateInteger(Control c, string label, bool allowEmpty, int min, int max)
		{
			int value;
			string text = c.Text.Trim();
			if (text.Length == 0 ? allowEmpty : int.TryParse(text, out value) && value >= min && value <= max)
				return true;
			return Invalid(c, "{0} must be a whole number from {1} to {2}.", label, min, max);
		}

		public bool ValidateFileName(Control c, string label, bool allowEmpty)
		{
			string text = c.Text.Trim();
			if (text.Length == 0)
				return allowEmpty || Invalid(c, "{0} must not be empty.", label);
			char[] invalid = Path.GetInvalidFileNameChars().Concat("\\/:*?\"<>|").ToArray();
			return text.IndexOfAny(invalid) < 0 || Invalid(c, "{0} must not contain any of these characters: {1}", label, "\\ / : * ? \" < > |");
		}

		public bool ValidatePath(Control c, string label, bool allowEmpty)
		{
			string text = c.Text.Trim();
			if (text.Length == 0)
				return allowEmpty || Invalid(c, "{0} must not be empty.", label);
			char[] invalid = Path.GetInvalidPathChars().Concat("*?\"<>|").ToArray();
			return text.IndexOfAny(invalid) < 0 || Invalid(c, "{0} must not contain any of these characters: {1}", label, "* ? \" < > |");
		}

		/// <summary>An empty entry passes when allowEmpty is set; any other entry must name an existing file.</summary>
		public bool ValidateExistingFile(Control c, bool allowEmpty, string label)
		{
			string text = GetControlString(c).Trim();
			if (text.Length == 0)
				return allowEmpty || Invalid(c, "{0} must not be empty.", label);
			return new Url(text).DoesFileExist() || Invalid(c, "{0}: the file {1} does not exist.", label, text);
		}

		public void ShowValidationError(Control c)
		{
			c.Focus();
			if (c is TextBoxBase)
				((TextBoxBase)c).SelectAll();
			else if (c is ComboBox)
				((ComboBox)c).SelectAll();
		}

		/// <summary>Puts a name into nameControl that does not exist yet in the folder.</summary>
		public void GenerateAndSetUniqueFile(Control nameControl, Control folderControl, IUrl defaultFolder)
		{
			string folder = folderControl.Text.Trim();
			if (folder.Length == 0)
				SetControl(folderControl, folder = defaultFolder.ToFileSystemPath());
			string name = nameControl.Text.Trim();
			string unique = name;
			for (int i = 1; new Url(folder).AddFolder(unique).DoesDirectoryExist() || File.Exists(Path.Combine(folder, unique)); i++)
				unique = name + i;
			SetControl(nameControl, unique);
		}

		public void RestoreFileDialog(FileDialog dialog, string key)
		{
			dialog.InitialDirectory = Registry.GetString(key + ".folder", dialog.InitialDirectory);
		}

		public void StoreFileDialog(FileDialog dialog, string key)
		{
			if (!string.IsNullOrEmpty(dialog.FileName))
				Registry.Set(key + ".folder", Path.GetDirectoryName(dialog.FileName));
		}

		public void AddFilterExtension(FileDialog dialog, string description, string extension)
		{
			string filter = string.Format("{0} (*.{1})|*.{1}", description, extension);
			dialog.Filter = string.IsNullOrEmpty(dialog.Filter) ? filter : dialog.Filter + "|" + filter;
		}
		#endregion

		/// <summary>A dialog's exec context shows its log, status and second progress bar in the dialog.</summary>
		class DialogExecContext : ExecContext
		{
			readonly Dialog mDialog;

			public DialogExecContext(Dialog dialog) { mDialog = dialog; }

			public override void SetStatus(string text) { mDialog.SetStatus(text); }
			public override void SetProgress2(int position, int maximum) { mDialog.SetProgress2(position, maximum); }
			public override void IncProgress2(int step) { mDialog.IncProgress2(step); }

			protected override void Write(string line)
			{
				base.Write(line);
				mDialog.Log("Output", line);
			}
		}
	}
}
