/*
 * Adds nothing to TextBox except being hidden from the toolbox.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SyleTec.Design.Controls 
{
    [ToolboxItem(false)]
    public class TriangleTextBox : TextBox
    {
        public TriangleTextBox()
        {
        }

    }
}
