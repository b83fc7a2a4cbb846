/*
 * Builds the settings file path by joining a project directory with the fixed project config file
 * name through Path.Combine.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

using SyleTec.Runtime.Components;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Utils;

namespace SyleTec.Runtime.Classes
{
	public sealed class FrameworkShared
	{
		public static string CreateSettingsFileName(string aProjectFullName)
		{
			return System.IO.Path.Combine(aProjectFullName, FrameworkConstants.ProjectConfigFileName);
		}
	}
}
