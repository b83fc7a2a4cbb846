/*
 * Event data carrying the id of the current tab and a writable Cancel flag that starts false for
 * handlers to set.
 */
using System;

namespace SyleTec.Runtime.Classes
{
	public class BeforeTabChangeEventArgs : EventArgs
	{
		private int currentTabId;
		private bool cancel = false;

		public BeforeTabChangeEventArgs(int aCurrentTabId)
		{
			this.currentTabId = aCurrentTabId;
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

		public int CurrentTabId
		{
			get { return this.currentTabId; }
		}
	}
}
