/*
 * Stores application settings as strings in a static dictionary guarded by one lock, with the
 * settings file placed next to the executable. Each typed property goes through Set, which stores
 * the value's ToString and calls Write. Reads go through a Get overload, which calls Read and then
 * parses the stored string. A missing or unparsable entry is replaced in memory by the property's
 * default, and that default reaches the file only on the next Set.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Xml;

using System.Windows.Forms;
#endregion

namespace AnimUI
{
	// Reading and Writing settings; from and to an Xml file
	abstract partial class Config
	{
		// Private
		private const String CONFIG_ROOT = "Config";
		private static readonly String ExecutablePath	= Application.ExecutablePath;
		/// <summary>
		/// Keeps the executable's folder up to and including its last backslash; if there is no
		/// backslash, LastIndexOf gives -1, the prefix is empty and the bare file name is used.
		/// </summary>
		private static readonly String IniFile 			= ExecutablePath.Substring(0, ExecutablePath.LastIndexOf('\\') + 1)
														+ "AnimKit UI Settings.xml";
		private static Dictionary<String, String> m_Config = new Dictionary<String, String>();
		private static Threading.ThreadLocker m_Lock = new Threading.ThreadLocker();
		private static Boolean m_CanWrite = true;
		private static Boolean m_DontRead = false;
		

		// Declaration
		public static Int32 MainGUIx
		{
			get				{ return Get("MainGUIx", 0);  }
			set				{ Set("MainGUIx", value);  }
		}

		public static Int32 MainGUIy
		{
			get				{ return Get("MainGUIy", 0); }
			set				{ Set("MainGUIy", value); }
		}
		public static Int32 MainGUIWidth
		{
			get				{ return Get("MainGUIWidth", 700); }
			set				{ Set("MainGUIWidth", value); }
		}
		public static Int32 MainGUIHeight
		{
			get				{ return Get("MainGUIHeight", 500); }
			set				{ Set("MainGUIHeight", value); }
		}
		public static Boolean MainGUIMaximized
		{
			get				{ return Get("MainGUIMaximized", false); }
			set				{ Set("MainGUIMaximized", value); }
		}


		public static UInt32 MorrowindDirectoryCount
		{
			// The literal 0 selects the Int32 overload of Get and the result is cast, so a stored
			// "-1" yields 4294967295 in the default unchecked context.
			get				{ return (UInt32)Get("MorrowindDirectoryCount", 0); }
			set				{ Set("MorrowindDirectoryCount", value); }
		}
		public static String GetMorrowindDirectory(UInt32 Index)
		{
			// Each directory has its own key, e.g. index 2 reads and writes "MorrowindDirectory2".
			return Get("MorrowindDirectory" + Index, "");
		}
		public static void SetMorrowindDirectory(UInt32 Index, String Value)
		{
			Set("MorrowindDirectory" + Index, Value);
		}

		public static String CurrentMorrowindDirectory
		{
			get				{ return Get("CurrentMorrowindDirectory", ""); }
			set				{ Set("CurrentMorrowindDirectory", value); }
		}

		public static Int32 ModListDisplayStyle
		{
			get				{ return Get("ModListDisplayStyle", 0); }
			set				{ Set("ModListDisplayStyle", value); }
		}
		public static UInt16 ScrollSpeed
		{
			// Also read through the Int32 overload and then cast, so a stored "70000" truncates to
			// 70000 - 65536 = 4464.
			get				{ return (UInt16)Get("ScrollSpeed", 60); }
			set				{ Set("ScrollSpeed", value); }
		}

		
		// Logic
		private static void Set(String K, Object Value)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{ 
				// Boolean values are stored as "True" or "False", which Boolean.TryParse in the
				// matching Get accepts.
				m_Config[K] = Value.ToString();
				Write(); 
			} 
			finally { AutoLock.Dispose(); }	
		}

		private static String Get(String K, String Default)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{ 
				Read();

				// The default is stored in memory so that later reads return the same value.
				if (m_Config.ContainsKey(K) == false)
					m_Config[K] = Default;

				return m_Config[K];
			}
			finally { AutoLock.Dispose(); }	
		}

		private static UInt32 Get(String K, UInt32 Default)
		{
			UInt32 R;

			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{ 
				Read();
				
				// A missing key and text that does not parse, e.g. "abc", both fall back to
				// Default and overwrite the stored text.
				if (m_Config.ContainsKey(K) == false || UInt32.TryParse(m_Config[K], out R) == false)
				{
					m_Config[K] = Default.ToString();
					return Default;
				}
				else
					return R;
			}
			finally { AutoLock.Dispose(); }		
		}
		
		private static Boolean Get(String K, Boolean Default)
		{
			Boolean R;

			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{ 
				Read();
				
				if (m_Config.ContainsKey(K) == false || Boolean.TryParse(m_Config[K], out R) == false)
				{
					m_Config[K] = Default.ToString();
					return Default;
				}
				else
					return R;
			}
			finally { AutoLock.Dispose(); }		
		}
		
		private static Int32 Get(String K, Int32 Default)
		{
			Int32 R;

			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{ 
				Read();
				
				if (m_Config.ContainsKey(K) == false || Int32.TryParse(m_Config[K], out R) == false)
				{
					m_Config[K] = Default.ToString();
					return Default;
				}
				else
					return R;
			}
			finally { AutoLock.Dispose(); }		
		}
	} // Class
}
