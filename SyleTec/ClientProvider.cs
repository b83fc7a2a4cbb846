/*
 * Serves data objects through the proxy of a remote connection instead of a local store.
 * GetCollection and GetObject send the provider description, parameters and a scenario id to the
 * proxy, then rebuild data objects from the returned packages and stamp this provider onto them.
 * The ApplyUpdates overloads run the base handling, send only changed state to the proxy, copy
 * returned member values back, and wrap the call in before and after update events. Connection
 * must be set to an IRemoteConnectionInternal before any of these calls, since each casts it and
 * reaches its Proxy.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;
using SyleTec.Design;

namespace SyleTec
{
	/// <summary> ClientProvider can connect to a (remote) DataProvider through an IRemoteConnection provider.</summary>
	[Designer(typeof(ClientProviderDesigner))]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(DataProvider), "ClientProviderIcon.png")]
	[Description("ClientProvider can connect to a (remote) DataProvider through a RemoteConnection (Webservice)")]
	public class ClientProvider: MasterDataProvider, IClientProvider
	{
		private IRemoteConnection connection = null;
		/// <summary>
		/// Created once in the constructor and passed with every proxy call; the property is
		/// read-only, but the designer serializes its content.
		/// </summary>
		private ProviderDescription provider = null;

		public ClientProvider()
		{
			this.provider = new ProviderDescription();
		}

		public IRemoteConnection Connection
		{
			get { return this.connection; }
			set { this.connection = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ProviderDescription Provider
		{
			get { return this.provider; }
		}

		public override IMasterCollectionInternal GetCollection(object[] aParameters, string aScenarioId)
		{
			// aScenarioId must parse as a Guid, or the Guid constructor throws before any remote
			// call.
			RemoteMemberInfoPackageCollection coll = (this.Connection as IRemoteConnectionInternal).Proxy.GetObjectCollection(this.provider, aParameters, new Guid(aScenarioId));

			IMasterCollectionInternal result = DataProviderHelper.CreateDataObjectCollection(coll);
			result.Provider = this;

			// Each object also gets this provider, so later updates on a single object come back
			// here.
			foreach (IMasterObjectInternal dataObj in result)
			{
				dataObj.Provider = this;
			}

			return result;
		}

		public override IMasterObjectInternal GetObject(object[] aParameters, string aScenarioId)
		{
			RemoteMemberInfoPackage packageObj = (this.Connection as IRemoteConnectionInternal).Proxy.GetObject(this.provider, aParameters, new Guid(aScenarioId));
			// A null package means the proxy returned no object, so null is passed on.
			if (packageObj == null)
				return null;
			IMasterObjectInternal result = DataProviderHelper.CreateDataObject(packageObj);
			result.Provider = this;
			return result;
		}

		public override void ApplyUpdates(IMasterObjectInternal aDataObject)
		{
			base.ApplyUpdates(aDataObject);

			// Objects in state None fire no events and make no remote call.
			if (aDataObject.State != ObjectState.None)
			{
				UpdateAction action = DataProviderHelper.GetUpdateAction(aDataObject.State);

				MasterDataObject masterObject = aDataObject as MasterDataObject;

				this.FireBeforeUpdateObject(masterObject, action);

				RemoteMemberInfoPackage changedDataObject = (this.Connection as IRemoteConnectionInternal).Proxy.SetObject(this.provider
					, DataProviderHelper.GetObjectMembersForRemoteRequest(aDataObject, false));

				// Values returned by the proxy overwrite the local members; a null reply leaves
				// the object unchanged.
				if (changedDataObject != null)
					DataProviderHelper.AssignMemberValues(changedDataObject, aDataObject);

				this.FireAfterUpdateObject(masterObject, action);
			}
		}

		public override void ApplyUpdates(IMasterCollectionInternal aCollection)
		{
			base.ApplyUpdates(aCollection);

			MasterDataObjectCollection masterCollection = aCollection as MasterDataObjectCollection;

			IMasterCollectionInternal changedObjects = aCollection.GetChangedObjects();
			// A collection with no edits and no deletions sends nothing and fires no events.
			if (changedObjects.Count > 0 || changedObjects.DeletedList.Count > 0)
			{
				this.FireBeforeUpdateCollectionEvent(masterCollection);

				RemoteMemberInfoPackageCollection collectionToSave = DataProviderHelper.GetCollectionMembersForRemoteRequest(changedObjects, true, aCollection.GetType(), false);
				RemoteMemberInfoPackageCollection changedDataObjects = (this.Connection as IRemoteConnectionInternal).Proxy.SetObjectCollection(this.provider, collectionToSave);

				DataProviderHelper.AfterCollectionUpdate(aCollection);

				if (changedDataObjects != null)
					DataProviderHelper.AssignMemberValues(changedDataObjects, changedObjects);

				this.FireAfterUpdateCollection(masterCollection);
			}
		}

		#region IClientProvider Members

		public IMasterObjectInternal CreateNewObject(Type aResultType)
		{
			// The type needs a public parameterless constructor; if it does not implement
			// IMasterObjectInternal, the cast yields null.
			IMasterObjectInternal result = Activator.CreateInstance(aResultType) as IMasterObjectInternal;
			result.Provider = this;
			result.ProviderId = this.Id;
			// The Insert state keeps ApplyUpdates from skipping the new object as unchanged.
			result.SetState(ObjectState.Insert);
			return result;
		}
		#endregion
	}
}
