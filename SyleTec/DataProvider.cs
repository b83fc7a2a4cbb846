using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;

using SyleTec.Runtime;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Utils;
using SyleTec.Design;

namespace SyleTec
{
	/// <summary>
	/// Provides a wrapper around a DataBase stored procedure providing automatic
	/// parameter handling and returns the result as typed object or collection.
	/// </summary>
	[ToolboxItem(true)]
	[Description( "DataProvider can manage database interaction in both Client and Client/Server applications." )]
	[Designer( typeof(DataProviderDesigner) )]
	[ToolboxBitmap( typeof( SyleTec.DataProvider ), "DataProviderIcon.png" )]
	public class DataProvider : MasterDataProvider, IDataProvider
	{
		#region Fields

		private SqlConnection connection;
		private string className = "";
		private string subFolderName = "";
		private string projectId = "";
		private string sql = "";
		private MasterClassPropertyCollection members;
		/// <summary>
		/// Records whether OpenSqlConnection opened the connection itself. CloseSqlConnection then
		/// closes only what was opened here.
		/// </summary>
		bool closeConnection = false;
		string parentNamespace = "";
		private string parentAssembly = "";
		private ScenarioCollection scenarios;
		private string tableToUpdateName = "";
		private SqlParamCollection parameters;
		private EventHandler<GetTableToUpdateEventArgs> onGetTableName;
		private SqlParamCollection updateParameters;
		private SqlParamCollection keyParameters;
		private SqlCommand sqlCommand;

		#endregion

		#region Constructor

		/// <summary>
        /// Used by the component container.
        /// </summary>
        /// <param name="aContainer">Component container</param>
        public DataProvider( IContainer aContainer )
        {
            if( aContainer == null )
                throw new ArgumentNullException( "aContainer" );
			
			// The component adds itself to the container, so it is sited in it and disposed
			// together with the container's other components.
			aContainer.Add( this );
			members				= new MasterClassPropertyCollection();
			scenarios			= new ScenarioCollection();
			parameters			= new SqlParamCollection();
			updateParameters	= new SqlParamCollection();
			keyParameters		= new SqlParamCollection();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The <see cref="SqlConnection"/> object used to communicate with the Database.
		/// </summary>
		[Browsable( true )]
		public SqlConnection Connection
		{
			get { return connection; }
			set { connection = value;}
		}

		/// <summary>
		/// The name of the DataObject class.
		/// Used by the <see cref="DataProviderEditor"/> component.
		/// </summary>
		[Browsable( false )]
		public string ClassName
		{
			get { return className;	}
			set { className = value; }
		}

		/// <summary>
		/// The pseudo-namespace the object should reside in.
		/// Maps to SubFolder in the template engine.
		/// </summary>
		[Browsable( false )]
		public string SubFolderName
		{
			get { return subFolderName; }
			set { subFolderName = value; }
		}

		/// <summary>
		/// The SyleTec. ProjectID for which this DataProvider applies
		/// </summary>
		[Browsable( false )]
		public string ProjectId
		{
			get { return projectId; }
			set { projectId = value; }
		}

		/// <summary>
		/// The SQL query used to get the requested insurance object or collection.
		/// </summary>
		[Browsable( false )]
		public string Sql
		{
			get { return sql; }
			set { sql = value; }
		}

		/// <summary>
		/// Thge collection of properties making up the DataObject class.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Browsable( false )]
		public MasterClassPropertyCollection Members
		{
			get { return members; }
		}

		/// <summary>
		/// The namespace the parent class will reside in. If this is not specified empty, the parent is created in the "pseudo" subfolder specified in SubFolderName.
		/// </summary>
		[Browsable( false )]
		public string ParentNamespace
		{
			get { return parentNamespace; }
			set { parentNamespace = value; }
		}

		/// <summary>
		/// The assembly that the class resides in. If not specified, the assembly will be loaded from the current context, which can lead to exceptions should the assembly not
		/// be loaded already.
		/// </summary>
		/// <remarks>Note that specifying a null or empty string is an invalid specification.</remarks>
		[Browsable( false )]
		public string ParentAssembly
		{
			get { return parentAssembly; }
			set { parentAssembly = value; }
		}

		/// <summary>
		/// The collection of scenarios that can be used to get to a subset or a specific object within the data objects.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Browsable( false )]
		public ScenarioCollection Scenarios
		{
			get { return scenarios; }
		}

		/// <summary>
		/// A collection of additional parameters needed by the Sql query.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Browsable( false )]
		public SqlParamCollection Parameters
		{
			get { return parameters; }
		}

		/// <summary>
		/// The name of the table which is used when DataObjects or DataCollections are updated.
		/// </summary>
		[Browsable( false )]
		public string TableToUpdateName
		{
			get { return tableToUpdateName; }
			set { tableToUpdateName = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns an <see cref="IMasterObjectInternal"/>  (typically a MasterDataObject or derived). Under the hood the DataProvider performs a SQL query
		/// to get a reference to the requested insurance objects. The second parameter (<paramref name="aScenarioId"/>) is used
		/// to limit the scope of the query. The number of parameters to be passed is specified in the DataProvider declaration in
		/// Optimal Designer. (Right-click on the DataProvider component, select Edit Collection and select Query Parameters.)
		/// </summary>
		public override IMasterObjectInternal GetObject(object[] aParameters, string aScenarioId)
		{
			OpenSqlConnection();
			try
			{
				// aScenarioId must name a scenario in Scenarios, because its WhereStatement and
				// parameters shape the query.
				return CreateObject( aParameters, scenarios.GetScenario( aScenarioId ) );
			}
			finally
			{
				CloseSqlConnection();
			}
		}

		/// <summary>
		/// Returns an <see cref="IMasterCollectionInternal"/> (typically a MasterDataObjectCollection or derived). Under the hood the DataProvider performs a SQL query
		/// to get a reference to a collection of the requested insurance objects. The second parameter (<paramref name="aScenarioId"/>) is used
		/// to limit the scope of the query. The number of parameters to be passed is specified in the DataProvider declaration in
		/// Optimal Designer. (Right-click on the DataProvider component, select Edit Collection and select Query Parameters.)
		/// </summary>
		public override IMasterCollectionInternal GetCollection(object[] aParameters, string aScenarioId)
		{
			OpenSqlConnection();
			try
			{
				return CreateCollection( aParameters, scenarios.GetScenario( aScenarioId ) );
			}
			finally
			{
				CloseSqlConnection();
			}
		}

		/// <summary>
		/// Updates all DataObjects in the collection, which have their State set to either of <see cref="ObjectState.Insert"/>,
		/// <see cref="ObjectState.Modified"/> or <see cref="ObjectState.Deleted"/>.
		/// </summary>
		/// <param name="aCollection">The collection containing the objects that needs to be updated.</param>
		public override void ApplyUpdates(IMasterCollectionInternal aCollection)
		{
			MasterDataObjectCollection collection = aCollection as MasterDataObjectCollection;
			FireBeforeUpdateCollectionEvent( collection );
			
			// Objects whose State is None are skipped. Each of the others is written by its own
			// ApplyUpdates call, so its object events fire between the collection events.
			foreach( IMasterObjectInternal obj in aCollection )
				if( obj.State != ObjectState.None )
					ApplyUpdates( obj );

			// Deleted objects are written after the live ones. DeletedList is then cleared, so the
			// same rows are not deleted again on the next call.
			for( int i = 0; i < aCollection.DeletedList.Count; ++i )
				ApplyUpdates( aCollection.DeletedList[i] as IMasterObjectInternal );

			aCollection.DeletedList.Clear();
			FireAfterUpdateCollection( collection );
		}

		/// <summary>
		/// Updates the <paramref name="aDataObject"/> that needs to be updated.
		/// </summary>
		/// <param name="aDataObject">The object to update. Must not be null.</param>
		public override void ApplyUpdates(IMasterObjectInternal aDataObject)
		{
			if( aDataObject == null )
				throw new ArgumentNullException( "aDataObject" );

			if( aDataObject.State == ObjectState.None )
				return;

			UpdateAction action = DataProviderHelper.GetUpdateAction( aDataObject.State );
			MasterDataObject obj = aDataObject as MasterDataObject;
			FireBeforeUpdateObject( obj, action );
						
			// Both lists are fields shared across calls, so they are emptied first. Insert fills
			// only the update list, delete only the key list, and update fills both.
			keyParameters.Clear();
			updateParameters.Clear();
			string currSql = GenerateSQL( aDataObject, action );
			// An empty string means an update with no changed members. No command runs, but the
			// object is still reset below.
			if( currSql != "" )
			{
				OpenSqlConnection();
				try
				{
					ExecuteSql( currSql, updateParameters, keyParameters );
					// Runs before the connection is closed, because the identity query must use
					// the same connection as the insert.
					HandleAutoSyncKey( aDataObject );
				}
				finally 
				{
					CloseSqlConnection();
				}
			}
			
			// After the write, current values become old values and State becomes None, so a
			// repeated call returns at the State check.
			ReInitializeObject( aDataObject );
			aDataObject.SetState( ObjectState.None );
			FireAfterUpdateObject( obj, action );
		}

		/// <summary>
		/// Returns a new instance of <see cref="IMasterObjectInternal"/>.
		/// </summary>
		public IMasterObjectInternal CreateNewObject()
		{
			return CreateNewObject( ObjectState.Insert );
		}

		private void OpenSqlConnection()
		{
			// A connection the caller already opened stays open afterwards. For example, a caller
			// that opens it once can run several GetObject calls on it without reconnecting.
			closeConnection = connection.State == ConnectionState.Closed;
			if( closeConnection )
				connection.Open();
		}

		private void CloseSqlConnection()
		{
			if( closeConnection )
				connection.Close();
		}

		private object GetLastIdentity()
		{
			sqlCommand = new SqlCommand( "SELECT @@Identity AS LastId", connection );
			try
			{
				SqlDataReader reader = sqlCommand.ExecuteReader();
				try
				{
					if( reader.Read() )
						return reader["LastId"];
					return null;
				}
				finally
				{
					reader.Close();
					reader.Dispose();
				}
			}
			finally
			{
				sqlCommand.Dispose();
			}
		}

		private void HandleAutoSyncKey( IMasterObjectInternal aDataObject )
		{
			// Only an insert receives a generated key, and only the first member marked
			// AutoSyncKey gets it.
			if( aDataObject.State == ObjectState.Insert )
				foreach( IMemberInfoInternal info in aDataObject.GetInfo().Members )
					if( info.AutoSyncKey )
					{
						info.InjectValue( GetLastIdentity() );
						return;
					}
		}

		private void ReInitializeObject( IMasterObjectInternal aDataObject )
		{
			// Each changed member's current value is copied into its old value.
			foreach(IMemberInfoInternal info in aDataObject.GetInfo().Members )
				if( info.IsChanged )
					info.InjectOldValue( info.GetValue() );
		}

		public event EventHandler<GetTableToUpdateEventArgs> OnGetTableName
		{
			// Synchronized takes a lock on this instance while a handler is added or removed.
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { onGetTableName += value; }
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { onGetTableName -= value; }
		}

		private IMasterObjectInternal CreateNewObject( ObjectState aState )
		{
			// The type is created by name inside parentAssembly, so ParentNamespace and ClassName
			// together must give its full name there.
			IMasterObjectInternal obj = Activator.CreateInstance( parentAssembly, GetClassType() ).Unwrap() as IMasterObjectInternal;			

			obj.Provider = this;
			obj.ProviderId = Id;
			obj.SetState( aState );

			return obj;
		}

		private void ExecuteSql( string aSql, SqlParamCollection aParameters, SqlParamCollection aKeyParameters )
		{
			// When there are no parameters of either kind, no statement is executed.
			if( aParameters.Count == 0 && ( aKeyParameters == null || aKeyParameters.Count == 0 ) )
				return;

			sqlCommand = new SqlCommand( aSql, connection );
			try
			{
				foreach( SqlParameter param in aParameters )
				{
					// Fresh copies are added, because a SqlParameter cannot be contained by two
					// SqlParameterCollection instances at once.
					SqlParameter p = new SqlParameter( param.ParameterName, param.SqlDbType );
					p.Value = param.Value;
					sqlCommand.Parameters.Add( p );
				}

				foreach( SqlParameter param in aKeyParameters )
				{
					SqlParameter p = new SqlParameter( param.ParameterName, param.SqlDbType );
					p.Value = param.Value;
					sqlCommand.Parameters.Add( p );
				}
				
				int res = sqlCommand.ExecuteNonQuery();
				// The row count is checked only in debug builds.
				Debug.Assert( res > 0, "No updates where committed to the Database. Possibly the record was already deleted." );
			}
			finally
			{
				sqlCommand.Dispose();
			}
		}

		private string GetTableName()
		{
			// Handlers may replace the configured name through the event args. Without handlers,
			// TableToUpdateName is used unchanged.
			GetTableToUpdateEventArgs args = new GetTableToUpdateEventArgs( tableToUpdateName );
			if( onGetTableName != null )
				onGetTableName( this, args );
			return args.TableName;
		}

		private static SqlParameter CreateUpdateParameter( string aName, object aValue, Type aType )
		{
			SqlParameter param = new SqlParameter( aName, TriangleDBTypeCollection.GetSqlDBType( aType ) );
			
			// null is mapped to DBNull.Value, because a SqlParameter whose Value is null is
			// treated as not supplied rather than as SQL NULL.
			if( aValue == null )
				param.Value	= DBNull.Value;
			else
				param.Value = aValue;

			
			return param;
		}

		private static SqlParameter CreateUpdateParameter( IMemberInfoInternal aInfoObject )
		{
			// For example, a member with FieldName Price becomes parameter @Price.
			return CreateUpdateParameter( String.Format( "@{0}", aInfoObject.FieldName ), aInfoObject.GetValue(), aInfoObject.GetNativeDataType() );
		}

		private static void CreateUpdateParameters( SqlParamCollection aTarget, IMasterObjectInternal aDataObject, bool aKeyParamsOnly )
		{
			// Key mode takes every IsKey member whether it changed or not. Otherwise only changed
			// members that are not marked IgnoreUpdate are taken.
			aTarget.Clear();
			foreach( IMemberInfoInternal info in aDataObject.GetInfo().Members )
				if( aKeyParamsOnly )
				{
					if( info.IsKey )
						aTarget.Add( CreateUpdateParameter( info ) );
				}
				else if( !info.IgnoreUpdate && info.IsChanged )
					aTarget.Add( CreateUpdateParameter( info ) );
		}

		private string CreateSqlInsertStatement( IMasterObjectInternal aDataObject )
		{
			CreateUpdateParameters( updateParameters, aDataObject, false );

			// The column list is built from the same parameter list with every '@' removed, so
			// column order matches the VALUES order.
			string sql = String.Format( 
				"INSERT INTO\n\t[{0}]({1})\n\tVALUES({2})", 
				GetTableName(), 
				SqlHelper.ParametersToCommaString( updateParameters, true ).Replace( "@", "" ),				
				SqlHelper.ParametersToCommaString( updateParameters, false ) );

			return sql;
		}

		private string CreateSqlDeleteStatement( IMasterObjectInternal aDataObject )
		{
			CreateUpdateParameters( keyParameters, aDataObject, true );
			Debug.Assert( keyParameters.Count > 0, "No 'IsKey' fields found to perform the delete action. Please specify at least one key field in the DataProvider editor." );

			return String.Format( "DELETE FROM\n\t[{0}]\nWHERE\n\t{1}", GetTableName(), SqlHelper.ParametersKeyUpdateString( keyParameters, null ) );
		}

		private string CreateSqlUpdateStatement( IMasterObjectInternal aDataObject )
		{
			CreateUpdateParameters( updateParameters, aDataObject, false );
			// With no changed updatable members there is nothing to set. The empty string makes
			// ApplyUpdates skip the database.
			if( updateParameters.Count == 0 )
				return "";

			CreateUpdateParameters( keyParameters, aDataObject, true );
			Debug.Assert( keyParameters.Count > 0, "No 'IsKey' fields found to perform the update action. Please specify at least one key field in the DataProvider editor." );

			return String.Format( "UPDATE\n\t[{0}]\nSET {1}\nWHERE\n\t{2}", GetTableName(), SqlHelper.ParametersUpdateString( updateParameters ), 
				SqlHelper.ParametersKeyUpdateString( keyParameters, updateParameters ) );
		}

		private string GenerateSQL( IMasterObjectInternal aDataObject, UpdateAction aAction )
		{
			switch( aAction )
			{
				case UpdateAction.Insert:
					return CreateSqlInsertStatement( aDataObject );
				case UpdateAction.Delete:
					return CreateSqlDeleteStatement( aDataObject );
				case UpdateAction.Update:			
					return CreateSqlUpdateStatement( aDataObject );
				default:
					// Any UpdateAction other than Insert, Delete or Update throws.
					throw new SyleTecException( "Unknow error while Generating Updata SQL" );
			}
		}

		private string GetCollectionClassType()
		{
			// A null, empty or whitespace-only namespace yields the bare class name. Otherwise the
			// trimmed namespace is prefixed, for example " Sales " and Order give "Sales.Order".
			return String.IsNullOrEmpty( parentNamespace ) || string.Compare( parentNamespace.Trim(), "" ) == 0 
				? MemberInfoHelper.CreateCollectionClassName( ClassName )
				: String.Format( "{0}.{1}", parentNamespace.Trim(), MemberInfoHelper.CreateCollectionClassName( ClassName ) );
		}

		private string GetClassType()
		{
			return String.IsNullOrEmpty( parentNamespace ) || string.Compare( parentNamespace.Trim(), "" ) == 0
				? ClassName
				: String.Format( "{0}.{1}", parentNamespace.Trim(), ClassName );
		}

		private IMasterObjectInternal CreateObject( object[] aParameters, Scenario aScenario )
		{
			Debug.Assert( aScenario != null, "Unknown scenario" );			
			SqlDataReader reader = ExecuteReader( aScenario, aParameters );

			try
			{
				IMasterObjectInternal obj = null;
				if( reader.Read() )
				{
					obj = CreateObject( reader );
				
					// Only the first row is used. A second row trips the assert, but only in debug
					// builds.
					Debug.Assert( !reader.Read(), "More than one record returned while creating MasterDataObject.\nKey value is not unique in de Database" );
					obj.Provider = this;
				}
				return obj;
			}
			finally
			{
				reader.Close();
				reader.Dispose();
				// sqlCommand is the field set by ExecuteReader, and it is disposed here together
				// with its reader.
				sqlCommand.Dispose();
			}
		}

		private IMasterCollectionInternal CreateCollection( object[] aParameters, Scenario aScenario )
		{
			Debug.Assert( aScenario != null, "Unknown scenario" );
			SqlDataReader reader = ExecuteReader( aScenario, aParameters );

			try
			{
				IMasterCollectionInternal coll = Activator.CreateInstance( parentAssembly, GetCollectionClassType() ).Unwrap() as IMasterCollectionInternal;

				coll.Provider		= this;
				coll.ProviderId		= Id;
				while( reader.Read() )
				{
					IMasterObjectInternal obj = CreateObject( reader );
					// Each object is linked to the collection before it is inserted.
					obj.SetCollection( coll );
					coll.Insert( obj );
				}
				return coll;
			}
			finally 
			{
				reader.Close();
				reader.Dispose();
				sqlCommand.Dispose();
			}
		}

		private IMasterObjectInternal CreateObject( SqlDataReader aReader )
		{
			IMasterObjectInternal obj = CreateNewObject( ObjectState.None );
			obj.BeginUpdate();
			foreach( MasterMemberInfo info in obj.GetInfo().Members )
			{
				// Value and old value are both read from the same column, so they start equal.
				// Every member's FieldName must exist as a column in the result, or the reader
				// throws IndexOutOfRangeException.
				DataProviderHelper.InitializeValue( obj, info.FieldName, aReader[info.FieldName], false );		
				DataProviderHelper.InitializeOldValue( obj, info.FieldName, aReader[info.FieldName] );			
			}
			obj.EndUpdate();

			return obj;
		}

		private void InitializeParameters( Scenario aScenario, SqlParameterCollection aParameters, object[] aValues )
		{
			aParameters.Clear();
			// aValues holds the provider Parameters first and then the scenario parameters, in
			// order. For example, 2 provider parameters and 1 scenario parameter need 3 values,
			// with the scenario value at index 2. A shorter array throws IndexOutOfRangeException.
			for( int i = 0; i < parameters.Count; ++i )
			{
				SqlParameter p	= new SqlParameter( parameters[i].ParameterName, parameters[i].SqlDbType );
				p.Value			= aValues[i];
				aParameters.Add( p );
			}

			for( int i = 0; i < aScenario.Parameters.Count; ++i )
			{
				SqlParameter p = new SqlParameter( aScenario.Parameters[i].ParameterName, aScenario.Parameters[i].SqlDbType );
				p.Value = aValues[i + parameters.Count];
				aParameters.Add( p );
			}
		}

		private SqlDataReader ExecuteReader( Scenario aScenario, object[] aParameters )
		{
			// The scenario's WhereStatement is appended to Sql after a single space.
			sqlCommand = new SqlCommand( string.Format( "{0} {1}", sql, aScenario.WhereStatement ), connection);
			InitializeParameters( aScenario, sqlCommand.Parameters, aParameters );
			
			return sqlCommand.ExecuteReader();
		}

		#endregion
	}
}
