/*
 * A list of member infos with a linear lookup by field name.
 */
using System;
using System.Collections.Generic;

namespace SyleTec.Runtime.Classes
{
	[Serializable]
	public class MasterMemberInfoCollection : List<MasterMemberInfo>
	{
		/// <summary>
		/// Exact, case-sensitive comparison; the first match wins, and the result is null when none
		/// matches.
		/// </summary>
		public MasterMemberInfo GetMemberInfo(string aFieldName)
		{
			foreach (MasterMemberInfo mmi in this)
				if (aFieldName == mmi.FieldName)
					return mmi;
			
			return null;
		}
	} 
}
