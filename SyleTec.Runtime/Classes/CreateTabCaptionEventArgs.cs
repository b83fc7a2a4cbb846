/*
 * Event data holding a tab index and a proposed caption; the index is fixed, while handlers may
 * replace the caption.
 */
using System;

namespace SyleTec.Runtime.Classes
{
	public class CreateTabCaptionEventArgs : EventArgs
	{
		private int index;
		private string caption;

		public CreateTabCaptionEventArgs(string aCaption, int aIndex)
		{
			this.index = aIndex;
			this.caption = aCaption;
		}

		public int Index
		{
			get { return this.index; }
		}

		public string Caption
		{
			get { return this.caption; }
			set { this.caption = value; }
		}
	}
}
