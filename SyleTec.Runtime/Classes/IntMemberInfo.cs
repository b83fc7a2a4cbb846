using System;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// MemberInfo class for integer members.
	/// </summary>
	[Serializable]
	public sealed class IntMemberInfo : MasterMemberInfo, IMemberInfoInternal
	{

		/// <summary>
		/// Initializes a new instance of the IntMemberInfo class.
		/// </summary>
		public IntMemberInfo() : base ()
		{
			// Set in both constructors so every construction path records Int32 as the native
			// type.
			nativeDataType = typeof(Int32);
		}
		/// <summary>
		/// Initializes a new instance of the IntMemberInfo class.
		/// </summary>
		/// <param name="aOwner">The owning DataObject</param>
		/// <param name="aIsKey">Is this member part of the key?</param>
		/// <param name="aIgnoreUpdate">Does this member need to be updated?</param>
		/// <param name="aFieldName">The name of the underlying field the member should alter</param>
		/// <param name="aIsReadOnly">Is this member read only?</param>
		/// <param name="aAutoSyncKey">Should the key be synced with the datasource on applyupdates?</param>
		public IntMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, 
							   string aFieldName, bool aIsReadOnly,bool aAutoSyncKey) : 
					base(aOwner,aIsKey,aIgnoreUpdate,aFieldName,aIsReadOnly,aAutoSyncKey)
		{
			nativeDataType = typeof(Int32);
		}

		#region Class methods
		/// <summary>
		/// Returns the old value of the member.
		/// </summary>
		public int OldValue
		{
			// A null old value reads as 0, and values outside the int range throw
			// OverflowException.
			get {return Convert.ToInt32(GetConvertableOldValue());}
		}

		/// <summary>
		/// Returns the Value of the member.
		/// </summary>
		public int Value
		{
			// Convert.ToInt32 rounds a double half to even, so 2.5 becomes 2 and 3.5 becomes 4.
			get {return Convert.ToInt32(GetConvertableValue());}
			set {SetValue(value);}
		}
		#endregion
	}
}
