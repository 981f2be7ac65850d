// Replaces TELTATRO.CatapultImportStylesEditorKit's editor of the conversion styles: a grid of the
// import styles of the CatapultImportFrameFile that the edited url's Tag carries, with their CSS.
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportStylesEditorKit
{
	public class CatapultImportStylesEditor : Editor
	{
		readonly DataGridView mGrid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
		XmlDocument mStyles;

		public CatapultImportStylesEditor()
		{
			Text = "Conversion Styles";
			mGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = "Style", ReadOnly = true });
			mGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Type", HeaderText = "Type", ReadOnly = true });
			mGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Css", HeaderText = "CSS", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
			Controls.Add(mGrid);
		}

		protected internal override void LoadDocument(IUrl url)
		{
			mStyles = ((CatapultImportFrameFile)url.ToUrl().Tag).ImportStyles.XmlDocument;
			foreach (XmlElement style in mStyles.DocumentElement.ChildNodes.OfType<XmlElement>())
				mGrid.Rows[mGrid.Rows.Add(style.GetAttribute("Name"), style.GetAttribute("Type"), style.InnerText)].Tag = style;
		}

		protected internal override void SaveDocument()
		{
			foreach (DataGridViewRow row in mGrid.Rows)
				((XmlElement)row.Tag).InnerText = (string)row.Cells["Css"].Value ?? "";
		}
	}
}
