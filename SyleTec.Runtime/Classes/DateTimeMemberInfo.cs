using System;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// MemberInfo class for members of type DateTime
	/// </summary>
	[Serializable]
	public sealed class DateTimeMemberInfo : MasterMemberInfo
	{
		/// <summary>
		/// Initializes a new instance of the DateTimeMemberInfo class.
		/// </summary>
		public DateTimeMemberInfo() : base ()
		{
			// Set in both constructors so every construction path records DateTime as the native
			// type.
			nativeDataType = typeof(DateTime);
		}
		/// <summary>
		/// Initializes a new instance of the DateTimeMemberInfo class.
		/// </summary>
		/// <param name="aOwner">The owning DataObject</param>
		/// <param name="aIsKey">Is this member part of the key?</param>
		/// <param name="aIgnoreUpdate">Does this member need to be updated?</param>
		/// <param name="aFieldName">The name of the underlying field the member should alter</param>
		/// <param name="aIsReadOnly">Is this member read only?</param>
		/// <param name="aAutoSyncKey">Should the key be synced with the datasource on applyupdates?</param>
		public DateTimeMemberInfo(MasterDataObject aOwner, bool aIsKey, 
			bool aIgnoreUpdate,string aFieldName, bool aIsReadOnly,bool aAutoSyncKey) : 
			base(aOwner,aIsKey,aIgnoreUpdate,aFieldName,aIsReadOnly,aAutoSyncKey)
		{
			nativeDataType = typeof(DateTime);
		}

		#region Class methods
		/// <summary>
		/// Gets or sets the Value of the member.
		/// </summary>
		public DateTime Value
		{
			// Convert.ToDateTime returns DateTime.MinValue for a null stored value and parses a
			// string value with the current culture's date format.
			get {return Convert.ToDateTime(GetConvertableValue());}
			set {SetValue(value);}
		}
		/// <summary>
		/// Get the old value of the member. Modifying has no effect.
		/// </summary>
		public DateTime OldValue
		{
			// A null old value also reads as DateTime.MinValue, so callers cannot tell a missing
			// old value from that date.
			get {return Convert.ToDateTime(GetConvertableOldValue());}
		}
		#endregion
	}
}
