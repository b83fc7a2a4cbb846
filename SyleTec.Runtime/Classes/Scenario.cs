using System;
using System.ComponentModel;

using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Classes
{

	/// <summary>
	/// Represents a loading scenario and holds all parameters
	/// </summary>
	public class Scenario
	{
		#region private fields
		/// <summary>
		/// A new ID (Guid) for this scenario
		/// </summary>
		private Guid scenarioID = Guid.NewGuid();
		/// <summary>
		/// Any additional where statements
		/// </summary>
		private string whereStatement = ""; 
		/// <summary>
		/// The parameters for the sp_xxx casesensitive like aParamname
		/// </summary>
		private SqlParamCollection parameters;
		/// <summary>
		/// Does the scenario return multiple result sets?
		/// </summary>
		private bool multipleResultSet = true;
		/// <summary>
		/// Creates load and applyupdates methods
		/// </summary>
		private bool createAccessMethods = true;
		#endregion

		#region constructors
		/// <summary>
		/// Initializes a new instance of the Scenario class.
		/// </summary>
		public Scenario()
		{
			// Created once and never replaced, because Parameters has no setter. Designers
			// serialize its content instead of assigning a new collection.
			parameters = new SqlParamCollection();
		}
		#endregion

		#region Class properties
		/// <summary>
		/// The unique ID for this scenario (in GUID format)
		/// </summary>
		public Guid Id
		{
			// Each new instance gets a fresh Guid, which the setter can replace with a stored id.
			// ScenarioCollection.GetScenario finds scenarios by the string form of this id.
			get {return scenarioID;}
			set {scenarioID = value;}
		}
		/// <summary>
		/// Any additional where statements to be used by the sp
		/// </summary>
		public string WhereStatement
		{
			// Empty by default rather than null.
			get {return whereStatement;}
			set {whereStatement = value;}
		}
		/// <summary>
		/// <c>True</c> if the scenario returns mulitiple resultsets
		/// </summary>
		public bool MultipleResultSet
		{
			// Defaults to true, as does CreateAccessMethods.
			get {return multipleResultSet;}
			set {multipleResultSet = value;}
		}
		/// <summary>
		/// The parameters for the scenario procedure
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SqlParamCollection Parameters
		{
			get {return parameters;}
		}

		/// <summary>
		/// Creates Load and ApplyUpdates methods for a scenario when <c>True</c>
		/// </summary>
		public bool CreateAccessMethods
		{
			get {return createAccessMethods;}
			set {createAccessMethods = value;}
		}
		#endregion

	}
}
