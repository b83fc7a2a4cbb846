/*
 * A one-row editor for a single ClassProperty. Its checkboxes write the member's flags directly
 * into it and raise OnChange. Setting Member calls ShowValues, which sets loading so that the
 * CheckedChanged events caused by those programmatic updates neither write back nor fire. The
 * handlers use member directly, so Member should be assigned before the user can click.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;

namespace SyleTec.Design.Controls
{
  [ToolboxItem(false)]
  public partial class ClassMemberControl: UserControl, IChangeable
  {
    #region Variables

    private TrianglePanel MainPanel;
    private TriangleLabel MemberNameLabel;

    private TriangleCheckBox IgnoreUpdateCheckBox;
    private TriangleCheckBox IsKeyCheckBox;
    private TriangleCheckBox ReadOnlyCheckBox;
    private CheckBox AutoSyncKeyCheckBox;

    private ClassProperty member;
    /// <summary>
    /// This is true while values are being pushed into the controls; every handler checks it and
    /// ignores those changes.
    /// </summary>
    private bool loading;

    #endregion

    #region Events

    public event EventHandler<EventArgs> OnChange;

    /// <summary>
    /// OnChange is raised with this control as the sender after each change the user makes.
    /// </summary>
    private void FireOnchangeEvent()
    {
      if (OnChange != null)
        OnChange(this, new System.EventArgs());
    }

    #endregion

    #region Constructor

    public ClassMemberControl(ClassProperty aMember):base()
    {
      InitializeComponent();
      // InitializeFrame runs after InitializeComponent so that the docking applies to the fully
      // built control.
      InitializeFrame();
      Member = aMember;
    }

    public ClassMemberControl():base()
    {
      InitializeComponent();
      InitializeFrame();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Show the values of the properties. 
    /// </summary>
    private void ShowValues()
    {
      loading = true;
      
      ReadOnlyCheckBox.Checked = member.ReadOnly;
      MemberNameLabel.Text = member.Name;
      IgnoreUpdateCheckBox.Checked = member.IgnoreUpdate;
      IsKeyCheckBox.Checked = member.IsKey;
      AutoSyncKeyCheckBox.Checked = member.AutoSyncKey;
      // Visibility is computed after IsKeyCheckBox.Checked has been set, because
      // GetAutoSyncKeyVisible reads that checkbox.
      AutoSyncKeyCheckBox.Visible = GetAutoSyncKeyVisible();
      
      loading = false;
    }

    /// <summary>
    /// Initializes the frame by docking it to the top.
    /// </summary>
    private void InitializeFrame()
    {
      loading = true;
      
      Dock = DockStyle.Top;
      
      loading = false;
    }

    #endregion

    #region Public Methods and Properties

    /// <summary>
    /// Get or Set the classmember
    /// </summary>
    public ClassProperty Member
    {
      get { return member; }
      set 
      {
        member = value;
        ShowValues();
      }
    }

    #endregion

    #region Event handlers
        
    private void ReadOnlyCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      if (!loading)
      {
        member.ReadOnly = ReadOnlyCheckBox.Checked;        
        FireOnchangeEvent();
      }
    }

    /// <summary>
    /// Making a member a key also marks it IgnoreUpdate and ReadOnly. When the other two checkboxes
    /// change value here, their own handlers run as well, because loading is false. They write to
    /// member and fire OnChange again, so one click can raise OnChange more than once.
    /// </summary>
    private void IsKeyCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      if (!loading)
      {
        member.IsKey = IsKeyCheckBox.Checked;
        member.IgnoreUpdate = IsKeyCheckBox.Checked;
        IgnoreUpdateCheckBox.Checked = IsKeyCheckBox.Checked;
        ReadOnlyCheckBox.Checked = IsKeyCheckBox.Checked;

        LogHelper.WriteLog("Checking key");

        AutoSyncKeyCheckBox.Visible = GetAutoSyncKeyVisible();

        // Clearing the flag when the box is hidden keeps member from holding AutoSyncKey without a
        // visible control. For example, unchecking IsKey on an int key that had AutoSyncKey set
        // resets AutoSyncKey to false; the checkbox's own Checked state is left as it was.
        if (!AutoSyncKeyCheckBox.Visible)
          member.AutoSyncKey = false;

        FireOnchangeEvent();
      }
    }

    private void IgnoreUpdateCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      if (!loading)
      {
        member.IgnoreUpdate = IgnoreUpdateCheckBox.Checked;        
        FireOnchangeEvent();
      }
    }

    private void AutoSyncKeyCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      if (!loading)
      {
        member.AutoSyncKey = AutoSyncKeyCheckBox.Checked;
        FireOnchangeEvent();
      }
    }

    #endregion

    #region Private Methods

    private bool GetAutoSyncKeyVisible()
    {
      // The box is shown only for a key of type int; a string key, or any member that is not a
      // key, hides it.
      return IsKeyCheckBox.Checked && member.PropertyType == typeof(int);
    }

    #endregion
  }
}
