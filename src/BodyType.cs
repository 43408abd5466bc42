/*
 * Enumerates four body types, with MAX equal to their count.
 */
namespace AnimUI
{
	internal enum BodyType
	{
		Male		= 0x00000000,
		Female		= 0x00000001,
		Beast		= 0x00000002,
		Argonian	= 0x00000003,
		MAX			= 0x00000004
	}
}
