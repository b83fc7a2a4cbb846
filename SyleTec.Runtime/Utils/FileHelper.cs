/*
 * Checks a proposed directory name character by character against the platform's invalid path
 * characters plus both slashes, and returns false on the first hit.
 */
using System;
using System.IO;
using System.Text;
using SyleTec.Runtime.Classes;

namespace SyleTec.Runtime.Utils
{
	public class FileHelper
	{

		/// <summary>
		/// An empty name passes.
		/// </summary>
		public static bool IsValidDirectoryName(string aDirectoryName)
		{
			string invalidChars = GetInvalidDirNameChars();
			for (int i = 0; i < aDirectoryName.Length; i++)
				if (invalidChars.IndexOf(aDirectoryName[i]) > -1)
					return false;

			return true;
		}

		private static string GetInvalidDirNameChars()
		{
			StringBuilder sb = new StringBuilder(StringHelper.CharArrayToString(Path.GetInvalidPathChars()));
			sb.Append(@"\");
			sb.Append("/");
			return sb.ToString();
		}
	}
}
