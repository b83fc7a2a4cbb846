/*
 * An about dialog that fills its labels from the executing assembly's metadata and offers an OK
 * button and an e-mail link. InitializeComponent must run before the labels are assigned, since
 * that is where they are created. Each value gets a ":  " prefix so it reads as a continuation of
 * the caption label beside it.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using SyleTec.Design.Controls;

namespace SyleTec.Design.Forms {
    public partial class AboutBox : Form {

        #region Constructors

        public AboutBox() {
            InitializeComponent();
            CopyrightLabel.Text = string.Format(":  {0}", GetCopyright());
            FileVersionLabel.Text = string.Format(":  {0}", GetFileVersion());
            AssemblyVersionLabel.Text = string.Format(":  {0}", GetAssemblyVersion());
        }

        #endregion

        #region Private Methods

        private string GetCopyright() {
            // GetCustomAttribute returns null when the assembly lacks the attribute, and the next
            // line then throws NullReferenceException. GetFileVersion behaves the same way.
            AssemblyCopyrightAttribute lAssemblyAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
            return lAssemblyAttribute.Copyright;
        }

        private string GetCompanyName() {
            AssemblyCompanyAttribute lAssemblyAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
            return lAssemblyAttribute.Company;
        }

        private string GetFileVersion() {
            AssemblyFileVersionAttribute lAssemblyAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyFileVersionAttribute)) as AssemblyFileVersionAttribute;
            return lAssemblyAttribute.Version;
        }

        private string GetAssemblyVersion() {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void OkButton_Click(object sender, EventArgs e) {
            // Setting DialogResult on a modally shown form closes it and makes ShowDialog return
            // OK.
            DialogResult = DialogResult.OK;
        }

        private void EmailLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // The subject reuses the label text, so it includes the ":  " prefix set in the
            // constructor.
            Process.Start(String.Format("mailto:support@example.example?subject=SyleTec {0}", AssemblyVersionLabel.Text));
        }

        #endregion

    }
}
