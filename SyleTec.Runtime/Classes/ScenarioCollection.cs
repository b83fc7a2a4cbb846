using System;
using System.Collections.Generic;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Strongly typed Scenario collection class.
	/// </summary>
	public class ScenarioCollection : List<Scenario>
	{
		/// <summary>
		/// Retrieves a specific scenario
		/// </summary>
		/// <param name="aId">The id of the scencario (in GUID format)</param>
		/// <returns>The scenario if found otherwise NULL</returns>
		public Scenario GetScenario(string aId)
		{
			foreach (Scenario scenario in this)
			{
				// Lower-casing both sides matches the id in any letter case, but only in the
				// hyphenated 8-4-4-4-12 form, without braces. The first match wins.
				if (scenario.Id.ToString().ToLower() == aId.ToLower()) return scenario;
			}
			return null;

		}


	}
}
