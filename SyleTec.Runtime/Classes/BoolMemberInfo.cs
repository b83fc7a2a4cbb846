/*
 * Typed boolean view over a MasterMemberInfo member: each constructor sets nativeDataType to bool,
 * Value and OldValue read the base's current and original values through Convert.ToBoolean, and
 * assigning Value hands the new value to the base SetValue.
 */
using System;
using System.Data.SqlClient;

using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Utils;

namespace SyleTec.Runtime.Classes
{
	[Serializable]
	public sealed class BoolMemberInfo : MasterMemberInfo
	{
		public BoolMemberInfo()
		{
			nativeDataType = typeof(bool);
		}

		public BoolMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, string aFieldName, bool aIsReadOnly, bool aAutoSyncKey)
			: base(aOwner, aIsKey, aIgnoreUpdate, aFieldName, aIsReadOnly, aAutoSyncKey)
		{
			nativeDataType = typeof(bool);
		}

		public bool OldValue
		{
			get { return Convert.ToBoolean(this.GetConvertableOldValue()); }
		}

		public bool Value
		{
			get { return Convert.ToBoolean(this.GetConvertableValue()); }
			set { this.SetValue(value); }
		}
	}
}
