/*
 * Entry point: builds a ModpackManager and runs its window.
 */
using System;

namespace AnimUI
{
	internal static class Program
	{
		[STAThread]
		static void Main()
		{
			new ModpackManager().Run();
		}
	}
}
