/*
 * Binds one Scenario to a text box and two check boxes, and writes every edit straight into that
 * object. Setting Scenario fills the controls with the loading flag raised, so the change handlers
 * neither write back nor raise OnChange for values that came from the object. After that, each
 * user edit updates the matching member of the scenario and raises OnChange. The delete button
 * only raises OnDelete with the scenario's Id and leaves any removal to the listener.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyleTec.Runtime.Classes;

namespace SyleTec.Design.Controls
{
    /// <summary>
    /// Editor of one scenario: its WHERE statement, whether it reads a collection and whether access methods are made.
    /// </summary>
    [ToolboxItem(false)]
    public class ScenarioControl : UserControl, IChangeable
    {
        #region Variables

        private TriangleGroupBox WhereGroupBox;
        private TriangleSqlTextBox WhereTextBox;
        private TrianglePanel OptionsPanel;
        private TriangleCheckBox MultipleResultSetCheckBox;
        private TriangleCheckBox CreateAccessMethodsCheckBox;
        private Button DeleteButton;

        /// <summary>
        /// The handlers dereference this field, so Scenario must be set before the user can edit
        /// anything.
        /// </summary>
        private Scenario scenario;
        /// <summary>
        /// True only while the Scenario setter copies values into the controls; each handler skips
        /// its work while it is set.
        /// </summary>
        private bool loading;

        #endregion

        #region Events

        public event EventHandler<EventArgs> OnChange;
        public event EventHandler<DeleteScenarioEventArgs> OnDelete;

        /// <summary>
        /// Raises OnChange with this control as sender; when nobody is subscribed, nothing happens.
        /// </summary>
        private void FireOnChangeEvent()
        {
            if (OnChange != null)
                OnChange(this, new EventArgs());
        }

        #endregion

        #region Constructor

        public ScenarioControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.WhereGroupBox = new TriangleGroupBox();
            this.WhereTextBox = new TriangleSqlTextBox();
            this.OptionsPanel = new TrianglePanel();
            this.MultipleResultSetCheckBox = new TriangleCheckBox();
            this.CreateAccessMethodsCheckBox = new TriangleCheckBox();
            this.DeleteButton = new Button();
            this.WhereGroupBox.SuspendLayout();
            this.OptionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // WhereGroupBox
            // 
            this.WhereGroupBox.Controls.Add(this.WhereTextBox);
            this.WhereGroupBox.Dock = DockStyle.Fill;
            this.WhereGroupBox.Name = "WhereGroupBox";
            this.WhereGroupBox.TabIndex = 0;
            this.WhereGroupBox.Text = "Where statement";
            // 
            // WhereTextBox
            // 
            this.WhereTextBox.Dock = DockStyle.Fill;
            this.WhereTextBox.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.WhereTextBox.Name = "WhereTextBox";
            this.WhereTextBox.TabIndex = 0;
            this.WhereTextBox.TextChanged += new EventHandler(this.WhereTextBox_TextChanged);
            // 
            // OptionsPanel
            // 
            this.OptionsPanel.Controls.Add(this.DeleteButton);
            this.OptionsPanel.Controls.Add(this.CreateAccessMethodsCheckBox);
            this.OptionsPanel.Controls.Add(this.MultipleResultSetCheckBox);
            this.OptionsPanel.Dock = DockStyle.Right;
            this.OptionsPanel.Name = "OptionsPanel";
            this.OptionsPanel.Size = new Size(190, 100);
            this.OptionsPanel.TabIndex = 1;
            // 
            // MultipleResultSetCheckBox
            // 
            this.MultipleResultSetCheckBox.AutoSize = true;
            this.MultipleResultSetCheckBox.Location = new Point(8, 12);
            this.MultipleResultSetCheckBox.Name = "MultipleResultSetCheckBox";
            this.MultipleResultSetCheckBox.TabIndex = 0;
            this.MultipleResultSetCheckBox.Text = "Returns a collection";
            this.MultipleResultSetCheckBox.CheckedChanged += new EventHandler(this.MultipleResultSetCheckBox_CheckedChanged);
            // 
            // CreateAccessMethodsCheckBox
            // 
            this.CreateAccessMethodsCheckBox.AutoSize = true;
            this.CreateAccessMethodsCheckBox.Location = new Point(8, 35);
            this.CreateAccessMethodsCheckBox.Name = "CreateAccessMethodsCheckBox";
            this.CreateAccessMethodsCheckBox.TabIndex = 1;
            this.CreateAccessMethodsCheckBox.Text = "Create access methods";
            this.CreateAccessMethodsCheckBox.CheckedChanged += new EventHandler(this.CreateAccessMethodsCheckBox_CheckedChanged);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Image = SyleTec.Design.Properties.Resources.Delete;
            this.DeleteButton.ImageAlign = ContentAlignment.MiddleLeft;
            this.DeleteButton.Location = new Point(8, 60);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new Size(120, 26);
            this.DeleteButton.TabIndex = 2;
            this.DeleteButton.Text = "Delete scenario";
            this.DeleteButton.TextAlign = ContentAlignment.MiddleRight;
            this.DeleteButton.Click += new EventHandler(this.DeleteButton_Click);
            // 
            // ScenarioControl
            // 
            this.Controls.Add(this.WhereGroupBox);
            this.Controls.Add(this.OptionsPanel);
            this.Name = "ScenarioControl";
            this.Size = new Size(600, 100);
            this.WhereGroupBox.ResumeLayout(false);
            this.OptionsPanel.ResumeLayout(false);
            this.OptionsPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Get or Set the scenario being edited
        /// </summary>
        public Scenario Scenario
        {
            get { return scenario; }
            set
            {
                scenario = value;
                // Raised first because each of the next three assignments can raise TextChanged or
                // CheckedChanged; without it, loading a scenario would write its own values back
                // and report a change.
                loading = true;
                // The value must not be null, since its members are read here.
                WhereTextBox.Text = scenario.WhereStatement;
                MultipleResultSetCheckBox.Checked = scenario.MultipleResultSet;
                CreateAccessMethodsCheckBox.Checked = scenario.CreateAccessMethods;
                loading = false;
            }
        }

        /// <summary>
        /// The owner uses this to allow or block deleting; the control itself never calls it.
        /// </summary>
        public void EnableDelete(bool aEnabled)
        {
            DeleteButton.Enabled = aEnabled;
        }

        #endregion

        #region Event handlers

        private void WhereTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                // The text is written on every keystroke, so the scenario always holds the current
                // text.
                scenario.WhereStatement = WhereTextBox.Text;
                FireOnChangeEvent();
            }
        }

        private void MultipleResultSetCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                scenario.MultipleResultSet = MultipleResultSetCheckBox.Checked;
                FireOnChangeEvent();
            }
        }

        private void CreateAccessMethodsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                scenario.CreateAccessMethods = CreateAccessMethodsCheckBox.Checked;
                FireOnChangeEvent();
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Only the Id is passed; this control removes neither itself nor the scenario.
            if (OnDelete != null)
                OnDelete(this, new DeleteScenarioEventArgs(scenario.Id));
        }

        #endregion
    }
}
