/*
 * Three numbered formats, 0 to 2, for regex entries.
 */
using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Classes
{
	public enum RegexEntryFormat
	{
		Symbol = 0,
		Whole = 1,
		Suffix = 2
	}
}
