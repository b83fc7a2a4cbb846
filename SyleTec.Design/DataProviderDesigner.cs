/*
 * Runs the provider's configuration dialog. It first checks that a SqlConnection is assigned,
 * saves the active document, and fills in a default project and subfolder from settings kept per
 * project. It then shows DataProviderForm modally. Only when the dialog returns OK and the
 * provider was marked modified does it push property values, store the chosen project and folder,
 * rewrite the owner file and handle assembly references. Any exception is shown in an error dialog
 * instead of propagating.
 */
using System;
using System.Windows.Forms;

using SyleTec.Runtime.Classes;
using SyleTec.Design.Forms;
using SyleTec.Runtime.Utils;

namespace SyleTec.Design
{
    public class DataProviderDesigner: MasterDataProviderDesigner
    {
        protected override void SetProviderDefaults()
        {
            IDataProvider lProvider = MasterProvider as IDataProvider;
            // Defaults apply only when ProjectId is empty; a provider that already names a project
            // keeps its settings untouched.
            if (string.Compare(lProvider.ProjectId, "") == 0)
            {
                // Without an active project there is no settings location, so nothing is filled
                // in.
                VSProject lProject = VisualStudio.GetActiveProject();
                if (lProject == null)
                    return;

                //Get default folder.
                ProviderSettings lSettings = new ProviderSettings(lProject.ProjectPath);
                // The remembered project is used only when it is non-empty and still exists in the
                // solution; otherwise the active project's Id is taken.
                string lLastProjectId = lSettings.LastProjectId;
                LogHelper.WriteLog("Set default last projectID");
                string lLastFolderName = lSettings.LastFolderName;

                //If previous settings not exists then fill in values from current project
                if (string.Compare(lLastProjectId, "") == 0 || !VisualStudio.ProjectExists(lLastProjectId))
                    lProvider.ProjectId = lProject.Id;
                else
                    lProvider.ProjectId = lLastProjectId;

                LogHelper.WriteLog("Set default last FolderName:" + lLastFolderName);
                // The remembered folder is applied only when it exists in whichever project was
                // just chosen; otherwise SubFolderName keeps its current value.
                if (string.Compare(lLastFolderName, "") != 0 && VisualStudio.FolderExistsInProject(lProvider.ProjectId, lLastFolderName))
                    lProvider.SubFolderName = lLastFolderName;

            }
        }

        protected override void SaveProviderDefaults()
        {
            // Stores the dialog's project and folder under the active project's path, so a later
            // unset provider in this project starts from them.
            ProviderSettings lSettings = new ProviderSettings(VisualStudio.GetActiveProject().ProjectPath);
            lSettings.LastProjectId = (MasterProvider as IDataProvider).ProjectId;
            lSettings.LastFolderName = (MasterProvider as IDataProvider).SubFolderName;
        }

        protected override void DisplayDesigner()
        {
            LogHelper.ClearLog();

            try
            {
                if ((MasterProvider as IDataProvider).Connection == null)
                    MessageDialog.ShowOkInfoMessage("A SqlConnection is necessary to open the designer. \nPlease assign the Connection property first.", "SQL connection");
                else
                {
                    VisualStudio.SaveActiveDocument();
                    SetProviderDefaults();
                    // Cleared before the dialog opens, so the rewrite below happens only for edits
                    // made inside this dialog session.
                    MasterProvider.Modified = false;
                    using (DataProviderForm lForm = new DataProviderForm(MasterProvider as IDataProvider))
                    {
                        if (lForm.ShowDialog() == DialogResult.OK)
                        {
                            if (MasterProvider.Modified)
                            {
                                // Values are pushed through the designer first, then the settings
                                // are stored, then the owner file is rewritten from the updated
                                // provider.
                                ApplyChanges();
                                SaveProviderDefaults();
                                //Rewrite the class
                                RewriteInfo lInfo = new RewriteInfo(MasterProvider, RewriteOptions.Add);
                                DesignerHelper.RewriteOwnerFile(lInfo);
                                //Handle references
                                HandleReferences(lInfo);
                                MessageDialog.ShowOkInfoMessage("Class has been succesfully created.");
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                MessageDialog.ShowOkErrorMessage(string.Format("Unexpected error: {0}", x.Message));
            }
        }
    }
}
