/*
 * Copies a Scenario's id, where statement, result-set flag and parameters into a serializable
 * form, and CreateScenario turns that form back into a new Scenario. Parameters pass through
 * SqlParamDescriptionCollection both ways: InitializeCollection fills it from the scenario, and
 * FillParameterCollection writes it into the new scenario's list.
 */
using System;
using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// ScenarioSerialized class is a contract between Scenario class
	/// and it's serialized version of it.
	/// </summary>
	[Serializable]
	public class ScenarioSerialized
	{
		#region Members
		/// <summary>
		/// The converting constructor overwrites this with the scenario's id, so a fresh Guid
		/// survives only on the parameterless path until Id is set.
		/// </summary>
		private Guid id = Guid.NewGuid();
		private SqlParamDescriptionCollection parameters;
		private string whereStatement = "";
		private bool multipleResultSet = true; 
		#endregion

		#region Constructors
		public ScenarioSerialized(Scenario aScenario)
		{
			this.parameters = new SqlParamDescriptionCollection();
			this.id = aScenario.Id;
			this.whereStatement = aScenario.WhereStatement;
			this.multipleResultSet = aScenario.MultipleResultSet;
			this.parameters.InitializeCollection(aScenario.Parameters);
		}

		/// <summary>
		/// Creating the collection here means Parameters, which has no setter, is never null.
		/// </summary>
		public ScenarioSerialized()
		{
			this.parameters = new SqlParamDescriptionCollection();
		}
		#endregion

		#region Public Properties
		public Guid Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		public string WhereStatement
		{
			get { return whereStatement; }
			set { whereStatement = value; }
		}

		public bool MultipleResultSet
		{
			get { return this.multipleResultSet; }
			set { this.multipleResultSet = value; }
		}

		public SqlParamDescriptionCollection Parameters
		{
			get { return parameters; }
		}
		#endregion

		#region Public Methods
		public Scenario CreateScenario()
		{
			Scenario s = new Scenario();
			s.Id = this.id;
			s.MultipleResultSet = this.multipleResultSet;
			s.WhereStatement = this.whereStatement;

			this.parameters.FillParameterCollection(s.Parameters);

			return s;
		}
		#endregion
	}
}
