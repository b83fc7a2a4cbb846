/*
 * Event data that hands handlers the collection given at construction, exposed read-only through
 * Collection.
 */
using System;

namespace SyleTec.Runtime.Classes
{
	public class CollectionUpdateEventArgs : EventArgs
	{
		private MasterDataObjectCollection collection;

		public CollectionUpdateEventArgs(MasterDataObjectCollection aCollection)
		{
			this.collection = aCollection;
		}

		public MasterDataObjectCollection Collection
		{
			get { return collection; }
		}
	}
}
