/*
 * Checks rules kept by Config, the main window and the mods' metadata: stored settings that don't
 * parse or a settings file that is broken, settings kept across a restart of the program, the
 * messages list and its context menu, and reading AnimMod.xml. Each test uses a fresh Game, so the
 * settings file is written in that test's temporary folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AnimUI.Tests
{
	public class RuleTests
	{
		/// <summary>
		/// A relative name, so the file is read from the working directory the Game set.
		/// </summary>
		private const String SETTINGS = "AnimKit UI Settings.xml";

		[Fact]
		public void AStoredSettingThatDoesNotParseGivesItsDefault()
		{
			using (Game G = new Game())
			{
				// Neither value parses, so the width is expected to read as 700 and the flag as
				// false.
				File.WriteAllText(SETTINGS, "<Config><MainGUIWidth>abc</MainGUIWidth><MainGUIMaximized>maybe</MainGUIMaximized></Config>");
				Assert.Equal(700, Config.MainGUIWidth);
				Assert.False(Config.MainGUIMaximized);
			}
		}

		[Fact]
		public void SettingAValueKeepsTheOtherStoredValues()
		{
			using (Game G = new Game())
			{
				// A key this test never sets must stay in the file after another value is written.
				File.WriteAllText(SETTINGS, "<Config><MorrowindDirectory7>C:\\Games\\</MorrowindDirectory7></Config>");
				Config.MainGUIx = 12;
				Assert.Contains("<MorrowindDirectory7>C:\\Games\\</MorrowindDirectory7>", File.ReadAllText(SETTINGS));
				Assert.Equal(12, Config.MainGUIx);
			}
		}

		[Fact]
		public void ABrokenSettingsFileIsReportedOnceAndNotOverwritten()
		{
			using (Game G = new Game())
			{
				FieldInfo DontRead = typeof(Config).GetField("m_DontRead", BindingFlags.NonPublic | BindingFlags.Static);
				FieldInfo CanWrite = typeof(Config).GetField("m_CanWrite", BindingFlags.NonPublic | BindingFlags.Static);
				// Config keeps these two flags in static fields, so they are reset afterwards or
				// later tests would inherit the broken state.
				try
				{
					File.WriteAllText(SETTINGS, "<Config><MainGUIx>");
					// The broken file yields the default 0, a set value of 5 is still read back,
					// one error is reported, and the file keeps its text.
					Assert.Equal(0, Config.MainGUIy);
					Config.MainGUIy = 5;
					Assert.Equal(5, Config.MainGUIy);
					Assert.Single(G.Errors);
					Assert.Equal("<Config><MainGUIx>", File.ReadAllText(SETTINGS));
				}
				finally
				{
					DontRead.SetValue(null, false);
					CanWrite.SetValue(null, true);
				}
			}
		}

		[Fact]
		public void TheWindowsPlaceAndSizeAndTheCardViewAreKeptAcrossARestart()
		{
			using (Game G = new Game())
			{
				G.MakeMod("base_anim");
				G.Start();
				G.Form.Location = new Point(40, 50);
				G.Form.Size = new Size(812, 603);
				G.Find<ModList>(G.Form).DisplayStyle = ModList.Style.Small;
				Assert.IsType<MiniModControl>(G.Find<MiniModControl>(G.Form));
				// Disposing the form and starting again builds a new manager and form from the
				// stored settings.
				G.Form.Dispose();

				G.Start();
				Assert.Equal(new Point(40, 50), G.Form.Location);
				Assert.Equal(new Size(812, 603), G.Form.Size);
				Assert.Equal(ModList.Style.Small, G.Find<ModList>(G.Form).DisplayStyle);
				Assert.NotNull(G.Find<MiniModControl>(G.Form));
			}
		}

		[Fact]
		public void TheMessagesListShowsOutputAndItsMenuCopiesAndClearsIt()
		{
			using (Game G = new Game())
			{
				G.MakeMod("base_anim");
				G.Start();
				ListView Messages = G.Find<ListView>(G.Form);
				// Emptied first so the two reports are items 0 and 1.
				Messages.Items.Clear();
				Output.Warning("first");
				Output.Error("second");
				ToolStripItemCollection Menu = Messages.ContextMenuStrip.Items;

				// Menu item 1 copies the list as one "WRN:" or "ERR:" line per item, each ending
				// in CRLF.
				Menu[1].PerformClick();
				Assert.Equal("WRN: first\r\nERR: second\r\n", Clipboard.GetText());
				// The error item uses image 2.
				Assert.Equal(2, Messages.Items[1].ImageIndex);
				// Menu item 5 clears the list.
				Menu[5].PerformClick();
				Assert.Empty(Messages.Items);
			}
		}

		[Fact]
		public void AModsMetadataReadsWithoutADateAndABrokenFileGivesNoMod()
		{
			using (Game G = new Game())
			{
				String Dir = G.MakeMod("Plain");
				File.WriteAllText(Dir + "AnimMod.xml", "<AnimMod><Name>Plain</Name><Version>1.2</Version><Layer>True</Layer></AnimMod>");
				Mod Plain = Mod.Create("Plain", G.Anims);
				Assert.Equal("1.2", Plain.Version);
				// Without a Date element the date reads as DateTime.MinValue.
				Assert.Equal(DateTime.MinValue, Plain.Date);
				Assert.True(Plain.Layer);

				File.WriteAllText(Dir + "AnimMod.xml", "<AnimMod><Name>");
				// Metadata that does not parse gives no mod.
				Assert.Null(Mod.Create("Plain", G.Anims));
			}
		}
	}
}
