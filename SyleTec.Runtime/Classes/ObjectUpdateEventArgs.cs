/*
 * Event data pairing a data object with the UpdateAction applied to it; both are fixed at
 * construction and exposed read-only.
 */
using System;

namespace SyleTec.Runtime.Classes
{
	public class ObjectUpdateEventArgs : EventArgs
	{
		private MasterDataObject dataObject;
		private UpdateAction updateAction;

		public ObjectUpdateEventArgs(MasterDataObject aDataObject, UpdateAction aUpdateAction)
		{
			this.dataObject = aDataObject;
			this.updateAction = aUpdateAction;
		}

		public MasterDataObject DataObject
		{ 
			get { return this.dataObject; }
		}

		public UpdateAction UpdateAction
		{
			get { return this.updateAction; }
		}
	}
}
