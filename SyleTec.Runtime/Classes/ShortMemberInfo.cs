using System;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// MemberInfo class for short members.
	/// </summary>
	[Serializable]
	public class ShortMemberInfo : MasterMemberInfo
	{
		/// <summary>
		/// Initializes a new instance of the ShortMemberInfo class.
		/// </summary>
		public ShortMemberInfo() : base ()
		{
			// Set in both constructors so every construction path records short as the native
			// type.
			nativeDataType = typeof(short);
		}
		/// <summary>
		/// Initializes a new instance of the ShortMemberInfo class.
		/// </summary>
		/// <param name="aOwner">The owning DataObject</param>
		/// <param name="aIsKey">Is this member part of the key?</param>
		/// <param name="aIgnoreUpdate">Does this member need to be updated?</param>
		/// <param name="aFieldName">The name of the underlying field the member should alter</param>
		/// <param name="aIsReadOnly">Is this member read only?</param>
		/// <param name="aAutoSyncKey">Should the key be synced with the datasource on applyupdates?</param>
		public ShortMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, 
							   string aFieldName, bool aIsReadOnly,bool aAutoSyncKey) : 
			base(aOwner,aIsKey,aIgnoreUpdate,aFieldName,aIsReadOnly,aAutoSyncKey)
		{
			nativeDataType = typeof(short);
		}

		#region Class methods

		/// <summary>
		/// Returns or sets the Value of the member
		/// </summary>
		public short Value
		{
			// Convert.ToInt16 turns null into 0 and throws OverflowException outside
			// -32768..32767, for example for 40000.
			get {return Convert.ToInt16(GetConvertableValue());}
			set {SetValue(value);}
		}
		/// <summary>
		/// Returns the old value of the member. Modifying has no effect.
		/// </summary>
		public short OldValue
		{
			// Converted the same way as Value, so a null old value reads as 0.
			get {return Convert.ToInt16(GetConvertableOldValue());}
		}
		#endregion
	}
}
