/*
 * Serializable snapshot of one member: an id, a property name, and its current and previous
 * values. All four are set only through the four-argument constructor and are read-only
 * afterwards.
 */
using System;

namespace SyleTec.Runtime.Classes
{
	[Serializable]
	public class RemoteMemberInfo
	{
		#region Members
		/// <summary>
		/// -1 and the empty name are what the parameterless constructor leaves in place.
		/// </summary>
		private int id = -1;
		private string propertyName = "";
		private object _value;
		private object _oldValue;
		#endregion

		#region Constructors
		public RemoteMemberInfo()
		{
		}

		public RemoteMemberInfo(int aId, string aPropertyName, object aValue, object aOldValue)
		{
			this.id = aId;
			this.propertyName = aPropertyName;
			this._value = aValue;
			this._oldValue = aOldValue;
		}
		#endregion

		#region Public Properties
		public int Id
		{
			get { return this.id; }
		}

		public string PropertyName
		{
			get { return this.propertyName; }
		}

		public object Value
		{
			get { return this._value; }
		}

		public object OldValue
		{
			get { return this._oldValue; }
		}
		#endregion
	}
}
