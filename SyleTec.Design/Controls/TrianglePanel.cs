/*
 * A plain Panel subclass, hidden from the Toolbox, that adds no behavior.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SyleTec.Design.Controls
{
	[ToolboxItem(false)]
	public class TrianglePanel : Panel
	{

		#region Constructor & Destructor

		///<summary>
		/// Constructor
		///</summary>
		public TrianglePanel() : base()
		{
		}
		#endregion

	}
}
