/*
 * Base dialog: derived forms put their controls into MainPanel and override InitializeForm,
 * FormNeedsSave and Save. InitializeForm runs from OnLoad after the base load. OK asks
 * FormNeedsSave and then either calls Save, whose base sets DialogResult to OK, or closes the form
 * as Cancel. Cancel is the form's CancelButton and has DialogResult Cancel, so Escape or a click
 * closes the dialog without Save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyleTec.Design.Controls;

namespace SyleTec.Design.Forms {
    /// <summary>
    /// Base dialog of the SyleTec forms: a main panel for the form's own controls above a bar with OK and Cancel.
    /// </summary>
    public class MasterForm : Form {

        #region Fields

        /// <summary>
        /// Protected so that derived forms can add their own controls here.
        /// </summary>
        protected TrianglePanel MainPanel;
        private TrianglePanel ButtonPanel;
        private Button OkButton;
        private Button CancelFormButton;

        #endregion

        #region Constructors

        public MasterForm() {
            InitializeComponent();
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent() {
            this.MainPanel = new TrianglePanel();
            this.ButtonPanel = new TrianglePanel();
            this.OkButton = new Button();
            this.CancelFormButton = new Button();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Dock = DockStyle.Fill;
            this.MainPanel.Location = new Point(0, 0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.TabIndex = 0;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.Controls.Add(this.CancelFormButton);
            this.ButtonPanel.Dock = DockStyle.Bottom;
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new Size(300, 37);
            this.ButtonPanel.TabIndex = 1;
            // 
            // OkButton
            // 
            this.OkButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.OkButton.Location = new Point(138, 7);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new Size(75, 23);
            this.OkButton.TabIndex = 0;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            // 
            // CancelFormButton
            // 
            this.CancelFormButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CancelFormButton.DialogResult = DialogResult.Cancel;
            this.CancelFormButton.Location = new Point(219, 7);
            this.CancelFormButton.Name = "CancelFormButton";
            this.CancelFormButton.Size = new Size(75, 23);
            this.CancelFormButton.TabIndex = 1;
            this.CancelFormButton.Text = "Cancel";
            // 
            // MasterForm
            // 
            this.CancelButton = this.CancelFormButton;
            this.ClientSize = new Size(300, 37);
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.ButtonPanel);
            this.KeyPreview = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "MasterForm";
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Protected Methods

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Runs after base.OnLoad, so Load handlers have already run when derived forms show
            // their values.
            InitializeForm();
        }

        /// <summary>
        /// Called when the form is loaded; descendants show their values here.
        /// </summary>
        protected virtual void InitializeForm() {
        }

        /// <summary>
        /// Says whether OK has anything to save.
        /// </summary>
        protected virtual bool FormNeedsSave() {
            return true;
        }

        /// <summary>
        /// Saves the form's changes and closes it with OK.
        /// </summary>
        protected virtual void Save() {
            // On a modal form, setting DialogResult closes it, so an override must call this base
            // or close the form itself.
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Event handlers

        private void OkButton_Click(object sender, EventArgs e) {
            if (FormNeedsSave())
                Save();
            else
                DialogResult = DialogResult.Cancel;
        }

        #endregion
    }
}
