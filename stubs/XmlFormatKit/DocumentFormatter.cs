// Replaces TELTATRO.XmlFormatKit's DocumentFormatter: fills in the FrameMaker autonumbers that the
// importer leaves on topic elements (data-autonum), so a preview shows the numbers.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace TELTATRO.XmlFormatKit
{
	public class DocumentFormatter
	{
		static readonly Regex sCounter = new Regex(@"<n(\+|=(\d+))?>");

		/// <summary>
		/// Every element with a data-autonum format ("Step &lt;n+&gt;: ") gets that text, with the counter
		/// filled in, as its first text, and loses the attribute. Each distinct format string has its own
		/// counter, running in document order: &lt;n+&gt; adds one, &lt;n=K&gt; sets K, &lt;n&gt; repeats it.
		/// </summary>
		public void FormatAutoNumbers(XmlDocument document)
		{
			Dictionary<string, int> counters = new Dictionary<string, int>();
			foreach (XmlElement element in document.SelectNodes("//*[@data-autonum]").Cast<XmlElement>().ToList())
			{
				string format = element.GetAttribute("data-autonum");
				int counter;
				counters.TryGetValue(format, out counter);
				string text = sCounter.Replace(format, m =>
				{
					if (m.Groups[1].Value == "+")
						counter++;
					else if (m.Groups[2].Success)
						counter = int.Parse(m.Groups[2].Value);
					return counter.ToString();
				});
				counters[format] = counter;
				element.PrependChild(document.CreateTextNode(text));
				element.RemoveAttribute("data-autonum");
			}
		}
	}
}
