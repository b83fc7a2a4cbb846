/*
 * Declares a Button subclass, hidden from the toolbox, that adds no members of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using SyleTec.Runtime.Classes;

namespace SyleTec.Design.Controls {
    [ToolboxItem(false)]
    public class TriangleButton : Button {}
}
