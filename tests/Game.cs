/*
 * Builds a game folder by hand in a new temporary folder and runs the program's ModpackManager and
 * MainForm on it, so tests can drive the program as a user would. The constructor points the
 * static Config and the working directory at the folder and registers the object as an EventView,
 * so warnings, errors and messages land in its lists. MakeMod and MakeArchive write mods and a
 * Morrowind.bsa before or after Start. After Start or any call that queues work, RunJobs waits on
 * the manager's private worker and job queue, read by reflection. Dispose closes the form and
 * deregisters the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AnimUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AnimUI.Tests
{
	/// <summary>
	/// A game folder made by hand in a new temporary folder, which is also the working directory,
	/// so the settings file lands there; and the program's ModpackManager and MainForm on it.
	/// </summary>
	internal sealed class Game : IDisposable, EventView
	{
		/// <summary>
		/// Anims and Meshes are built by appending to this, so the trailing backslash is what
		/// separates the folder names.
		/// </summary>
		public readonly String Root;		// with a trailing backslash, as the program keeps it
		public readonly String Anims;
		public readonly String Meshes;
		public readonly List<String> Warnings = new List<String>();
		public readonly List<String> Errors = new List<String>();
		public readonly List<String> Messages = new List<String>();
		public ModpackManager Manager;

		public Game()
		{
			// The "N" format gives 32 hex digits without hyphens, so each Game gets its own empty
			// folder.
			String Dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "animui-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			// The settings file is opened by a relative name, so making this folder current keeps
			// each test's settings apart.
			Environment.CurrentDirectory = Dir;
			Root = Dir.Replace('/', '\\') + "\\";
			Anims = Root + "Data Files\\Animation\\";
			Meshes = Root + "Data Files\\Meshes\\";
			// Config is static, so each Game overwrites what the previous test left; the assembly
			// attribute above keeps tests from running at once.
			Config.CurrentMorrowindDirectory = Root;
			Config.ModListDisplayStyle = (int)ModList.Style.Large;
			// From here until Dispose, Output reports reach the EventView methods at the end of
			// this class.
			Output.Register(this);
		}

		public String MakeMod(String Name, params String[] Files)
		{
			String Dir = Anims + Name + "\\";
			Directory.CreateDirectory(Dir);
			// Each mod gets a minimal AnimMod.xml naming it, which the program needs to accept the
			// folder as a mod.
			File.WriteAllText(Dir + "AnimMod.xml", "<AnimMod><Name>" + Name + "</Name><Date>2014-03-05</Date></AnimMod>");
			// Files are "Body\name=contents".
			foreach (String F in Files)
			{
				// "Male\\base_anim.nif=base" gives the file Male\base_anim.nif with the contents
				// "base".
				String[] Parts = F.Split('=');
				// Only the folder before the first backslash is created, so each name is one
				// folder deep.
				Directory.CreateDirectory(Dir + Parts[0].Substring(0, Parts[0].IndexOf('\\')));
				File.WriteAllText(Dir + Parts[0], Parts[1]);
			}
			return Dir;
		}

		/// <summary>Writes Data Files\Morrowind.bsa holding the given names, each file's name as its contents.</summary>
		public void MakeArchive(params String[] Names)
		{
			// The four parts are built in one pass over the names and then written one after
			// another.
			MemoryStream Table = new MemoryStream(), NameOffsets = new MemoryStream(), NameBlock = new MemoryStream(), Data = new MemoryStream();
			BinaryWriter T = new BinaryWriter(Table), O = new BinaryWriter(NameOffsets);
			foreach (String Name in Names)
			{
				byte[] Bytes = Encoding.ASCII.GetBytes(Name);
				T.Write((uint)Bytes.Length);
				// The offset counts from the start of the data block, not the start of the file.
				T.Write((uint)Data.Length);
				Data.Write(Bytes, 0, Bytes.Length);
				// Each name's offset within the name block, which holds zero-terminated names.
				O.Write((uint)NameBlock.Length);
				NameBlock.Write(Bytes, 0, Bytes.Length);
				NameBlock.WriteByte(0);
			}
			using (BinaryWriter W = new BinaryWriter(File.Create(Root + "Data Files\\Morrowind.bsa")))
			{
				W.Write(0x100u);
				// The hash table's offset, counted from byte 12, is everything between the header
				// and the hashes; for one name "a" it is 8 + 4 + 2 = 14, and the reader's name
				// block is 12 + 14 - 24 = 2 bytes.
				W.Write((uint)(Table.Length + NameOffsets.Length + NameBlock.Length));
				W.Write((uint)Names.Length);
				W.Write(Table.ToArray());
				W.Write(NameOffsets.ToArray());
				W.Write(NameBlock.ToArray());
				// Eight bytes of hash per file, left zero; the reader steps over them by count.
				W.Write(new byte[8 * Names.Length]);
				// The data starts at 12 + hash offset + 8 × count, where the reader looks for it.
				W.Write(Data.ToArray());
			}
		}

		/// <summary>Starts the program on this folder, shows its window and runs its jobs.</summary>
		public void Start()
		{
			// A new manager on each call, so a test can dispose the form and start again to check
			// what was stored.
			Manager = new ModpackManager();
			Form.Show();
			RunJobs();
		}

		public MainForm Form
		{
			// The manager keeps its form in a private field, read here by reflection.
			get { return (MainForm)Field("m_Form").GetValue(Manager); }
		}

		/// <summary>Pumps the window's messages until the job queue is done.</summary>
		public void RunJobs()
		{
			// Sixty seconds caps the wait, so a job that never ends fails the test instead of
			// hanging it.
			DateTime Limit = DateTime.Now.AddSeconds(60);
			// At least one pass, and more while a worker is set or jobs are queued.
			do
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			while ((Field("m_Worker").GetValue(Manager) != null || ((ICollection)Field("m_Jobs").GetValue(Manager)).Count > 0) && DateTime.Now < Limit);
			// Ten more passes after the queue empties let messages the jobs posted to the window
			// be handled.
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public String[] ModNames()
		{
			List<String> Names = new List<String>();
			// Names come in the order GetAllModsSorted gives, which the tests compare against.
			foreach (Mod M in AnimModList.GetAllModsSorted())
				Names.Add(M.Name);
			return Names.ToArray();
		}

		public Mod Find(String Name)
		{
			foreach (Mod M in AnimModList.GetAllModsSorted())
				if (M.Name == Name)
					return M;
			return null;
		}

		public T Find<T>(Control Parent) where T : Control
		{
			foreach (Control C in Parent.Controls)
			{
				// Depth first in control order: a child is searched before the next sibling.
				T Found = (C as T) ?? Find<T>(C);
				if (Found != null)
					return Found;
			}
			return null;
		}

		private static FieldInfo Field(String Name)
		{
			// Looks up private instance fields of ModpackManager by name.
			return typeof(ModpackManager).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance);
		}

		public void Dispose()
		{
			// The form is only reachable once Start has set Manager.
			if (Manager != null)
				Form.Dispose();
			Output.Deregister(this);
		}

		/// <summary>
		/// Debug output is dropped; the other three kinds are collected for assertions.
		/// </summary>
		void EventView.Debug(String Text) { }
		void EventView.Message(String Text) { Messages.Add(Text); }
		void EventView.Warning(String Text) { Warnings.Add(Text); }
		void EventView.Error(String Text) { Errors.Add(Text); }
	}
}
