using System;
using System.Windows.Forms;


using SyleTec.Runtime.Utils;


namespace SyleTec.Runtime.Classes
{
  /// <summary>
  /// Request object that is sent to the server.
  /// </summary>
  [Serializable]
  public sealed class RemoteRequest
  {
    /// <summary>
    /// Each factory sets only the fields its action uses. The rest keep their defaults: ScenarioId
    /// is Guid.Empty, and Parameters, ObjectToUpdate and CollectionToUpdate are null. For example,
    /// a GetProviderDetails request carries only Provider.
    /// </summary>
    private ProviderDescription provider;
    private Guid scenarioId;
    private object[] parameters;
    private RemoteRequestAction requestAction = RemoteRequestAction.None;  
    private RemoteMemberInfoPackage objectToUpdate;
    private RemoteMemberInfoPackageCollection collectionToUpdate;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="aAction">The action required to be executed on the server</param>
    public RemoteRequest(RemoteRequestAction aAction)
    {
      // Provider starts as an empty ProviderDescription, not null, so requests built without a
      // provider still carry one. Factories that take aProvider replace it with the value as
      // given, which may be null.
      this.provider = new ProviderDescription();
      this.requestAction = aAction;
    }

    /// <summary>
    /// The Service action required inside the web service
    /// </summary>
    public RemoteRequestAction RequestAction
    {
      // No setter, so the action is fixed when the request is built. It names which of the other
      // fields the request is meant to carry.
      get { return requestAction; }
    }

    /// <summary>
    /// The DataProvider to which the request applies
    /// </summary>
    public ProviderDescription Provider
    {
      get { return provider; }
      set { this.provider = value; }
    }

    /// <summary>
    /// The Scenario in which this request falls
    /// </summary>
    public Guid ScenarioId
    {
      get { return scenarioId; }
      set { scenarioId = value; }
    }

    /// <summary>
    /// Parameters of the request
    /// </summary>
    public object[] Parameters
    {
      // The setter stores the array reference, so changes made to the caller's array later also
      // show up in this request.
      get { return parameters; }
      set { parameters = value; }
    }
    
    /// <summary>
    /// Collection for SetDataObjectCollection requests
    /// </summary>
    public RemoteMemberInfoPackageCollection CollectionToUpdate
    {
      get { return collectionToUpdate; }
      set { collectionToUpdate = value; }
    }

    /// <summary>
    /// Object for SetDataObject requests
    /// </summary>
    public RemoteMemberInfoPackage ObjectToUpdate
    {
      get { return objectToUpdate; }
      set { objectToUpdate = value; }
    }
    /// <summary>
    /// Request for Provider Details of a single provider
    /// </summary>
    /// <param name="aProvider">The Provider in Question</param>
    /// <returns>The RemoteRequest Instance required for sending to the webservice</returns>
    public static RemoteRequest CreateProviderDetailsRequest(ProviderDescription aProvider)
    {
      RemoteRequest request = new RemoteRequest(RemoteRequestAction.GetProviderDetails);
      request.Provider = aProvider;
      return request;
    }

    /// <summary>
    /// Request for the descriptions of all providers
    /// </summary>
    /// <returns>The RemoteRequest Instance required for sending to the webservice</returns>
    public static RemoteRequest CreateProviderDescriptionsRequest()
    {
      // No provider argument, so Provider stays the empty ProviderDescription set by the
      // constructor.
      return new RemoteRequest(RemoteRequestAction.GetAllProviderDescriptions);
    }
              
    /// <summary>
    /// Request to test the connection to the webservice
    /// </summary>
    /// <returns>The RemoteRequest Instance required for sending to the webservice</returns>
    public static RemoteRequest CreateTestConnectionRequest()
    {
      return new RemoteRequest(RemoteRequestAction.TestConnection);
    }

    /// <summary>
    /// Request to update a collection of objects
    /// </summary>
    /// <param name="aProvider">The Provider in Question</param>
    /// <param name="aCollection">The collection to be updated</param>
    /// <returns>The RemoteRequest Instance required for sending to the webservice</returns>
    public static RemoteRequest CreateSetDataObjectCollectionRequest(ProviderDescription aProvider, RemoteMemberInfoPackageCollection aCollection)
    {
      RemoteRequest request = new RemoteRequest(RemoteRequestAction.SetDataObjectCollection);
      request.Provider = aProvider;
      // Only CollectionToUpdate is filled; ObjectToUpdate stays null.
      request.CollectionToUpdate = aCollection;
      return request;
    }

    /// <summary>
    /// Request to update a single object
    /// </summary>
    /// <param name="aProvider">The Provider in Question</param>
    /// <param name="aObjectToUpdate">The object to be updated</param>
    /// <returns>The RemoteRequest Instance required for sending to the webservice</returns>
    public static RemoteRequest CreateSetDataObjectRequest(ProviderDescription aProvider, RemoteMemberInfoPackage aObjectToUpdate)
    {
      RemoteRequest request = new RemoteRequest(RemoteRequestAction.SetDataObject);
      request.Provider = aProvider;
      // Only ObjectToUpdate is filled; CollectionToUpdate stays null.
      request.ObjectToUpdate = aObjectToUpdate;
      return request;
    }

    /// <summary>
    /// Request for data objects collection based on current provider and parameter
    /// </summary>
    /// <param name="aProvider">The Provider in Question</param>
    /// <param name="aScenarioId">Scenario Identifier</param>
    /// <param name="aParameters">Parameters</param>
    /// <returns>The RemoteRequest Instance required for sending to the webservice</returns>
    public static RemoteRequest CreateGetDataObjectCollectionRequest(ProviderDescription aProvider, Guid aScenarioId, object[] aParameters)
    {
      RemoteRequest request = new RemoteRequest(RemoteRequestAction.GetDataObjectCollection);
      request.Provider = aProvider;
      // The two Get factories are the only ones that set ScenarioId and Parameters.
      request.ScenarioId = aScenarioId;
      request.Parameters = aParameters;
      return request;
    }

    /// <summary>
    /// Request for a single data object based on current provider and parameter
    /// </summary>
    /// <param name="aProvider">The Provider in Question</param>
    /// <param name="aScenarioId">Scenario Identifier</param>
    /// <param name="aParameters">Parameters</param>
    /// <returns>The RemoteRequest Instance required for sending to the webservice</returns>
    public static RemoteRequest CreateGetDataObjectRequest(ProviderDescription aProvider, Guid aScenarioId, object[] aParameters)
    {
      RemoteRequest request = new RemoteRequest(RemoteRequestAction.GetDataObject);
      request.Provider = aProvider;
      request.ScenarioId = aScenarioId;
      request.Parameters = aParameters;
      return request;
    }
  }
}
