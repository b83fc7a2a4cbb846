using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyleTec.Design.Controls
{
  /// <summary>
  /// Caption row above the ClassMemberControl rows: a title over each of their columns.
  /// </summary>
  [ToolboxItem(false)]
  public class ClassMemberCaptionControl : ParameterCaptionControl
  {
    #region Variables

    private TriangleLabel AutoSyncKeyLabel;

    #endregion

    #region Constructor

    public ClassMemberCaptionControl() : base("Member")
    {
      // The panel is looked up by the name "MainPanel" given by the base control.
      Control lCaptionPanel = Controls["MainPanel"];
      AddTitle(lCaptionPanel, "Is key", 126);
      AddTitle(lCaptionPanel, "Ignore update", 182);
      AddTitle(lCaptionPanel, "Read only", 269);
      // Kept so ShowAutoSyncKey can hide this one column title.
      AutoSyncKeyLabel = AddTitle(lCaptionPanel, "Auto sync key", 332);
    }

    #endregion

    #region Private Methods

    private TriangleLabel AddTitle(Control aParent, string aText, int aLeft)
    {
      TriangleLabel lLabel = new TriangleLabel();
      lLabel.AutoSize = true;
      lLabel.ForeColor = Color.White;
      // Offsets are unscaled pixels multiplied by AutoScaleFactor.Width to stay over their
      // columns. For example, 126 at a factor of 1.25 gives 157.5, truncated to 157.
      lLabel.Location = new Point((int)(aLeft * AutoScaleFactor.Width), 3);
      lLabel.Text = aText;
      aParent.Controls.Add(lLabel);
      return lLabel;
    }

    #endregion

    #region Public Methods and Properties

    /// <summary>
    /// Shows or hides the title of the auto sync key column
    /// </summary>
    public bool ShowAutoSyncKey
    {
      get { return AutoSyncKeyLabel.Visible; }
      set { AutoSyncKeyLabel.Visible = value; }
    }

    #endregion
  }
}
