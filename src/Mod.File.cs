/*
 * Reads and writes the mod's AnimMod.xml. Read fills the metadata fields from the root's child
 * elements and then loads the icon; it gives false when the file is absent, is not well-formed
 * XML, or has a root other than AnimMod. Write saves the same fields in a form Read accepts.
 */
#region Using Directives
using System;
using System.Globalization;
using System.IO;
using System.Xml;
#endregion

namespace AnimUI
{
	// The mod's metadata file, AnimMod.xml in its root directory
	partial class Mod
	{
		public const String Filename = "AnimMod.xml";
		private const String DATE_FORMAT = "yyyy-MM-dd";

		Boolean Read()
		{
			// Absolute is joined to Filename with no separator, so it must already end with one.
			String FilePath = m_Directory.Absolute + Filename;
			if (File.Exists(FilePath) == false)
				return false;

			XmlDocument Document = new XmlDocument();
			try
			{
				using (FileStream Stream = File.OpenRead(FilePath))
					Document.Load(Stream);
			}
			catch (XmlException)
			{
				return false;
			}
			XmlElement Root = Document.DocumentElement;
			if (Root == null || Root.Name != "AnimMod")
				return false;

			m_Name			= Value(Root, "Name");
			m_Author		= Value(Root, "Author");
			m_Version		= Value(Root, "Version");
			m_Description	= Value(Root, "Description");
			m_IconPath		= Value(Root, "Icon");
			// TryParse ignores case and sets m_Layer to false when the element is missing or holds
			// anything other than true or false.
			Boolean.TryParse(Value(Root, "Layer"), out m_Layer);
			// Only the exact yyyy-MM-dd form parses. Any other text, or a missing Date, becomes
			// DateTime.MinValue.
			if (!DateTime.TryParseExact(Value(Root, "Date"), DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out m_Timestamp))
				m_Timestamp = DateTime.MinValue;

			LoadIconFromDisk();
			return true;
		}

		void Write()
		{
			XmlDocument Document = new XmlDocument();
			XmlElement Root = Document.CreateElement("AnimMod");
			Document.AppendChild(Root);
			Root.AppendChild(Document.CreateElement("Name")).InnerText			= m_Name;
			Root.AppendChild(Document.CreateElement("Author")).InnerText		= m_Author;
			Root.AppendChild(Document.CreateElement("Version")).InnerText		= m_Version;
			Root.AppendChild(Document.CreateElement("Description")).InnerText	= m_Description;
			Root.AppendChild(Document.CreateElement("Date")).InnerText			= m_Timestamp.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
			Root.AppendChild(Document.CreateElement("Icon")).InnerText			= m_IconPath;
			Root.AppendChild(Document.CreateElement("Layer")).InnerText			= m_Layer.ToString();

			using (FileStream Stream = File.Create(m_Directory.Absolute + Filename))
				Document.Save(Stream);
		}

		private static String Value(XmlElement Root, String Name)
		{
			// Only direct children are searched, and the first one wins when a name repeats. A
			// missing element gives null.
			XmlElement Element = Root[Name];
			return (Element == null) ? null : Element.InnerText;
		}
	} // Class
}
