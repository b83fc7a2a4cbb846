/*
 * Adds nothing to DataGridView; ToolboxItem(false) only keeps it out of the designer toolbox, and
 * the constructor just runs the base one.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Data.SqlClient;

using SyleTec.Runtime.Database;
using SyleTec.Design.Forms;
using SyleTec.Runtime.Utils;

namespace SyleTec.Design.Controls
{
    [ToolboxItem(false)]
    public class TriangleDataGridView : DataGridView
    {
        public TriangleDataGridView()
        {
        }
    }
}
