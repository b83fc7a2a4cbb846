namespace SyleTec.Design.Controls
{
  partial class ClassMemberControl
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.MainPanel = new TrianglePanel();
      this.AutoSyncKeyCheckBox = new System.Windows.Forms.CheckBox();
      this.ReadOnlyCheckBox = new TriangleCheckBox();
      this.IgnoreUpdateCheckBox = new TriangleCheckBox();
      this.IsKeyCheckBox = new TriangleCheckBox();
      this.MemberNameLabel = new TriangleLabel();
      this.MainPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // MainPanel
      // 
      this.MainPanel.BackColor = System.Drawing.Color.White;
      this.MainPanel.Controls.Add(this.AutoSyncKeyCheckBox);
      this.MainPanel.Controls.Add(this.ReadOnlyCheckBox);
      this.MainPanel.Controls.Add(this.IgnoreUpdateCheckBox);
      this.MainPanel.Controls.Add(this.IsKeyCheckBox);
      this.MainPanel.Controls.Add(this.MemberNameLabel);
      this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MainPanel.Location = new System.Drawing.Point(1, 0);
      this.MainPanel.Margin = new System.Windows.Forms.Padding(0);
      this.MainPanel.Name = "MainPanel";
      this.MainPanel.Size = new System.Drawing.Size(450, 17);
      this.MainPanel.TabIndex = 1;
      // 
      // AutoSyncKeyCheckBox
      // 
      this.AutoSyncKeyCheckBox.AutoSize = true;
      this.AutoSyncKeyCheckBox.Location = new System.Drawing.Point(362, 3);
      this.AutoSyncKeyCheckBox.Name = "AutoSyncKeyCheckBox";
      this.AutoSyncKeyCheckBox.Size = new System.Drawing.Size(15, 14);
      this.AutoSyncKeyCheckBox.TabIndex = 8;
      this.AutoSyncKeyCheckBox.UseVisualStyleBackColor = true;
      this.AutoSyncKeyCheckBox.CheckedChanged += new System.EventHandler(this.AutoSyncKeyCheckBox_CheckedChanged);
      // 
      // ReadOnlyCheckBox
      // 
      this.ReadOnlyCheckBox.AutoSize = true;
      this.ReadOnlyCheckBox.Location = new System.Drawing.Point(289, 3);
      this.ReadOnlyCheckBox.Name = "ReadOnlyCheckBox";
      this.ReadOnlyCheckBox.Size = new System.Drawing.Size(15, 14);
      this.ReadOnlyCheckBox.TabIndex = 7;
      this.ReadOnlyCheckBox.UseVisualStyleBackColor = true;
      this.ReadOnlyCheckBox.CheckedChanged += new System.EventHandler(this.ReadOnlyCheckBox_CheckedChanged);
      // 
      // IgnoreUpdateCheckBox
      // 
      this.IgnoreUpdateCheckBox.AutoSize = true;
      this.IgnoreUpdateCheckBox.Location = new System.Drawing.Point(212, 3);
      this.IgnoreUpdateCheckBox.Name = "IgnoreUpdateCheckBox";
      this.IgnoreUpdateCheckBox.Size = new System.Drawing.Size(15, 14);
      this.IgnoreUpdateCheckBox.TabIndex = 6;
      this.IgnoreUpdateCheckBox.UseVisualStyleBackColor = true;
      this.IgnoreUpdateCheckBox.CheckedChanged += new System.EventHandler(this.IgnoreUpdateCheckBox_CheckedChanged);
      // 
      // IsKeyCheckBox
      // 
      this.IsKeyCheckBox.AutoSize = true;
      this.IsKeyCheckBox.BackColor = System.Drawing.Color.White;
      this.IsKeyCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
      this.IsKeyCheckBox.Location = new System.Drawing.Point(138, 3);
      this.IsKeyCheckBox.Name = "IsKeyCheckBox";
      this.IsKeyCheckBox.Size = new System.Drawing.Size(15, 14);
      this.IsKeyCheckBox.TabIndex = 5;
      this.IsKeyCheckBox.UseVisualStyleBackColor = false;
      this.IsKeyCheckBox.CheckedChanged += new System.EventHandler(this.IsKeyCheckBox_CheckedChanged);
      // 
      // MemberNameLabel
      // 
      this.MemberNameLabel.AutoSize = true;
      this.MemberNameLabel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.MemberNameLabel.Location = new System.Drawing.Point(1, 3);
      this.MemberNameLabel.Name = "MemberNameLabel";
      this.MemberNameLabel.Size = new System.Drawing.Size(99, 13);
      this.MemberNameLabel.TabIndex = 4;
      this.MemberNameLabel.Text = "MemberNameLabel";
      // 
      // ClassMemberControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Silver;
      this.Controls.Add(this.MainPanel);
      this.Name = "ClassMemberControl";
      this.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
      this.Size = new System.Drawing.Size(452, 18);
      this.MainPanel.ResumeLayout(false);
      this.MainPanel.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
