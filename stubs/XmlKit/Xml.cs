// Replaces TELTATRO.XmlKit's XmlDocumentWrapper and XmlNodeCreator: saving a document as XHTML and
// escaping text for XML.
using System.Text;
using System.Xml;
using TELTATRO.CoreKit;

namespace TELTATRO.XmlKit
{
	public static class XmlDocumentWrapper
	{
		/// <summary>Writes the document as indented UTF-8 XML.</summary>
		public static void SaveAsXhtml(XmlDocument document, IUrl target)
		{
			XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
			using (XmlWriter writer = XmlWriter.Create(target.ToFileSystemPath(), settings))
				document.Save(writer);
		}
	}

	public static class XmlNodeCreator
	{
		/// <summary>The text with &amp;, &lt; and &gt; escaped, ready to stand as XML text.</summary>
		public static string ToXmlText(string text)
		{
			return new XmlDocument().CreateTextNode(text).OuterXml;
		}
	}
}
