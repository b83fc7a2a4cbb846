/*
 * Form that displays SQL lines in a monospaced, multiline text box filling the main panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyleTec.Design.Controls;
using SyleTec.Runtime.Classes;

namespace SyleTec.Design.Forms
{
    public class ViewSqlForm : MasterForm
    {
        private IContainer components = null;
        private TriangleTextBox SQLTextBox;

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
            this.SQLTextBox = new SyleTec.Design.Controls.TriangleTextBox();

            this.MainPanel.SuspendLayout();
            this.SuspendLayout();

            // MainPanel
            this.MainPanel.Controls.Add(SQLTextBox);
            this.MainPanel.Size = new Size(764, 439);

            // SQLTextBox
            this.SQLTextBox.Dock = DockStyle.Fill;
            this.SQLTextBox.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.SQLTextBox.Location = new Point(0, 0);
            this.SQLTextBox.Multiline = true;
            this.SQLTextBox.Name = "SQLTextBox";
            this.SQLTextBox.Size = new Size(764, 439);
            this.SQLTextBox.TabIndex = 0;

            // this
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.ClientSize = new Size(764, 476);
            this.Name = "ViewSQLForm";
            this.Text = "SQL output";

            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        public ViewSqlForm()
        {
            InitializeComponent();
        }

        public ViewSqlForm(StringCollection aSql)
        {
            // A null collection throws before any controls are built; otherwise each entry becomes
            // one line of the text box.
            if (aSql == null) throw new ArgumentNullException("aSql");
            InitializeComponent();
            SQLTextBox.Lines = aSql.ToArray();
        }
    }
}
