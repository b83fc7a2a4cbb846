using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Classes
{
	public enum RegexEntryFormat
	{
		None = 0,
		Keyword = 1,
		DoubleAt = 2
	}
}
