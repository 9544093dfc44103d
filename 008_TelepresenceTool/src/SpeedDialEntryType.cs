/*
 * Lists four speed-dial entry kinds; RPX200, being first, is the default.
 */
using System.Windows.Forms;

namespace TelepresenceTool {
	public enum SpeedDialEntryType
	{
		RPX200,
		RPX400,
		FLEX,
		STANDALONE
	}
}
