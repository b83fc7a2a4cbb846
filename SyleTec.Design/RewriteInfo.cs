/*
 * Holds everything a file rewrite needs: the provider object, optional ProviderDetails and the add
 * or delete option. The constructor classifies the provider into a RewriteType. The typed provider
 * properties use `as` casts, so each one returns null when the provider does not implement that
 * interface.
 */
namespace SyleTec.Design
{
  using SyleTec.Runtime.Classes;
  using SyleTec.Runtime.Utils;

  public class RewriteInfo
  {
    #region Constructors
    
    /// <summary>
    /// This overload leaves details null; it is used when no details have been fetched, such as a
    /// plain add or a delete.
    /// </summary>
    public RewriteInfo(object aProvider, RewriteOptions aOptions)
    {
      provider = aProvider;
      options = aOptions;
      SetWriteType(aProvider);
    }

    public RewriteInfo(object aProvider, ProviderDetails aDetails, RewriteOptions aOptions)
    {
      provider = aProvider;
      details = aDetails;
      options = aOptions;
      SetWriteType(aProvider);
    }

    #endregion
    
    #region Private Methods

    /// <summary>
    /// The checks run in sequence and the last match wins, so an object that implements both
    /// IDataProvider and IServerProvider is classed as ServerProvider. If none matches, writeType
    /// keeps the enum's default value.
    /// </summary>
    private void SetWriteType(object aProvider)
    {
      if (aProvider is IDataProvider)
        writeType = RewriteType.DataProvider;

      if (aProvider is IClientProvider)
        writeType = RewriteType.ClientProvider;

      if (aProvider is IServerProvider)
      {
        writeType = RewriteType.ServerProvider;
        LogHelper.WriteLog("RewriteInfo is idd een ServerProvider.");
      }
    }

    #endregion
    
    #region Public Methods and Properties

    private object provider;
    private ProviderDetails details;
    private RewriteOptions options;
    private RewriteType writeType;

    public ProviderDetails Details
    {
      get { return details; }
    }
    
    public RewriteOptions Options
    {
      get { return options; }
    }

    public RewriteType WriteType
    {
      get { return writeType; }
    }

    public IMasterDataProvider MasterProvider
    {
      get { return provider as IMasterDataProvider; }
    }

    public IDataProvider DataProvider
    {
      get { return provider as IDataProvider; }
    }

    public IClientProvider ClientProvider
    {
      get { return provider as IClientProvider; }
    }

    public IServerProvider ServerProvider
    {
      get { return provider as IServerProvider; }
    }

    #endregion
  }
}
