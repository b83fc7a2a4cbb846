/*
 * Holds class properties and supports copying them into another collection and finding one by
 * trimmed name plus exact type.
 */
using System;
using System.Collections.Generic;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Strongly typed collection class for <c>MasterClassProperty</c> objects
	/// </summary>
	public class MasterClassPropertyCollection : List<MasterClassProperty>
	{

		public void CopyInTo(MasterClassPropertyCollection aTarget)
		{
			if (aTarget == null) 
				throw new ArgumentNullException("aTarget");

			// Appends the same property objects to the target without clearing it, so both
			// collections then share them and repeats can occur.
			foreach (MasterClassProperty toCopy in this)
			{
				aTarget.Add(toCopy);
			}
		}

		public int IndexOf(string aName, Type aType)
		{
			if (aName == null) 
				throw new ArgumentNullException("aName");

			for (int i = 0; i < Count; i++)
			{
				// Both sides are trimmed, so " Id " matches "Id", but the comparison stays
				// case-sensitive and the Type must be identical.
				if (string.Compare(this[i].Name.Trim(),aName.Trim()) == 0)
					if (this[i].PropertyType == aType) return i;
			}
			return -1;
		}
	}
}
