#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
#endregion

namespace AnimUI
{
	// The settings file: root element CONFIG_ROOT, one child element per key
	abstract partial class Config
	{
		private static void Read()
		{
			Load(true);
		}

		/// <summary>
		/// Fills m_Config from the file; without Overwrite, only the keys that it lacks.
		/// </summary>
		private static void Load(Boolean Overwrite)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				if (m_DontRead || File.Exists(IniFile) == false)
					return;

				XmlDocument Document = new XmlDocument();
				try
				{
					using (FileStream Stream = File.OpenRead(IniFile))
						Document.Load(Stream);
				}
				catch (XmlException E)
				{
					// A broken file is kept as it is for the user to look at.
					m_DontRead = true;
					m_CanWrite = false;
					Output.Error("The settings file " + IniFile + " cannot be read; settings will not be saved. (" + E.Message + ")");
					return;
				}

				if (Document.DocumentElement == null || Document.DocumentElement.Name != CONFIG_ROOT)
					return;
				foreach (XmlNode Node in Document.DocumentElement.ChildNodes)
					if (Node is XmlElement && (Overwrite || m_Config.ContainsKey(Node.Name) == false))
						m_Config[Node.Name] = Node.InnerText;
			}
			finally { AutoLock.Dispose(); }
		}

		private static void Write()
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				if (m_CanWrite == false)
					return;
				// A value set before any was read must not drop the others from the file.
				Load(false);

				XmlDocument Document = new XmlDocument();
				XmlElement Root = Document.CreateElement(CONFIG_ROOT);
				Document.AppendChild(Root);
				foreach (KeyValuePair<String, String> Setting in m_Config)
					Root.AppendChild(Document.CreateElement(Setting.Key)).InnerText = Setting.Value;

				try
				{
					using (FileStream Stream = File.Create(IniFile))
						Document.Save(Stream);
				}
				catch (Exception E)
				{
					if (!(E is IOException || E is UnauthorizedAccessException))
						throw;
					m_CanWrite = false;
					Output.Error("The settings file " + IniFile + " cannot be written; settings will not be saved. (" + E.Message + ")");
				}
			}
			finally { AutoLock.Dispose(); }
		}
	} // Class
}
