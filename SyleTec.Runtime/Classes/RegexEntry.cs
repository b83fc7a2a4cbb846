/*
 * Holds a text fragment and a format, and builds a regular expression pattern from them in
 * FormattedEntry.
 */
namespace SyleTec.Runtime.Classes
{
	public class RegexEntry
	{
		private RegexEntryFormat format;
		private string entry = "";

		public RegexEntry(string aEntry, RegexEntryFormat aFormat)
		{
			this.entry = aEntry;
			this.format = aFormat;
		}

		public string Entry
		{
			get { return entry; }
			set { entry = value; }
		}

		public RegexEntryFormat Format
		{
			get { return format; }
			set { format = value; }
		}

		/// <summary>
		/// For entry name, Symbol gives name, Whole gives \bname\b and Suffix gives \B@@\bname\b;
		/// any other format throws. The entry is inserted unescaped, so regex metacharacters in it
		/// keep their meaning.
		/// </summary>
		public string FormattedEntry
		{
			get
			{
				switch (this.format)
				{
					case RegexEntryFormat.Symbol:
						return this.entry;

					case RegexEntryFormat.Suffix:
						return string.Format(@"\B@@\b{0}\b", this.entry);

					case RegexEntryFormat.Whole:
						return string.Format(@"\b{0}\b", this.entry);

					default:
						throw new SyleTecException("Unknown regex entry format");
				}
			}
		}
	}
}
