using System.Runtime.InteropServices;

/// <summary>
/// An animation curve as the native code lays it out (108 bytes).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 108)]
internal struct AnimCurve
{
}
