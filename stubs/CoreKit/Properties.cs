// Replaces TELTATRO.CoreKit's PropertyPath and PropertyBag: the value store that a dialog's
// bound controls are loaded from and saved to, keyed by paths joined with the bag's delimiter.
using System;
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	public class PropertyPath
	{
		readonly string[] mParts;

		public PropertyPath(string first, string second) { mParts = new[] { first, second }; }

		public string TryGetAt(int index) { return index >= 0 && index < mParts.Length ? mParts[index] : null; }
		public string ToKey(char delimiter) { return string.Join(delimiter.ToString(), mParts); }
	}

	public class PropertyBag
	{
		readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
		readonly char mDelimiter;

		public PropertyBag(char delimiter) { mDelimiter = delimiter; }

		/// <summary>Setting null removes the entry.</summary>
		public object this[string key]
		{
			get { object value; return mValues.TryGetValue(key, out value) ? value : null; }
			set { if (value == null) mValues.Remove(key); else mValues[key] = value; }
		}

		public object this[PropertyPath path]
		{
			get { return this[path.ToKey(mDelimiter)]; }
			set { this[path.ToKey(mDelimiter)] = value; }
		}

		public string GetString(string key) { object value = this[key]; return value == null ? null : value.ToString(); }
		public string GetString(string key, string defaultValue) { return GetString(key) ?? defaultValue; }
		public string GetString(PropertyPath path) { return GetString(path.ToKey(mDelimiter)); }

		/// <summary>Takes a bool, or the text "True" or "False" as a radio button's Tag holds it.</summary>
		public bool GetBoolean(string key, bool defaultValue) { return Value.GetBooleanValue(this[key], defaultValue); }
	}
}
