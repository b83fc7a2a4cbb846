using System;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// MemberInfo class for Guid members.
	/// </summary>
	[Serializable]
	public sealed class GuidMemberInfo : MasterMemberInfo
	{
		/// <summary>
		/// Initializes a new instance of the GuidMemberInfo class.
		/// </summary>
		public GuidMemberInfo() : base ()
		{
			// Set in both constructors so every construction path records Guid as the native type.
			nativeDataType = typeof(Guid);
		}
		/// <summary>
		/// Initializes a new instance of the GuidMemberInfo class.
		/// </summary>
		/// <param name="aOwner">The owning DataObject</param>
		/// <param name="aIsKey">Is this member part of the key?</param>
		/// <param name="aIgnoreUpdate">Does this member need to be updated?</param>
		/// <param name="aFieldName">The name of the underlying field the member should alter</param>
		/// <param name="aIsReadOnly">Is this member read only?</param>
		/// <param name="aAutoSyncKey">Should the key be synced with the datasource on applyupdates?</param>
		public GuidMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, 
							   string aFieldName, bool aIsReadOnly,bool aAutoSyncKey) : 
			base(aOwner,aIsKey,aIgnoreUpdate,aFieldName,aIsReadOnly,aAutoSyncKey)
		{
			nativeDataType = typeof(Guid);
		}

		#region Class methods
		/// <summary>
		/// Returns the old value of the member. Changes have no effect.
		/// </summary>
		public Guid OldValue
		{
			get 
			{
				// A null old value maps to Guid.Empty instead of throwing, because an empty or
				// null string cannot be parsed as a Guid.
				if (GetConvertableOldValue() == null) return Guid.Empty; 
				else return new Guid (Convert.ToString(dataOldValue));

			}
		}

		/// <summary>
		/// Returns or sets the Value of the member
		/// </summary>
		public Guid Value
		{
			get 
			{
				// The stored value is turned into text and parsed again, so it may be held as a
				// Guid or as any string the Guid constructor accepts, with or without hyphens.
				if (GetConvertableValue() == null) return Guid.Empty;
				else return new Guid (Convert.ToString(dataValue));
			}
			set
			{
				SetValue(value);
			}
		}
		#endregion
	}
}
