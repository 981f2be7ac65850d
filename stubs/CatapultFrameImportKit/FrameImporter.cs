// Replaces TELTATRO.CatapultFrameImportKit's FrameImporter: a small converter from MIF documents to XHTML
// topics, a stylesheet and a TOC in the import's temporary project, and the CSS rules made from MIF format
// definitions. Continued links, character limits, passthrough markers, images and MathML are stored settings only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;
using TELTATRO.FramePluginKit;
using TELTATRO.MifKit;
using TELTATRO.XmlKit;

namespace TELTATRO.CatapultFrameImportKit
{
	public class FrameImporter : IImporter
	{
		const string Subsystem = "FrameMaker Import";
		const string TorbeTraNamespace = "http://www.teltatro.com/TorbeTra";
		const string KeepSourceName = "(FrameMaker Style)";

		static readonly Dictionary<string, string> sAlignments = new Dictionary<string, string>
		{
			{ "Left", "left" }, { "Center", "center" }, { "Right", "right" }, { "LeftRight", "justify" },
		};

		readonly HashSet<string> mFileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public UrlList SourceUrls { get; set; }
		public UrlList MifBooks { get; set; }
		public FramePlugin FramePlugin { get; } = new FramePlugin();
		public CatapultProject Project { get; set; }
		/// <summary>Where the output goes; its base is the temporary target folder.</summary>
		public CatapultProject TemporaryProject { get; set; }
		public CatapultImportFrameFile ImportDocument { get; set; }
		public bool NewProjectImport { get; set; }
		/// <summary>Paths, relative to the project base, of files the project already holds. They are written like the
		/// rest; where the project's copy is older, the controller's copy into the project keeps it.</summary>
		public StringList NonOverwritableFiles { get; set; } = new StringList();
		public CssStylesheet PrimaryCss { get; set; }
		public bool Failed { get; set; }
		public bool DisableAFrameConversion { get; set; }
		public ExecContext ExecContext { get; set; } = new ExecContext();
		/// <summary>Documents already parsed by the caller, used instead of loading them again.</summary>
		public Dictionary<IUrl, MifDocument> LoadedDocuments { get; } = new Dictionary<IUrl, MifDocument>();
		/// <summary>The MIF files imported by the last run.</summary>
		public UrlList MifDocuments { get; } = new UrlList();
		/// <summary>Every file the last run wrote.</summary>
		public UrlList OutputUrls { get; } = new UrlList();

		public Task ImportAsync() { return Task.Run(() => Import()); }

		/// <summary>
		/// Converts every source into topics, then writes the TOC. An error is logged, sets Failed and stops
		/// the import; nothing is thrown.
		/// </summary>
		public void Import()
		{
			Failed = false;
			OutputUrls.Clear();
			MifDocuments.Clear();
			mFileNames.Clear();
			List<KeyValuePair<string, IUrl>> toc = new List<KeyValuePair<string, IUrl>>();
			IUrl current = null;
			try
			{
				IUrl css = WriteStylesheet();
				foreach (Url url in SourceUrls)
				{
					current = url;
					ExecContext.ThrowOnAborted();
					ExecContext.LogStandard("Converting {0}...", url.Name);
					MifDocuments.Add(url);
					MifDocument doc;
					if (!LoadedDocuments.TryGetValue(url, out doc))
					{
						doc = new MifDocument();
						doc.Load(url);
					}
					ConvertDocument(doc, css, toc);
				}
				current = null;
				WriteToc(toc);
			}
			catch (Exception e)
			{
				Failed = true;
				string message = current == null ? e.Message : string.Format("Failed to convert {0}: {1}", current.Name, e.Message);
				ExecContext.LogException(new LogEntry { Message = message, Subsystem = Subsystem });
			}
		}

		/// <summary>The file name (without extension) of the first book, else of the first MIF.</summary>
		string ImportName
		{
			get
			{
				IUrl first = MifBooks != null && MifBooks.Count > 0 ? MifBooks[0] : SourceUrls[0];
				return Path.GetFileNameWithoutExtension(first.Name);
			}
		}

		/// <summary>
		/// Writes the file and lists it in OutputUrls.
		/// </summary>
		void WriteFile(IUrl url, Action<IUrl> write)
		{
			ExecContext.LogStandard("Writing {0}", url.ToRelative(TemporaryProject.BaseUrl).ToString());
			Directory.CreateDirectory(url.ToFolder().ToFileSystemPath());
			write(url);
			OutputUrls.Add(url.ToUrl());
		}

		/// <summary>
		/// The chosen primary stylesheet (written only when not there yet), or the stylesheet of the import
		/// styles when source styles are kept, or none. Returns the stylesheet the topics link to, or null.
		/// </summary>
		IUrl WriteStylesheet()
		{
			IUrl folder = TemporaryProject.ContentFolder.AddFolder("Resources").AddFolder("Stylesheets");
			if (PrimaryCss != null)
			{
				IUrl primary = folder.AddFile(PrimaryCss.SourceUrl.Name);
				if (!primary.DoesFileExist())
					WriteFile(primary, u => File.WriteAllText(u.ToFileSystemPath(), PrimaryCss.ToString()));
				return primary;
			}
			if (!ImportDocument.PreserveSourceStyles)
				return null;
			StringBuilder text = new StringBuilder();
			foreach (XmlElement style in ImportDocument.ImportStyles.XmlDocument.DocumentElement.SelectNodes("Style"))
				text.AppendFormat(".{0} {{ {1} }}\n", ClassName(style.GetAttribute("Name")), style.InnerText);
			IUrl css = folder.AddFile(ImportName, "css");
			WriteFile(css, u => File.WriteAllText(u.ToFileSystemPath(), text.ToString()));
			return css;
		}

		void WriteToc(List<KeyValuePair<string, IUrl>> entries)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("CatapultToc"));
			foreach (KeyValuePair<string, IUrl> entry in entries)
			{
				XmlElement item = (XmlElement)root.AppendChild(doc.CreateElement("TocEntry"));
				item.SetAttribute("Title", entry.Key);
				item.SetAttribute("Link", "/" + entry.Value.ToRelative(TemporaryProject.BaseUrl).ToString().Replace('\\', '/'));
			}
			WriteFile(TemporaryProject.TocFolder.AddFile(ImportName, "fltoc"), u => XmlDocumentWrapper.SaveAsXhtml(doc, u));
		}

		/// <summary>Splits the document into topics at the first paragraph and at each new-topic style.</summary>
		void ConvertDocument(MifDocument mif, IUrl css, List<KeyValuePair<string, IUrl>> toc)
		{
			List<List<MifParagraph>> topics = new List<List<MifParagraph>>();
			foreach (MifParagraph para in mif.Paragraphs)
			{
				if (topics.Count == 0 || ImportDocument.NewTopicStyles.Contains(para.Tag))
					topics.Add(new List<MifParagraph>());
				topics[topics.Count - 1].Add(para);
			}
			foreach (List<MifParagraph> topic in topics)
			{
				string title = topic[0].Text;
				IUrl url = TemporaryProject.ContentFolder.AddFile(UniqueFileName(title), "htm");
				XmlDocument doc = CreateTopic(title, css);
				XmlElement body = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("body"));
				foreach (MifParagraph para in topic)
					ConvertParagraph(mif, body, para);
				WriteFile(url, u => XmlDocumentWrapper.SaveAsXhtml(doc, u));
				toc.Add(new KeyValuePair<string, IUrl>(title, url));
			}
		}

		/// <summary>
		/// The title cut to about FilenameLength characters, letters and digits kept and other runs made "_";
		/// "Topic" when nothing is left; _1, _2, ... appended when the name is taken in this import.
		/// </summary>
		string UniqueFileName(string title)
		{
			string name = Regex.Replace(title, @"[^\p{L}\p{Nd}]+", "_").Trim('_');
			if (name.Length > ImportDocument.FilenameLength)
				name = name.Substring(0, ImportDocument.FilenameLength).TrimEnd('_');
			if (name.Length == 0)
				name = "Topic";
			string unique = name;
			for (int i = 1; !mFileNames.Add(unique); i++)
				unique = name + "_" + i;
			return unique;
		}

		XmlDocument CreateTopic(string title, IUrl css)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement html = (XmlElement)doc.AppendChild(doc.CreateElement("html"));
			html.SetAttribute("xmlns:TorbeTra", TorbeTraNamespace);
			XmlElement head = (XmlElement)html.AppendChild(doc.CreateElement("head"));
			head.AppendChild(doc.CreateElement("title")).InnerText = title;
			if (css != null)
			{
				XmlElement link = (XmlElement)head.AppendChild(doc.CreateElement("link"));
				link.SetAttribute("href", css.ToRelative(TemporaryProject.ContentFolder).ToString().Replace('\\', '/'));
				link.SetAttribute("rel", "stylesheet");
				link.SetAttribute("type", "text/css");
			}
			return doc;
		}

		/// <summary>
		/// The paragraph with its runs; tables anchored in it follow it (a paragraph that holds only table
		/// anchors is left out).
		/// </summary>
		void ConvertParagraph(MifDocument mif, XmlElement parent, MifParagraph para)
		{
			XmlDocument doc = parent.OwnerDocument;
			XmlElement p = CreateStyled(doc, ImportDocument.ParagraphStylesMap, para.Tag, "p", true);
			MifStatement pgf = mif.FindPgfFormat(para.Tag);
			string number = pgf == null ? null : pgf.GetString("PgfNumFormat");
			if (!string.IsNullOrEmpty(number))
				p.SetAttribute("data-autonum", number);
			List<XmlElement> tables = new List<XmlElement>();
			foreach (MifRun run in para.Runs)
			{
				if (run.TableId > 0)
					tables.Add(ConvertTable(mif, doc, run.TableId));
				else if (!string.IsNullOrEmpty(run.XRefFormat))
				{
					XmlElement xref = CreateStyled(doc, ImportDocument.XRefStylesMap, run.XRefFormat, "TorbeTra:xref", true);
					xref.InnerText = run.Text;
					p.AppendChild(xref);
				}
				else
				{
					XmlNode node = doc.CreateTextNode(run.Text);
					XmlElement span = string.IsNullOrEmpty(run.FTag) ? null : CreateStyled(doc, ImportDocument.CharacterStyleMap, run.FTag, "span", false);
					if (span != null)
					{
						span.AppendChild(node);
						node = span;
					}
					p.AppendChild(node);
				}
			}
			if (p.HasChildNodes || tables.Count == 0)
				parent.AppendChild(p);
			foreach (XmlElement table in tables)
				parent.AppendChild(table);
		}

		XmlElement ConvertTable(MifDocument mif, XmlDocument doc, int id)
		{
			MifTable table = mif.FindTable(id);
			if (table == null)
				throw new FormatException(string.Format("Table {0} is anchored in the text but not defined.", id));
			XmlElement element = doc.CreateElement("table");
			if (ImportDocument.PreserveSourceStyles && !string.IsNullOrEmpty(table.Tag))
				element.SetAttribute("class", ClassName(table.Tag));
			foreach (List<List<MifParagraph>> row in table.Rows)
			{
				XmlElement tr = (XmlElement)element.AppendChild(doc.CreateElement("tr"));
				foreach (List<MifParagraph> cell in row)
				{
					XmlElement td = (XmlElement)tr.AppendChild(doc.CreateElement("td"));
					foreach (MifParagraph para in cell)
						ConvertParagraph(mif, td, para);
				}
			}
			return element;
		}

		/// <summary>
		/// The element for a source style: the mapped "tag.class" (class "(FrameMaker Style)" = the source
		/// name); unmapped, the default tag with the source name as class when source styles are kept. Null
		/// when the style is unmapped and no element is wanted without a class (create false).
		/// </summary>
		XmlElement CreateStyled(XmlDocument doc, IDictionary<string, string> map, string source, string defaultTag, bool create)
		{
			string mapped;
			string cssClass = null;
			string tag = defaultTag;
			if (source != null && map.TryGetValue(source, out mapped))
			{
				tag = StringHelpers.SplitTagAndClass(mapped, ref cssClass);
				if (cssClass == KeepSourceName)
					cssClass = source;
			}
			else if (ImportDocument.PreserveSourceStyles)
				cssClass = source;
			else if (!create)
				return null;
			XmlElement element = tag.StartsWith("TorbeTra:")
				? doc.CreateElement("TorbeTra", tag.Substring("TorbeTra:".Length), TorbeTraNamespace)
				: doc.CreateElement(tag);
			if (!string.IsNullOrEmpty(cssClass))
				element.SetAttribute("class", ClassName(cssClass));
			return element;
		}

		/// <summary>Characters other than letters, digits, '-' and '_' become '_'.</summary>
		static string ClassName(string name)
		{
			return Regex.Replace(name, @"[^\p{L}\p{Nd}_-]", "_");
		}

		public CssRulesetItem CreateParagraphCssRule(MifDocument doc, string tag)
		{
			CssRulesetItem rule = NewRule(tag);
			MifStatement pgf = doc.FindPgfFormat(tag);
			if (pgf == null)
				return rule;
			AddFontProperties(rule, pgf.Find("PgfFont"));
			string alignment = pgf.GetString("PgfAlignment");
			if (alignment != null && sAlignments.ContainsKey(alignment))
				rule.SetProperty("text-align", sAlignments[alignment]);
			SetLength(rule, "margin-top", pgf.GetString("PgfSpBefore"));
			SetLength(rule, "margin-bottom", pgf.GetString("PgfSpAfter"));
			SetLength(rule, "margin-left", pgf.GetString("PgfLIndent"));
			SetLength(rule, "text-indent", pgf.GetString("PgfFIndent"));
			return rule;
		}

		public CssRulesetItem CreateCharacterCssRule(MifDocument doc, string tag)
		{
			CssRulesetItem rule = NewRule(tag);
			AddFontProperties(rule, doc.FindFontFormat(tag));
			return rule;
		}

		public CssRulesetItem CreateXRefCssRule(MifDocument doc, string tag)
		{
			CssRulesetItem rule = NewRule(tag);
			MifStatement format = doc.FindXRefFormat(tag);
			string definition = format == null ? null : format.GetString("XRefDef");
			if (definition != null)
				rule.SetProperty("mc-format", "\"" + definition + "\"");
			return rule;
		}

		public CssRulesetItem CreateTableCssRule(MifDocument doc, string tag)
		{
			CssRulesetItem rule = NewRule(tag);
			MifStatement format = doc.FindTableFormat(tag);
			string alignment = format == null ? null : format.GetString("TblAlignment");
			if (!string.IsNullOrEmpty(alignment))
				rule.SetProperty("text-align", alignment.ToLowerInvariant());
			return rule;
		}

		static CssRulesetItem NewRule(string tag)
		{
			CssRulesetItem rule = new CssRulesetItem();
			rule.SetSelector(tag, null);
			return rule;
		}

		/// <summary>The font properties of a PgfFont or Font statement; empty values are skipped.</summary>
		static void AddFontProperties(CssRulesetItem rule, MifStatement font)
		{
			if (font == null)
				return;
			string family = font.GetString("FFamily");
			if (!string.IsNullOrEmpty(family))
				rule.SetProperty("font-family", family.Contains(" ") ? "\"" + family + "\"" : family);
			SetLength(rule, "font-size", font.GetString("FSize"));
			SetKeyword(rule, "font-weight", font.GetString("FWeight"));
			SetKeyword(rule, "font-style", font.GetString("FAngle"));
			SetKeyword(rule, "color", font.GetString("FColor"));
			string underlining = font.GetString("FUnderlining");
			if (underlining == "FSingle" || underlining == "FDouble")
				rule.SetProperty("text-decoration", "underline");
		}

		/// <summary>The value in lower case; FrameMaker's "Regular" weight or angle is CSS "normal".</summary>
		static void SetKeyword(CssRulesetItem rule, string property, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;
			value = value.ToLowerInvariant();
			rule.SetProperty(property, value == "regular" ? "normal" : value);
		}

		/// <summary>A MIF length ("12.0 pt", "0.5\"", "3 mm") as CSS: pt, in, mm, cm; no unit means points.</summary>
		static void SetLength(CssRulesetItem rule, string property, string value)
		{
			Match m = Regex.Match(value ?? "", @"^\s*(-?[0-9.]+)\s*(pt|""|in|mm|cm)?\s*$");
			if (!m.Success)
				return;
			string unit = m.Groups[2].Value == "\"" || m.Groups[2].Value == "in" ? "in" : m.Groups[2].Value == "" ? "pt" : m.Groups[2].Value;
			double number = double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
			rule.SetProperty(property, number.ToString("0.###", CultureInfo.InvariantCulture) + unit);
		}
	}
}
