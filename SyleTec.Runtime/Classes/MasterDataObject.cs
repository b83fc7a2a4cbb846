using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// The base class for DataObjects
	/// </summary>
	[Serializable]
	public abstract class MasterDataObject : IMasterObjectInternal, 
		INotifyPropertyChanged
	{
		/// <summary>
		/// The provider class that drives the data access.
		/// </summary>
        [NonSerialized]
		[XmlIgnore]
		private IMasterDataProvider provider;

		/// <summary>
		/// Starts true so changes count from creation. BeginUpdate and EndUpdate do not nest: one
		/// EndUpdate turns tracking back on after any number of BeginUpdate calls.
		/// </summary>
		private bool trackChanges = true;
		private bool serverMode;
		private bool needsServerSync;

		/// <summary>
		/// The reference to the owning collection class or NULL if not contained in one.
		/// </summary>
		[XmlIgnore]
		private IMasterCollectionInternal collection;


		/// <summary>
		/// The DataObject state
		/// </summary>
		private ObjectState state = ObjectState.None;

		/// <summary>
		/// The identifying Id of the Provider. It is only used when the object is serialized.
		/// </summary>
		private Guid providerID = Guid.Empty;
	
		/// <summary>
		/// An local Id that is unique to the object within an instance's context.
		/// </summary>
		private int clientId;

		/// <summary>
		/// Holds the reference to the class holding the individual member objects.
		/// </summary>
		[XmlIgnore]
		protected IInfoClassInternal info;


		/// <summary>
		/// Initializes a new instance of the MasterDataObject class.
		/// </summary>
		public MasterDataObject()
		{
		}

		#region Internal methods

		/// <summary>
		/// Fires an INotifyPropertyChanged event if it is linked.
		/// </summary>
		/// <param name="aPropertyName">The name of the property as it appears in the object.</param>
		private void FireChangeEvent(string aPropertyName)
		{
			// With no handlers attached, nothing is raised and no event args are created.
			if (notifyPropertyChanged != null) 
				notifyPropertyChanged(this, new PropertyChangedEventArgs(aPropertyName));
		}

		#endregion

		#region Class methods

		/// <summary>
		/// Sets the dataobject to be deleted in its datasource. In order to write this opertion back
		/// it must be contained in a <c>MasterDataObjectCollection</c> with the <c>ApplyUpdates</c> method or the
		/// dataobject itself have its <c>ApplyUpdates</c> method called.
		/// </summary>
		public void Delete()
		{
			// Inside a collection the delete is only queued, and the collection decides when it
			// reaches the data source.
			if (collection != null)
			{
				collection.AddToDeleteList(this);
			}
			else
			{
				// An unowned object still in Insert state was never written, so it needs no
				// delete. Otherwise the delete goes to the provider at once instead of being
				// deferred.
				if (state != ObjectState.Insert)
				{
					((IMasterObjectInternal)this).SetState(ObjectState.Delete);
					ApplyUpdates();
				}
			}
		}

		/// <summary>
		/// Updates the datasource with the content of the dataobject using the Provider property to do so.
		/// Existing dataobjects are updated (edited) and new ones inserted.
		/// </summary>
		public void ApplyUpdates()
		{
			// The assertion only runs in debug builds. In release builds a missing provider
			// surfaces as a NullReferenceException on the next line.
			System.Diagnostics.Debug.Assert((provider != null),"DataObject has no DataProvider.");
			provider.ApplyUpdates((IMasterObjectInternal)this);
		}

		#endregion

		#region IMasterObjectInternal Members
		/// <summary>
		/// Get the info class. Not for public usage!
		/// </summary>
		/// <returns>The info class</returns>
		IInfoClassInternal IMasterObjectInternal.GetInfo()
		{
			return info;
		}
		/// <summary>
		/// Sets the state of the MasterDataObject according to the <c>ObjectState</c> 
		/// rules. Not for public usage!
		/// </summary>
		/// <param name="aState">The new state</param>
		void IMasterObjectInternal.SetState(ObjectState aState)
		{
			// Server mode expects only Edit or None. This is a debug assertion, so release builds
			// go on and apply the state anyway.
			if (serverMode)
				System.Diagnostics.Debug.Assert(aState == ObjectState.Edit || 
					aState == ObjectState.None,
					"You can only edit an object on the server. You can not delete or insert.");

			// Delete always replaces the current state, even Insert.
			if (aState == ObjectState.Delete)
				state = aState;
			else
			{
				// Insert is sticky: a later Edit must not turn a new object into an update, and
				// only None clears it.
				if (state == ObjectState.Insert && aState != ObjectState.None)
					return;
				state = aState;
			}
		}

		/// <summary>
		/// Gets/sets a value indicating whether the object needs to be synced with the server (if available).
		/// Not for public usage!
		/// </summary>
		bool IMasterObjectInternal.NeedsServerSync
		{
			get {return needsServerSync;}
			set {needsServerSync = value;}
		}
		/// <summary>
		/// Let the object know it has been changed. Not for public usage!
		/// </summary>
		/// <param name="aInfo">The member that has been changed</param>
		void IMasterObjectInternal.ObjectChanged(MasterMemberInfo aInfo)
		{
			// While tracking is off, changes neither mark the object as Edit nor raise
			// PropertyChanged.
			if (trackChanges) 
			{
				((IMasterObjectInternal)this).SetState(ObjectState.Edit);
				// The event carries the member's field name as the property name.
				FireChangeEvent(aInfo.FieldName);
			}
		}
		/// <summary>
		/// Link me in an owning collection
		/// </summary>
		/// <param name="aCollection">The owning collection</param>
		void IMasterObjectInternal.SetCollection(IMasterCollectionInternal aCollection)
		{
			// Passing null unlinks the object, so Delete then goes straight to the provider.
			collection = aCollection;
		}
		/// <summary>
		/// Gets the owning collection
		/// </summary>
		IMasterCollectionInternal IMasterObjectInternal.Collection 
		{
			get { return collection; }
		}
		/// <summary>
		/// Returns <c>True</c> if the object tracks changes to its memberinfo objects
		/// </summary>
		bool IMasterObjectInternal.TrackChanges 
		{
			get { return trackChanges ;}
		}
		/// <summary>
		/// Gets/sets the value indicating whetherthe dataobject is part of the server mode
		/// </summary>
		bool IMasterObjectInternal.ServerMode 
		{
			get {return serverMode;}
			set {serverMode = value;}
		}
		/// <summary>
		/// Gets/sets a client id référencing the object within the client contex
		/// </summary>
		int IMasterObjectInternal.ClientId
		{
			get {return clientId;}
			set {clientId = value;}
		}

		#endregion
		#region Class properties

		/// <summary>
		/// The provider class responsable for providing the data from the storage.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public IMasterDataProvider Provider 
		{
			get {return provider;}
			set {provider = value;}
		}


		/// <summary>
		/// The provider reference itself is not serialized, so this id is what survives
		/// serialization.
		/// </summary>
		Guid IMasterObjectInternal.ProviderId 
		{
			get {return providerID;}
			set {providerID = value;}
		}

		/// <summary>
		/// Sets change tracking to false. When set no changed will be registered while editing the DataObject object.
		/// </summary>
		public void BeginUpdate()
		{
			trackChanges = false;
		}
		/// <summary>
		/// Sets change tracking to true. When set changes will be registered while editing the DataObject object.
		/// </summary>
		public void EndUpdate()
		{
			trackChanges = true;
		}
		/// <summary>
		/// Returns the state of the dataobject.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore()]
		public ObjectState State
		{
			get {return state;}
		}

		#endregion

		#region INotifyPropertyChanged Member
        /// <summary>
        /// Not serialized, so subscribers stay out of the serialized graph; after deserialization
        /// the event has no handlers.
        /// </summary>
        [NonSerialized]
		private PropertyChangedEventHandler notifyPropertyChanged;

		public event PropertyChangedEventHandler PropertyChanged
		{
			// Synchronized locks the instance for add and remove, so concurrent subscriptions
			// cannot lose a handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {notifyPropertyChanged += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {notifyPropertyChanged -= value;}
		}
		#endregion

	}
}
