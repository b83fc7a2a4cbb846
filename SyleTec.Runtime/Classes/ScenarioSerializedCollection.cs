/*
 * Converts whole scenario collections to and from their serializable form; both methods clear
 * their destination first, so the result replaces the existing items rather than adding to them.
 */
using System;
using System.Collections.Generic;

namespace SyleTec.Runtime.Classes
{
	[Serializable]
	public class ScenarioSerializedCollection : List<ScenarioSerialized>
	{
		#region Public Methods
		public void InitializeCollection(ScenarioCollection aScenarios)
		{
			this.Clear();
			foreach (Scenario s in aScenarios)
				this.Add(new ScenarioSerialized(s));
		}
		
		public void FillScenarioCollection(ScenarioCollection aTarget)
		{
			aTarget.Clear();
			foreach(ScenarioSerialized ss in this)
				aTarget.Add(ss.CreateScenario());
		}
		#endregion
	}
}
