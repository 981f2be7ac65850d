// Replaces TELTATRO.XmlFormatUserInterfaceKit's EditFormatDialog: edits a cross-reference format string.
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.XmlFormatUserInterfaceKit
{
	public class EditFormatDialog : Dialog
	{
		readonly TextBox mFormat = new TextBox { Name = "mFormat", Dock = DockStyle.Top };

		public EditFormatDialog()
		{
			Text = "Edit Format";
			ClientSize = new Size(420, 64);
			Button ok = new Button { Text = SharedStrings.DialogOK, DialogResult = DialogResult.OK, Dock = DockStyle.Right };
			Button cancel = new Button { Text = SharedStrings.DialogCancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
			Controls.Add(ok);
			Controls.Add(cancel);
			Controls.Add(mFormat);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string XmlFormat
		{
			get { return mFormat.Text; }
			set { mFormat.Text = value; }
		}
	}
}
