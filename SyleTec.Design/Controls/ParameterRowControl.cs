/*
 * Shows one SqlParameter as a docked row, with its name in a label and its SQL type in a drop-down
 * list bound to TriangleDBTypeCollection. Setting Parameter refreshes both. A user's choice in the
 * list writes the mapped SqlDbType back onto that same SqlParameter object and raises OnChange.
 * The loading flag screens out selection events that the control raises while filling or setting
 * the list itself.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using SyleTec.Runtime.Database;

namespace SyleTec.Design.Controls
{
    [ToolboxItem(false)]
    public class ParameterRowControl : UserControl, IChangeable
    {
        private SqlParameter parameter;
        /// <summary>
        /// True while code fills or sets the list itself; DBTypeCombo_SelectedIndexChanged checks
        /// it, so those programmatic changes are not written back or reported.
        /// </summary>
        private bool loading;

        private TrianglePanel MainPanel;
        private TriangleComboBox DBTypeCombo;
        private TriangleLabel ParameterNameLabel;
        private IContainer components = null;

        public ParameterRowControl(SqlParameter aParameter)
        {
            InitializeComponent();
            
            InitializeFrame();
            
            Parameter = aParameter;
        }

        /// <summary>
        /// Leaves parameter null, so Parameter must be assigned before the user picks a type,
        /// because the selection handler writes to it.
        /// </summary>
        public ParameterRowControl()
        {
            InitializeComponent();
            
            InitializeFrame();
        }

        public SqlParameter Parameter
        {
            get { return parameter; }
            set
            {
                parameter = value;
                ShowValues();
            }
        }

        //OnChange event control
        public event EventHandler<EventArgs> OnChange;

        private void FireOnchangeEvent()
        {
            if (this.OnChange != null)
                OnChange(this, new EventArgs());
        }

        private void InitializeFrame()
        {
            // Binding the list's DataSource can raise SelectedIndexChanged before any parameter
            // exists; the flag makes the handler ignore it.
            loading = true;

            this.SetStyle(ControlStyles.UserPaint
              | ControlStyles.AllPaintingInWmPaint
              | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            InitializeDBTypesCombo();

            this.Dock = DockStyle.Top;

            loading = false;
        }

        private void InitializeDBTypesCombo()
        {
            DBTypeCombo.DisplayMember = "Description";
            DBTypeCombo.ValueMember = "ID";
            DBTypeCombo.DataSource = TriangleDBTypeCollection.Collection;
        }

        private void ShowValues()
        {
            loading = true;
            ParameterNameLabel.Text = parameter.ParameterName;
            // Finds the collection entry for the parameter's current SqlDbType and selects it by
            // its Id, which matches ValueMember "ID".
            DBTypeCombo.SelectedValue = TriangleDBTypeCollection.GetDBType(parameter.SqlDbType).Id;
            loading = false;
        }

        private void DBTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                // SelectedValue holds the chosen item's ID, a Guid, which is mapped back to a
                // SqlDbType.
                parameter.SqlDbType = TriangleDBTypeCollection.GetSqlDBType((Guid)DBTypeCombo.SelectedValue);
                FireOnchangeEvent();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MainPanel = new TrianglePanel();
            this.DBTypeCombo = new TriangleComboBox();
            this.ParameterNameLabel = new TriangleLabel();
            this.MainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.BackColor = System.Drawing.Color.White;
            this.MainPanel.Controls.Add(this.ParameterNameLabel);
            this.MainPanel.Controls.Add(this.DBTypeCombo);
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainPanel.Location = new System.Drawing.Point(1, 0);
            this.MainPanel.Margin = new System.Windows.Forms.Padding(0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(272, 19);
            this.MainPanel.TabIndex = 0;
            // 
            // DBTypeCombo
            // 
            this.DBTypeCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DBTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DBTypeCombo.FormattingEnabled = true;
            this.DBTypeCombo.Location = new System.Drawing.Point(150, -1);
            this.DBTypeCombo.Name = "DBTypeCombo";
            this.DBTypeCombo.Size = new System.Drawing.Size(124, 21);
            this.DBTypeCombo.TabIndex = 3;
            this.DBTypeCombo.SelectedIndexChanged += new System.EventHandler(this.DBTypeCombo_SelectedIndexChanged);
            // 
            // ParameterNameLabel
            // 
            this.ParameterNameLabel.AutoSize = true;
            this.ParameterNameLabel.Location = new System.Drawing.Point(1, 3);
            this.ParameterNameLabel.Name = "ParameterNameLabel";
            this.ParameterNameLabel.Size = new System.Drawing.Size(109, 13);
            this.ParameterNameLabel.TabIndex = 4;
            this.ParameterNameLabel.Text = "ParameterNameLabel";
            // 
            // ParameterRowControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.MainPanel);
            this.Name = "ParameterRow";
            this.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Size = new System.Drawing.Size(274, 20);
            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
