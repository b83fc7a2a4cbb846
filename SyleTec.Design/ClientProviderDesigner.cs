/*
 * Design-time designer for a client provider component, with a dialog path (DisplayDesigner) and
 * an "Update Provider" verb path (UpdateProvider). Both paths first check the web service
 * connection through TestWSConnection. They then get provider details, from the form or from a
 * DesignerWSProxy, wrap them in a RewriteInfo with RewriteOptions.Add, and pass it to
 * DesignerHelper.RewriteOwnerFile. Failures in either path are caught and shown as an error
 * message rather than passed on to the designer host.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Components;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;
using System.Windows.Forms;
using SyleTec.Design.Forms;
using System.Security.Permissions;

namespace SyleTec.Design
{
  public class ClientProviderDesigner : MasterDataProviderDesigner
  {
    [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
    public ClientProviderDesigner():base()
    {
    }


    /// <summary>
    /// With every call of this method, also the InitializeDesignerDeleteEvent from the inherited class should also be called.
    /// </summary>
    protected override void InitializeVerbs()
    {
      // The verb is added before the base call, so the base verb setup still runs after it.
      VerbCollection.Add(new DesignerVerb("Update Provider",new EventHandler(OnUpdateProviderHandler)));
      base.InitializeVerbs();
    }

    protected override void DisplayDesigner()
    {
      try
      {
        LogHelper.ClearLog();

        // This null check must come before TestWSConnection, which calls
        // Provider.Connection.TestConnection without checking for null.
        if (Provider.Connection == null)
          MessageDialog.ShowOkInfoMessage("A RemoteConnection is necessary to open the designer. \nPlease assign the Connection property first.","RemoteConnection");
        else
        {
          LogHelper.WriteLog("Before open ClientProviderForm");

          //Test whether the WS we want to connect to does exist.
          if (!TestWSConnection())
            return;
          
          // The form is only created once the connection test has passed, so a dead service never
          // opens the dialog.
          ClientProviderForm form = new ClientProviderForm(Provider);
          LogHelper.WriteLog("Form Created");
          
          try
          {

            if (form.ShowDialog() == DialogResult.OK)
            {

              // The source file is only rewritten when the dialog returned OK and the provider
              // reports a change; Cancel or an unchanged provider leaves it untouched.
              if (Provider.Modified)
              {
                ApplyChanges();
                LogHelper.WriteLog("Scenario parameters: " + form.ProviderDetails.Parameters.Count.ToString());
                // form.ProviderDetails is read after the dialog has closed but before the finally
                // block disposes the form.
                RewriteInfo info = new RewriteInfo(Provider, form.ProviderDetails, RewriteOptions.Add); 
                DesignerHelper.RewriteOwnerFile(info);
                HandleReferences(info);
                MessageDialog.ShowOkInfoMessage("The sourcefile been succesfully updated.");
              }
            }
          }
          finally
          {
            // The form is disposed even when the rewrite throws; the exception then reaches the
            // outer catch.
            form.Dispose();
          }
        }
      }
      catch (Exception err)
      {
        MessageDialog.ShowOkErrorMessage(string.Format("Unexpected error: {0}",err.Message));
      }
    }

    private IClientProvider Provider
    {
      get
      {
        // The `as` cast returns null instead of throwing when Component is not an IClientProvider.
        return Component as IClientProvider;
      }
    }
    
    private void OnUpdateProviderHandler(object sender, EventArgs e)
    {
      UpdateProvider();
    }

    /// <summary>
    /// Update the provider with the latest given WS method.
    /// </summary>
    private void UpdateProvider()
    {
      try
      {
        // Unlike DisplayDesigner, this path opens no form and has no Modified check, so every
        // successful connection test leads to a rewrite.
        if (TestWSConnection())
        {
          LogHelper.WriteLog("Beginning Client Update");
          //Create remote proxy.
          DesignerWSProxy proxy = new DesignerWSProxy(Provider.Connection);
          LogHelper.WriteLog("Proxy Made");
          //Fetch providerdetails
          ProviderDetails details = proxy.GetProviderDetails(Provider.Provider);
          // Null details are only logged here; they are passed to RewriteInfo unchanged.
          LogHelper.WriteLog("Details null: " + Convert.ToString(details == null));

          LogHelper.WriteLog("Details fetched");

          //Rebuild the Webscenario file
          RewriteInfo info = new RewriteInfo(Provider, details, RewriteOptions.Add);
          DesignerHelper.RewriteOwnerFile(info);

          MessageDialog.ShowOkInfoMessage("Provider has been updated");
        }
      }
      catch (Exception err)
      {
        MessageDialog.ShowOkErrorMessage(string.Format("Unexpected error: {0}",err.Message));
      }
    }

    /// <summary>
    /// Test whether the connection you want to get the datastructure from exists. If so return true, if not 
    /// show message.
    /// </summary>
    /// <returns></returns>
    private bool TestWSConnection()
    {
      string errorMessage = "";
      // errorMessage starts empty and is filled through the ref parameter by TestConnection; the
      // message box shows it in parentheses.
      if (!Provider.Connection.TestConnection(ref errorMessage))
      {
        MessageDialog.ShowOkErrorMessage(string.Format("Connection with the WebService could not be established.\r\n\r\n({0})",errorMessage));
        return false;
      }
      else
        return true;
    }

  }
}
