/*
 * A plain CheckBox subclass, hidden from the Toolbox, that adds no behavior.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace SyleTec.Design.Controls
{
	[ToolboxItem(false)]
	public class TriangleCheckBox : CheckBox
	{
		#region Constructor & Destructor

		///<summary>
		/// Public constructor
		///</summary>
		public TriangleCheckBox() : base()
		{
		}

		#endregion
	}
}
