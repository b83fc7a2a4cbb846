/*
 * Provides a base component for master data providers that stays out of the toolbox. Its lookup
 * methods return null and its update methods do nothing until a subclass overrides them.
 * Subclasses raise the before and after update events for collections and single objects through
 * the protected Fire helpers. Those helpers do nothing when no handler is attached.
 */
using System;
using SyleTec.Runtime.Classes;
using System.ComponentModel;

namespace SyleTec
{
    [ToolboxItem(false)]
    public class MasterDataProvider : Component, IMasterDataProvider
    {
        #region Properties
        /// <summary>
        /// Each instance gets a fresh Guid when it is constructed, and the public setter lets a
        /// caller replace it.
        /// </summary>
        [Browsable(false)]
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// This property is hidden from the property grid and left out of designer code
        /// serialization, so it is false on every new instance until code sets it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Modified { get; set; } = false;

        #endregion

        #region Methods

        /// <summary>
        /// By default this returns null, meaning no object, and ignores both the parameters and the
        /// scenario id, which overrides use to pick the data.
        /// </summary>
        public virtual IMasterObjectInternal GetObject(Object[] aParameters, String aScenarioId)
        {
            return null;
        }

        public virtual IMasterCollectionInternal GetCollection(Object[] aParameters, String aScenarioId)
        {
            return null;
        }

        /// <summary>
        /// By default this is a no-op, so a provider that does not override it silently accepts
        /// updates and changes nothing.
        /// </summary>
        public virtual void ApplyUpdates(IMasterCollectionInternal aCollection)
        {
        }

        public virtual void ApplyUpdates(IMasterObjectInternal aDataObject)
        {
        }

        #endregion

        #region Fire events

        /// <summary>
        /// The handler is checked before it is invoked, so with no subscribers no event args are
        /// created and nothing is raised.
        /// </summary>
        protected void FireBeforeUpdateCollectionEvent(MasterDataObjectCollection aCollection)
        {
            if (BeforeUpdateCollection != null)
                BeforeUpdateCollection(this, new CollectionUpdateEventArgs(aCollection));
        }

        protected void FireAfterUpdateCollection(MasterDataObjectCollection aCollection)
        {
            if (AfterUpdateCollection != null)
                AfterUpdateCollection(this, new CollectionUpdateEventArgs(aCollection));
        }

        protected void FireBeforeUpdateObject(MasterDataObject aDataObject, UpdateAction aAction)
        {
            if (BeforeUpdateObject != null)
                BeforeUpdateObject(this, new ObjectUpdateEventArgs(aDataObject, aAction));
        }

        protected void FireAfterUpdateObject(MasterDataObject aDataObject, UpdateAction aAction)
        {
            if (AfterUpdateObject != null)
                AfterUpdateObject(this, new ObjectUpdateEventArgs(aDataObject, aAction));
        }

        #endregion

        #region Events

        public event EventHandler<CollectionUpdateEventArgs> BeforeUpdateCollection;
        public event EventHandler<CollectionUpdateEventArgs> AfterUpdateCollection;
        public event EventHandler<ObjectUpdateEventArgs> BeforeUpdateObject;
        public event EventHandler<ObjectUpdateEventArgs> AfterUpdateObject;
        #endregion

    }
}
