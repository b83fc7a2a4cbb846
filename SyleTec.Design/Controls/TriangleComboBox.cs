/*
 * A ComboBox subclass that adds no behaviour and is hidden from the designer toolbox.
 */
using System.Windows.Forms;
using System.ComponentModel;


namespace SyleTec.Design.Controls {
	[ToolboxItem(false)]
	public class TriangleComboBox : ComboBox {
		public TriangleComboBox() {
		}
	}
}
