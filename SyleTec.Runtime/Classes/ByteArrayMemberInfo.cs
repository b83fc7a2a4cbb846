using System;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Summary description for ByteArrayMemberInfo.
	/// </summary>
	[Serializable]
	public class ByteArrayMemberInfo : MasterMemberInfo
	{
		/// <summary>
		/// Initializes a new instance of the ByteArrayMemberInfo class.
		/// </summary>
		public ByteArrayMemberInfo() : base ()
		{
			// Set in both constructors so every construction path records byte[] as the native
			// type.
			nativeDataType = typeof(byte[]);
		}
		/// <summary>
		/// Initializes a new instance of the ByteArrayMemberInfo class.
		/// </summary>
		/// <param name="aOwner">The owning DataObject</param>
		/// <param name="aIsKey">Is this member part of the key?</param>
		/// <param name="aIgnoreUpdate">Does this member need to be updated?</param>
		/// <param name="aFieldName">The name of the underlying field the member should alter</param>
		/// <param name="aIsReadOnly">Is this member read only?</param>
		/// <param name="aAutoSyncKey">Should the key be synced with the datasource on applyupdates?</param>
		public ByteArrayMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, 
					   string aFieldName, bool aIsReadOnly,bool aAutoSyncKey) : 
					base(aOwner,aIsKey,aIgnoreUpdate,aFieldName,aIsReadOnly,aAutoSyncKey)
		{
			nativeDataType = typeof(byte[]);
		}

		#region Class methods

		/// <summary>
		/// Returns or sets the Value of the member
		/// </summary>
		public byte[] Value
		{
			// The "as" cast gives null instead of throwing when the stored value is null or not a
			// byte array.
			get {return GetConvertableValue() as byte[];}
			set {SetValue(value);}
		}
		/// <summary>
		/// Returns the old value of the member. Modifying has no effect.
		/// </summary>
		public byte[] OldValue
		{
			// Same null-on-mismatch behaviour as Value.
			get {return GetConvertableOldValue() as byte[];}
		}
		#endregion
	}
}
