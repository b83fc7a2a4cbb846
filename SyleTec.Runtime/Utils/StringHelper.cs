/*
 * Joins a character array into a string by appending each char in order; an empty array yields an
 * empty string.
 */
using System.Text;

namespace SyleTec.Runtime.Utils
{
	/// <summary>
	/// Summary description for StringHelper.
	/// </summary>
	public class StringHelper
	{
		public static string CharArrayToString(char[] aChars)
		{
			StringBuilder result = new StringBuilder();
			foreach(char current in aChars) result.Append(current);
			return result.ToString();
		}
	}
}
