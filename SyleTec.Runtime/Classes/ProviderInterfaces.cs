/*
 * Defines the provider contracts. A common base applies pending changes from either a collection
 * or a single object and carries an id and a modified flag. Client, server and SQL-based variants
 * build on that base, and an enum names the kinds of generated class.
 */
using System;
using System.Data.SqlClient;

using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Classes
{
    #region IMasterDataProvider
    public interface IMasterDataProvider : System.ComponentModel.IComponent, IDisposable
    {
        void ApplyUpdates(IMasterCollectionInternal aCollection);
        void ApplyUpdates(IMasterObjectInternal aDataObject);

        Guid Id { get; set; }
        bool Modified { get; set; }
    }
    #endregion

    #region IClientProvider
    public interface IClientProvider : IMasterDataProvider
    {
        IRemoteConnection Connection { get; set; }
        ProviderDescription Provider { get; }
    }
    #endregion

    #region IServerProvider
    /// <summary>
    /// Adds no members, so it only marks a provider as the server kind.
    /// </summary>
    public interface IServerProvider : IMasterDataProvider
    {
    }
    #endregion

    #region IDataProvider
    public interface IDataProvider : IMasterDataProvider
    {
        string ClassName { get; set; }
        /// <summary>
        /// Exposes a SqlConnection directly, unlike IClientProvider, whose Connection is an
        /// IRemoteConnection.
        /// </summary>
        SqlConnection Connection { get; set; }
        MasterClassPropertyCollection Members { get; }
        SqlParamCollection Parameters { get; }
        string ParentAssembly { get; set; }
        string ParentNamespace { get; set; }
        string ProjectId { get; set; }
        ScenarioCollection Scenarios { get; }
        string Sql { get; set; }
        string SubFolderName { get; set; }
        string TableToUpdateName { get; set; }
    }
    #endregion

    #region ClassType
    		
	public enum ClassType
	{
		None = 0,
		DataClass = 1,
		DataCollectionClass = 2,
		DataInfoClass = 3
	}
	#endregion
		
}
