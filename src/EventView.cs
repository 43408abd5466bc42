/*
 * Declares four methods, each taking a single text string to report.
 */
namespace AnimUI
{
	internal interface EventView
	{
		void Debug(	string Text);

		void Message(string Text);

		void Warning(string Text);

		void Error(	string Text);
	}
}
