/*
 * Keeps a process-wide load order and enabled flag for animation mods, with every access to that
 * list going through one static lock, and describes each mod by its directory. Path puts a path
 * into backslash form, marks directories with a trailing backslash, and can express itself
 * relative to another path. Mod builds on Path: it either creates a mod directory with given
 * metadata or reads an existing one, and it loads the mod's icon. AnimModList.Init sets the list
 * file location, writing out the previous location first if one was set, and then calls Read. Move
 * and SetIsEnabled call Write at once, while IsEnabled registers an unknown mod in memory only.
 */
#define DEBUG
#region Using Directives
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;

using System.Xml;

using System.Text;
#endregion

namespace AnimUI
{
	// It directly accesses a xml file
	abstract partial class AnimModList
	{
		/// <summary>
		/// One lock shared by every static member of AnimModList; each takes it through an AutoLock
		/// and disposes that in finally, so the lock is released even when the body throws.
		/// </summary>
		private static readonly Threading.ThreadLocker m_Lock = new Threading.ThreadLocker();

		// Private values
		private static readonly Dictionary<Mod, Boolean> m_ModsEnabled = new Dictionary<Mod, Boolean>();
		/// <summary>
		/// Load order of all known mods; the getters assert that the base animation mod sits at
		/// index 0.
		/// </summary>
		private static readonly List<Mod> m_ModsSorted = new List<Mod>();
		/// <summary>
		/// Full path of the list file; it is null until the first Init, which is how Init knows
		/// whether there is an older location to write out.
		/// </summary>
		private static String m_Path = null;
		/// <summary>
		/// Set only by SetIsEnabled, when the mod passed in is the base animation mod and was not
		/// yet listed.
		/// </summary>
		private static Mod m_BaseAnims = null;
		public  const String Filename = "AnimModList.xml";


		#region Public Functions
		// Main initialization
		// It will then read the .xml file
		// Will write changes down immediately if any
		public static void Init(String Directory)
		{
			// We want to write down anything queued right away
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				// Flush the current state to the previous file before switching and reading, so
				// changes made under the old directory are not lost.
				if (String.IsNullOrEmpty(m_Path) == false)
					Write();
				// Plain concatenation, so Directory must already end with a separator: "C:\Mods\"
				// gives "C:\Mods\AnimModList.xml", but "C:\Mods" would give
				// "C:\ModsAnimModList.xml".
				m_Path = Directory + Filename;
				Read();
			}
			finally { AutoLock.Dispose(); }			
		}

		public static Mod[] GetAllModsSorted()
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				Debug.Assert(m_ModsSorted.Count > 0);
				Debug.Assert(m_ModsSorted[0] == m_BaseAnims);
				// ToArray hands out a copy, so callers cannot reorder the list through it; Move is
				// the way to do that.
				return m_ModsSorted.ToArray();
			}
			finally { AutoLock.Dispose(); }			
		}
		
		public static Mod[] GetAllEnabledModsSorted()
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				Debug.Assert(m_ModsSorted.Count > 0);
				Debug.Assert(m_ModsSorted[0] == m_BaseAnims);

				// Filters in load order; IsEnabled counts the base mod as enabled whatever flag is
				// stored for it.
				List<Mod> Result = new List<Mod>();
				foreach (Mod M in m_ModsSorted)
					if (IsEnabled(M))
						Result.Add(M);

				return Result.ToArray();
			}
			finally { AutoLock.Dispose(); }	
		}

		public static void Move(Mod Item, UInt32 NewPosition)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{ 
				Debug.Assert(m_ModsSorted.Contains(Item));
				// NewPosition is an index into the list after Item has been removed. With [Base,
				// A, B, C], Move(C, 1) first gives [Base, A, B] and then [Base, C, A, B]. A
				// position above the remaining count makes List.Insert throw, and position 0 would
				// put Item ahead of the base mod that the getters assert is first.
				m_ModsSorted.Remove(Item);
				m_ModsSorted.Insert((Int32)NewPosition, Item);
				// The new order is written out immediately.
				Write();
			}
			finally { AutoLock.Dispose(); }			
		}

		public static Boolean Contains(String Path)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try {

				// Bring the argument into the form Path stores for a directory, e.g. "C:/Mods/Foo"
				// becomes "C:\Mods\Foo\", so the comparison below can be a plain, case-sensitive
				// string match.
				Path = Path.Replace('/', '\\');
				if (!Path.EndsWith("\\"))
					Path = Path + "\\";

				foreach (Mod M in m_ModsSorted)
					if (M.RootDirectory.Absolute == Path)
						return true;
				return false;
			}
			finally { AutoLock.Dispose(); }		
		}
		#endregion

		// Special Variable handling for the Xml file
		public static Boolean IsEnabled(Mod Item)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{ 
				// The base animation mod counts as enabled regardless of what SetIsEnabled stored
				// for it.
				if (Item.IsBaseAnims)
					return true;

				// A mod seen for the first time is registered as disabled and appended to the end
				// of the load order; this is not written out until a later change calls Write.
				if (m_ModsEnabled.ContainsKey(Item) == false)
				{
					m_ModsEnabled[Item] = false;
					m_ModsSorted.Add(Item);
				}
				return m_ModsEnabled[Item];
			}
			finally { AutoLock.Dispose(); }	
		}

		public static void SetIsEnabled(Mod Item, Boolean Value)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{ 
				// Unknown mods go to the end of the load order, so the base mod lands at index 0
				// only if it is the first mod added.
				if (m_ModsSorted.Contains(Item) == false)
				{
					if (Item.IsBaseAnims)
						m_BaseAnims = Item;

					m_ModsSorted.Add(Item);
				}
				m_ModsEnabled[Item] = Value; 
				// Every change is written out at once.
				Write(); 
			}
			finally { AutoLock.Dispose(); }	
		}
	} // Class


	/// <summary>
	/// Holds one path in backslash form; a directory path ends with a backslash, and a file path
	/// does not get one.
	/// </summary>
	class Path
	{
		// Private
		private String m_Path;

		// Constructor
		public Path(String PathString, String RootPath)
		{
			m_Path = PathString;

			// A relative PathString is joined by concatenation, so RootPath must end with a
			// separator: "Foo" under "C:\Anims\" gives "C:\Anims\Foo", which the step below turns
			// into "C:\Anims\Foo\".
			if (System.IO.Path.IsPathRooted(m_Path) == false)
				m_Path = RootPath + m_Path;

			m_Path = m_Path.Replace('/', '\\');

			// Anything whose last part has no dot is treated as a directory: "C:\Anims\Foo" gets a
			// trailing backslash, and "C:\Anims\icon.bmp" does not.
			if (IsFile == false && m_Path.EndsWith("\\") == false)
				m_Path = m_Path + "\\";
		}
		/// <summary>
		/// Copy constructor; Mod uses it so that each mod holds its own Path object.
		/// </summary>
		public Path(Path Other)
		{
			m_Path = Other.m_Path;
		}

		// Public
		public Boolean Exists
		{
			get			
			{ 
				// Checks for a file or a directory depending on IsFile, so a directory whose name
				// contains a dot is looked up as a file.
				if (IsFile)
					return File.Exists(m_Path);
				else
					return Directory.Exists(m_Path);	
			}
		}
		public Boolean IsValid
		{
			// Only checks for characters in Path.InvalidPathChars; it says nothing about whether
			// the path exists.
			get			{ return m_Path.IndexOfAny(System.IO.Path.InvalidPathChars) < 0; }
		}
		public Boolean IsFile
		{
			// A trailing backslash makes GetFileName return an empty string, so a stored directory
			// path reports false here.
			get			{ return System.IO.Path.GetFileName(m_Path) != String.Empty && System.IO.Path.GetFileName(m_Path).Contains("."); }
		}
		public String Absolute
		{
			get			{ return m_Path; }
		}
		/// <summary>
		/// Returns this path relative to StartPath, with both split on backslashes. With StartPath
		/// "C:\Games\Data\" and this path "C:\Games\Mods\Foo\", the shared prefix is C: and Games,
		/// Data adds one "..\", and the result is "..\Mods\Foo\". Parts are compared
		/// case-sensitively, and two equal directory paths give an empty string.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Relative")]
		public String this[String StartPath]
		{
			get
			{
				String[] StartPathParts = StartPath.Split('\\');
				String[] ModPathParts = m_Path.Split('\\');

				int Smaller = (StartPathParts.Length < ModPathParts.Length) ? StartPathParts.Length : ModPathParts.Length;
				
				int i = 0;
				int LastCommonRoot = -1;

				// find common root
				for (; i < Smaller; i++)
					if (StartPathParts[i] == ModPathParts[i])
						LastCommonRoot = i;
					else
						break;
				// The first parts, usually the drive, must match; otherwise there is no relative
				// form and the call throws ArgumentException.
				if (LastCommonRoot == -1)
					throw new ArgumentException("Paths do not have a common base");

				// build relative path
				StringBuilder Relative = new StringBuilder();

				// Empty parts, such as the one after StartPath's trailing backslash, add no "..\".
				for (i = LastCommonRoot + 1; i < StartPathParts.Length; i++)
					if (StartPathParts[i].Length > 0)
						Relative.Append("..\\");

				for (i = LastCommonRoot + 1; i < ModPathParts.Length - 1; i++)
					Relative.Append(ModPathParts[i] + "\\");
				// The last part is appended without a separator. It is empty for a directory, so
				// the result keeps its trailing backslash, and for a file it is the file name.
				Relative.Append(ModPathParts[ModPathParts.Length - 1]);

				// Done
				return Relative.ToString();
			}
		}


		// Overloads
		public override String ToString() 
		{ 
			return Absolute; 
		}
	} // Class


	partial class Mod
	{
		// Private
		private readonly Path m_Directory;
		private String m_Name;
		private String m_Author;
		private String m_Version;
		private String m_Description;
		private DateTime m_Timestamp;
		private System.Drawing.Bitmap m_Icon;
		private String m_IconPath;
		private Boolean m_Layer;


		#region Constructor and Destructor
		// to create a new object call create, it will return null if it fails
		public static Mod Create(String Directory, String AnimationsDirectory, String Name, String Author, String Version, 
								 String Description, DateTime Date, String IconPath, Boolean Layer)
		{
			// Is it Creatable?
			Path P = new Path(Directory, AnimationsDirectory);

			// Only the character check can reject the directory here; a missing directory is
			// created rather than refused.
			if (!P.IsValid)
			{
				Output.Error("Cannot create AnimMod.xml file because the directory is invalid. (" + P.Absolute + ")");
				return null;
			}
			if (!P.Exists)
				System.IO.Directory.CreateDirectory(P.Absolute);

			// Create it
			Mod Created = new Mod(P);
			
			// Setup the variables
			Created.m_Name			= Name;
			Created.m_Author		= Author;
			Created.m_Version		= Version;
			Created.m_Description	= Description;
			Created.m_Timestamp		= Date;
			Created.m_IconPath		= IconPath;
			Created.m_Layer			= Layer;
			
			// IconPath must be set before the icon is loaded; Write is called only after all
			// fields are in place.
			Created.LoadIconFromDisk();
			Created.Write();

			return Created;
		}

		/// <summary>
		/// Builds the path the same way as the full Create, then reads an existing mod from it.
		/// </summary>
		public static Mod Create(String Directory, String AnimationsDirectory)
		{
			Path P = new Path(Directory, AnimationsDirectory);

			return Create(P);
		}
		
		/// <summary>
		/// Returns null when the path has invalid characters, does not exist, or Read reports
		/// failure; unlike the full Create, it never creates a directory.
		/// </summary>
		public static Mod Create(Path ModPath)
		{
			// Is it creatable?
			if (ModPath.IsValid == false || ModPath.Exists == false)
				return null;
			
			// Create it
			Mod Created = new Mod(ModPath);

			// Do the initial reading for the values
			if (!Created.Read())
				return null;
			return Created;
		}
		#endregion


		#region Settings (Exposed)
		public String Name
		{ 
			get { return m_Name; } 
		}

		public String Author
		{
			get { return m_Author; }
		}
		
		public String Version
		{
			get { return m_Version; }
		}
		
		public String Description
		{ 
			get { return m_Description; } 
		}
		public DateTime Date
		{ 
			get { return m_Timestamp; } 
		}

		public System.Drawing.Bitmap Icon
		{ 
			get { return m_Icon; } 
		}

		public Boolean Layer
		{
			get { return m_Layer; }
		}

		public String[] Directories
		{ 
			get 
			{
				// One subdirectory for each BodyType value from 0 up to MAX - 1, built as root +
				// enum name + backslash; a value with no named member would appear as digits.
				const int GENDER_COUNT = (int)BodyType.MAX;
				String[] T = new String[GENDER_COUNT];
				for (UInt32 i = 0; i < GENDER_COUNT; i++)
					T[i] = m_Directory.Absolute + ((BodyType)i) + "\\";
				return T;
			}
		}

		public Path RootDirectory
		{
			get { return m_Directory; }
		}
		#endregion


		#region Misc Properties
		public Boolean IsBaseAnims
		{ 
			// An exact, case-sensitive match against the base_anim folder under the current game
			// directory, so CurrentMorrowindDirectory must end with a backslash for any mod to
			// match.
			get { return m_Directory.Absolute == Config.CurrentMorrowindDirectory + "Data Files\\Animation\\base_anim\\"; }
		}
		#endregion


		#region Private Functions
		Mod(Path ModPath)
		{
			// Copies the Path so the mod does not share the caller's instance; the icon stays null
			// until LoadIconFromDisk succeeds.
			m_Directory = new Path(ModPath);
			m_Icon = null;
		}
		#endregion

		// Logic
		#region Loading Icon from disk
		void LoadIconFromDisk()
		{
			const string LOCATION_ERROR = "There is no icon specified for this mod.";
			String R;
			R = m_IconPath;
			
			// Empty
			if (String.IsNullOrEmpty(R) == true)
			{
				// With no IconPath the mod keeps a null Icon, and only a warning is issued.
				Output.Warning(LOCATION_ERROR);
				return;
			}
			
			// Make it not rooted
			if (System.IO.Path.IsPathRooted(R) == true)
				Output.Warning("Icon path is an absolute path.");
			else
				R = m_Directory.Absolute + R;

			// Exists?
			if (File.Exists(R) == false)
			{
				// A rooted icon path is still used after its warning, and a relative one was
				// resolved against the mod directory, which already ends with a backslash; a
				// missing file is again only a warning.
				Output.Warning("Icon file " + R + " does not exist.");
				// The image is then copied into a new Bitmap so that both the stream and the
				// loaded Image can be disposed; data that is not an image makes Image.FromStream
				// throw, and nothing here catches that.
				return;
			}

			// try to load the image; read through a stream, which takes the backslash path on Mono too
			using (FileStream Stream = File.OpenRead(R))
			using (System.Drawing.Image Loaded = System.Drawing.Image.FromStream(Stream))
				m_Icon = new System.Drawing.Bitmap(Loaded);
		}
		#endregion
	} // Class
}
