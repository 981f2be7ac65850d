// Replaces TELTATRO.MifKit's MifDocument: reads MIF text (FrameMaker's text form of a document or a
// book) into its nested statements, and gives the format catalogs, the paragraphs of the text flows
// with their character runs, cross-references and table anchors, the tables, the format names used,
// and a book's chapter files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TELTATRO.CoreKit;

namespace TELTATRO.MifKit
{
	/// <summary>One &lt;Tag value ... &lt;Child ...&gt; ...&gt; statement; strings unescaped, numbers with their unit ("12.0 pt").</summary>
	public class MifStatement
	{
		public string Tag;
		public List<string> Values = new List<string>();
		public List<MifStatement> Children = new List<MifStatement>();

		public MifStatement Find(string tag) { return Children.FirstOrDefault(c => c.Tag == tag); }

		public string GetString(string childTag)
		{
			MifStatement child = Find(childTag);
			return child == null ? null : child.Values.FirstOrDefault();
		}
	}

	/// <summary>
	/// A piece of a paragraph: text in character format FTag (null = none); or a cross-reference
	/// (XRefFormat set, Text = its shown text); or a table anchor (TableId &gt; 0, Text empty).
	/// </summary>
	public class MifRun
	{
		public string Text;
		public string FTag;
		public string XRefFormat;
		public int TableId;
	}

	public class MifParagraph
	{
		public string Tag;
		public List<MifRun> Runs = new List<MifRun>();

		public string Text { get { return string.Concat(Runs.Select(r => r.Text)); } }
	}

	/// <summary>A table: its rows (heading rows, body rows, footing rows) of cells of paragraphs.</summary>
	public class MifTable
	{
		public int Id;
		public string Tag;
		public List<List<List<MifParagraph>>> Rows = new List<List<List<MifParagraph>>>();
	}

	public class MifDocument
	{
		static readonly string[] Units = { "pt", "point", "\"", "in", "mm", "millimeter", "cm", "centimeter", "pc", "pica", "dd", "didot", "cc", "cicero", "%" };

		public MifDocument()
		{
			Statements = new List<MifStatement>();
			Paragraphs = new List<MifParagraph>();
		}

		public IUrl SourceUrl { get; private set; }
		public bool IsBook { get { return Statements.Count > 0 && Statements[0].Tag == "Book"; } }
		public List<MifStatement> Statements { get; private set; }
		public List<MifParagraph> Paragraphs { get; private set; }

		public void Load(IUrl url)
		{
			SourceUrl = url;
			Parse(File.ReadAllText(url.ToFileSystemPath()));
		}

		public void Parse(string text)
		{
			List<MifStatement> open = new List<MifStatement> { new MifStatement() };
			int i = 0;
			while (true)
			{
				i = SkipSpace(text, i);
				if (i == text.Length)
					break;
				MifStatement current = open[open.Count - 1];
				char c = text[i];
				if (c == '<')
				{
					int start = ++i;
					while (i < text.Length && char.IsLetterOrDigit(text[i]))
						i++;
					if (i == start)
						throw new FormatException("A statement without a name at offset " + start + ".");
					MifStatement statement = new MifStatement { Tag = text.Substring(start, i - start) };
					current.Children.Add(statement);
					open.Add(statement);
				}
				else if (c == '>')
				{
					if (open.Count == 1)
						throw new FormatException("An unmatched '>' at offset " + i + ".");
					open.RemoveAt(open.Count - 1);
					i++;
				}
				else if (open.Count == 1)
					throw new FormatException("Text outside a statement at offset " + i + ".");
				else if (c == '`')
				{
					int end = i + 1;
					while (end < text.Length && text[end] != '\'')
						end += text[end] == '\\' ? 2 : 1;
					if (end >= text.Length)
						throw new FormatException("A string without its closing quote at offset " + i + ".");
					current.Values.Add(Unescape(text.Substring(i + 1, end - i - 1)));
					i = end + 1;
				}
				else
				{
					int start = i;
					while (i < text.Length && !char.IsWhiteSpace(text[i]) && "<>`#".IndexOf(text[i]) < 0)
						i++;
					string word = text.Substring(start, i - start);
					double number;
					int last = current.Values.Count - 1;
					if (last >= 0 && Units.Contains(word) && double.TryParse(current.Values[last], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
						current.Values[last] += " " + word;
					else
						current.Values.Add(word);
				}
			}
			if (open.Count > 1)
				throw new FormatException("The statement <" + open[open.Count - 1].Tag + " is not closed.");
			List<MifStatement> statements = open[0].Children;
			if (statements.Count == 0 || (statements[0].Tag != "MIFFile" && statements[0].Tag != "Book"))
				throw new FormatException("The text is not MIF: it does not start with <MIFFile or <Book.");
			Statements = statements;
			Paragraphs = Top("TextFlow").SelectMany(flow => flow.Children).Where(s => s.Tag == "Para").Select(ReadParagraph).ToList();
		}

		public MifStatement FindPgfFormat(string tag) { return FindFormat("PgfCatalog", "Pgf", "PgfTag", tag); }
		public MifStatement FindFontFormat(string tag) { return FindFormat("FontCatalog", "Font", "FTag", tag); }
		public MifStatement FindXRefFormat(string name) { return FindFormat("XRefFormats", "XRefFormat", "XRefName", name); }
		public MifStatement FindTableFormat(string tag) { return FindFormat("TblCatalog", "TblFormat", "TblTag", tag); }

		public MifTable FindTable(int id)
		{
			MifStatement tbl = FindFormat("Tbls", "Tbl", "TblID", id.ToString(CultureInfo.InvariantCulture));
			if (tbl == null)
				return null;
			MifTable table = new MifTable { Id = id, Tag = tbl.GetString("TblTag") };
			foreach (string part in new[] { "TblH", "TblBody", "TblF" })
				foreach (MifStatement row in tbl.Children.Where(s => s.Tag == part).SelectMany(s => s.Children).Where(s => s.Tag == "Row"))
					table.Rows.Add(row.Children.Where(s => s.Tag == "Cell").Select(ReadCell).ToList());
			return table;
		}

		public void CollectUsedPgfTags(StringList into)
		{
			foreach (MifParagraph paragraph in UsedParagraphs())
				if (!string.IsNullOrEmpty(paragraph.Tag))
					into.AddUnique(paragraph.Tag);
		}

		public void CollectUsedFTags(StringList into)
		{
			foreach (MifRun run in UsedParagraphs().SelectMany(p => p.Runs))
				if (!string.IsNullOrEmpty(run.FTag))
					into.AddUnique(run.FTag);
		}

		public void CollectUsedXRefFormats(StringList into)
		{
			foreach (MifRun run in UsedParagraphs().SelectMany(p => p.Runs))
				if (!string.IsNullOrEmpty(run.XRefFormat))
					into.AddUnique(run.XRefFormat);
		}

		public void CollectUsedTableFormats(StringList into)
		{
			foreach (MifRun run in Paragraphs.SelectMany(p => p.Runs).Where(r => r.TableId > 0))
			{
				MifTable table = FindTable(run.TableId);
				if (table != null && !string.IsNullOrEmpty(table.Tag))
					into.AddUnique(table.Tag);
			}
		}

		/// <summary>The files of a book's components; relative ones are taken from the book's folder.</summary>
		public UrlList GetChapters()
		{
			string folder = SourceUrl == null ? Directory.GetCurrentDirectory() : Path.GetDirectoryName(SourceUrl.ToFileSystemPath());
			UrlList chapters = new UrlList();
			foreach (MifStatement component in Top("BookComponent"))
			{
				string name = component.GetString("FileName");
				if (!string.IsNullOrEmpty(name))
					chapters.Add(new Url(FromMifPath(name, folder)));
			}
			return chapters;
		}

		/// <summary>
		/// "&lt;c&gt;ch1.fm" gives baseFolder/ch1.fm, "&lt;r&gt;&lt;c&gt;tmp&lt;c&gt;ch1.fm" gives /tmp/ch1.fm: &lt;r&gt; is the root,
		/// &lt;v&gt;name a volume, &lt;c&gt;name one path component, &lt;u&gt; one level up. Text before the first code is a component.
		/// </summary>
		public static string FromMifPath(string mifPath, string baseFolder)
		{
			string root = null;
			List<string> parts = new List<string>();
			string[] pieces = mifPath.Split('<');
			if (pieces[0].Length > 0)
				parts.Add(pieces[0]);
			foreach (string piece in pieces.Skip(1).Where(p => p.Length >= 2 && p[1] == '>'))
			{
				string name = piece.Substring(2);
				switch (piece[0])
				{
				case 'r':
					root = Path.DirectorySeparatorChar.ToString();
					parts.Clear();
					break;
				case 'v':
					root = name.TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
					parts.Clear();
					break;
				case 'c':
					parts.Add(name);
					break;
				case 'u':
					parts.Add("..");
					break;
				}
			}
			return Path.GetFullPath(Path.Combine(root ?? baseFolder, string.Join(Path.DirectorySeparatorChar.ToString(), parts)));
		}

		/// <summary>"/tmp/b/ch1.fm" gives "&lt;r&gt;&lt;c&gt;tmp&lt;c&gt;b&lt;c&gt;ch1.fm"; "C:\b\ch1.fm" gives "&lt;v&gt;C:&lt;c&gt;b&lt;c&gt;ch1.fm".</summary>
		public static string ToMifPath(string path)
		{
			path = Path.GetFullPath(path);
			string root = Path.GetPathRoot(path);
			string volume = root.TrimEnd('/', '\\');
			StringBuilder mifPath = new StringBuilder(volume.Length == 0 ? "<r>" : "<v>" + volume);
			foreach (string part in path.Substring(root.Length).Split('/', '\\').Where(p => p.Length > 0))
				mifPath.Append("<c>").Append(part);
			return mifPath.ToString();
		}

		/// <summary>Rewrites the value of every &lt;FileName `...'&gt; to an absolute path; the rest of the text stays as it is.</summary>
		public static string MakeBookPathsAbsolute(string mifText, string baseFolder)
		{
			return Regex.Replace(mifText, @"(<FileName\s+`)((?:[^'\\]|\\.)*)'",
				m => m.Groups[1].Value + Escape(ToMifPath(FromMifPath(Unescape(m.Groups[2].Value), baseFolder))) + "'");
		}

		IEnumerable<MifStatement> Top(string tag) { return Statements.Where(s => s.Tag == tag); }

		MifStatement FindFormat(string catalog, string item, string keyTag, string key)
		{
			return Top(catalog).SelectMany(c => c.Children).FirstOrDefault(s => s.Tag == item && s.GetString(keyTag) == key);
		}

		/// <summary>The text flow paragraphs, each followed by the paragraphs of the tables it anchors.</summary>
		IEnumerable<MifParagraph> UsedParagraphs()
		{
			foreach (MifParagraph paragraph in Paragraphs)
			{
				yield return paragraph;
				foreach (MifRun run in paragraph.Runs.Where(r => r.TableId > 0))
				{
					MifTable table = FindTable(run.TableId);
					if (table != null)
						foreach (MifParagraph cellParagraph in table.Rows.SelectMany(row => row).SelectMany(cell => cell))
							yield return cellParagraph;
				}
			}
		}

		List<MifParagraph> ReadCell(MifStatement cell)
		{
			MifStatement content = cell.Find("CellContent");
			return content == null ? new List<MifParagraph>() : content.Children.Where(s => s.Tag == "Para").Select(ReadParagraph).ToList();
		}

		/// <summary>A Font statement sets the character format until the next one; strings between XRef and XRefEnd are the xref's text.</summary>
		static MifParagraph ReadParagraph(MifStatement para)
		{
			MifStatement pgf = para.Find("Pgf");
			MifParagraph paragraph = new MifParagraph { Tag = para.GetString("PgfTag") ?? (pgf == null ? null : pgf.GetString("PgfTag")) };
			string ftag = null;
			MifRun xref = null;
			foreach (MifStatement s in para.Children.Where(l => l.Tag == "ParaLine").SelectMany(l => l.Children))
			{
				switch (s.Tag)
				{
				case "String":
				case "Char":
					string text = s.Tag == "String" ? s.Values.FirstOrDefault() ?? "" : CharText(s.Values.FirstOrDefault());
					MifRun last = paragraph.Runs.LastOrDefault();
					if (xref != null)
						xref.Text += text;
					else if (last != null && last.XRefFormat == null && last.TableId == 0 && last.FTag == ftag)
						last.Text += text;
					else
						paragraph.Runs.Add(new MifRun { Text = text, FTag = ftag });
					break;
				case "Font":
					ftag = s.GetString("FTag");
					ftag = ftag == "" ? null : ftag;
					break;
				case "XRef":
					xref = new MifRun { Text = "", FTag = ftag, XRefFormat = s.GetString("XRefName") ?? "" };
					paragraph.Runs.Add(xref);
					break;
				case "XRefEnd":
					xref = null;
					break;
				case "ATbl":
					paragraph.Runs.Add(new MifRun { Text = "", TableId = int.Parse(s.Values[0], CultureInfo.InvariantCulture) });
					break;
				}
			}
			return paragraph;
		}

		static string CharText(string name)
		{
			switch (name)
			{
			case "SoftHyphen": case "DiscHyphen": case "NoHyphen": return "";
			case "HardHyphen": return "-";
			case "EnDash": return "\u2013";
			case "EmDash": return "\u2014";
			case "Bullet": return "\u2022";
			case "Dagger": return "\u2020";
			case "DoubleDagger": return "\u2021";
			case "Cent": return "\u00a2";
			case "Pound": return "\u00a3";
			case "Yen": return "\u00a5";
			default: return " ";
			}
		}

		static int SkipSpace(string text, int i)
		{
			while (i < text.Length && (char.IsWhiteSpace(text[i]) || text[i] == '#' || text[i] == '\uFEFF'))
			{
				if (text[i] == '#')
					while (i < text.Length && text[i] != '\n')
						i++;
				else
					i++;
			}
			return i;
		}

		static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length)
				{
					result.Append(s[i]);
					continue;
				}
				char c = s[++i];
				result.Append(c == 'q' ? '\'' : c == 'Q' ? '`' : c == 't' ? '\t' : c);
			}
			return result.ToString();
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace(">", "\\>").Replace("'", "\\q").Replace("`", "\\Q").Replace("\t", "\\t");
		}
	}
}
