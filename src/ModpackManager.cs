/*
 * Carries out the mod work behind MainForm. Public calls only queue a job, and one background
 * worker thread runs the queued jobs in order; that thread starts once the window has been shown.
 * The jobs load the mod cards from the game's Animation folder, extract the base animations from
 * Morrowind.bsa, copy the enabled mods' files into Meshes, and repair Meshes to match the list.
 * They update the window through Invoke wrappers, and the progress display is closed after every
 * job, including one that throws.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
#endregion

namespace AnimUI
{
	/// <summary>
	/// The program's logic behind MainForm. Its jobs run one at a time on a worker thread and reach
	/// the window only through MainForm's cross-thread members and Output.
	/// </summary>
	internal class ModpackManager
	{
		/// <summary>
		/// Folder name of the base animation mod inside the Animation directory.
		/// </summary>
		private const String BASE_ANIMS = "base_anim";

		private readonly Threading.ThreadLocker m_Lock = new Threading.ThreadLocker();
		private readonly Queue<ThreadStart> m_Jobs = new Queue<ThreadStart>();
		private readonly MainForm m_Form;
		/// <summary>
		/// Until OnShown sets this, StartWorker starts no thread and queued jobs wait.
		/// </summary>
		private Boolean m_Shown = false;
		/// <summary>
		/// Not null while a worker runs. Only RunJobs clears it, and only under m_Lock.
		/// </summary>
		private Thread m_Worker = null;


		#region Constructor
		public ModpackManager()
		{
			// MainForm asks for LoadMods from its constructor; that job waits until the window is
			// shown.
			m_Form = new MainForm(this);
			m_Form.Shown += new EventHandler(OnShown);
		}

		public void Run()
		{
			Application.Run(m_Form);
		}
		#endregion


		#region Public Functions
		public void LoadMods()
		{
			StartJob(new ThreadStart(LoadModsJob));
		}

		public void SetupEnvironment()
		{
			StartJob(new ThreadStart(SetupJob));
		}

		public void ProcessMods()
		{
			StartJob(new ThreadStart(ProcessModsJob));
		}

		public void FixAnimErrors()
		{
			StartJob(new ThreadStart(FixAnimErrorsJob));
		}

		// A folder with an AnimMod.xml becomes a card, disabled, at the end of the list
		public void AddMod(String Directory)
		{
			Mod New = Mod.Create(Directory, "");
			if (New == null)
			{
				Output.Error("There is no " + Mod.Filename + " in " + Directory + "; no mod was added.");
				return;
			}
			m_Form.AddMod(New);
		}
		#endregion


		#region Job Handling
		private void StartJob(ThreadStart Job)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				// Enqueuing and starting happen under one lock. A worker about to exit therefore
				// either still sees this job, or has already cleared m_Worker so that a new worker
				// starts.
				m_Jobs.Enqueue(Job);
				StartWorker();
			}
			finally { AutoLock.Dispose(); }
		}

		private void StartWorker()
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				// At most one worker exists at a time, which keeps the jobs strictly sequential.
				if (m_Shown == false || m_Worker != null || m_Jobs.Count == 0)
					return;
				m_Worker = new Thread(new ThreadStart(RunJobs));
				m_Worker.IsBackground = true;
				m_Worker.Start();
			}
			finally { AutoLock.Dispose(); }
		}

		private void RunJobs()
		{
			while (true)
			{
				ThreadStart Job;
				Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
				try
				{
					if (m_Jobs.Count == 0)
					{
						m_Worker = null;
						return;
					}
					Job = m_Jobs.Dequeue();
				}
				finally { AutoLock.Dispose(); }

				// The job runs outside the lock so new jobs can be queued meanwhile. A job that
				// throws is reported by its message, and the next job still runs.
				try
				{
					Job();
				}
				catch (Exception E)
				{
					Output.Error(E.Message);
				}
				finally
				{
					CloseProgress();
				}
			}
		}

		private void OnShown(object sender, EventArgs e)
		{
			m_Shown = true;
			StartWorker();
		}
		#endregion


		#region Window Calls
		// Mono may run queued calls out of order while a window opens, so a job waits for each.
		private void SetCurrentTask(String Task)
		{
			m_Form.Invoke(new MethodInvoker(delegate { m_Form.SetCurrentTask(Task); }));
		}

		private void SetProgress(float Value)
		{
			m_Form.Invoke(new MethodInvoker(delegate { m_Form.SetProgress(Value); }));
		}

		private void ClearMods()
		{
			m_Form.Invoke(new MethodInvoker(m_Form.ClearMods));
		}

		private void AddCard(Mod Item)
		{
			m_Form.Invoke(new MethodInvoker(delegate { m_Form.AddMod(Item); }));
		}

		private void CloseProgress()
		{
			m_Form.Invoke(new MethodInvoker(m_Form.CloseProgress));
		}
		#endregion


		#region Jobs
		private static String AnimDirectory
		{
			get { return Config.CurrentMorrowindDirectory + "Data Files\\Animation\\"; }
		}

		private static String MeshesDirectory
		{
			get { return Config.CurrentMorrowindDirectory + "Data Files\\Meshes\\"; }
		}

		private void LoadModsJob()
		{
			String Anims = AnimDirectory;
			SetCurrentTask("Loading anim mods from " + Anims);
			ClearMods();
			AnimModList.Init(Anims);

			// The base animations are the list's first mod, and enabled.
			if (AnimModList.Contains(Anims + BASE_ANIMS) == false)
			{
				// The base mod is not in the list, so it is made straight from its folder. If that
				// fails, the job ends without cards: either SetupJob runs inline and finishes by
				// calling LoadModsJob again, or a warning is given.
				Mod Base = Mod.Create(BASE_ANIMS, Anims);
				if (Base == null)
				{
					if (m_Form.YesNoPrompt("Setup", "There are no base animations in " + Anims + ". Set them up from the game's archive now?"))
						SetupJob();
					else
						Output.Warning("There are no base animations in " + Anims + "; Rerun Setup makes them.");
					return;
				}
				AnimModList.SetIsEnabled(Base, true);
				AnimModList.Move(Base, 0);
			}

			Mod[] Mods = AnimModList.GetAllModsSorted();
			for (int i = 0; i < Mods.Length; i++)
			{
				// Progress goes from 0 up to (n-1)/n; with 4 mods it shows 0, 0.25, 0.5 and 0.75.
				SetProgress((float)i / Mods.Length);
				AddCard(Mods[i]);
			}

			// Folders that the list does not hold yet join it at the end, disabled.
			foreach (String Folder in Directory.GetDirectories(Anims))
			{
				// Folders whose AnimMod.xml cannot be read get no card. The new cards are shown
				// but not added to AnimModList here.
				String ModPath = Anims + System.IO.Path.GetFileName(Folder) + "\\";
				if (AnimModList.Contains(ModPath) == false)
				{
					Mod New = Mod.Create(ModPath, Anims);
					if (New != null)
						AddCard(New);
				}
			}
		}

		// Builds the base animation mod from the game's archive
		private void SetupJob()
		{
			String Archive = Config.CurrentMorrowindDirectory + "Data Files\\Morrowind.bsa";
			SetCurrentTask("Reading " + Archive);
			if (File.Exists(Archive) == false)
			{
				Output.Error("The game's archive " + Archive + " is missing; the base animations cannot be set up.");
				return;
			}

			using (TES_BSA.TES3BSA_Reader Reader = new TES_BSA.TES3BSA_Reader(Archive))
			{
				List<Int32> Found = new List<Int32>();
				String[] FileNames = new String[Reader.FileNames.Length];
				for (Int32 i = 0; i < Reader.FileNames.Length; i++)
				{
					String Name = Reader.FileNames[i].ToLowerInvariant();
					// Takes the part after the last backslash. A name with no backslash stays
					// whole, because LastIndexOf gives -1.
					FileNames[i] = Name.Substring(Name.LastIndexOf('\\') + 1);
					// Names are lowercased first, so case in the archive does not matter.
					if (Name.StartsWith("meshes\\") && (FileNames[i].StartsWith("base_anim") || FileNames[i].StartsWith("xbase_anim")))
						Found.Add(i);
				}
				if (Found.Count == 0)
				{
					Output.Error("The game's archive " + Archive + " holds no base animations.");
					return;
				}

				Mod Base = Mod.Create(BASE_ANIMS, AnimDirectory, "Base Animations", "", "",
					"The game's own animations, from its archive.", DateTime.Today, null, false);
				if (Base == null)
					return;
				for (Int32 i = 0; i < Found.Count; i++)
				{
					SetProgress((float)i / Found.Count);
					String FileName = FileNames[Found[i]];
					// The checks run in this order: female wins over kna, and a name with neither
					// is Male. For example, xbase_anim_kna.nif goes to Beast.
					BodyType Body = BodyType.Male;
					if (FileName.Contains("female"))
						Body = BodyType.Female;
					else if (FileName.Contains("kna"))
						Body = BodyType.Beast;

					String Folder = Base.Directories[(Int32)Body];
					Directory.CreateDirectory(Folder);
					Reader.Extract(Found[i], Folder + FileName);
				}
			}
			Output.Message("The base animations were set up from " + Archive + ".");
			// Reloading finds the new base mod and adds it as a card.
			LoadModsJob();
		}

		private void ProcessModsJob()
		{
			SetCurrentTask("Applying anim mods");
			Mod[] Mods = AnimModList.GetAllEnabledModsSorted();
			Dictionary<String, String> Files = ProvidedFiles(Mods);
			String Meshes = MeshesDirectory;
			Directory.CreateDirectory(Meshes);

			for (int i = 0; i < Mods.Length; i++)
			{
				SetProgress((float)i / Mods.Length);
				SetCurrentTask("Applying " + Mods[i].Name);
				foreach (String Source in ModFiles(Mods[i]))
				{
					String Name = System.IO.Path.GetFileName(Source);
					// A file is copied only from the mod that wins its name, so each name is
					// written once. If mods A then B both hold x.kf, A's copy is skipped and B's
					// is copied. The lookup cannot miss, because Files was built from the same
					// ModFiles.
					if (Files[Name] == Source)
						File.Copy(Source, Meshes + Name, true);
				}
			}
			Output.Message("Applied " + Mods.Length + " anim mods (" + Files.Count + " files) to " + Meshes);
		}

		// Makes the game's Meshes folder agree with the list
		private void FixAnimErrorsJob()
		{
			SetCurrentTask("Looking for animation errors");
			Dictionary<String, String> Wanted = ProvidedFiles(AnimModList.GetAllEnabledModsSorted());
			// Listed holds every name that any mod in the list provides, enabled or not.
			Dictionary<String, String> Listed = ProvidedFiles(AnimModList.GetAllModsSorted());
			String Meshes = MeshesDirectory;
			Directory.CreateDirectory(Meshes);

			int Fixed = 0;
			// Only these names are checked; any other file in Meshes is left alone.
			foreach (String Name in Listed.Keys)
			{
				String Target = Meshes + Name;
				if (Wanted.ContainsKey(Name))
				{
					if (File.Exists(Target) && SameContents(Target, Wanted[Name]))
						continue;
					Output.Warning(Name + (File.Exists(Target) ? " was different" : " was missing") + "; it was copied again from " + Wanted[Name]);
					File.Copy(Wanted[Name], Target, true);
				}
				else if (File.Exists(Target))
				{
					// A name that no enabled mod provides is deleted if it is present.
					Output.Warning(Name + " comes only from disabled mods; it was removed from " + Meshes);
					File.Delete(Target);
				}
				else
					continue;
				Fixed++;
			}
			if (Fixed == 0)
				Output.Message("No animation errors were found.");
		}
		#endregion


		#region Private Functions
		private static IEnumerable<String> ModFiles(Mod M)
		{
			// Missing folders are skipped. Paths are rebuilt as folder plus file name, the same
			// form ProvidedFiles stores, so the string comparison in ProcessModsJob matches.
			foreach (String Folder in M.Directories)
				if (Directory.Exists(Folder))
					foreach (String Source in Directory.GetFiles(Folder))
						yield return Folder + System.IO.Path.GetFileName(Source);
		}

		/// <summary>
		/// For each file name that Mods provide, the copy from the last of them that has it, which
		/// is the highest in the card list.
		/// </summary>
		private static Dictionary<String, String> ProvidedFiles(Mod[] Mods)
		{
			// Names compare without regard to case, so X.KF and x.kf count as one file and the
			// later mod wins.
			Dictionary<String, String> Files = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);
			foreach (Mod M in Mods)
				foreach (String Source in ModFiles(M))
					Files[System.IO.Path.GetFileName(Source)] = Source;
			return Files;
		}

		private static Boolean SameContents(String A, String B)
		{
			// Both files are read whole into memory; a difference in length ends the check before
			// any bytes are compared.
			Byte[] First = File.ReadAllBytes(A);
			Byte[] Second = File.ReadAllBytes(B);
			if (First.Length != Second.Length)
				return false;
			for (int i = 0; i < First.Length; i++)
				if (First[i] != Second[i])
					return false;
			return true;
		}
		#endregion
	} // Class
}
