/*
 * Wraps StringManager lookups so each call passes typeof(S) as the owning type, together with a
 * numeric id and fallback text, optionally for given languages.
 */
using TELTATRO;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	internal abstract class S: StringManager
	{
		public static string Get (int id, string s)
		{
			return StringManager.Get (typeof (S), id, s);
		}
		public static string Get (StringList langs, int id, string s)
		{
			return StringManager.Get (langs, typeof (S), id, s);
		}
		public static string GetSL (int id, string s)
		{
			return StringManager.GetSL (typeof (S), id, s);
		}
		protected S ()
		{
		}
	}
}
