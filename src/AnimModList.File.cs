/*
 * Loads and saves the mod list file at m_Path, holding m_Lock for the whole of each call. Read
 * rebuilds m_ModsSorted, m_ModsEnabled and m_BaseAnims from the file. Write stores them back in
 * list order. Each entry's Path is handed to Mod.Create together with the list's folder, and Write
 * takes it back from RootDirectory indexed by that folder.
 */
#region Using Directives
using System;
using System.IO;
using System.Xml;
#endregion

namespace AnimUI
{
	// The list file: one Mod element per mod, its path relative to the list's folder
	abstract partial class AnimModList
	{
		private static String Folder
		{
			// m_Path must end with Filename. Cutting that many characters off its end leaves the
			// folder: a 30-character path with a 10-character Filename gives its first 20
			// characters.
			get { return m_Path.Substring(0, m_Path.Length - Filename.Length); }
		}

		private static void Read()
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				// State is cleared before anything else, so a missing or unreadable file leaves an
				// empty list rather than the previous one.
				m_ModsSorted.Clear();
				m_ModsEnabled.Clear();
				m_BaseAnims = null;
				if (File.Exists(m_Path) == false)
					return;

				XmlDocument Document = new XmlDocument();
				try
				{
					using (FileStream Stream = File.OpenRead(m_Path))
						Document.Load(Stream);
				}
				catch (XmlException E)
				{
					Output.Error("The mod list " + m_Path + " cannot be read. (" + E.Message + ")");
					return;
				}

				foreach (XmlElement Entry in Document.SelectNodes("/AnimModList/Mod"))
				{
					// An entry whose mod cannot be made is dropped. Write saves only m_ModsSorted,
					// so the next save removes that entry from the file as well.
					Mod M = Mod.Create(Entry.GetAttribute("Path"), Folder);
					if (M == null)
					{
						Output.Warning("The mod " + Entry.GetAttribute("Path") + " or its AnimMod.xml is gone; it was taken off the list.");
						continue;
					}

					// The base animations stay first.
					if (M.IsBaseAnims)
					{
						m_BaseAnims = M;
						// Inserting at 0 puts a base mod first wherever its entry stood in the
						// file. With more than one, the last one read ends up first and in
						// m_BaseAnims.
						m_ModsSorted.Insert(0, M);
					}
					else
						m_ModsSorted.Add(M);
					// Only the exact text True, which is what Boolean.ToString writes, enables a
					// mod. A missing or other value leaves it disabled.
					m_ModsEnabled[M] = Entry.GetAttribute("Enabled") == Boolean.TrueString;
				}
			}
			finally { AutoLock.Dispose(); }
		}

		private static void Write()
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				if (String.IsNullOrEmpty(m_Path))
					return;

				XmlDocument Document = new XmlDocument();
				XmlElement Root = Document.CreateElement("AnimModList");
				Document.AppendChild(Root);
				foreach (Mod M in m_ModsSorted)
				{
					XmlElement Entry = Document.CreateElement("Mod");
					Entry.SetAttribute("Path", M.RootDirectory[Folder]);
					Entry.SetAttribute("Enabled", (m_ModsEnabled.ContainsKey(M) && m_ModsEnabled[M]).ToString());
					Root.AppendChild(Entry);
				}

				try
				{
					using (FileStream Stream = File.Create(m_Path))
						Document.Save(Stream);
				}
				catch (IOException E)
				{
					Output.Error("The mod list " + m_Path + " cannot be written. (" + E.Message + ")");
				}
			}
			finally { AutoLock.Dispose(); }
		}
	} // Class
}
