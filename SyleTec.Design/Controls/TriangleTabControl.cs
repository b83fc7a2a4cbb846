using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System;
using SyleTec.Runtime.Classes;

namespace SyleTec.Design.Controls
{
	[ToolboxItem(false)]
	public class TriangleTabControl : TabControl
	{		
		#region Public Definitions

		[StructLayout(LayoutKind.Sequential)]
			public struct NMHDR
		{
			public IntPtr hwndFrom;
			public IntPtr idFrom;
			public int code;
		}
		
		#endregion
				
		#region Public Events

		/// <summary>
		/// Occurs prior to the current tab changing allows the event 
		/// to be cancelled
		/// </summary>
		public event EventHandler<BeforeTabChangeEventArgs> BeforeTabChange;

		#endregion

		#region Fire Events
		
		private void FireBeforeChangeEvent(BeforeTabChangeEventArgs e) 
		{	
			if (BeforeTabChange != null) 
				BeforeTabChange(this, e);
		}

		#endregion

		#region Private / Protected Methods

		/// <summary>
		/// Raises BeforeTabChange before the current tab is left; cancelling it keeps the tab.
		/// </summary>
		protected override void OnDeselecting(TabControlCancelEventArgs e)
		{
			// The index passed is still the tab being left, since the selection has not changed
			// yet.
			BeforeTabChangeEventArgs args = new BeforeTabChangeEventArgs(SelectedIndex);
			FireBeforeChangeEvent(args);
			// Copied before the base call so Deselecting handlers see this outcome and can still
			// override it.
			e.Cancel = args.Cancel;
			base.OnDeselecting(e);
		}
		
		#endregion

	}
}
