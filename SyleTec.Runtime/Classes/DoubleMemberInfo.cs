using System;

namespace SyleTec.Runtime.Classes
{
	[Serializable]
	public sealed class DoubleMemberInfo : MasterMemberInfo
	{
		#region Constructors
		public DoubleMemberInfo()
		{
			// Both constructors set nativeDataType to double, so values convert to double.
			this.nativeDataType = typeof(double);
		}

		public DoubleMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, string aFieldName, bool aIsReadOnly, bool aAutoSyncKey)
			: base(aOwner, aIsKey, aIgnoreUpdate, aFieldName, aIsReadOnly, aAutoSyncKey)
		{
			this.nativeDataType = typeof(double);
		}
		#endregion

		#region Public Properties
		public double Value
		{
			get { return Convert.ToDouble(GetConvertableValue()); }
			set { SetValue(value); }
		}

		public double OldValue
		{
			get { return Convert.ToDouble(GetConvertableOldValue()); }
		}
		#endregion
	}
}
