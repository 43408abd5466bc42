/*
 * Drives ModpackManager end to end on Game folders: loading and ordering the mod list, reordering
 * and enabling mods, scrolling the card list with the wheel and while dragging, adding mods,
 * extracting the base animations from the archive, and applying and fixing the mods' files in
 * Meshes. Private fields and methods of ModList, its cards and MainForm are reached by reflection
 * to read the shown cards and to call handlers directly. Each test makes its files, calls Start,
 * then calls RunJobs after each manager action so queued work finishes before the asserts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AnimUI.Tests
{
	public class JobTests
	{
		/// <summary>
		/// Upper comes before base_anim, Gone has no folder, Lower is disabled and New is not
		/// listed; the first test expects base_anim first, Upper, Lower, then New.
		/// </summary>
		private const String LIST = "<AnimModList><Mod Path=\"Upper\\\" Enabled=\"True\"/><Mod Path=\"base_anim\\\" Enabled=\"True\"/>"
			+ "<Mod Path=\"Gone\\\" Enabled=\"True\"/><Mod Path=\"Lower\\\" Enabled=\"False\"/></AnimModList>";

		private static List<Control> Cards(Game G)
		{
			ModList List = G.Find<ModList>(G.Form);
			// The cards shown for the mods are the controls of the list's private panel.
			TableLayoutPanel Panel = (TableLayoutPanel)typeof(ModList).GetField("m_List", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(List);
			List<Control> Result = new List<Control>();
			foreach (Control C in Panel.Controls)
				Result.Add(C);
			return Result;
		}

		private static CheckBox EnabledBox(Control Card)
		{
			// The card's private check box that shows and sets whether its mod is enabled.
			return (CheckBox)Card.GetType().GetField("m_Enabled", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Card);
		}

		[Fact]
		public void LoadShowsTheListInOrderWithTheBaseFirstNewFoldersDisabledAndGoneModsSkipped()
		{
			using (Game G = new Game())
			{
				G.MakeMod("base_anim");
				String Upper = G.MakeMod("Upper");
				G.MakeMod("Lower");
				G.MakeMod("New");
				// Rewrites Upper's metadata to name an icon file, then saves a 4×4 PNG under that
				// name.
				File.WriteAllText(Upper + "AnimMod.xml", "<AnimMod><Name>Upper</Name><Icon>icon.png</Icon></AnimMod>");
				using (Bitmap Icon = new Bitmap(4, 4))
				using (FileStream Stream = File.Create(Upper + "icon.png"))
					Icon.Save(Stream, ImageFormat.Png);
				File.WriteAllText(G.Anims + "AnimModList.xml", LIST);
				// Set before Start so the list is built with the small cards.
				Config.ModListDisplayStyle = (int)ModList.Style.Small;
				G.Start();

				Assert.Equal(new[] { "base_anim", "Upper", "Lower", "New" }, G.ModNames());
				Assert.True(AnimModList.IsEnabled(G.Find("Upper")));
				Assert.False(AnimModList.IsEnabled(G.Find("Lower")));
				Assert.False(AnimModList.IsEnabled(G.Find("New")));
				// The missing folder is reported as a warning naming it rather than failing the
				// load.
				Assert.Contains(G.Warnings, W => W.Contains("Gone"));
				Assert.Equal(4, G.Find("Upper").Icon.Width);

				// The cards: the last mod at the top, the base animations at the bottom.
				List<Control> Shown = Cards(G);
				// The cards run in reverse of the mod order: New at the top, base_anim at the
				// bottom.
				Assert.Equal(new[] { "New", "Lower", "Upper", "base_anim" }, Shown.ConvertAll(C => ((IModControl)C).Item.Name).ToArray());
				// Each card ends at or above the top of the next, so none overlap.
				for (int i = 1; i < Shown.Count; i++)
					Assert.True(Shown[i - 1].Bottom <= Shown[i].Top);
				// The base animations' card hides its check box.
				Assert.False(EnabledBox(Shown[3]).Visible);
				Assert.True(G.Form.AcceptButton is Button && ((Button)G.Form.AcceptButton).Enabled);
			}
		}

		[Fact]
		public void AMoveAndATickedCardAreKeptAcrossAReload()
		{
			using (Game G = new Game())
			{
				G.MakeMod("base_anim");
				G.MakeMod("A");
				G.MakeMod("B");
				G.Start();

				// Index 1 is the slot just after base_anim, so B moves above A.
				AnimModList.Move(G.Find("B"), 1);
				// Ticking the card's box is the way the user enables a mod.
				EnabledBox(Cards(G).Find(C => ((IModControl)C).Item.Name == "B")).Checked = true;
				// A reload rereads AnimModList.xml, so the move and the tick must already have
				// been saved there.
				G.Manager.LoadMods();
				G.RunJobs();

				Assert.Equal(new[] { "base_anim", "B", "A" }, G.ModNames());
				Assert.True(AnimModList.IsEnabled(G.Find("B")));
				Assert.False(AnimModList.IsEnabled(G.Find("A")));
				Assert.Contains("<Mod Path=\"B\\\" Enabled=\"True\" />", File.ReadAllText(G.Anims + "AnimModList.xml"));
			}
		}

		private static Game StartWithTwelveMods()
		{
			Game G = new Game();
			G.MakeMod("base_anim");
			// Thirteen cards in all, enough to make the list scroll.
			for (int i = 0; i < 12; i++)
				G.MakeMod("Mod" + i);
			G.Start();
			return G;
		}

		[Fact]
		public void TheWheelScrollsTheCardsByItsDeltaWithinTheListAndBack()
		{
			using (Game G = StartWithTwelveMods())
			{
				ModList List = G.Find<ModList>(G.Form);
				Control Base = Cards(G).Find(C => ((IModControl)C).Item.Name == "base_anim");
				// MainForm's protected wheel handler is called by reflection with a built event.
				MethodInfo Wheel = typeof(MainForm).GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance);
				Func<int, int> ScrollBy = Delta =>
				{
					Wheel.Invoke(G.Form, new object[] { new MouseEventArgs(MouseButtons.None, 0, 0, 0, Delta) });
					Application.DoEvents();
					// The base card's top in the list's coordinates, which moves as the list
					// scrolls.
					return List.PointToClient(Base.PointToScreen(Point.Empty)).Y;
				};

				// A delta of 0 scrolls nothing and gives the starting place.
				int Start = ScrollBy(0);
				ScrollBy(-120);
				// Two notches of -120 move the cards up 240 pixels, so each notch scrolls 120
				// pixels.
				Assert.Equal(Start - 240, ScrollBy(-120));
				Assert.Equal(240, -List.AutoScrollPosition.Y);
				// The last row, the base animations, ends at the list's bottom.
				ScrollBy(-30000);
				Assert.Equal(List.ClientSize.Height, Base.Parent.Bottom);
				// Scrolling far back up returns to the exact starting place.
				Assert.Equal(Start, ScrollBy(30000));
			}
		}

		[Fact]
		public void DraggingJustBelowTheListScrollsItDownAndJustInsideItDoesNot()
		{
			using (Game G = StartWithTwelveMods())
			{
				ModList List = G.Find<ModList>(G.Form);
				// The list lies 40 pixels below its parent's top.
				List.Parent.Padding = new Padding(0, 40, 0, 0);
				Application.DoEvents();
				// Setting the private drag field makes the list behave as if a card were being
				// dragged.
				typeof(ModList).GetField("m_Dragging", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(List, Cards(G)[0]);
				MethodInfo Tick = typeof(ModList).GetMethod("OnScrollTick", BindingFlags.NonPublic | BindingFlags.Instance);
				Func<int, int> TickAt = Y =>
				{
					// Moves the real mouse cursor, which the tick handler reads.
					Cursor.Position = List.PointToScreen(new Point(10, Y));
					// The timer handler is called directly with no sender or arguments.
					Tick.Invoke(List, new object[] { null, null });
					return -List.AutoScrollPosition.Y;
				};

				// Just below the list, one tick scrolls down by Config.ScrollSpeed.
				Assert.Equal(Config.ScrollSpeed, TickAt(List.Height + 10));
				// Just inside the top of the list, the position stays where it was.
				Assert.Equal(Config.ScrollSpeed, TickAt(10));
				// Just above the list, the next tick scrolls back up to 0.
				Assert.Equal(0, TickAt(-10));
			}
		}

		[Fact]
		public void AddModTakesAFolderWithAnimModXmlAndReportsOneWithout()
		{
			using (Game G = new Game())
			{
				G.MakeMod("base_anim");
				G.Start();
				// A folder outside Data Files\Animation, which the program must still accept as a
				// mod.
				String Outside = G.Root + "Outside\\";
				Directory.CreateDirectory(Outside);
				File.WriteAllText(Outside + "AnimMod.xml", "<AnimMod><Name>Outside</Name></AnimMod>");
				String Empty = G.Root + "Empty\\";
				Directory.CreateDirectory(Empty);

				G.Manager.AddMod(Outside);
				// This folder has no AnimMod.xml, so it must give an error naming it and no mod.
				G.Manager.AddMod(Empty);

				Assert.Equal(new[] { "base_anim", "Outside" }, G.ModNames());
				Assert.False(AnimModList.IsEnabled(G.Find("Outside")));
				Assert.False(AnimModList.Contains(Empty));
				Assert.Contains(G.Errors, E => E.Contains("Empty"));
				// Only the base and Outside get cards.
				Assert.Equal(2, Cards(G).Count);

				// A mod outside the anim folder is kept by its relative path.
				G.Manager.LoadMods();
				G.RunJobs();
				Assert.Equal(new[] { "base_anim", "Outside" }, G.ModNames());
			}
		}

		private static Game StartWithoutMods()
		{
			Game G = new Game();
			// With no game folder the start loads nothing, so no setup question is asked.
			Config.CurrentMorrowindDirectory = "";
			G.Start();
			// The real root is put back so the later setup works on this folder.
			Config.CurrentMorrowindDirectory = G.Root;
			return G;
		}

		[Fact]
		public void SetupExtractsTheBaseAnimationsIntoTheirBodyFoldersAndPutsTheBaseModFirst()
		{
			using (Game G = StartWithoutMods())
			{
				G.MakeMod("Other");
				// Of these, the four meshes\ base_anim files are expected in the base mod; the
				// chair mesh and the texture are not.
				G.MakeArchive("meshes\\base_anim.nif", "meshes\\xbase_anim.kf", "meshes\\base_anim_female.nif",
					"meshes\\xbase_animkna.kf", "meshes\\furn_chair.nif", "textures\\base_anim.dds");
				G.Manager.SetupEnvironment();
				G.RunJobs();

				String Base = G.Anims + "base_anim\\";
				// MakeArchive stores each file's archive name as its contents, so this checks the
				// right bytes were extracted.
				Assert.Equal("meshes\\base_anim.nif", File.ReadAllText(Base + "Male\\base_anim.nif"));
				Assert.True(File.Exists(Base + "Male\\xbase_anim.kf"));
				Assert.True(File.Exists(Base + "Female\\base_anim_female.nif"));
				// The "kna" keyframes go to Beast and the "_female" mesh to Female.
				Assert.True(File.Exists(Base + "Beast\\xbase_animkna.kf"));
				// The folder holds one file besides the four extracted ones, which the minus one
				// leaves out.
				Assert.Equal(4, Directory.GetFiles(Base, "*", SearchOption.AllDirectories).Length - 1);
				// The setup names the mod "Base Animations" and lists it first.
				Assert.Equal(new[] { "Base Animations", "Other" }, G.ModNames());
				Assert.Contains("<Mod Path=\"base_anim\\\" Enabled=\"True\" />", File.ReadAllText(G.Anims + "AnimModList.xml"));
				Assert.Empty(G.Errors);
			}
		}

		[Fact]
		public void SetupWithoutTheArchiveReportsAnErrorAndMakesNoBaseMod()
		{
			using (Game G = StartWithoutMods())
			{
				G.Manager.SetupEnvironment();
				G.RunJobs();

				// Without Morrowind.bsa the error names the archive.
				Assert.Contains(G.Errors, E => E.Contains("Morrowind.bsa"));
				Assert.False(Directory.Exists(G.Anims + "base_anim"));
			}
		}

		private static Game StartWithTwoMods()
		{
			Game G = new Game();
			// base_anim has three files; Lower and Upper each replace xbase_anim.kf, and Upper
			// adds Beast\lone.kf.
			G.MakeMod("base_anim", "Male\\base_anim.nif=base", "Male\\xbase_anim.kf=base keys", "Female\\base_anim_female.nif=female");
			G.MakeMod("Lower", "Male\\xbase_anim.kf=lower");
			G.MakeMod("Upper", "Male\\xbase_anim.kf=upper", "Beast\\lone.kf=lone");
			File.WriteAllText(G.Anims + "AnimModList.xml", "<AnimModList><Mod Path=\"base_anim\\\" Enabled=\"True\"/>"
				+ "<Mod Path=\"Lower\\\" Enabled=\"True\"/><Mod Path=\"Upper\\\" Enabled=\"True\"/></AnimModList>");
			G.Start();
			// Applies the enabled mods to Meshes.
			G.Manager.ProcessMods();
			G.RunJobs();
			return G;
		}

		[Fact]
		public void ApplyCopiesTheEnabledModsSoThatTheHigherWinsFileByFile()
		{
			using (Game G = StartWithTwoMods())
			{
				// Upper is listed last, so its copy wins over Lower and base_anim.
				Assert.Equal("upper", File.ReadAllText(G.Meshes + "xbase_anim.kf"));
				// Files from body folders land directly in Meshes.
				Assert.Equal("lone", File.ReadAllText(G.Meshes + "lone.kf"));
				Assert.Equal("base", File.ReadAllText(G.Meshes + "base_anim.nif"));
				Assert.Equal("female", File.ReadAllText(G.Meshes + "base_anim_female.nif"));
				// Three mods give four different file names: base_anim.nif, base_anim_female.nif,
				// xbase_anim.kf and lone.kf.
				Assert.Contains(G.Messages, M => M.Contains("3 anim mods (4 files)"));
			}
		}

		[Fact]
		public void FixRestoresReplacesAndRemovesFilesThenFindsNoErrors()
		{
			using (Game G = StartWithTwoMods())
			{
				// With Upper disabled, its two files in Meshes no longer match the enabled mods.
				AnimModList.SetIsEnabled(G.Find("Upper"), false);
				File.Delete(G.Meshes + "base_anim.nif");
				File.WriteAllText(G.Meshes + "unrelated.nif", "not from a mod");
				G.Manager.FixAnimErrors();
				G.RunJobs();

				// One warning for each of three files: xbase_anim.kf replaced by Lower's, lone.kf
				// removed and base_anim.nif restored.
				Assert.Equal(3, G.Warnings.FindAll(W => W.Contains("xbase_anim.kf") || W.Contains("lone.kf") || W.Contains("base_anim.nif")).Count);
				Assert.Equal("lower", File.ReadAllText(G.Meshes + "xbase_anim.kf"));
				Assert.False(File.Exists(G.Meshes + "lone.kf"));
				Assert.Equal("base", File.ReadAllText(G.Meshes + "base_anim.nif"));
				// A file that no mod supplies is left alone.
				Assert.True(File.Exists(G.Meshes + "unrelated.nif"));

				G.Warnings.Clear();
				// A second run on the fixed folder must find nothing to change.
				G.Manager.FixAnimErrors();
				G.RunJobs();
				Assert.Empty(G.Warnings);
				Assert.Contains("No animation errors were found.", G.Messages);
			}
		}
	}
}
