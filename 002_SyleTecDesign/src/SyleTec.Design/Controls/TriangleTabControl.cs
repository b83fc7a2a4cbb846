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

		protected override void WndProc(ref Message m) 
		{
			bool passMessageOn = true;
			
			if (m.Msg == 0x204E) // This is the wm we are interested in
			{
				NMHDR nm = (NMHDR) m.GetLParam(typeof(NMHDR));
				// We are looking for TCN_SELCHANGING
				if (nm.code == -552) 
				{
					// Create our event args
					BeforeTabChangeEventArgs args = new BeforeTabChangeEventArgs(SelectedIndex);

					// Fire event
					FireBeforeChangeEvent(args);
					
					passMessageOn = !args.Cancel;
					
					// They are not allowed to change
					if (args.Cancel) 
						m.Result = (IntPtr)1;
					else 
						m.Result = (IntPtr)0;
				}
			}
			
			// Pass message on to the control
			if (passMessageOn) 
			{	
				base.WndProc (ref m);
			}
		}
		
		#endregion

	}
}
