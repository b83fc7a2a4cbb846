/*
 * A string-typed member descriptor. Both constructors set the native type to String. Value and
 * OldValue read the base class's stored values through Convert.ToString, and Value writes through
 * SetValue.
 */
using System;

namespace SyleTec.Runtime.Classes
{
	[Serializable]
	public class StringMemberInfo : MasterMemberInfo
	{
		public StringMemberInfo()
		{
			nativeDataType = typeof(System.String);
		}

		public StringMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, string aFieldName, bool aIsReadOnly, bool aAutoSyncKey) : base(aOwner, aIsKey, aIgnoreUpdate, aFieldName, aIsReadOnly, aAutoSyncKey)
		{
			nativeDataType = typeof(System.String);		
		}

		public string OldValue 
		{ 
			get
			{
				// Convert.ToString turns a null object into an empty string, so callers never get
				// null here.
				return System.Convert.ToString(GetConvertableOldValue());
			}
		}

		public string Value
		{
			get
			{
				return System.Convert.ToString(GetConvertableValue());
			}
			set
			{
				SetValue(value);
			}
		}
		
	}
}
