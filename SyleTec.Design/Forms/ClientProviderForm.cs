/*
 * Lets the user pick one of the data providers a web service reports and stores that choice on the
 * client provider passed in. InitializeForm gets the provider list through the proxy, fills the
 * tree and selects the provider already set on the client provider. Selecting a node fetches that
 * provider's details and shows its data class and scenario count. Save, also run on a
 * double-click, copies the selected provider's names onto the client provider only after valid
 * details were fetched.
 */
using System;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;
using SyleTec.Runtime.Components;

namespace SyleTec.Design.Forms
{
    public class ClientProviderForm : MasterForm
    {
        private System.ComponentModel.IContainer components = null;

        public ClientProviderForm(IClientProvider aProvider)
        {
            InitializeComponent();
            this.provider = aProvider;

            // Placeholders shown until a tree selection successfully loads provider details.
            this.CorrespondingClassLabel.Text = "-";
            this.ScenarioCountLabel.Text = "-";
            
        }

        /// <summary>
        /// Builds a new proxy from the provider's connection on every access, so each web service
        /// call gets its own proxy and none is kept between calls.
        /// </summary>
        private DesignerWSProxy Proxy
        {
            get
            {
                return new DesignerWSProxy(provider.Connection);
            }
        }


        protected override void Save()
        {
            ProviderDescription selectedProvider = ProviderTreeView.SelectedProvider;
            // If the details failed to load (null) or report themselves invalid, nothing is copied
            // and base.Save is not reached.
            if ((selectedProvider != null) && (providerDetails != null) && (providerDetails.IsValid))
            {
                this.provider.Provider.AssemblyFullName = selectedProvider.AssemblyFullName;
                this.provider.Provider.ClassFullName = selectedProvider.ClassFullName;
                this.provider.Provider.AssemblyName = selectedProvider.AssemblyName;
                this.provider.Provider.ClassName = selectedProvider.ClassName;
                this.provider.Provider.ProviderName = selectedProvider.ProviderName;

                // The names are copied onto the provider before base.Save runs.
                base.Save();
            }
        }

        protected override void InitializeForm()
        {
            LogHelper.WriteLog("InitializeForm");

            // The finally block restores the default cursor even when the web service call throws.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                base.InitializeForm();

                LogHelper.WriteLog("ProxyMade");
                LogHelper.WriteLog("Url geset");

                ProviderTreeView.DisplayProviders(this.Proxy.GetProviderDescriptions());
                ProviderTreeView.SelectProvider(this.provider.Provider);

                // When the current provider is not in the tree, nothing is selected, so the first
                // root node is chosen; setting SelectedNode raises AfterSelect, which fetches that
                // node's details.
                if ((ProviderTreeView.SelectedNode == null) && (ProviderTreeView.Nodes.Count > 0))
                    ProviderTreeView.SelectedNode = ProviderTreeView.Nodes[0];

                LogHelper.WriteLog("Proxy Providers opgehaald");
                this.Text = String.Format("ClientProvider ({0})", this.provider.Site.Name);

                WebServiceLabel.Text = this.provider.Connection.Url;
                          
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientProviderForm));
            this.trianglePanel1 = new SyleTec.Design.Controls.TrianglePanel();
            this.triangleLabel5 = new SyleTec.Design.Controls.TriangleLabel();
            this.triangleLabel4 = new SyleTec.Design.Controls.TriangleLabel();
            this.ScenarioCountLabel = new SyleTec.Design.Controls.TriangleLabel();
            this.triangleLabel3 = new SyleTec.Design.Controls.TriangleLabel();
            this.CorrespondingClassLabel = new SyleTec.Design.Controls.TriangleLabel();
            this.triangleLabel2 = new SyleTec.Design.Controls.TriangleLabel();
            this.ProviderTreeView = new SyleTec.Design.Controls.ProviderTreeView();
            this.ProviderImages = new System.Windows.Forms.ImageList(this.components);
            this.trianglePanel2 = new SyleTec.Design.Controls.TrianglePanel();
            this.WebServiceLabel = new SyleTec.Design.Controls.TriangleLabel();
            this.triangleLabel1 = new SyleTec.Design.Controls.TriangleLabel();
            this.MainPanel.SuspendLayout();
            this.trianglePanel1.SuspendLayout();
            this.trianglePanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.ProviderTreeView);
            this.MainPanel.Controls.Add(this.trianglePanel2);
            this.MainPanel.Controls.Add(this.trianglePanel1);
            this.MainPanel.Size = new System.Drawing.Size(500, 416);
            // 
            // trianglePanel1
            // 
            this.trianglePanel1.BackColor = System.Drawing.Color.Gray;
            this.trianglePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trianglePanel1.Controls.Add(this.triangleLabel5);
            this.trianglePanel1.Controls.Add(this.triangleLabel4);
            this.trianglePanel1.Controls.Add(this.ScenarioCountLabel);
            this.trianglePanel1.Controls.Add(this.triangleLabel3);
            this.trianglePanel1.Controls.Add(this.CorrespondingClassLabel);
            this.trianglePanel1.Controls.Add(this.triangleLabel2);
            this.trianglePanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.trianglePanel1.Location = new System.Drawing.Point(0, 371);
            this.trianglePanel1.Name = "trianglePanel1";
            this.trianglePanel1.Size = new System.Drawing.Size(500, 45);
            this.trianglePanel1.TabIndex = 0;
            // 
            // triangleLabel5
            // 
            this.triangleLabel5.AutoSize = true;
            this.triangleLabel5.ForeColor = System.Drawing.Color.White;
            this.triangleLabel5.Location = new System.Drawing.Point(102, 3);
            this.triangleLabel5.Name = "triangleLabel5";
            this.triangleLabel5.Size = new System.Drawing.Size(10, 13);
            this.triangleLabel5.TabIndex = 5;
            this.triangleLabel5.Text = ":";
            // 
            // triangleLabel4
            // 
            this.triangleLabel4.AutoSize = true;
            this.triangleLabel4.ForeColor = System.Drawing.Color.White;
            this.triangleLabel4.Location = new System.Drawing.Point(102, 22);
            this.triangleLabel4.Name = "triangleLabel4";
            this.triangleLabel4.Size = new System.Drawing.Size(10, 13);
            this.triangleLabel4.TabIndex = 4;
            this.triangleLabel4.Text = ":";
            // 
            // ScenarioCountLabel
            // 
            this.ScenarioCountLabel.AutoSize = true;
            this.ScenarioCountLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ScenarioCountLabel.ForeColor = System.Drawing.Color.White;
            this.ScenarioCountLabel.Location = new System.Drawing.Point(111, 22);
            this.ScenarioCountLabel.Name = "ScenarioCountLabel";
            this.ScenarioCountLabel.Size = new System.Drawing.Size(121, 13);
            this.ScenarioCountLabel.TabIndex = 3;
            this.ScenarioCountLabel.Text = "ScenarioCountLabel";
            // 
            // triangleLabel3
            // 
            this.triangleLabel3.AutoSize = true;
            this.triangleLabel3.ForeColor = System.Drawing.Color.White;
            this.triangleLabel3.Location = new System.Drawing.Point(3, 22);
            this.triangleLabel3.Name = "triangleLabel3";
            this.triangleLabel3.Size = new System.Drawing.Size(54, 13);
            this.triangleLabel3.TabIndex = 2;
            this.triangleLabel3.Text = "Scenarios";
            // 
            // CorrespondingClassLabel
            // 
            this.CorrespondingClassLabel.AutoSize = true;
            this.CorrespondingClassLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CorrespondingClassLabel.ForeColor = System.Drawing.Color.White;
            this.CorrespondingClassLabel.Location = new System.Drawing.Point(111, 3);
            this.CorrespondingClassLabel.Name = "CorrespondingClassLabel";
            this.CorrespondingClassLabel.Size = new System.Drawing.Size(153, 13);
            this.CorrespondingClassLabel.TabIndex = 1;
            this.CorrespondingClassLabel.Text = "CorrespondingClassLabel.";
            // 
            // triangleLabel2
            // 
            this.triangleLabel2.AutoSize = true;
            this.triangleLabel2.ForeColor = System.Drawing.Color.White;
            this.triangleLabel2.Location = new System.Drawing.Point(2, 3);
            this.triangleLabel2.Name = "triangleLabel2";
            this.triangleLabel2.Size = new System.Drawing.Size(102, 13);
            this.triangleLabel2.TabIndex = 0;
            this.triangleLabel2.Text = "Corresponding class";
            // 
            // ProviderTreeView
            // 
            this.ProviderTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProviderTreeView.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProviderTreeView.HideSelection = false;
            this.ProviderTreeView.ImageIndex = 0;
            this.ProviderTreeView.ImageList = this.ProviderImages;
            this.ProviderTreeView.Location = new System.Drawing.Point(0, 22);
            this.ProviderTreeView.Name = "ProviderTreeView";
            this.ProviderTreeView.SelectedImageIndex = 0;
            this.ProviderTreeView.Size = new System.Drawing.Size(500, 349);
            this.ProviderTreeView.TabIndex = 1;
            this.ProviderTreeView.DoubleClick += new System.EventHandler(this.ProviderTreeView_DoubleClick);
            this.ProviderTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ProviderTreeView_AfterSelect);
            // 
            // ProviderImages
            // 
            this.ProviderImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ProviderImages.ImageStream")));
            this.ProviderImages.TransparentColor = System.Drawing.Color.Transparent;
            this.ProviderImages.Images.SetKeyName(0, "DataProviderIcon.png");
            this.ProviderImages.Images.SetKeyName(1, "Test4.png");
            // 
            // trianglePanel2
            // 
            this.trianglePanel2.BackColor = System.Drawing.Color.Gray;
            this.trianglePanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trianglePanel2.Controls.Add(this.WebServiceLabel);
            this.trianglePanel2.Controls.Add(this.triangleLabel1);
            this.trianglePanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.trianglePanel2.Location = new System.Drawing.Point(0, 0);
            this.trianglePanel2.Name = "trianglePanel2";
            this.trianglePanel2.Size = new System.Drawing.Size(500, 22);
            this.trianglePanel2.TabIndex = 2;
            // 
            // WebServiceLabel
            // 
            this.WebServiceLabel.AutoSize = true;
            this.WebServiceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WebServiceLabel.ForeColor = System.Drawing.Color.White;
            this.WebServiceLabel.Location = new System.Drawing.Point(166, 1);
            this.WebServiceLabel.Name = "WebServiceLabel";
            this.WebServiceLabel.Size = new System.Drawing.Size(100, 15);
            this.WebServiceLabel.TabIndex = 1;
            this.WebServiceLabel.Text = "triangleLabel1";
            // 
            // triangleLabel1
            // 
            this.triangleLabel1.AutoSize = true;
            this.triangleLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.triangleLabel1.ForeColor = System.Drawing.Color.White;
            this.triangleLabel1.Location = new System.Drawing.Point(1, 1);
            this.triangleLabel1.Name = "triangleLabel1";
            this.triangleLabel1.Size = new System.Drawing.Size(173, 15);
            this.triangleLabel1.TabIndex = 0;
            this.triangleLabel1.Text = "DataProviders on Webservice: ";
            // 
            // ClientProviderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(500, 453);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ClientProviderForm";
            this.MainPanel.ResumeLayout(false);
            this.trianglePanel1.ResumeLayout(false);
            this.trianglePanel1.PerformLayout();
            this.trianglePanel2.ResumeLayout(false);
            this.trianglePanel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private Controls.TrianglePanel trianglePanel1;
        private Controls.ProviderTreeView ProviderTreeView;
        private System.Windows.Forms.ImageList ProviderImages;
        private Controls.TrianglePanel trianglePanel2;
        private Controls.TriangleLabel triangleLabel1;
        private Controls.TriangleLabel WebServiceLabel;
        private Controls.TriangleLabel triangleLabel2;
        private Controls.TriangleLabel CorrespondingClassLabel;
        private Controls.TriangleLabel ScenarioCountLabel;
        private Controls.TriangleLabel triangleLabel3;
        private Controls.TriangleLabel triangleLabel4;
        private Controls.TriangleLabel triangleLabel5;

        private IClientProvider provider;
        /// <summary>
        /// Details of the currently selected provider; null until a fetch succeeds and reset to
        /// null when one fails, which then blocks Save.
        /// </summary>
        private ProviderDetails providerDetails;

        private void ProviderTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {

            try
            {

                // Any exception from the web call or from the label updates below is caught,
                // clearing these details.
                providerDetails =
                    Proxy.GetProviderDetails(ProviderTreeView.SelectedProvider);

                if (String.IsNullOrEmpty(providerDetails.DataClassName))
                    CorrespondingClassLabel.Text = "-";
                else
                    CorrespondingClassLabel.Text = String.Format("{0} (namespace: {1})", providerDetails.DataClassName, providerDetails.ParentNameSpace);

                ScenarioCountLabel.Text = String.Format("{0}", providerDetails.Scenarios.Count.ToString());
                // Every successful selection marks the provider modified, even if the same
                // provider is chosen again.
                provider.Modified = true;
            }
            catch
            {
                providerDetails = null;
                MessageDialog.ShowOkErrorMessage(String.Format("Details for {0} could not be fetched. Check if the provider is correct.", ProviderTreeView.SelectedProvider.ProviderName));
            }
        }

        private void ProviderTreeView_DoubleClick(object sender, System.EventArgs e)
        {
            this.Save();
        }

        /// <summary>
        /// Returns the last successfully fetched details, or null when none were fetched or the
        /// last fetch failed.
        /// </summary>
        public ProviderDetails ProviderDetails
        {
            get { return this.providerDetails; }
        }

    }
}
