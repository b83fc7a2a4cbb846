namespace SyleTec.Design.Forms {
    partial class AboutBox {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
            this.EmailLink = new System.Windows.Forms.LinkLabel();
            this.CopyrightLabel = new SyleTec.Design.Controls.TriangleLabel();
            this.triangleLabel5 = new SyleTec.Design.Controls.TriangleLabel();
            this.FileVersionLabel = new SyleTec.Design.Controls.TriangleLabel();
            this.triangleLabel3 = new SyleTec.Design.Controls.TriangleLabel();
            this.AssemblyVersionLabel = new SyleTec.Design.Controls.TriangleLabel();
            this.triangleLabel1 = new SyleTec.Design.Controls.TriangleLabel();
            this.trianglePanel1 = new SyleTec.Design.Controls.TrianglePanel();
            this.OkButton = new System.Windows.Forms.Button();
            this.trianglePanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // EmailLink
            // 
            this.EmailLink.AutoSize = true;
            this.EmailLink.Location = new System.Drawing.Point(12, 91);
            this.EmailLink.Name = "EmailLink";
            this.EmailLink.Size = new System.Drawing.Size(61, 13);
            this.EmailLink.TabIndex = 8;
            this.EmailLink.TabStop = true;
            this.EmailLink.Text = "send e-mail";
            this.EmailLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.EmailLink_LinkClicked);
            // 
            // CopyrightLabel
            // 
            this.CopyrightLabel.AutoSize = true;
            this.CopyrightLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CopyrightLabel.ForeColor = System.Drawing.Color.Black;
            this.CopyrightLabel.Location = new System.Drawing.Point(99, 65);
            this.CopyrightLabel.Name = "CopyrightLabel";
            this.CopyrightLabel.Size = new System.Drawing.Size(92, 13);
            this.CopyrightLabel.TabIndex = 7;
            this.CopyrightLabel.Text = "CopyrightLabel";
            // 
            // triangleLabel5
            // 
            this.triangleLabel5.AutoSize = true;
            this.triangleLabel5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.triangleLabel5.Location = new System.Drawing.Point(11, 65);
            this.triangleLabel5.Name = "triangleLabel5";
            this.triangleLabel5.Size = new System.Drawing.Size(54, 13);
            this.triangleLabel5.TabIndex = 5;
            this.triangleLabel5.Text = "Copyright";
            // 
            // FileVersionLabel
            // 
            this.FileVersionLabel.AutoSize = true;
            this.FileVersionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FileVersionLabel.ForeColor = System.Drawing.Color.Black;
            this.FileVersionLabel.Location = new System.Drawing.Point(99, 40);
            this.FileVersionLabel.Name = "FileVersionLabel";
            this.FileVersionLabel.Size = new System.Drawing.Size(98, 13);
            this.FileVersionLabel.TabIndex = 4;
            this.FileVersionLabel.Text = "FileVersionLabel";
            // 
            // triangleLabel3
            // 
            this.triangleLabel3.AutoSize = true;
            this.triangleLabel3.Location = new System.Drawing.Point(11, 40);
            this.triangleLabel3.Name = "triangleLabel3";
            this.triangleLabel3.Size = new System.Drawing.Size(61, 13);
            this.triangleLabel3.TabIndex = 3;
            this.triangleLabel3.Text = "File version";
            // 
            // AssemblyVersionLabel
            // 
            this.AssemblyVersionLabel.AutoSize = true;
            this.AssemblyVersionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AssemblyVersionLabel.ForeColor = System.Drawing.Color.Black;
            this.AssemblyVersionLabel.Location = new System.Drawing.Point(99, 17);
            this.AssemblyVersionLabel.Name = "AssemblyVersionLabel";
            this.AssemblyVersionLabel.Size = new System.Drawing.Size(134, 13);
            this.AssemblyVersionLabel.TabIndex = 2;
            this.AssemblyVersionLabel.Text = "AssemblyVersionLabel";
            // 
            // triangleLabel1
            // 
            this.triangleLabel1.AutoSize = true;
            this.triangleLabel1.Location = new System.Drawing.Point(11, 17);
            this.triangleLabel1.Name = "triangleLabel1";
            this.triangleLabel1.Size = new System.Drawing.Size(90, 13);
            this.triangleLabel1.TabIndex = 1;
            this.triangleLabel1.Text = "Assembly version";
            // 
            // trianglePanel1
            // 
            this.trianglePanel1.Controls.Add(this.OkButton);
            this.trianglePanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.trianglePanel1.Location = new System.Drawing.Point(0, 107);
            this.trianglePanel1.Name = "trianglePanel1";
            this.trianglePanel1.Size = new System.Drawing.Size(326, 38);
            this.trianglePanel1.TabIndex = 0;
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.Location = new System.Drawing.Point(124, 7);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 0;
            this.OkButton.Text = "&OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // AboutBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 145);
            this.Controls.Add(this.EmailLink);
            this.Controls.Add(this.CopyrightLabel);
            this.Controls.Add(this.triangleLabel5);
            this.Controls.Add(this.FileVersionLabel);
            this.Controls.Add(this.triangleLabel3);
            this.Controls.Add(this.AssemblyVersionLabel);
            this.Controls.Add(this.triangleLabel1);
            this.Controls.Add(this.trianglePanel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About SyleTec";
            this.trianglePanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private SyleTec.Design.Controls.TrianglePanel trianglePanel1;
        private System.Windows.Forms.Button OkButton;
        private SyleTec.Design.Controls.TriangleLabel triangleLabel1;
        private SyleTec.Design.Controls.TriangleLabel AssemblyVersionLabel;
        private SyleTec.Design.Controls.TriangleLabel triangleLabel3;
        private SyleTec.Design.Controls.TriangleLabel FileVersionLabel;
        private SyleTec.Design.Controls.TriangleLabel triangleLabel5;
        private SyleTec.Design.Controls.TriangleLabel CopyrightLabel;
        private System.Windows.Forms.LinkLabel EmailLink;
    }
}
