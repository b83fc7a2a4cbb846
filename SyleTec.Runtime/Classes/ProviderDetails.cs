/*
 * Serializable snapshot of a data provider's class name, namespace, project id, scenarios and
 * parameters. The second constructor copies these from a live IDataProvider into serializable
 * collections. CreateParameterCollection and CreateScenarioCollection rebuild fresh runtime
 * collections from the stored descriptions.
 */
using System;

using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Classes
{
	[Serializable()]
	public sealed class ProviderDetails
	{
		private	ScenarioSerializedCollection scenarios;
		private	SqlParamDescriptionCollection parameters;
		private string dataClassName = "";
		private string parentNameSpace = "";
		private string projectId = "";
	
		public ProviderDetails()
		{
			scenarios = new ScenarioSerializedCollection();
			parameters= new SqlParamDescriptionCollection();
		}

		/// <summary>
		/// Both collections are created before InitializeCollection is called on them. A null
		/// aProvider throws on the first member access.
		/// </summary>
		public ProviderDetails(IDataProvider aProvider)
		{
			scenarios = new ScenarioSerializedCollection();
			parameters= new SqlParamDescriptionCollection();

			dataClassName = aProvider.ClassName;
			
			scenarios.InitializeCollection(aProvider.Scenarios);
			parameters.InitializeCollection(aProvider.Parameters);
			
			parentNameSpace = aProvider.ParentNamespace;
			projectId       = aProvider.ProjectId;
		}

		public ScenarioSerializedCollection Scenarios
		{
			get{ return scenarios; }
		}

		public string DataClassName
		{
			get{ return dataClassName; }
		}


		public string ProjectId
		{
			get{ return projectId; } 
		}

		public SqlParamDescriptionCollection Parameters
		{
			get{ return parameters; }
		}

		public string ParentNameSpace
		{
			get{ return parentNameSpace; }
			set{ parentNameSpace = value;}
		}

		/// <summary>
		/// True only with at least one scenario and a class name other than "". The parameterless
		/// constructor leaves both empty, so an instance built that way reports false.
		/// </summary>
		public bool IsValid
		{
			get { return ( scenarios.Count > 0 &&  string.Compare(dataClassName,"")!=0) ; }
		}
	
		/// <summary>
		/// Each call returns a new collection filled from the stored descriptions, so callers never
		/// share an instance.
		/// </summary>
		public SqlParamCollection CreateParameterCollection()
		{
			SqlParamCollection result = new SqlParamCollection();
			parameters.FillParameterCollection(result);
			return result;
		}

		public ScenarioCollection CreateScenarioCollection()
		{
			ScenarioCollection result = new ScenarioCollection();
			scenarios.FillScenarioCollection(result);
			return result;
		}
	}
}
