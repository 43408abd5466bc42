// Stand-in for the game-archive library (TES_BSA): the native types that src/Module1.cs names, on
// their 32-bit layout, and a small reader of the game's TES3 archives (.bsa) for the base
// animation setup.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TES_BSA
{
	/// <summary>An open archive; the file count is at offset 152.</summary>
	[StructLayout(LayoutKind.Explicit, Size = 156)]
	internal struct TES3BSA_Archive
	{
		[FieldOffset(152)] public uint FileCount;
	}

	/// <summary>A file name's hash: two 32-bit words.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct BSAHash3
	{
		public uint Low;
		public uint High;
	}

	/// <summary>
	/// Reads a TES3 archive: a 12-byte header (version 0x100, the hash table's offset counted
	/// from byte 12, the file count); each file's size and offset from the start of the data; each
	/// name's offset in the name block; the zero-terminated names; the 8-byte hashes; the data.
	/// </summary>
	internal class TES3BSA_Reader : IDisposable
	{
		private const uint VERSION = 0x100;
		private const int HEADER_SIZE = 12;

		private readonly FileStream m_File;
		private readonly uint[] m_Sizes;
		private readonly uint[] m_Offsets;
		private readonly long m_DataStart;
		public readonly String[] FileNames;

		public TES3BSA_Reader(String FileName)
		{
			m_File = File.OpenRead(FileName);
			try
			{
				BinaryReader Reader = new BinaryReader(m_File);
				if (Reader.ReadUInt32() != VERSION)
					throw new InvalidDataException(FileName + " is not a TES3 archive.");
				uint HashOffset = Reader.ReadUInt32();
				int Count = checked((int)Reader.ReadUInt32());

				m_Sizes = new uint[Count];
				m_Offsets = new uint[Count];
				for (int i = 0; i < Count; i++)
				{
					m_Sizes[i] = Reader.ReadUInt32();
					m_Offsets[i] = Reader.ReadUInt32();
				}
				uint[] NameOffsets = new uint[Count];
				for (int i = 0; i < Count; i++)
					NameOffsets[i] = Reader.ReadUInt32();

				long NamesStart = m_File.Position;
				byte[] Names = Reader.ReadBytes(checked((int)(HEADER_SIZE + HashOffset - NamesStart)));
				FileNames = new String[Count];
				for (int i = 0; i < Count; i++)
				{
					int Start = (int)NameOffsets[i];
					int End = Array.IndexOf(Names, (byte)0, Start);
					FileNames[i] = Encoding.ASCII.GetString(Names, Start, End - Start);
				}
				m_DataStart = HEADER_SIZE + HashOffset + 8L * Count;
			}
			catch
			{
				m_File.Dispose();
				throw;
			}
		}

		public void Extract(int Index, String Destination)
		{
			m_File.Position = m_DataStart + m_Offsets[Index];
			byte[] Data = new BinaryReader(m_File).ReadBytes((int)m_Sizes[Index]);
			if (Data.Length != m_Sizes[Index])
				throw new InvalidDataException("The archive ends inside " + FileNames[Index] + ".");
			File.WriteAllBytes(Destination, Data);
		}

		public void Dispose()
		{
			m_File.Dispose();
		}
	}
}
