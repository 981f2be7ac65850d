// Replaces TELTATRO.CssKit's stylesheet classes: CssStylesheet, CssRulesetItem(List), CssSelectorItem and
// MultiplePropertyValue. A small reader of "selector, selector { property: value; }" rules with simple
// selectors (tag, tag.class, .class), and the lookups on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TELTATRO.CoreKit;

namespace TELTATRO.CssKit
{
	public class CssSelectorItem
	{
		public CssSelectorItem(string tag, string cssClass)
		{
			Tag = tag;
			Class = cssClass;
		}

		public string Tag { get; private set; }
		public string Class { get; private set; }
	}

	/// <summary>One rule: a simple selector and its declarations in order.</summary>
	public class CssRulesetItem
	{
		readonly List<KeyValuePair<string, string>> mDeclarations = new List<KeyValuePair<string, string>>();

		public string Tag { get; private set; }
		public string Class { get; private set; }
		public bool IsEmpty { get { return mDeclarations.Count == 0; } }

		public void SetSelector(string tag, string cssClass)
		{
			Tag = tag;
			Class = cssClass;
		}

		public void SetProperty(string name, string value)
		{
			int index = IndexOf(name);
			if (index < 0)
				mDeclarations.Add(new KeyValuePair<string, string>(name, value));
			else
				mDeclarations[index] = new KeyValuePair<string, string>(name, value);
		}

		public string LookupString(string name)
		{
			int index = IndexOf(name);
			return index < 0 ? null : mDeclarations[index].Value;
		}

		/// <summary>The value without the quotes around it: "page {page}" gives page {page}.</summary>
		public string LookupNakedString(string name)
		{
			string value = LookupString(name);
			if (value != null && value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
				return value.Substring(1, value.Length - 2);
			return value;
		}

		public string ToBodyString()
		{
			return string.Join(" ", mDeclarations.Select(d => d.Key + ": " + d.Value + ";"));
		}

		public override string ToString()
		{
			string selector = (Tag ?? "").Replace(":", "\\:") + (string.IsNullOrEmpty(Class) ? "" : "." + Class);
			return selector + " { " + (IsEmpty ? "" : ToBodyString() + " ") + "}";
		}

		int IndexOf(string name)
		{
			return mDeclarations.FindIndex(d => string.Equals(d.Key, name, StringComparison.OrdinalIgnoreCase));
		}
	}

	public class CssRulesetItemList : List<CssRulesetItem> { }

	/// <summary>Stands for a style that has different definitions in different places.</summary>
	public class MultiplePropertyValue
	{
		public MultiplePropertyValue(IEnumerable<CssRulesetItem> rules)
		{
			Rules = new CssRulesetItemList();
			Rules.AddRange(rules);
		}

		public CssRulesetItemList Rules { get; private set; }
	}

	public class CssStylesheet
	{
		public CssStylesheet() { Rules = new CssRulesetItemList(); }

		public IUrl SourceUrl { get; private set; }
		public CssRulesetItemList Rules { get; private set; }

		public void Load(IUrl url, bool flag)
		{
			SourceUrl = url;
			Parse(File.ReadAllText(url.ToFileSystemPath()));
		}

		public bool TryLoad(IUrl url)
		{
			try
			{
				Load(url, false);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the rules of the text, replacing the current ones. At-rules (@import ...; @media ... { ... })
		/// and rules whose selector is not simple are skipped; braces that do not balance throw.
		/// </summary>
		public void Parse(string text)
		{
			CssRulesetItemList rules = new CssRulesetItemList();
			text = StripComments(text);
			int i = 0;
			while (true)
			{
				while (i < text.Length && char.IsWhiteSpace(text[i]))
					i++;
				if (i == text.Length)
					break;
				int open = Scan(text, i, "{;}");
				if (text[i] == '@' && open < text.Length && text[open] == ';')
				{
					i = open + 1;
					continue;
				}
				if (open == text.Length || text[open] != '{')
					throw new FormatException("Expected '{' after \"" + text.Substring(i, open - i).Trim() + "\".");
				string selectors = text.Substring(i, open - i);
				if (selectors.StartsWith("@"))
				{
					i = SkipBlock(text, open);
					continue;
				}
				int close = Scan(text, open + 1, "{}");
				if (close == text.Length || text[close] == '{')
					throw new FormatException("Missing '}' in the rule for \"" + selectors.Trim() + "\".");
				string body = text.Substring(open + 1, close - open - 1);
				foreach (string selector in Split(selectors, ','))
				{
					CssRulesetItem rule = ParseSelector(selector.Trim());
					if (rule == null)
						continue;
					foreach (string declaration in Split(body, ';'))
					{
						int colon = declaration.IndexOf(':');
						if (colon > 0)
							rule.SetProperty(declaration.Substring(0, colon).Trim(), declaration.Substring(colon + 1).Trim());
					}
					rules.Add(rule);
				}
				i = close + 1;
			}
			Rules = rules;
		}

		public List<CssRulesetItem> CollectRules(string tag, int first, int count)
		{
			List<CssRulesetItem> list = new List<CssRulesetItem>();
			for (int i = first; i < Rules.Count && (count < 0 || list.Count < count); i++)
				if (Rules[i].Tag == tag)
					list.Add(Rules[i]);
			return list;
		}

		public void CollectClasses(string tag, StringList into)
		{
			foreach (CssRulesetItem rule in Rules)
				if (rule.Tag == tag && !string.IsNullOrEmpty(rule.Class))
					into.AddUnique(rule.Class);
		}

		/// <summary>The naked value from the last rule with exactly that selector that sets the property.</summary>
		public string LookupString(CssSelectorItem selector, string property, string defaultValue)
		{
			for (int i = Rules.Count - 1; i >= 0; i--)
			{
				CssRulesetItem rule = Rules[i];
				if ((rule.Tag ?? "") == (selector.Tag ?? "") && (rule.Class ?? "") == (selector.Class ?? "") && rule.LookupString(property) != null)
					return rule.LookupNakedString(property);
			}
			return defaultValue;
		}

		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			foreach (CssRulesetItem rule in Rules)
				text.Append(rule).Append('\n');
			return text.ToString();
		}

		/// <summary>"p", "p.note", ".note" or "TorbeTra\:xref.page"; null for anything else (ids, pseudo-classes, combinators).</summary>
		static CssRulesetItem ParseSelector(string selector)
		{
			StringBuilder tag = new StringBuilder();
			int i = 0;
			for (; i < selector.Length && selector[i] != '.'; i++)
			{
				if (selector[i] == '\\' && i + 1 < selector.Length)
					tag.Append(selector[++i]);
				else if (char.IsLetterOrDigit(selector[i]) || selector[i] == '-' || selector[i] == '_')
					tag.Append(selector[i]);
				else
					return null;
			}
			string cssClass = i < selector.Length ? selector.Substring(i + 1) : null;
			if (cssClass != null && (cssClass.Length == 0 || !cssClass.All(c => char.IsLetterOrDigit(c) || c == '-' || c == '_')))
				return null;
			if (tag.Length == 0 && cssClass == null)
				return null;
			CssRulesetItem rule = new CssRulesetItem();
			rule.SetSelector(tag.ToString(), cssClass);
			return rule;
		}

		/// <summary>The index of the first of stops at or after start outside quotes, or text.Length.</summary>
		static int Scan(string text, int start, string stops)
		{
			char quote = '\0';
			for (int i = start; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\')
					i++;
				else if (quote != '\0')
					quote = c == quote ? '\0' : quote;
				else if (c == '"' || c == '\'')
					quote = c;
				else if (stops.IndexOf(c) >= 0)
					return i;
			}
			return text.Length;
		}

		/// <summary>Skips the block that opens at open, with the blocks nested in it; returns the index after it.</summary>
		static int SkipBlock(string text, int open)
		{
			int depth = 0;
			for (int i = open; i < text.Length; i = Scan(text, i + 1, "{}"))
			{
				depth += text[i] == '{' ? 1 : -1;
				if (depth == 0)
					return i + 1;
			}
			throw new FormatException("Missing '}' in an @-rule.");
		}

		static IEnumerable<string> Split(string text, char separator)
		{
			int start = 0;
			while (start < text.Length)
			{
				int end = Scan(text, start, separator.ToString());
				if (text.Substring(start, end - start).Trim().Length > 0)
					yield return text.Substring(start, end - start);
				start = end + 1;
			}
		}

		static string StripComments(string text)
		{
			StringBuilder result = new StringBuilder();
			int i = 0;
			while (i < text.Length)
			{
				int start = Scan(text, i, "/");
				while (start < text.Length && (start + 1 == text.Length || text[start + 1] != '*'))
					start = Scan(text, start + 1, "/");
				result.Append(text, i, start - i);
				if (start == text.Length)
					break;
				int end = text.IndexOf("*/", start + 2, StringComparison.Ordinal);
				i = end < 0 ? text.Length : end + 2;
				result.Append(' ');
			}
			return result.ToString();
		}
	}
}
