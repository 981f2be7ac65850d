// Replaces TELTATRO.AppKit's WizardDialog: hosts its pages (Dialogs) one at a time with Back, Next,
// Finish and Cancel. Next and Finish validate the page and save it to the shared property bag first.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	public class DialogPropertyPath : PropertyPath
	{
		public const char Delimiter = '_';

		public DialogPropertyPath(string first, string second) : base(first, second) { }
	}

	public class WizardDialog : Dialog
	{
		readonly Dictionary<string, Dialog> mPages = new Dictionary<string, Dialog>();
		readonly Stack<string> mHistory = new Stack<string>();
		readonly Panel mPageHost = new Panel { Dock = DockStyle.Fill };
		readonly Label mHeading = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
		readonly Label mSubheading = new Label { Dock = DockStyle.Top, Height = 22 };
		readonly Button mBack = new Button { Name = "mBack", Text = "< Back" };
		readonly Button mNext = new Button { Name = "mNext", Text = "Next >" };
		readonly Button mFinish = new Button { Name = "mFinish", Text = "Finish" };
		readonly Button mCancel = new Button { Name = "mCancel", Text = "Cancel" };
		string mFirstKey, mCurrentKey, mNextKey, mFinishAction;

		public WizardDialog()
		{
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.AddRange(new Control[] { mCancel, mFinish, mNext, mBack });
			Controls.Add(mPageHost);
			Controls.Add(buttons);
			Controls.Add(mSubheading);
			Controls.Add(mHeading);
			ClientSize = new Size(560, 400);
			CancelButton = mCancel;
		}

		public WizardDialog ParentWizard { get { return WizardDialog == null ? this : WizardDialog.ParentWizard; } }
		public bool IsGoingBack { get; private set; }
		public string WizardHeading { set { mHeading.Text = value; } }
		public string WizardSubheading { set { mSubheading.Text = value; } }

		/// <summary>The text of the Finish button; Finish is offered once a page sets it.</summary>
		public string FinishAction
		{
			set
			{
				mFinishAction = value;
				UpdateButtons();
			}
		}

		protected override IEnumerable<Dialog> HostedDialogs { get { return mPages.Values; } }

		/// <summary>The wizard grows to the page's designed size; the page fills the wizard's page area.</summary>
		public void AddPage(Dialog page, string key)
		{
			ClientSize = new Size(Math.Max(ClientSize.Width, page.ClientSize.Width), Math.Max(ClientSize.Height, page.ClientSize.Height + 80));
			page.AutoSize = false;
			page.MinimumSize = Size.Empty;
			page.mWizard = this;
			page.TopLevel = false;
			page.FormBorderStyle = FormBorderStyle.None;
			page.Dock = DockStyle.Fill;
			page.Visible = false;
			mPageHost.Controls.Add(page);
			mPages[key] = page;
			if (mFirstKey == null)
				mFirstKey = key;
		}

		public Dialog FindPage(string key)
		{
			Dialog page;
			return mPages.TryGetValue(key, out page) ? page : null;
		}

		public void SelectPage(string key)
		{
			if (mInitialized && mCurrentKey != null)
				ShowPage(key);
			else
				mFirstKey = key;
		}

		/// <summary>The page that follows currentKey, or null at the end.</summary>
		public virtual string GetNextPage(string currentKey) { return null; }

		public void SetNextPage(string pageKey)
		{
			mNextKey = pageKey;
			UpdateButtons();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (mCurrentKey == null && mFirstKey != null)
				ShowPage(mFirstKey);
		}

		/// <summary>Shows a page: its controls are loaded from the bag each time, then it is made visible and activated.</summary>
		void ShowPage(string key)
		{
			Dialog page = mPages[key];
			if (mCurrentKey != null)
				mPages[mCurrentKey].Visible = false;
			mCurrentKey = key;
			mNextKey = GetNextPage(key);
			if (!page.mInitialized)
				page.InitDialog();
			page.ReloadFromPropertyBag(PropertyBag);
			page.Visible = true;
			page.RaiseDialogVisible();
			page.RaiseDialogActivated();
			page.RaiseUpdateUI(null);
			UpdateButtons();
		}

		void UpdateButtons()
		{
			mBack.Enabled = mHistory.Count > 0;
			mNext.Enabled = mNextKey != null && mPages.ContainsKey(mNextKey);
			mFinish.Enabled = mFinishAction != null;
			mFinish.Text = mFinishAction ?? "Finish";
		}

		/// <summary>Validates the current page and saves it to the bag; false keeps the page.</summary>
		bool LeavePage(bool back)
		{
			Dialog page = mPages[mCurrentKey];
			IsGoingBack = back;
			try
			{
				CancelEventArgs e = new CancelEventArgs();
				page.RaiseValidateInput(e);
				if (e.Cancel)
					return false;
				page.SaveToPropertyBag(PropertyBag);
				return true;
			}
			finally
			{
				IsGoingBack = false;
			}
		}

		protected override bool OnControlClicked(Control c)
		{
			if (c == mNext && LeavePage(false))
			{
				mHistory.Push(mCurrentKey);
				ShowPage(mNextKey);
			}
			else if (c == mBack && LeavePage(true))
				ShowPage(mHistory.Pop());
			else if (c == mFinish && LeavePage(false))
				OnFinish();
			else if (c == mCancel)
				CloseDialog(DialogResult.Cancel);
			else
				return base.OnControlClicked(c);
			return true;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK)
			{
				InClosing = true;
				if (mCurrentKey != null)
					mPages[mCurrentKey].RaiseValidateInput(new CancelEventArgs());
			}
			base.OnFormClosing(e);
		}

		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);
			if (c == null && mCurrentKey != null)
				mPages[mCurrentKey].RaiseUpdateUI(null);
		}

		/// <summary>Finish: closes the wizard with OK.</summary>
		protected virtual void OnFinish() { CloseDialog(DialogResult.OK); }
	}
}
