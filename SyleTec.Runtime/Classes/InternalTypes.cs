/*
 * Declares the internal contracts through which data objects, their members, their collections and
 * their info classes expose values, change state and provider links. It also declares the action
 * codes and connection contracts for remote requests. Members report current and original values
 * plus key, read-only and change flags. Objects report state and their owning collection.
 * Collections keep a deleted list next to their live items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Classes
{
	#region IMemberInfoInternal
	public interface IMemberInfoInternal
	{
		bool NeedsServerSync();

		void InjectValue(object aValue);
		void InjectOldValue(object aValue);

		object GetValue();
		object GetOldValue();

		string FieldName { get; }
		bool IsKey { get; }
        bool AutoSyncKey { get; }
		bool IgnoreUpdate { get; }
		bool IsChanged { get; }
		bool IsReadOnly { get; }

		Type GetNativeDataType();
	}
	#endregion

	#region IMasterObjectInternal
	public interface IMasterObjectInternal
	{
		bool NeedsServerSync { get; set; }
		void ObjectChanged(MasterMemberInfo aInfo);
		bool TrackChanges { get; }
		IMasterDataProvider Provider { get; set; }
		Guid ProviderId { get; set; }
		void SetCollection(IMasterCollectionInternal aCollection);
		IMasterCollectionInternal Collection { get; }
		IInfoClassInternal GetInfo();
		void SetState(ObjectState aState);
		bool ServerMode { get; set; }
		int ClientId { get; set; }
		void BeginUpdate();
		void EndUpdate();
		ObjectState State { get; }
	}
	#endregion

	#region IMasterCollectionInternal
	public interface IMasterCollectionInternal : IList
	{
		IMasterDataProvider Provider { get; set; }
		IMasterCollectionInternal GetChangedObjects();
		Guid ProviderId { get; set; }
		/// <summary>
		/// Unlike IList.Insert(int, object), which returns nothing, this Insert takes only the
		/// value and returns an int.
		/// </summary>
		int Insert(object aValue);
        IList DeletedList { get; }
        void AddToDeleteList(IMasterObjectInternal aDataObject);
	}
	#endregion

	#region IInfoClassInternal
	public interface IInfoClassInternal
	{
		MasterMemberInfoCollection Members { get; }
	}
	#endregion
	
	#region RemoteRequestAction
	
	[Serializable]
	public enum RemoteRequestAction
	{
		/// <summary>
		/// None is 0, so the remaining actions number 1 through 7 in declaration order; reordering
		/// them changes the numeric codes.
		/// </summary>
		None = 0,
		GetAllProviderDescriptions,
		GetProviderDetails,
		TestConnection,
		GetDataObject,
		GetDataObjectCollection,
		SetDataObject,
		SetDataObjectCollection
	}
	#endregion

	#region IRemoteConnection
	public interface IRemoteConnection
	{
		/// <summary>
		/// Returns the outcome as a bool and passes any error text back through the ref argument.
		/// </summary>
		bool TestConnection(ref string aErrorMessage);
		int TimeOut { get; set; }
		string Url { get; set; }
	}
	#endregion

	#region IRemoteConnectionInternal
	public interface IRemoteConnectionInternal
	{
        SyleTec.Runtime.Components.IDataProviderWSProxy Proxy { get; }
	}
	#endregion

	#region IRequestServerInfo
	public interface IRequestServerInfo
	{
		string ApplicationDir { get; }
	}

	#endregion
	
}
