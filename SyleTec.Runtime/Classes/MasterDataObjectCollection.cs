/*
 * Keeps data objects of one target type in a live list and moves removed ones into a separate
 * deleted list, so a provider can write inserts, edits and deletes in one ApplyUpdates call.
 * Objects added through Insert or IList.Add receive the collection's current provider, the Insert
 * state and a back-link to this collection, so the provider must be assigned before adding.
 * Removing a persisted object marks it Delete and keeps it for the provider. GetChangedObjects
 * gives the provider a filtered snapshot of the pending work.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Strongly typed DataObject collection class.
	/// </summary>
	[Serializable]
    public class MasterDataObjectCollection: IMasterCollectionInternal, IList
	{
		/// <summary>
		/// The type of DataObject held by the collection
		/// </summary>
		private Type targetType;
		/// <summary>
		/// The list containing all DataObjects.
		/// </summary>
		private ArrayList list = new ArrayList();
		/// <summary>
		/// The list containing all deleted DataObjects.
		/// </summary>
		private ArrayList deletedList = new ArrayList();

		private Guid providerID = Guid.Empty;
        [NonSerialized]
        private IMasterDataProvider provider;
		#region Class methods

		/// <summary>
		/// Creates the new object through the parameterless constructor of TargetType, which a
		/// subclass must set first; returns its index in the live list.
		/// </summary>
		public int Insert()
		{
			return Insert((Activator.CreateInstance(targetType) as MasterDataObject));
		}

		public void ApplyUpdates()
		{
			System.Diagnostics.Debug.Assert((provider != null),"DataObject has no DataProvider.");
			provider.ApplyUpdates((IMasterCollectionInternal)this);
		}

		#endregion

		#region IMasterCollectionInternal Members

		/// <summary>
		/// Adds without touching provider, state or owner, so GetChangedObjects can copy objects
		/// into a snapshot while keeping their current state.
		/// </summary>
		int IMasterCollectionInternal.Insert(object aValue)
		{
			return list.Add(aValue);
		}

		#endregion

		#region Class properties
		protected Type TargetType 
		{
			get { return targetType; }
			set { targetType = value; }
		}
		protected IList List 
		{
			get { return list; }
		}
		#endregion

		#region ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
			list.CopyTo(array,index);
		}

		bool ICollection.IsSynchronized
		{
			get { return list.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return list.SyncRoot; }
		}

		public int Count
		{
			get { return list.Count; }
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#endregion

		public int IndexOf(object value)
		{
			return list.IndexOf(value);
		}

		#region IList Members

		public object this[int index]
		{
			get
			{
				return list[index];
			}
			set
			{
				// Direct assignment skips the Insert bookkeeping, so the stored object keeps
				// whatever provider, state and owner it already had.
				list[index] = value;
			}
		}

		int IList.Add(object value)
		{
			// Routed through the private Insert so objects added by data binding are also marked
			// as new.
			return Insert(value as MasterDataObject);
		}

		void IList.Clear()
		{
			list.Clear();
		}

		bool IList.Contains(object value)
		{
			// Uses reference equality, so an equal but separate object is not found.
			foreach (object item in List)
			{
				if (item == value) return true;
			}
			return false;
		}

		void IList.Insert(int index, object value)
		{
			// Insert always appends; removing the last item and reinserting places it at the
			// requested index, shifting later items up.
			Insert(value as MasterDataObject);
			// Insert adds it at the end: move it to index
			list.RemoveAt(list.Count - 1);
			list.Insert(index, value);
		}

		bool IList.IsFixedSize
		{
			get { return list.IsFixedSize; }
		}

		bool IList.IsReadOnly
		{
			get { return list.IsReadOnly; }
		}

		/// <summary>
		/// Removal goes through the delete list rather than simply dropping the object.
		/// </summary>
		void IList.Remove(object value)
		{
            ((IMasterCollectionInternal)this).AddToDeleteList(value as MasterDataObject);
		}

		void IList.RemoveAt(int index)
		{
            ((IMasterCollectionInternal)this).AddToDeleteList(list[index] as MasterDataObject);
		}

		#endregion

		/// <summary>
		/// The provider is copied at this moment, so assigning Provider later does not reach
		/// objects already added.
		/// </summary>
		private int Insert(MasterDataObject aDataObject)
		{
			aDataObject.Provider = provider;
			((IMasterObjectInternal)aDataObject).SetState(ObjectState.Insert);
			((IMasterObjectInternal)aDataObject).SetCollection(this);
			return list.Add(aDataObject);
		}

		public IMasterDataProvider Provider
		{
			get {return provider;}
			set {provider = value;}
		}

        IMasterCollectionInternal IMasterCollectionInternal.GetChangedObjects()
		{
		    // The snapshot has no provider or target type; its objects still point back to this
		    // collection.
		    MasterDataObjectCollection coll = new MasterDataObjectCollection();

			foreach (MasterDataObject dataobject in this)
		    {
				IMasterObjectInternal xinternal = dataobject;
				// An object is pending if its state is anything but None, or if it is in server
				// mode and flagged for server sync.
				if( (dataobject.State != ObjectState.None) || (xinternal.ServerMode && xinternal.NeedsServerSync) )
							((IMasterCollectionInternal)coll).Insert(dataobject);
		    }
		    // Deleted objects are copied by reference and the original deleted list is left
		    // intact.
		    foreach (MasterDataObject item in deletedList)
		    {
		        coll.deletedList.Add(item);
		    }

		    return coll;
		}

        Guid IMasterCollectionInternal.ProviderId
        {
            get
            {
                return providerID;
            }
            set
            {
                providerID = value;
            }
        }

        void IMasterCollectionInternal.AddToDeleteList(IMasterObjectInternal aDataObject)
        {
            list.Remove(aDataObject);
            // An object still in Insert state was never written, so it is only dropped; any other
            // object is marked Delete and kept for the provider.
            if (aDataObject.State != ObjectState.Insert)
            {
                aDataObject.SetState(ObjectState.Delete);
                deletedList.Add(aDataObject);
            }
        }

        IList IMasterCollectionInternal.DeletedList
        {
            get { return deletedList; }
        }
	}
}
