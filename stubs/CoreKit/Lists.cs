// Replaces TELTATRO.CoreKit's list types: UrlList, StringList and the time-stamped output list
// that an import keeps to find files changed after they were written.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.CoreKit
{
	public interface IUrlList : IEnumerable<Url>
	{
		int Count { get; }
	}

	public class UrlList : List<Url>, IUrlList
	{
		public UrlList() { }

		public UrlList(string list, char delimiter)
		{
			if (!string.IsNullOrEmpty(list))
				AddRange(list.Split(delimiter).Where(s => s.Length > 0).Select(s => new Url(s)));
		}

		public UrlList(IUrl single) { Add(single.ToUrl()); }

		public UrlList(StringList urls) { AddRange(urls.Select(s => new Url(s))); }

		public void AddUnique(Url url)
		{
			if (!Contains(url))
				Add(url);
		}

		public void AppendUnique(UrlList list) { list.ForEach(AddUnique); }
		public void RemoveEqual(UrlList list) { RemoveAll(list.Contains); }
		public void RemoveEqual(IUrl url) { RemoveAll(u => u.Equals(url)); }

		public void MakeRelative(IUrl baseUrl)
		{
			for (int i = 0; i < Count; i++)
				this[i] = this[i].ToRelative(baseUrl).ToUrl();
		}

		/// <summary>Moves every url under oldPrefix to the same place under newPrefix.</summary>
		public void ReplacePrefix(IUrl oldPrefix, IUrl newPrefix)
		{
			for (int i = 0; i < Count; i++)
				this[i] = this[i].ToRelative(oldPrefix).ToAbsolute(newPrefix).ToUrl();
		}

		public StringList ToStringList() { return new StringList(this.Select(u => u.ToString())); }
		public StringList ToFileSystemPathStringList() { return new StringList(this.Select(u => u.ToFileSystemPath())); }
		public string ToString(string delimiter) { return string.Join(delimiter, this); }
	}

	public class StringList : List<string>
	{
		public StringList() { }
		public StringList(IEnumerable<string> items) : base(items) { }

		public StringList(string list, char delimiter, bool keepEmpty)
		{
			if (list != null)
				AddRange(list.Split(delimiter).Where(s => keepEmpty || s.Length > 0));
		}

		public void AddUnique(string s)
		{
			if (!Contains(s))
				Add(s);
		}

		public void AddUnique(StringList list) { list.ForEach(AddUnique); }
		public string Save(string delimiter) { return string.Join(delimiter, this); }
	}

	public class UrlTimeStamp
	{
		public UrlTimeStamp(IUrl url, DateTime lastLoadTime)
		{
			Url = url;
			LastLoadTime = lastLoadTime;
		}

		public IUrl Url { get; private set; }
		public DateTime LastLoadTime { get; set; }
	}

	public class UrlTimeStampList : List<UrlTimeStamp>
	{
		public UrlTimeStampList() { }

		/// <summary>Each file is stamped with its write time as it is now.</summary>
		public UrlTimeStampList(UrlList urls)
		{
			AddRange(urls.Select(u => new UrlTimeStamp(u, u.TryGetLastWriteTime())));
		}

		public UrlList ToUrlList()
		{
			UrlList list = new UrlList();
			list.AddRange(this.Select(t => t.Url.ToUrl()));
			return list;
		}

		/// <summary>
		/// The entries whose file's write time is no longer the one it was stamped with. Times are compared to
		/// the second, as a copy may keep a write time less precisely.
		/// </summary>
		public UrlTimeStampList ToChangedList()
		{
			UrlTimeStampList list = new UrlTimeStampList();
			list.AddRange(this.Where(t => Seconds(t.Url.TryGetLastWriteTime()) != Seconds(t.LastLoadTime)));
			return list;
		}

		static long Seconds(DateTime time) { return time.Ticks / TimeSpan.TicksPerSecond; }

		public int IndexOf(IUrl url) { return FindIndex(t => t.Url.Equals(url)); }

		public void ReplacePrefix(IUrl oldPrefix, IUrl newPrefix)
		{
			for (int i = 0; i < Count; i++)
				this[i] = new UrlTimeStamp(this[i].Url.ToRelative(oldPrefix).ToAbsolute(newPrefix), this[i].LastLoadTime);
		}
	}
}
