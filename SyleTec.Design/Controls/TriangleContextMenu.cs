/*
 * Declares a ContextMenu subclass, hidden from the toolbox, with no added members.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace SyleTec.Design.Controls{
    [ToolboxItem(false)]
    public class TriangleContextMenu : ContextMenu {}
}
