using System;
using System.IO;
using System.Windows.Forms;

namespace AnimUI
{
	internal partial class MainForm
	{
		/// <summary>
		/// Save a selection of diagnostic messages to a file, one a line.
		/// </summary>
		/// <param name="List">Collection of diagnostic messages to be saved.</param>
		private void SaveDiagnosticsToFile(System.Collections.IEnumerable List)
		{
			using(SaveFileDialog Dialog = new SaveFileDialog())
			{
				Dialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				if(Dialog.ShowDialog() != DialogResult.OK)
					return;
				using(StreamWriter Writer = new StreamWriter(Dialog.FileName))
					foreach(ListViewItem Item in List)
						Writer.WriteLine(Item.SubItems[2].Text + Item.SubItems[1].Text);
			}
		}
	}
}
