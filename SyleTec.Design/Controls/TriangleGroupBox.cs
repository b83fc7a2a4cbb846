/*
 * A GroupBox subclass with no added behaviour. ToolboxItem(false) keeps it out of the designer
 * toolbox.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using SyleTec.Runtime;

namespace SyleTec.Design.Controls {
	[ToolboxItem(false)]
	public class TriangleGroupBox : System.Windows.Forms.GroupBox {
		public TriangleGroupBox() {
		}
	}
}
