/*
 * Event data identifying by Guid the scenario that a deletion concerns; the id is read-only.
 */
using System;

namespace SyleTec.Runtime.Classes
{
	public class DeleteScenarioEventArgs : EventArgs
	{
		private Guid scenarioId;

		public DeleteScenarioEventArgs(Guid aScenarioId)
		{
			this.scenarioId = aScenarioId;
		}

		public Guid ScenarioId
		{
			get { return this.scenarioId; }
		}
	}
}
