/*
 * Dialogue buttons as bit flags: Yes is 1, No is 2, and both together are 3.
 */
using System;

namespace CYVATRA.LevelEditor.UI.Dialogues
{
	[Flags]
	public enum MessageBoxButtons
	{
		Yes = 1 << 0,
		No = 1 << 1
	}
}
