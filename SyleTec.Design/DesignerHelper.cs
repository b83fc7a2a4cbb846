namespace SyleTec.Design
{
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using SyleTec.Runtime.Components;
  using SyleTec.Runtime.Classes;
  using SyleTec.Runtime.Utils;
  using System.Windows.Forms;

  /// <summary>
  /// This class constributes to the designer, by handling eventchanges in dataproviders, and creating the appropriate WebMethods
  /// or PassThroughFunctions.
  /// </summary>
  public class DesignerHelper
  {
    /// <summary>
    /// It is created lazily by Get, and one instance serves every designer.
    /// </summary>
    private static DesignerHelper designerShared;

    /// <summary>
    /// Get a shared instance of the helper class.
    /// </summary>
    /// <remarks>This instance
    /// is Shared for each designer, which due to the fact that the helper class itself does not save data,
    /// is not a leak or a problem. 
    /// </remarks>
    /// <returns>Instance of the helper class.</returns>
    public static DesignerHelper Get()
    {
      if (designerShared == null)
        designerShared = new DesignerHelper();

      return designerShared;
    }

    /// <summary>
    /// Only IServerProvider components cause a rewrite, and only once the host has finished
    /// loading. Deserializing an existing form therefore leaves the owner file alone.
    /// </summary>
    private void OnComponentAddHandler(object sender, ComponentEventArgs e)
    {
      IServerProvider provider = e.Component as IServerProvider;
      IDesignerHost host;
      
      if (e.Component != null && provider != null)
      {
        host = sender as IDesignerHost;
        if (host != null && !host.Loading)
        {
          RewriteOwnerFile(new RewriteInfo(provider, RewriteOptions.Add));
        }
      }
    }

    /// <summary>
    /// Handles the deletion of a dataprovider
    /// </summary>
    /// <remarks>This event is fired for each component removal. As soon as an MasterDataProvider is deleted, the appropriate action should be taken to
    /// remove the corresponding methods in the owner file.
    /// </remarks>
    /// <param name="sender">Designer host raising the event.</param>
    /// <param name="e">Eventargs, containing component. Should have value as MasterDataProvider.</param>
    private void OnComponentDeletedHandler(object sender, ComponentEventArgs e)
    {
      //Make sure we act on deletion of the Cradle, and the loading property is down.. we don't care about trailing events e.g.
      if (e.Component != null && e.Component is IMasterDataProvider)
      {
        LogHelper.WriteLog("Start delete");
        IDesignerHost host = sender as IDesignerHost;
        // While the host is loading, removals are ignored, so the owner file is not rewritten.
        if (host != null && !host.Loading)
        {
          LogHelper.WriteLog("In transaction: " + host.InTransaction.ToString());
          LogHelper.WriteLog("Transaction: " + host.TransactionDescription);

          // The trigger is IMasterDataProvider, but the class file is offered for removal only
          // when the component is also an IDataProvider.
          IDataProvider provider = e.Component as IDataProvider;

          LogHelper.WriteLog("Before Save Active document");
          LogHelper.WriteLog("After Save Active document");
          LogHelper.WriteLog("Before FileExists");
          // The generated class is expected as ClassName plus ".cs" in the provider's subfolder.
          // The user is asked only if that file exists.
          if (provider != null && VisualStudio.FileExistsInProject(provider.ProjectId, string.Format("{0}.cs",provider.ClassName),provider.SubFolderName))
          {
            string file = string.Format("{0}.cs",provider.ClassName);

            if (MessageDialog.ShowYesNoMessage(string.Format("Would u also like to remove the corresponding class: {0}?",file)) == DialogResult.Yes)
              VisualStudio.RemoveFileFromProject(provider.ProjectId, file, provider.SubFolderName);
          }

          // The owner file is rewritten whatever the user answered about the class file.
          LogHelper.WriteLog("Before rewrite owner document");
          RewriteOwnerFile(new RewriteInfo(e.Component, RewriteOptions.Delete));
          LogHelper.WriteLog("After rewrite owner document");
        }
      }
    }
    
    /// <summary>
    /// Initialize event handling for DataBaseProvider deletions.
    /// </summary>
    /// <param name="aService"></param>
    public void InitializeDesignerDeleteEvent(IComponentChangeService aService)
    {
      if (aService == null)
        throw new SyleTecException("aService");

      // Removing before adding keeps exactly one subscription when this is called repeatedly on
      // the same service. Removing a handler that was never added does nothing.
      aService.ComponentRemoved -= new ComponentEventHandler(OnComponentDeletedHandler);
      aService.ComponentRemoved += new ComponentEventHandler(OnComponentDeletedHandler);
    }

    /// <summary>
    /// Initialzes event handling for ServerProvider adds.
    /// </summary>
    /// <param name="aService">Component Change service</param>
    public void InitializeDesignerAddEvent(IComponentChangeService aService)
    {
      if (aService == null)
        throw new SyleTecException("aService");

      aService.ComponentAdded -= new ComponentEventHandler(OnComponentAddHandler);
      aService.ComponentAdded += new ComponentEventHandler(OnComponentAddHandler);
    }

    public MasterFileRewriter GetFileRewriter(RewriteInfo aInfo)
    {
      // Only ServerProvider gets a ServerFileRewriter. Every other write type goes to
      // ProviderFileRewriter.
      if (aInfo.WriteType == RewriteType.ServerProvider)
        return new ServerFileRewriter(aInfo);
      else
        return new ProviderFileRewriter(aInfo);
    }

    /// <summary>
    /// Rewrite the owner file based on the given parameters. e.g. creates webmethods and creates or removes dataprovider instances accordingly.
    /// </summary>
    /// <param name="aInfo">Info about the Dataprovider like the DataBindingInfo, whether its added or removed etc.</param>
    public void RewriteOwnerFile(RewriteInfo aInfo)
    {
      GetFileRewriter(aInfo).RewriteFile();
    }

  }
}
