// Replaces TELTATRO.CatapultFrameImportKit's import-settings document (CatapultImportFrameFile, .flimpfm):
// an XML file with every import setting, the source and output file lists, the style maps, the styles used
// in the sources and their definitions, and the conversion styles (ImportStyles); plus XmlRoot, the
// attributes of the file's root element.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;

namespace TELTATRO.CatapultFrameImportKit
{
	/// <summary>The root element of an import file; its attributes are saved with the file.</summary>
	public class XmlRoot
	{
		readonly XmlElement mElement;

		internal XmlRoot(XmlElement element) { mElement = element; }

		public DateTime GetAttributeDateTime(string name, DateTime defaultValue)
		{
			DateTime value;
			return DateTime.TryParse(mElement.GetAttribute(name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value) ? value : defaultValue;
		}

		public void SetAttribute(string name, DateTime value) { mElement.SetAttribute(name, value.ToString("o")); }
	}

	/// <summary>
	/// The conversion styles: &lt;ImportStyles&gt;&lt;Style Type="paragraph|character|xref|table" Name="Body"&gt;css body&lt;/Style&gt;...
	/// </summary>
	public class ImportStyles
	{
		public ImportStyles() : this(new XmlDocument())
		{
			XmlDocument.AppendChild(XmlDocument.CreateElement("ImportStyles"));
		}

		ImportStyles(XmlDocument document) { XmlDocument = document; }

		public XmlDocument XmlDocument { get; private set; }

		public ImportStyles Clone() { return new ImportStyles((XmlDocument)XmlDocument.Clone()); }
	}

	public class CatapultImportFrameFile : IImportFile
	{
		const string RootName = "CatapultImportFrameFile";

		/// <summary>The settings saved as one element each, by property name.</summary>
		static readonly string[] sSettings =
		{
			"ConvertInlineFormatting", "PreserveSourceStyles", "KeepSourceLinks", "AddContinuedLinks", "AddContinuedFromLinks",
			"ContinuedLinkFormat", "ContinuedFromLinkFormat", "UseMinCharLimit", "UseMaxCharLimit", "MinCharLimit", "MaxCharLimit",
			"AutoSync", "GenerateCaptureImages", "FilenameLength", "PassthroughMarkerMethod", "EnablePassthroughMarkers",
			"PreserveImageSize", "CreateTableStyleForTables", "ReimportTableStyles", "ConvertMathFullFormToMathML",
			"AnchoredFrameHandling", "ProjectName", "ProjectFolder",
		};

		XmlDocument mDocument;
		ImportStyles mImportStyles;
		readonly Dictionary<string, string> mParagraphStylesMap = new Dictionary<string, string>();
		readonly Dictionary<string, string> mCharacterStyleMap = new Dictionary<string, string>();
		readonly Dictionary<string, string> mXRefStylesMap = new Dictionary<string, string>();

		/// <summary>Starts with the default settings; the project is not needed.</summary>
		public CatapultImportFrameFile(CatapultProject project) { SetDefaults(); }

		public static string Extension { get { return "flimpfm"; } }

		public bool ConvertInlineFormatting { get; set; }
		public bool PreserveSourceStyles { get; set; }
		public bool KeepSourceLinks { get; set; }
		public bool AddContinuedLinks { get; set; }
		public bool AddContinuedFromLinks { get; set; }
		public string ContinuedLinkFormat { get; set; }
		public string ContinuedFromLinkFormat { get; set; }
		public bool UseMinCharLimit { get; set; }
		public bool UseMaxCharLimit { get; set; }
		public int MinCharLimit { get; set; }
		public int MaxCharLimit { get; set; }
		public bool AutoSync { get; set; }
		public bool GenerateCaptureImages { get; private set; }
		public int FilenameLength { get; set; }
		public string PassthroughMarkerMethod { get; set; }
		public bool EnablePassthroughMarkers { get; set; }
		public bool PreserveImageSize { get; set; }
		public bool CreateTableStyleForTables { get; set; }
		public bool ReimportTableStyles { get; set; }
		public bool ConvertMathFullFormToMathML { get; set; }
		/// <summary>"flattened", "withCallouts" or "withoutCallouts".</summary>
		public string AnchoredFrameHandling { get; set; }
		/// <summary>Only flattened images and images with callouts are made with Distiller.</summary>
		public bool GenerateImages { get { return AnchoredFrameHandling != "withoutCallouts"; } }
		public string ProjectName { get; set; }
		public string ProjectFolder { get; set; }
		/// <summary>The chosen stylesheet; an empty Url when there is none.</summary>
		public Url Stylesheet { get; set; }

		public StringList NewTopicStyles { get; set; }
		public UrlList Files { get; set; }
		public UrlTimeStampList GeneratedFiles { get; set; }
		public UrlList CollectedSourceFiles { get; set; }
		public DateTime LastImport { get; set; }

		public StringList UsedParagraphStyles { get; set; }
		public StringList UsedCharacterStyles { get; set; }
		public StringList UsedXRefStyles { get; set; }
		public StringList UsedTableStyles { get; set; }
		public CssRulesetItemList ParagraphStyleDefinitions { get; set; }
		public CssRulesetItemList CharacterStyleDefinitions { get; set; }
		public CssRulesetItemList XRefStyleDefinitions { get; set; }
		public CssRulesetItemList TableStyleDefinitions { get; set; }

		/// <summary>FrameMaker style name to "tag.class"; the class "(FrameMaker Style)" keeps the source name.</summary>
		public IDictionary<string, string> ParagraphStylesMap { get { return mParagraphStylesMap; } }
		public IDictionary<string, string> CharacterStyleMap { get { return mCharacterStyleMap; } }
		public IDictionary<string, string> XRefStylesMap { get { return mXRefStylesMap; } }

		public ImportStyles ImportStyles
		{
			get { return mImportStyles; }
			set { mImportStyles = value ?? new ImportStyles(); }
		}

		public XmlRoot XmlRoot { get { return new XmlRoot(mDocument.DocumentElement); } }

		/// <summary>Where the file was last saved or loaded; null before.</summary>
		public IUrl SourceUrl { get; private set; }
		public string LastExceptionString { get; private set; }

		public void SetDefaults()
		{
			ConvertInlineFormatting = false;
			PreserveSourceStyles = true;
			KeepSourceLinks = false;
			AddContinuedLinks = false;
			AddContinuedFromLinks = false;
			ContinuedLinkFormat = "";
			ContinuedFromLinkFormat = "";
			UseMinCharLimit = false;
			UseMaxCharLimit = false;
			MinCharLimit = 1000;
			MaxCharLimit = 5000;
			AutoSync = false;
			GenerateCaptureImages = false;
			FilenameLength = 24;
			PassthroughMarkerMethod = "text";
			EnablePassthroughMarkers = true;
			PreserveImageSize = true;
			CreateTableStyleForTables = true;
			ReimportTableStyles = true;
			ConvertMathFullFormToMathML = true;
			AnchoredFrameHandling = "flattened";
			// No project is named yet (the wizard only takes a stored name).
			ProjectName = null;
			ProjectFolder = null;

			Stylesheet = new Url();
			NewTopicStyles = new StringList();
			Files = new UrlList();
			GeneratedFiles = new UrlTimeStampList();
			CollectedSourceFiles = new UrlList();
			LastImport = DateTime.MinValue;
			UsedParagraphStyles = new StringList();
			UsedCharacterStyles = new StringList();
			UsedXRefStyles = new StringList();
			UsedTableStyles = new StringList();
			ParagraphStyleDefinitions = new CssRulesetItemList();
			CharacterStyleDefinitions = new CssRulesetItemList();
			XRefStyleDefinitions = new CssRulesetItemList();
			TableStyleDefinitions = new CssRulesetItemList();
			mParagraphStylesMap.Clear();
			mCharacterStyleMap.Clear();
			mXRefStylesMap.Clear();
			ImportStyles = new ImportStyles();
			mDocument = new XmlDocument();
			mDocument.AppendChild(mDocument.CreateElement(RootName));
		}

		/// <summary>Rebuilds the conversion styles: one per used style, with the first non-empty definition of it.</summary>
		public void CreateImportStyles()
		{
			ImportStyles styles = new ImportStyles();
			AddImportStyles(styles, "paragraph", UsedParagraphStyles, ParagraphStyleDefinitions);
			AddImportStyles(styles, "character", UsedCharacterStyles, CharacterStyleDefinitions);
			AddImportStyles(styles, "xref", UsedXRefStyles, XRefStyleDefinitions);
			AddImportStyles(styles, "table", UsedTableStyles, TableStyleDefinitions);
			ImportStyles = styles;
		}

		static void AddImportStyles(ImportStyles styles, string type, StringList used, CssRulesetItemList definitions)
		{
			XmlDocument doc = styles.XmlDocument;
			foreach (string name in used)
			{
				CssRulesetItem rule = definitions.FirstOrDefault(r => r.Tag == name && !r.IsEmpty);
				XmlElement style = doc.CreateElement("Style");
				style.SetAttribute("Type", type);
				style.SetAttribute("Name", name);
				if (rule != null)
					style.InnerText = rule.ToBodyString();
				doc.DocumentElement.AppendChild(style);
			}
		}

		public object GetCssStylesForFrameParagraphStyle(string name) { return FindDefinition(ParagraphStyleDefinitions, name); }
		public object GetCssStylesForFrameCharacterStyle(string name) { return FindDefinition(CharacterStyleDefinitions, name); }
		public object GetCssStylesForFrameXRefStyle(string name) { return FindDefinition(XRefStyleDefinitions, name); }

		/// <summary>
		/// The definition of the style: null when there is none, the empty rule when all are empty, the rule
		/// when the non-empty ones agree, and a MultiplePropertyValue of them when they differ.
		/// </summary>
		static object FindDefinition(CssRulesetItemList definitions, string name)
		{
			List<CssRulesetItem> rules = definitions.Where(r => r.Tag == name).ToList();
			List<CssRulesetItem> filled = rules.Where(r => !r.IsEmpty).ToList();
			if (filled.Count == 0)
				return rules.FirstOrDefault();
			if (filled.All(r => r.ToBodyString() == filled[0].ToBodyString()))
				return filled[0];
			return new MultiplePropertyValue(filled);
		}

		public void Save(IUrl target)
		{
			XmlElement root = mDocument.DocumentElement;
			while (root.HasChildNodes)
				root.RemoveChild(root.FirstChild);
			foreach (string name in sSettings)
			{
				object value = GetType().GetProperty(name).GetValue(this);
				if (value != null)
					Add(root, name, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			if (!Stylesheet.IsEmpty)
				Add(root, "Stylesheet", Stylesheet.ToString());
			Add(root, "LastImport", LastImport.ToString("o"));
			AddList(root, "Files", "File", Files.ToStringList());
			AddList(root, "CollectedSourceFiles", "File", CollectedSourceFiles.ToStringList());
			XmlElement generated = Add(root, "GeneratedFiles");
			foreach (UrlTimeStamp stamp in GeneratedFiles)
			{
				Add(generated, "File", stamp.Url.ToString()).SetAttribute("LastLoadTime", stamp.LastLoadTime.ToString("o"));
			}
			AddList(root, "NewTopicStyles", "Style", NewTopicStyles);
			AddList(root, "UsedParagraphStyles", "Style", UsedParagraphStyles);
			AddList(root, "UsedCharacterStyles", "Style", UsedCharacterStyles);
			AddList(root, "UsedXRefStyles", "Style", UsedXRefStyles);
			AddList(root, "UsedTableStyles", "Style", UsedTableStyles);
			AddMap(root, "ParagraphStylesMap", mParagraphStylesMap);
			AddMap(root, "CharacterStyleMap", mCharacterStyleMap);
			AddMap(root, "XRefStylesMap", mXRefStylesMap);
			AddRules(root, "ParagraphStyleDefinitions", ParagraphStyleDefinitions);
			AddRules(root, "CharacterStyleDefinitions", CharacterStyleDefinitions);
			AddRules(root, "XRefStyleDefinitions", XRefStyleDefinitions);
			AddRules(root, "TableStyleDefinitions", TableStyleDefinitions);
			root.AppendChild(mDocument.ImportNode(ImportStyles.XmlDocument.DocumentElement, true));

			Directory.CreateDirectory(Path.GetDirectoryName(target.ToFileSystemPath()));
			mDocument.Save(target.ToFileSystemPath());
			SourceUrl = target;
		}

		/// <summary>A new child element, with the text when there is some (an empty text node would be saved as white space).</summary>
		static XmlElement Add(XmlElement parent, string name, string text = "")
		{
			XmlElement element = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
			if (text.Length > 0)
				element.InnerText = text;
			return element;
		}

		static void AddList(XmlElement root, string name, string itemName, StringList items)
		{
			XmlElement list = Add(root, name);
			foreach (string item in items)
				Add(list, itemName, item);
		}

		static void AddMap(XmlElement root, string name, Dictionary<string, string> map)
		{
			XmlElement element = Add(root, name);
			foreach (KeyValuePair<string, string> pair in map)
			{
				XmlElement entry = Add(element, "Map");
				entry.SetAttribute("Source", pair.Key);
				entry.SetAttribute("Target", pair.Value);
			}
		}

		/// <summary>Each rule as &lt;Rule Tag=".." [Class=".."]&gt;css body&lt;/Rule&gt;: FrameMaker tags may hold spaces.</summary>
		static void AddRules(XmlElement root, string name, CssRulesetItemList rules)
		{
			XmlElement element = Add(root, name);
			foreach (CssRulesetItem rule in rules)
			{
				XmlElement entry = Add(element, "Rule", rule.ToBodyString());
				entry.SetAttribute("Tag", rule.Tag);
				if (rule.Class != null)
					entry.SetAttribute("Class", rule.Class);
			}
		}

		/// <summary>Reads the file back; false, with the reason in LastExceptionString, when that fails.</summary>
		public bool TryLoad(IUrl source, bool flag)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(source.ToFileSystemPath());
				if (doc.DocumentElement.Name != RootName)
					throw new FormatException(string.Format("{0} is not an import file.", source.ToFileSystemPath()));
				SetDefaults();
				Read(doc.DocumentElement);
				mDocument = doc;
				SourceUrl = source;
				return true;
			}
			catch (Exception e)
			{
				LastExceptionString = e.Message;
				return false;
			}
		}

		void Read(XmlElement root)
		{
			foreach (string name in sSettings)
			{
				XmlElement element = root[name];
				if (element != null)
				{
					Type type = GetType().GetProperty(name).PropertyType;
					GetType().GetProperty(name).SetValue(this, Convert.ChangeType(element.InnerText, type, CultureInfo.InvariantCulture));
				}
			}
			if (root["Stylesheet"] != null)
				Stylesheet = new Url(root["Stylesheet"].InnerText);
			if (root["LastImport"] != null)
				LastImport = DateTime.Parse(root["LastImport"].InnerText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			Files = new UrlList(ReadList(root, "Files"));
			CollectedSourceFiles = new UrlList(ReadList(root, "CollectedSourceFiles"));
			foreach (XmlElement file in Items(root, "GeneratedFiles"))
			{
				DateTime time = DateTime.Parse(file.GetAttribute("LastLoadTime"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				GeneratedFiles.Add(new UrlTimeStamp(new Url(file.InnerText), time));
			}
			NewTopicStyles = ReadList(root, "NewTopicStyles");
			UsedParagraphStyles = ReadList(root, "UsedParagraphStyles");
			UsedCharacterStyles = ReadList(root, "UsedCharacterStyles");
			UsedXRefStyles = ReadList(root, "UsedXRefStyles");
			UsedTableStyles = ReadList(root, "UsedTableStyles");
			ReadMap(root, "ParagraphStylesMap", mParagraphStylesMap);
			ReadMap(root, "CharacterStyleMap", mCharacterStyleMap);
			ReadMap(root, "XRefStylesMap", mXRefStylesMap);
			ParagraphStyleDefinitions = ReadRules(root, "ParagraphStyleDefinitions");
			CharacterStyleDefinitions = ReadRules(root, "CharacterStyleDefinitions");
			XRefStyleDefinitions = ReadRules(root, "XRefStyleDefinitions");
			TableStyleDefinitions = ReadRules(root, "TableStyleDefinitions");
			if (root["ImportStyles"] != null)
			{
				ImportStyles = new ImportStyles();
				XmlDocument styles = ImportStyles.XmlDocument;
				styles.ReplaceChild(styles.ImportNode(root["ImportStyles"], true), styles.DocumentElement);
			}
			// What is kept in the document is the root and its attributes.
			while (root.HasChildNodes)
				root.RemoveChild(root.FirstChild);
		}

		static IEnumerable<XmlElement> Items(XmlElement root, string name)
		{
			return root[name] == null ? Enumerable.Empty<XmlElement>() : root[name].ChildNodes.OfType<XmlElement>();
		}

		static StringList ReadList(XmlElement root, string name)
		{
			return new StringList(Items(root, name).Select(e => e.InnerText));
		}

		static void ReadMap(XmlElement root, string name, Dictionary<string, string> map)
		{
			foreach (XmlElement entry in Items(root, name))
				map[entry.GetAttribute("Source")] = entry.GetAttribute("Target");
		}

		static CssRulesetItemList ReadRules(XmlElement root, string name)
		{
			CssRulesetItemList rules = new CssRulesetItemList();
			foreach (XmlElement entry in Items(root, name))
			{
				CssStylesheet sheet = new CssStylesheet();
				sheet.Parse("x { " + entry.InnerText + " }");
				CssRulesetItem rule = sheet.Rules[0];
				rule.SetSelector(entry.GetAttribute("Tag"), entry.HasAttribute("Class") ? entry.GetAttribute("Class") : null);
				rules.Add(rule);
			}
			return rules;
		}
	}
}
