using System;
using System.Data;


using SyleTec.Runtime.Utils;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Base class holding the value of a data object member
	/// </summary>
  [Serializable]
	public class MasterMemberInfo : IMemberInfoInternal
	{
    #region Attributes
    private bool isKey;
    private bool autoSyncKey;
    private bool ignoreUpdate;
    private bool isReadOnly;
    private IMasterObjectInternal owner;
    private bool needsServerSync = false;
    private string fieldName = "";

    #endregion
    #region Constructor
		/// <summary>
		/// Leaves owner null; SetValue and SetNull dereference it, so only the Inject and Get
		/// members work on such an instance.
		/// </summary>
		public MasterMemberInfo()
		{
		}

		public MasterMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, string aFieldName, bool aIsReadOnly, bool aAutoSyncKey)
		{
      this.isKey = aIsKey;
      this.autoSyncKey = aAutoSyncKey;
      this.ignoreUpdate = aIgnoreUpdate;
      this.owner = aOwner;
			this.fieldName = aFieldName;
			this.isReadOnly = aIsReadOnly;
		}
    #endregion

    #region Value Methods
    /// <summary>
    /// True if Value is undefined
    /// </summary>
    public bool IsNull
    {
      get { return (this.dataValue == null); }
    }

    /// <summary>
    /// True if Old Value is undefined
    /// </summary>
    public bool OldValueIsNull
    {
      get { return (this.dataOldValue == null); }
    }

    /// <summary>
    /// Set value to undefined
    /// </summary>
    public void SetNull()
    {
      // Only a non-null value counts as a change; DBNull is non-null, so clearing it still
      // notifies the owner.
      if( this.dataValue != null )
      {
        this.dataValue = null;
        this.CheckServerSync();
        if( owner.TrackChanges == true )
          this.owner.ObjectChanged(this);
      }
    }
    
    /// <summary>
    /// Converts DBNull values to null for easier processing
    /// </summary>
    /// <returns>null values</returns>
    protected object GetConvertableValue()
    {
      // With DBNull mapped to null, Convert.ToDecimal returns 0 for both.
      if( this.dataValue == DBNull.Value )
        return null;
      return this.dataValue;
    }
			
    /// <summary>
    /// Converts DBNull values to null for easier processing
    /// </summary>
    /// <returns>null values</returns>
    protected object GetConvertableOldValue()
    {
      if( this.dataOldValue == DBNull.Value )
        return null;
      return this.dataOldValue;
    }
    
    /// <summary>
    /// Set the value of the member variable on the standard route; and check if change has taken place
    /// </summary>
    /// <param name="aNewValue">The value</param>
    protected void SetValue(object aNewValue)
    {
			// Equal values are ignored. The sync flag is raised before ObjectChanged, so it is
			// already set when ObjectChanged runs.
			if( ObjectHelper.ObjectsAreEqual(this.dataValue, aNewValue) == false )
			{
				this.dataValue = aNewValue;
				this.CheckServerSync();
        if( owner.TrackChanges == true )
				  this.owner.ObjectChanged(this);
			}
    }
    #endregion
    #region Server Sync Methods

    private void CheckServerSync()
    {
      // Only in ServerMode; both this member's flag and the owner's are raised, and neither is
      // cleared in this class.
      if( owner.ServerMode == true )
      {
        this.needsServerSync = true;
        owner.NeedsServerSync = true;
      }
    }

    bool IMemberInfoInternal.NeedsServerSync()
    {
      return this.needsServerSync;
    }
    #endregion
    #region Internal Data Processing methods

    System.Type IMemberInfoInternal.GetNativeDataType()
    {
      return this.nativeDataType;
    }

    /// <summary>
    /// Stores the value directly: no equality check, sync flag or owner notification.
    /// </summary>
    void IMemberInfoInternal.InjectValue(object aValue)
    {
      this.dataValue = aValue;
    }

    void IMemberInfoInternal.InjectOldValue(object aValue)
    {
      this.dataOldValue = aValue;
    }

    object IMemberInfoInternal.GetValue()
    {
      return this.dataValue;
    }

    object IMemberInfoInternal.GetOldValue()
    {
      return this.dataOldValue;
    }
    #endregion
    #region Properties
    /// <summary>
    /// Name of the database field
    /// </summary>
		public string FieldName
		{
			get{ return this.fieldName; }
		}
  
    /// <summary>
    /// True if the member is part of the key
    /// </summary>
    public bool IsKey
    {
      get{ return this.isKey; }
    }

    /// <summary>
    /// True if the member is left out of updates
    /// </summary>
    public bool IgnoreUpdate
    {
      get{ return this.ignoreUpdate; }
    }
  
    /// <summary>
    /// True if the value differs from the old value
    /// </summary>
    public bool IsChanged
    {
      // Compares values, not history: setting a member back to its old value makes IsChanged false
      // again.
      get{ return SyleTec.Runtime.Utils.ObjectHelper.ObjectsAreEqual(this.dataValue, this.dataOldValue) == false ; }
    }

    /// <summary>
    /// True if the member is read only
    /// </summary>
    public bool IsReadOnly
    {
      get{ return this.isReadOnly; }
    }


    public bool AutoSyncKey
    {
      get{ return this.autoSyncKey; }
    }
    #endregion
    #region Attributes
    protected object dataValue;
    protected object dataOldValue;

    /// <summary>
    /// Set by subclass constructors; stays null in MasterMemberInfo itself.
    /// </summary>
    protected Type nativeDataType;
    #endregion
	}
  #region Data Members
  /// <summary>
  /// Decimal Member Information
  /// </summary>
  [Serializable]
  public class DecimalMemberInfo : MasterMemberInfo
  {
    #region Default Constructor
    public DecimalMemberInfo()
    {
      this.nativeDataType = typeof(decimal);
    }
    #endregion
    #region Constructor
    public DecimalMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, string aFieldName, bool aIsReadOnly, bool aAutoSyncKey) : base(aOwner, aIsKey, aIgnoreUpdate, aFieldName, aIsReadOnly, aAutoSyncKey)
    {
      this.nativeDataType = typeof(decimal);
    }
    #endregion
    /// <summary>
    /// Current value
    /// </summary>
    public decimal Value
    {
      // null and DBNull read as 0m; another stored type is converted, so a stored int 3 reads as
      // 3m.
      get{ return Convert.ToDecimal(base.GetConvertableValue()); }
      set{ base.SetValue(value); }
    }

    /// <summary>
    /// Previous value
    /// </summary>
    public decimal OldValue
    {
      // Same conversion: an unset old value reads as 0m, not as null.
      get{ return Convert.ToDecimal(base.GetConvertableOldValue()); }
    }
  }
  #endregion
}
