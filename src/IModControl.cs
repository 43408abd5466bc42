/*
 * Exposes three mouse events, the shown Mod, a read-only Enabled flag and a settable Selected
 * flag.
 */
using System.Windows.Forms;

namespace AnimUI
{
	internal interface IModControl
	{
		event MouseEventHandler MouseUp;

		event MouseEventHandler MouseDown;

		event MouseEventHandler MouseMove;

		Mod Item
		{
			get;
		}

		bool Enabled
		{
			get;
		}

		bool Selected
		{
			get;

			set;
		}
	}
}
