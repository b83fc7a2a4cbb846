/*
 * A caption strip: a navy, single-bordered panel holding a bold white label, placed below a
 * 10-pixel transparent spacer. Both constructors build the child controls in InitializeComponent
 * and then call InitializeFrame; the string overload also sets the label text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace SyleTec.Design.Controls {
	#region ParameterCaptionControl
	[ToolboxItem(false)]
	public class ParameterCaptionControl : System.Windows.Forms.UserControl {
		#region Fields
		private TrianglePanel SpacePanel;
		private TriangleLabel TitelLabel;
		private TrianglePanel MainPanel;
		private System.ComponentModel.IContainer components = null;
		#endregion Fields

		#region Constructor(s)
		public ParameterCaptionControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Runs after the children exist. It turns on double-buffered user painting and docks
			// the whole control to the top of its parent.
			InitializeFrame();
		}


		public ParameterCaptionControl(string aCaption)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitializeFrame();

			// Replaces the placeholder text "TitelLabel" set by the designer code.
			TitelLabel.Text = aCaption;
		}
		#endregion Constructor(s)

		#region Initialize and Dispose
		protected override void Dispose( bool disposing ) {
			if ( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.SpacePanel = new TrianglePanel();
			this.TitelLabel = new TriangleLabel();
			this.MainPanel = new TrianglePanel();
			this.MainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// SpacePanel
			// 
			this.SpacePanel.BackColor = System.Drawing.Color.Transparent;
			this.SpacePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.SpacePanel.Location = new System.Drawing.Point(0, 0);
			this.SpacePanel.Name = "SpacePanel";
			this.SpacePanel.Size = new System.Drawing.Size(154, 10);
			this.SpacePanel.TabIndex = 0;
			// 
			// TitelLabel
			// 
			this.TitelLabel.AutoSize = true;
			this.TitelLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TitelLabel.ForeColor = System.Drawing.Color.White;
			this.TitelLabel.Location = new System.Drawing.Point(1, 1);
			this.TitelLabel.Name = "TitelLabel";
			this.TitelLabel.Size = new System.Drawing.Size(65, 14);
			this.TitelLabel.TabIndex = 0;
			this.TitelLabel.Text = "TitelLabel";
			// 
			// MainPanel
			// 
			this.MainPanel.BackColor = System.Drawing.Color.Navy;
			this.MainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.MainPanel.Controls.Add(this.TitelLabel);
			this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MainPanel.Location = new System.Drawing.Point(0, 10);
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Size = new System.Drawing.Size(154, 20);
			this.MainPanel.TabIndex = 1;
			// 
			// ParameterCaptionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.MainPanel);
			this.Controls.Add(this.SpacePanel);
			this.Name = "ParameterCaption";
			this.Size = new System.Drawing.Size(154, 30);
			this.MainPanel.ResumeLayout(false);
			this.MainPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion Initialize and Dispose

		#region Private Methods
		private void InitializeFrame() {
			// Together these styles make the control paint in a single buffered WM_PAINT pass.
			// UpdateStyles applies them at once.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();
			this.Dock = DockStyle.Top;
		}
		#endregion Private Methods
	}
	#endregion ParameterCaptionControl
}
