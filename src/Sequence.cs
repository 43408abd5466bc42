using System.Runtime.InteropServices;

namespace AnimUI
{
	/// <summary>
	/// An animation sequence as the native code lays it out (80 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 80)]
	internal struct Sequence
	{
	}
}
