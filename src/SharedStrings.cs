/*
 * Exposes shared localized text; MyProjects looks up string 106 with its English fallback.
 */
using TELTATRO;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	public abstract class SharedStrings
	{
		public static string MyProjects
		{
			get
			{
				return S.Get (106, "My Projects");
			}
		}
		protected SharedStrings ()
		{
		}
	}
}
