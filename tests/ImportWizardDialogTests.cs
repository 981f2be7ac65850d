/*
 * Checks that wizard settings make a round trip: a subclass reaches WriteImportDocument, the
 * settings are expected under the first source's name (ch1.flimpfm), and assigning the loaded file
 * to ImportDocument fills the property bag back in.
 */
using System.IO;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.CatapultFrameImportUserInterfaceKit;
using TELTATRO.CoreKit;
using Xunit;

public class ImportWizardDialogTests
{
	class Wizard : ImportWizardDialog
	{
		public void Write(string folder) { WriteImportDocument(folder); }
	}

	[Fact]
	public void SettingsAreSavedUnderTheFirstSourceNameAndLoadBackIntoTheWizard()
	{
		new TELTATRO.AppKit.Application();
		string folder = Support.NewFolder();
		using (Wizard wizard = new Wizard())
		{
			wizard.PropertyBag["attribute_ProjectName"] = "Manual";
			wizard.PropertyBag["attribute_SourceFiles"] = Support.Sample("ch1.fm") + "|" + Support.Sample("ch2.fm");
			wizard.PropertyBag["attribute_TopicStyles"] = "Heading1|Heading2";
			wizard.Write(folder);
		}
		CatapultImportFrameFile saved = new CatapultImportFrameFile(null);
		// The settings file takes its name from ch1.fm, the first source, not from the project
		// name.
		Assert.True(saved.TryLoad(new Url(Path.Combine(folder, "ch1.flimpfm")), false));
		using (ImportWizardDialog wizard = new ImportWizardDialog())
		{
			wizard.ImportDocument = saved;
			Assert.Equal("Manual", wizard.PropertyBag.GetString("attribute_ProjectName"));
			Assert.Equal("Heading1|Heading2", wizard.PropertyBag.GetString("attribute_TopicStyles"));
			Assert.Equal(Support.Sample("ch1.fm") + "|" + Support.Sample("ch2.fm"), wizard.PropertyBag.GetString("attribute_SourceFiles"));
		}
	}
}
