using System;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Summary description for ByteMemberInfo.
	/// </summary>
	[Serializable]
	public class ByteMemberInfo : MasterMemberInfo
	{
		/// <summary>
		/// Initializes a new instance of the ByteMemberInfo class.
		/// </summary>
		public ByteMemberInfo() : base ()
		{
			// Set in both constructors so every construction path records byte as the native type.
			nativeDataType = typeof(byte);
		}
		/// <summary>
		/// Initializes a new instance of the ByteMemberInfo class.
		/// </summary>
		/// <param name="aOwner">The owning DataObject</param>
		/// <param name="aIsKey">Is this member part of the key?</param>
		/// <param name="aIgnoreUpdate">Does this member need to be updated?</param>
		/// <param name="aFieldName">The name of the underlying field the member should alter</param>
		/// <param name="aIsReadOnly">Is this member read only?</param>
		/// <param name="aAutoSyncKey">Should the key be synced with the datasource on applyupdates?</param>
		public ByteMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, 
			string aFieldName, bool aIsReadOnly,bool aAutoSyncKey) : 
			base(aOwner,aIsKey,aIgnoreUpdate,aFieldName,aIsReadOnly,aAutoSyncKey)
		{
			nativeDataType = typeof(byte);
		}

		#region Class methods

		/// <summary>
		/// Returns or sets the Value of the member
		/// </summary>
		public byte Value
		{
			// Convert.ToByte turns a null stored value into 0 and throws OverflowException outside
			// 0..255, for example for 300.
			get {return Convert.ToByte(GetConvertableValue());}
			set {SetValue(value);}
		}
		/// <summary>
		/// Returns the old value of the member. Modifying has no effect.
		/// </summary>
		public double OldValue
		{
			// Converted the same way as Value, so a null old value reads as 0.
			get {return Convert.ToByte(GetConvertableOldValue());}
		}
		#endregion
	}
}
